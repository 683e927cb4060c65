/*
 * Shows the day-dungeon marker on the world map. On enable it reads the player's content status
 * and sets the Spine animation, tint and dungeon-object visibility to match, and it ignores clicks
 * while the content is locked.
 */
using UnityEngine;
using System.Collections;

using Spine;

public class DayDungeonSpine : DungeonWorldMap {

	// Use this for initialization
	void Awake () 
	{
		m_skAnim = GetComponent<SkeletonAnimation>();
		SingleInstance<SpineManager>.Instance.ChangeSpine(m_skAnim, "WorldMap_Dungeons_DayDungeon", "SkeletonData", null);
	}	

	#region contents lock
	void OnEnable()
	{
		StartCoroutine("CheckContentsOpen");
	}

	public IEnumerator CheckContentsOpen()
	{
		// While track 0 is still on OPEN, the unlock playback started by ContentsOpen is running,
		// so the status check is skipped and that playback is left alone.
		if(m_skAnim.state.GetCurrent(0).Animation.name == "OPEN")
		{
			yield return null;
			yield break;
		}

		e_ContentsStatus = MonoSingleInstance<AccountManager>.Instance.Player.OpenEventContentStatus("DAY_DUNGEON", 1);
		// Resetting to white first keeps a black tint from an earlier DISABLE pass from staying on
		// once the status changes.
		m_skAnim.SpineColor = Color.white;
		switch(e_ContentsStatus)
		{
		case OpenContent.ENUM_CONTENT_STATUS.ENABLE:
			// Loops the animation named by today's attribute set, such as "ALL" when three day
			// dungeons are listed today.
			m_skAnim.state.SetAnimation(0, MonoSingleInstance<AccountManager>.Instance.Player.DayDungeon.GetTodaysAtt(), true);
			m_dungeonObj.cachedGameObject.SetActive(true);
			break;
		case OpenContent.ENUM_CONTENT_STATUS.DISABLE:
			m_skAnim.SpineColor = Color.black;
			m_skAnim.state.SetAnimation(0, "CLOSE", true);//잠긴그림	
			break;
		case OpenContent.ENUM_CONTENT_STATUS.OPENED:
			ContentsOpen();
			break;
		}

		yield return null;
	}
	#endregion contents lock

	protected override void OnClickDungeon()
	{	
		if(e_ContentsStatus == OpenContent.ENUM_CONTENT_STATUS.DISABLE)
			return;
		
		PopupInstance<Popup_DayDungeon>.Show();
	}
}
