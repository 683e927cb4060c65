/*
 * Base behaviour for a world-map dungeon marker. A tap on the dungeon object, or a press on the
 * area released within 0.3 seconds, goes to the virtual OnClickDungeon. A press held longer opens
 * a focus popup instead. isAreaClicked is shared by the press, release and timer paths, so only
 * one of the two fires per press. ContentsOpen plays the unlock animation and then switches to
 * today's looping one.
 */
using UnityEngine;
using System.Collections;

using Spine;

public class DungeonWorldMap : MonoBehaviour {

	public WorldMapDungeonObj m_dungeonObj;	

	protected SkeletonAnimation m_skAnim;

	protected OpenContent.ENUM_CONTENT_STATUS e_ContentsStatus;

	private UIEventTrigger button;

	protected bool isAreaClicked;

	protected virtual void Start()
	{
		button = m_dungeonObj.GetComponent<UIEventTrigger>();
		
		EventDelegate ed = new EventDelegate(this, "OnClickDungeon");
		button.onClick.Add(ed);
	}

	#region press and focus
	/// <summary>
	/// 클릭해서 떼었을때 블락 던전 클릭 팝업을 띄움
	/// </summary>
	public void onPressArea()
	{
		isAreaClicked = false;
		// Started by name so onReleaseArea can stop it with the same string.
		StartCoroutine("onPressAreaProcess");
	}

	public void onReleaseArea()
	{
		if(isAreaClicked == false)//블락 던전 클릭 팝업이 띄워 졌을때는 던전 정보 출력 조건 플레그를 킨 다음 inf팝업 처리를 한다.
		{
			StopCoroutine("onPressAreaProcess");
			isAreaClicked = true;
			OnClickDungeon();
		}
	}

	/// <summary>
	/// 클릭추가 판단 처리 코루틴
	/// </summary>
	IEnumerator onPressAreaProcess()
	{
		yield return new WaitForSeconds(0.3f);

		if(isAreaClicked == false)
		{	
			// Setting the flag here makes the later release skip its click.
			isAreaClicked = true;
			onClickFocus();
		}

	}

	protected virtual void onClickFocus()
	{
		Popup_WorldMapFocus focusPopup = PopupInstance<Popup_WorldMapFocus>.Show();
		focusPopup.addFocustObject(m_dungeonObj.cachedGameObject.GetComponent<UIWidget>(), gameObject, new EventDelegate(this, "OnClickDungeon"));
	}
	#endregion press and focus

	protected virtual void OnClickDungeon()
	{
	}

	public void ContentsOpen()
	{
		m_skAnim.state.SetAnimation(0, "OPEN", false);
		// The handler runs on animation completion and picks the follow-up animation once OPEN
		// ends.
		m_skAnim.state.Complete += CompleteDelegate;
	}

	protected virtual void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount) 
	{
		string animName = state.GetCurrent(trackIndex).animation.name;

		if(animName == "OPEN")
		{
			m_skAnim.state.SetAnimation(0, MonoSingleInstance<AccountManager>.Instance.Player.DayDungeon.GetTodaysAtt(), true);
		}
		
		// Only a locked status keeps the dungeon object hidden.
		if(e_ContentsStatus != OpenContent.ENUM_CONTENT_STATUS.DISABLE)
			m_dungeonObj.cachedGameObject.SetActive(true);
	}
}
