/*
 * Popup config for the owned beyond-stone view: modal background, touches blocked.
 */
using UnityEngine;

public class Poup_MyBeyondStone : PopupInstance<Poup_MyBeyondStone>
{
	static Poup_MyBeyondStone()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;

		_PopupName = "Prefabs/UI/Popup/Popup_DayDungeon/Poup_MyBeyondStone";
	}
}
