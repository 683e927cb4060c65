/*
 * One button on the special dungeon popup, for a single E_SPECIAL_DUNGEON value. It shows a lock
 * overlay while not open and a localized label keyed by the enum name. OnClickOpen checks the
 * content switch, then the open flag, before showing the matching dungeon popup, and reports the
 * outcome through its ref flag.
 */
using UnityEngine;
using SimpleJSON;

public class SpecialDungeon_Selector : MonoBehaviour
{
	public GameObject LockObj;
	public UISprite m_MainTexture;
	public UILabel m_strLabel;

	private E_SPECIAL_DUNGEON dungeonKey;
	private bool bIsOpen = false;

	/// <summary>
	/// Fills the label only when it is empty, so prefab text is kept; the IsOpen setter also calls
	/// this to refresh the lock.
	/// </summary>
	internal void SetDungeon(E_SPECIAL_DUNGEON e)
	{
		dungeonKey = e;
		string str = e.ToString();
		if( string.IsNullOrEmpty( m_strLabel.text ) )
			m_strLabel.text = SingleInstance<StringManager>.Instance.getString(e.ToString()) ;

		LockObj.SetActive( !IsOpen );
	}
	
	/// <summary>
	/// 던전이 오픈 되었는지 확인
	/// </summary>
	/// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
	public bool IsOpen
	{
		get
		{
			return bIsOpen;
		}
		set
		{
			bIsOpen = value;
			// Re-runs SetDungeon so the lock overlay follows the new value.
			SetDungeon(dungeonKey);
		}
	}
	
	/// <summary>
	/// 이벤트 던전을 누르면 들어감
	/// </summary>
	public void OnClickOpen(ref bool opend, Common_Popup cp = null)
	{
		// A closed content switch shows the coming-soon message even when the dungeon itself is
		// open.
		bool b = SingleInstance<ClientDataManager>.Instance.IsContentOpen( dungeonKey.ToString() );

		if( !b )
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Notice_ComingSoon"), null);
			opend = false;
			return;
		}

		if( !IsOpen )
		{
			if(cp != null)
			{
				Popup_Message _p = PopupInstance<Popup_Message>.Show();
				_p.setMessage(SingleInstance<StringManager>.Instance.getString("NO_MORE_EVENTDUNGEON"), null);
				// When a popup is given, closing the message also closes that popup.
				_p.exitCallback = () => { cp.ClickExit(false); };
			}
			else
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("NO_MORE_EVENTDUNGEON"), null);
			opend = false;
			return;
		}

		switch( dungeonKey )
		{
		case E_SPECIAL_DUNGEON.EVENT_DUNGEON:
			PopupInstance<Popup_EventDungeonSelector>.Show();
			break;
		// Any key other than EVENT_DUNGEON opens the advent popup.
		default:
			PopupInstance<Popup_AdventDungeon>.Show();
			break;
		}
		opend = true;
	}
}
