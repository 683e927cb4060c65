/*
 * Runs the title banner shown before a PvP battle: two player plates with name, score and rank
 * labels, a ready sprite and a fight spine effect. Awake zeroes the alpha of the child sprites, so
 * they stay hidden until StartPvpName and StartPvpReady make their parts visible again.
 * StartPvpName fills the labels from the local account's player and the stage manager's opponent.
 * It then either slides the plates in with iTween or places them directly at their resting spots.
 * readyPvpFightSpine loads the effect and keeps it fully transparent until playPvpFightSpine gives
 * it full colour and plays it once with a sound.
 */
using UnityEngine;

using System;

using System.Collections;




public class PvpTitleArea : Common_Cached {

	

	public UISprite pvpLeftCached;

	public UISprite pvpRightCached;

	public UISprite pvpReadySprite;

	

	/// <summary>
	/// StartPvpName reads slot 0 as the name, 1 as the score and 2 as the rank, so both arrays need
	/// at least three labels.
	/// </summary>
	public UILabel[] pvpLeftLabels = new UILabel[3];

	public UILabel[] pvpRightLabels = new UILabel[3];

	

	public GameObject PvpUiGameObject;

	public SkeletonAnimation PvpFightSpine;

	public void readyPvpFightSpine()

	{

		// Swaps in the battle-start effect data, then makes it invisible with an all-zero colour
		// and shrinks it to 0.7 scale so it waits unseen for playPvpFightSpine.
		SingleInstance<SpineManager>.Instance.ChangeSpine(PvpFightSpine, "BattleStartEffect", "BattleStartEffectSkeletonData");

		PvpFightSpine.SpineColor = new Color(0,0,0,0);

		PvpFightSpine.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 1f);

	}

	

	public void playPvpFightSpine()

	{

		PvpFightSpine.SpineColor = new Color(1,1,1,1);

		// Takes the effect off time scaling, in line with the ignoretimescale tweens used for the
		// plates.
		PvpFightSpine.IgnoreTimeScale = true;

		// Track 0 with loop set to false, so the play animation runs once and then stops.
		PvpFightSpine.state.SetAnimation(0, "play", false);

		SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_fight");

	}

	

	void Awake()

	{

		// GetComponentsInChildren also returns a sprite on this object itself. Without the
		// includeInactive flag it returns only active ones, and those are the sprites that start
		// hidden.
		UISprite[] arrAllSprite = cachedGameObject.GetComponentsInChildren<UISprite>();

		foreach (UISprite aS in arrAllSprite)

		{

			aS.alpha = 0f;

		}

	}

	

	/// <summary>
	/// With isEffect the plates fly in from off-screen and park near the centre before moving to
	/// the top. Without it they are placed at their final spots at once.
	/// </summary>
	public void StartPvpName(bool isEffect = true)

	{

		// A quarter of the screen width either side of centre; on a screen 1280 wide that gives x
		// = -320 and x = 320 at y = 340.
		pvpLeftCached.cachedTransform.localPosition = new Vector3(SingleInstance<BattleDataManager>.Instance.ScreenSize.x * -0.25f, 340f, 0f);

		pvpRightCached.cachedTransform.localPosition = new Vector3(SingleInstance<BattleDataManager>.Instance.ScreenSize.x * 0.25f, 340f, 0f);

		

		pvpLeftCached.alpha = 1f;

		pvpRightCached.alpha = 1f;

		

		for (int i = 0; i < pvpLeftLabels.Length; i++)

		{

			pvpLeftLabels[i].alpha = 1f;

		}

		

		for (int i = 0; i < pvpRightLabels.Length; i++)

		{

			pvpRightLabels[i].alpha = 1f;

		}

		

		UILabel NameLabelLeft = pvpLeftLabels[0];

		UILabel ScoreLabelLeft = pvpLeftLabels[1];

		UILabel RankLabelLeft = pvpLeftLabels[2];

		

		UILabel NameLabelRight = pvpRightLabels[0];

		UILabel ScoreLabelRight = pvpRightLabels[1];

		UILabel RankLabelRight = pvpRightLabels[2];

		

		// The left plate always shows the local account's player, and the right plate shows the
		// opponent held by BattleStageManager.
		NameLabelLeft.text = MonoSingleInstance<AccountManager>.Instance.Player.NickName;

		NameLabelRight.text = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.NickName;



		BattleStageMode stageMode = SingleInstance<BattleStageManager>.Instance.stageMode;

		// Rumble battles fill rank and point text for both sides. Arena battles clear those labels
		// and move the names to y -13 inside their plates. Any other mode leaves those labels
		// untouched.
		if (stageMode == BattleStageMode.RUMBLE_BATTLE)

		{

			//Left

			int rank = MonoSingleInstance<AccountManager> .Instance.Player.RoyalRumbleData.Rank;

			int point = MonoSingleInstance<AccountManager> .Instance.Player.RoyalRumbleData.Point;

			//Right

			int tRank = SingleInstance<BattleStageManager> .Instance.userPvpPlayer.RoyalRumbleData.Rank;

			int tPoint = SingleInstance<BattleStageManager> .Instance.userPvpPlayer.RoyalRumbleData.Point;

			

			RankLabelLeft.text = CommonNew.StrBuilder.AppendFormat("Rank {0}", rank).ToString();

			ScoreLabelLeft.text = CommonNew.StrBuilder.AppendFormat("P {0}", point).ToString();

			RankLabelRight.text = CommonNew.StrBuilder.AppendFormat("Rank {0}", tRank).ToString();

			ScoreLabelRight.text = CommonNew.StrBuilder.AppendFormat("P {0}", tPoint).ToString();

		}

		else if (stageMode == BattleStageMode.ARENA_BATTLE)

		{

			NameLabelLeft.cachedTransform.localPosition =  new Vector3(0f, -13f, 0f);

			NameLabelRight.cachedTransform.localPosition = new Vector3(0f, -13f, 0f);

			

			RankLabelLeft.text = String.Empty;

			ScoreLabelLeft.text = String.Empty;

			RankLabelRight.text = String.Empty;

			ScoreLabelRight.text = String.Empty;

		}



		if (isEffect)

		{

			float animationTime = 1.5f;

			// The start points use PopupManager's screen size, not BattleDataManager's. With a
			// 1280x720 screen the left plate starts at (-1280, 720) and the right one at (1280,
			// 720).
			pvpLeftCached.cachedTransform.localPosition = new Vector3(-SingleInstance<PopupManager>.Instance.ScreenSize.x, SingleInstance<PopupManager>.Instance.ScreenSize.y, 0f);

			pvpRightCached.cachedTransform.localPosition = new Vector3(SingleInstance<PopupManager>.Instance.ScreenSize.x, SingleInstance<PopupManager>.Instance.ScreenSize.y, 0f);

			

			Hashtable hParam1 = new Hashtable();

			hParam1.Add("looptype", iTween.LoopType.none);

			hParam1.Add("islocal", true);

			hParam1.Add("easetype", iTween.EaseType.easeInOutQuart);

			hParam1.Add("time", 0.3f);

			hParam1.Add("ignoretimescale", true);

			hParam1.Add("position", new Vector3(-200f, 150f, 0f));



			// The first move takes 0.3 s to bring the left plate near the centre at (-200, 150).
			// The tween runs in real time because ignoretimescale is set.
			iTween.MoveTo(pvpLeftCached.cachedGameObject, hParam1);

			

			Hashtable hParam2 = new Hashtable();

			hParam2.Add("looptype", iTween.LoopType.none);

			hParam2.Add("islocal", true);

			hParam2.Add("easetype", iTween.EaseType.easeInOutQuart);

			// This tween waits animationTime (1.5 s) from the call and then takes 0.5 s to reach
			// the resting spot (-230, 330). The plate therefore rests near the centre for about
			// 1.2 s after the first move ends.
			hParam2.Add("delay", animationTime);

			hParam2.Add("time", 0.5f);

			hParam2.Add("ignoretimescale", true);

			hParam2.Add("position", new Vector3(-230f, 330f, 0f));

			

			iTween.MoveTo(pvpLeftCached.cachedGameObject, hParam2);

			

			

			Hashtable hParam3 = new Hashtable();

			hParam3.Add("looptype", iTween.LoopType.none);

			hParam3.Add("islocal", true);

			hParam3.Add("easetype", iTween.EaseType.easeInOutQuart);

			hParam3.Add("time", 0.3f);

			hParam3.Add("ignoretimescale", true);

			hParam3.Add("position", new Vector3(200f, 150f, 0f));



			// The right plate mirrors the left, with the same timings and positive x values.
			iTween.MoveTo(pvpRightCached.cachedGameObject, hParam3);

			

			Hashtable hParam4 = new Hashtable();

			hParam4.Add("looptype", iTween.LoopType.none);

			hParam4.Add("islocal", true);

			hParam4.Add("easetype", iTween.EaseType.easeInOutQuart);

			hParam4.Add("delay", animationTime);

			hParam4.Add("time", 0.5f);

			hParam4.Add("ignoretimescale", true);

			hParam4.Add("position", new Vector3(230f, 330f, 0f));

			

			iTween.MoveTo(pvpRightCached.cachedGameObject, hParam4);

		}

		else

		{

			// These are the same final positions the tweens end at, so both paths leave the plates
			// in one layout.
			pvpLeftCached.cachedTransform.localPosition = new Vector3(-230f, 330f, 0f);

			pvpRightCached.cachedTransform.localPosition = new Vector3(230f, 330f, 0f);

		}

	}

	

	/// <summary>
	/// Shows the ready sprite by growing it from zero height. With isEffect it appears at y 150 and
	/// moves up to y 320 after 1.5 s; otherwise it sits at y 320 straight away.
	/// </summary>
	public void StartPvpReady(bool isEffect = true)

	{

		float animationTime = 1.5f;

		//목표 320f, 150f

		pvpReadySprite.alpha = 1f;

		// A y scale of zero flattens the sprite, so the ScaleTo below opens it out to full size.
		pvpReadySprite.cachedTransform.localScale = new Vector3(1f, 0f, 0f);



		if (isEffect)

		{

			pvpReadySprite.cachedTransform.localPosition = new Vector3(0f, 150f, 0f);

			

			Hashtable hParam2 = new Hashtable ();

			hParam2.Add ("looptype", iTween.LoopType.none);

			hParam2.Add ("islocal", true);

			hParam2.Add ("easetype", iTween.EaseType.easeInOutQuart);

			hParam2.Add ("delay", animationTime);

			hParam2.Add ("time", 0.5f);

			hParam2.Add ("ignoretimescale", true);

			hParam2.Add ("position", new Vector3 (0f, 320f, 0f));

			

			iTween.MoveTo (pvpReadySprite.cachedGameObject, hParam2);

		}

		else

		{

			pvpReadySprite.cachedTransform.localPosition = new Vector3(0f, 320f, 0f);

		}

		

		Hashtable hParam = new Hashtable();

		hParam.Add("looptype", iTween.LoopType.none);

		hParam.Add("islocal", true);

		// easeInOutBack overshoots scale 1 slightly before it settles. This tween starts at once
		// and has no ignoretimescale entry, so unlike the moves it follows the game's time scale.
		hParam.Add("easetype", iTween.EaseType.easeInOutBack);

		hParam.Add("delay", 0);

		hParam.Add("time", 0.5f);

		hParam.Add("scale", new Vector3(1f, 1f, 1f));

		

		iTween.ScaleTo(pvpReadySprite.cachedGameObject, hParam);

	}

}
