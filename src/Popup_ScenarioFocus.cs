/*
 * A focus popup with no background that marks a target with a sprite, which follows the target
 * every frame. The first AddObjectForScenario focuses the sprite itself through AddObject. The
 * target's own button handlers and toggle are queued to run when focus ends. The sprite is hidden
 * on init and again when the popup is no longer used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_ScenarioFocus : Popup_EventFocusParent<Popup_ScenarioFocus> 
{
	public UISprite ScenarioFocusSprite;
    static Popup_ScenarioFocus()
    {
        _IsPreventTouch = true;
        _IsBg = false;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_ScenarioFocus";
    }
	protected override void onInit ()
	{
		base.onInit ();
		ScenarioFocusSprite.cachedGameObject.SetActive (false);
	}
	
	protected override void onNotUse ()
	{
		base.onNotUse ();
		ScenarioFocusSprite.cachedGameObject.SetActive (false);
	}

    public void AddObjectForScenario(GameObject obj, EventDelegate del = null, bool IsEnd = false)
    {
		// The sprite is added as a focus entry only while it is inactive, so repeated calls share
		// one entry until the popup resets.
		if (!ScenarioFocusSprite.cachedGameObject.activeSelf)
		{
			AddObject(ScenarioFocusSprite.cachedGameObject,del,IsEnd,true);
		}

        AddEventDelegate (obj);
		ScenarioFocusSprite.cachedGameObject.SetActive (true);

		// Each call starts its own follow routine.
		StartCoroutine (FocusRoutine (obj, obj.transform));

    }

    /// <summary>
    /// Copies the target's world position to the sprite every frame, until the target or the sprite
    /// is destroyed.
    /// </summary>
    IEnumerator FocusRoutine(GameObject obj, Transform trans)
    {
        while(true)
        {
            if(obj == null || ScenarioFocusSprite == null)
            {
                break;
            }

            ScenarioFocusSprite.cachedTransform.position = trans.position;
            yield return null;
        }
    }
}
