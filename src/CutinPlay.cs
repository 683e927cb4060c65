/*
 * Slides a character illustration in from the left for the ally or enemy side, holds it, then
 * slides it back out, with a sound at the start and a particle effect between the slides.
 * SetCutinEffect starts the move-in. The move-in's finish callback starts the particle and the
 * move-out, and the move-out's callback hides the sprite, so the steps chain through ActionMove
 * callbacks. Only the ally chain invokes and clears finCallback.
 */
using System;
using UnityEngine;

public class CutinPlay : MonoBehaviour
{
	public Action finCallback;

	public EyeCutIn cutinAliance;

	public EyeCutIn cutinEnemy;

	/// <summary>
	/// Duration passed to both the move-in and the move-out action.
	/// </summary>
	private float eyeMoveTime = 0.21f;

	private float eyeMoveStayTime = 0.5f;

	private string strValue1 = "illust_battle";

	private string strValue2 = "IllustBattle_{0}_Atlas";

	private string strValue3 = "Sound_GamePlay_Basic";

	private string strValue4 = "basic_5";

	public void SetCutinEffect(CreatureBasic targetCreature)
	{
		SingleInstance<SoundManager>.Instance.playEffect(this.strValue3, this.strValue4, true, 1f);
		UISprite targetSprite = null;
		EyeCutIn eyeCutIn = null;
		// The creature's origin side picks which of the two cut-in objects is used. The same test
		// below picks the matching finish callback, so the two choices must agree.
		if (targetCreature.isOriginAliance())
		{
			eyeCutIn = this.cutinAliance;
			targetSprite = this.cutinAliance.targetSprite;
		}
		else
		{
			eyeCutIn = this.cutinEnemy;
			targetSprite = this.cutinEnemy.targetSprite;
		}
		targetSprite.depth = -100;
		string name = targetCreature.ability.IllustBattleAtlas;
		// The atlas name is passed as both the bundle name and the asset name.
		targetSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(name, name, true, false);
		targetSprite.spriteName = this.strValue1;
		targetSprite.width = 639;
		targetSprite.height = 768;
		targetSprite.alpha = 1f;
		// Starts one sprite width left of the origin, x = -639 for the fixed width, so the move to
		// (0,0,0) slides the whole picture into place.
		targetSprite.cachedTransform.localPosition = new Vector3((float)(-(float)targetSprite.width), 0f, 0f);
		ActionFinishDelegate finishCallback = null;
		if (targetCreature.isOriginAliance())
		{
			finishCallback = new ActionFinishDelegate(this.CutinMoveInAlianceFinish);
		}
		else
		{
			finishCallback = new ActionFinishDelegate(this.CutinMoveInEnemyFinish);
		}
		eyeCutIn.targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, eyeCutIn, new Vector3(0f, 0f, 0f), 0f, this.eyeMoveTime, finishCallback, true, true, 1f);
	}

	private void CutinMoveInAlianceFinish(GameObject targetObj)
	{
		UISprite targetSprite = this.cutinAliance.targetSprite;
		ParticleControl targetParticle = this.cutinAliance.targetParticle;
		// Puts the particle at the sprite's horizontal centre, 639 * 0.5 = 319.5.
		targetParticle.cachedTransform.localPosition = new Vector3((float)targetSprite.width * 0.5f, 0f, 0f);
		targetParticle.ignoreTimeScale = true;
		// Toggling the object off and on makes Unity run its disable and enable handlers again,
		// even when it was already active from an earlier cut-in.
		targetParticle.cachedGameObject.SetActive(false);
		targetParticle.cachedGameObject.SetActive(true);
		targetParticle.SetSortingOrder(100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		targetParticle.SetColor(true, Color.white);
		ActionFinishDelegate finishCallback = new ActionFinishDelegate(this.CutinMoveOutAlianceFinish);
		// Slides back to x = -width. The arguments match the move-in, except that eyeMoveStayTime
		// takes the place of the move-in's 0f.
		this.cutinAliance.targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, this.cutinAliance, new Vector3((float)(-(float)targetSprite.width), 0f, 0f), this.eyeMoveStayTime, this.eyeMoveTime, finishCallback, true, true, 1f);
	}

	private void CutinMoveInEnemyFinish(GameObject targetObj)
	{
		UISprite targetSprite = this.cutinEnemy.targetSprite;
		ParticleControl targetParticle = this.cutinEnemy.targetParticle;
		targetParticle.cachedTransform.localPosition = new Vector3((float)targetSprite.width * 0.5f, 0f, 0f);
		targetParticle.ignoreTimeScale = true;
		targetParticle.cachedGameObject.SetActive(false);
		targetParticle.cachedGameObject.SetActive(true);
		targetParticle.SetSortingOrder(100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		targetParticle.SetColor(true, Color.white);
		ActionFinishDelegate finishCallback = new ActionFinishDelegate(this.CutinMoveOutEnemyFinish);
		this.cutinEnemy.targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, this.cutinEnemy, new Vector3((float)(-(float)targetSprite.width), 0f, 0f), this.eyeMoveStayTime, this.eyeMoveTime, finishCallback, true, true, 1f);
	}

	private void CutinMoveOutAlianceFinish(GameObject targetObj)
	{
		// Clearing it after the call means a later ally cut-in calls nothing unless a new callback
		// is assigned.
		if (this.finCallback != null)
		{
			this.finCallback();
			this.finCallback = null;
		}
		this.cutinAliance.targetSprite.alpha = 0f;
	}

	private void CutinMoveOutEnemyFinish(GameObject targetObj)
	{
		// The enemy chain ends here without touching finCallback.
		this.cutinEnemy.targetSprite.alpha = 0f;
	}
}
