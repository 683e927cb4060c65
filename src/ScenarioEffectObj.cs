/*
 * Holds the panel, widget and action references of one scenario effect object, and stops all of
 * its running coroutines and actions on request.
 */
using UnityEngine;

public class ScenarioEffectObj : Common_Cached
{
	public enum ScenarioEffectObjType
	{
		LabelObj,
		SpriteObj,
	}


	public int Tag;
	public UIPanel thisPanel;
	public ScenarioEffectObjType Type;
	public bool IsAble;

	public UISprite ThisSprite;
	public UILabel ThisLabel;
	public Common_Action ThisCommonAction;
	public UIWidget ThisWiget;

	public void ClearAllRutine()
	{
		StopAllCoroutines();
		// Needs ThisCommonAction to be assigned.
		ThisCommonAction.StopAllActions();
	}
}
