/*
 * Beginner-guide focus popup: each object passed to AddObject is handed to the base popup, and
 * then the separate QuestFocusSprite is moved to that object's world position.
 */
using UnityEngine;

public class Popup_QuestBeginer : Popup_EventFocusParent<Popup_QuestBeginer> {

	static Popup_QuestBeginer () {
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		
		_PopupName = "Prefabs/UI/Popup/Popup_QuestBeginer/Popup_QuestBeginer";
	}

	private QuestBeginer TargetBeginer;

	// Caution! Focus Sprite NOT at Event Object! Check in Script!
	public UISprite QuestFocusSprite;
	
	public override void AddObject (GameObject obj, EventDelegate del, bool IsEnd = false, bool IsExitExcute = true) {
		base.AddObject (obj, del, IsEnd, IsExitExcute);
		QuestFocusSprite.cachedTransform.position = obj.transform.position;
	}
}
