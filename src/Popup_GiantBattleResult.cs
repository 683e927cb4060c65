/*
 * Shows the result popup after a giant battle and plays its reveal animation. onInit calls
 * initWigets, which decides win or loss from the battle scene and hides the HP, reward and
 * remaining-time widgets. It also places the button area below view, sets up the giant's Spine
 * skeleton and starts the remaining-time countdown. UIUpdate then starts SetStartEventRator, which
 * spins and grows the win or lose sprite (finished by the WinToBigComplete callback), fades the
 * areas in, drains the HP bar and counts down the HP number. It then fills the reward value and
 * slides the buttons up. isWinBattle is written in initWigets and read in SetStartEventRator, so
 * initialization must run before the update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup_GiantBattleResult : PopupInstance<Popup_GiantBattleResult>
{
	public ClearEffect f_clearEffect;
	public UIGrid f_gridObj;

	#region monster info
	public SkeletonAnimation giantSkeleton;
	public UISprite winSprite;
	public UILabel giantTitleLabel;
	public UILabel giantNameLabel;
	public UISprite giantHpSprite;
	public UILabel giantHpLeftLabel;
	public UILabel giantHpRightLabel;

	public Transform hpArea;
	public Transform rewardDataArea;
	public Transform remainTimeArea;
	public Transform buttonArea;
	public GameObject buttonAreaGameobj;

	UIWidget[] hpAreaWidgets;
	UIWidget[] rewardDataAreaWidgets;
	UIWidget[] remainTimeAreaWidgets;
	#endregion
	
	public GameObject rewardAreaObject;
	public UILabel rewardTitleLabel;
	public UILabel rewardGiantValueLabel;
	public UISprite rewardGiantValueSprite;
	public UILabel rewardValueGiantValue_Added;

	public UILabel changeTimeTitleLabel;
	public UILabel changeTimeValuieLabel;

	public UIButton exitButton;
	public UIButton retryButton;

	bool isGiantTimeOver;

	SimpleJSON.JSONNode giantInfoNode;
	bool isWinBattle;

	#region Init
	
	/// <summary>
	/// Static setup for the PopupInstance base: touch is blocked, a background is shown, tapping
	/// the background does not close the popup, and the prefab is loaded from this path.
	/// </summary>
	static Popup_GiantBattleResult()
	{
		_IsPreventTouch = true;
		_IsBg = true;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_GiantBattleResult/Popup_GiantBattleResult";
	}

	protected override void onInit()
	{
		base.onInit();
		
		IsEnableExit = false;
		
		initWigets();
	}

	protected override void UIUpdate()
	{
		// Plays the clear effect before the base refresh and before the result sequence starts.
		this.f_clearEffect.PlayEffect(false);
		
		base.UIUpdate();
		
		// Started by name, so Unity's StopCoroutine can stop it with the same string.
		StartCoroutine("SetStartEventRator");
	}

	#endregion

	#region Click Event
	public void ClickExitButton()
	{
		// Leaves the battle through the game manager.
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(true);
	}

	public void ClickRetryButton()
	{
		// Opens the giant battle popup again for another try.
		PopupInstance<Popup_GiantBattle>.Show();
	}

	#endregion

	#region Coroutine

	/// <summary>
	/// The argument is only checked for its sign. While running, the label is rebuilt every 0.5 s
	/// from the live GiantRemainTime, and isGiantTimeOver is set once it shows zero.
	/// </summary>
	IEnumerator TimeCoroutine(double time)
	{
		BattleGiant giant = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData;
		
		string strOverTime = "00:00:00";
		if( time > 0 )
		{
			while (time >= 0.0f)
			{
				// TotalHours is cast to int, so more than a day keeps counting hours instead of
				// wrapping; for example, 90061 s shows as 25:01:01.
				TimeSpan span = TimeSpan.FromSeconds(giant.GiantRemainTime);
				changeTimeValuieLabel.text = CommonNew.StrBuilder.AppendFormat(
					"{0}:{1}:{2}",
					((int)span.TotalHours).ToString("00"), 
					span.Minutes.ToString("00"), 
					span.Seconds.ToString("00"))
					.ToString();
				
				// This ends the loop only if the formatted text exactly matches "00:00:00". Hours
				// are padded to two digits, so zero time renders as "00:00:00".
				if( changeTimeValuieLabel.text.CompareTo(strOverTime) == 0 )
				{
					this.isGiantTimeOver = true;
					break;
				}
				
				yield return new WaitForSeconds( 0.5f );
			}

			
		}
		else
		{
			// A remaining time of zero or less shows zero at once and marks the time as over.
			changeTimeValuieLabel.text = strOverTime;
			this.isGiantTimeOver = true;
		}

		yield return null;
	}

  void initWigets()
	{
        InterFace player = SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer;
        // The interface area index is 1-based, hence the -1. The battle is a loss if every
        // creature in the current area is dead or if the battle timer ran out; otherwise it is a
        // win.
        if (player.interfaceAreaList[player.NowMainInterfaceArea - 1].IsAllDeadAreaCreatures(false))
        {
            this.isWinBattle = false; //lose...
        }
        else if (SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.IsTimeOver)
        {
            this.isWinBattle = false; //lose...
        }
        else
        {
            this.isWinBattle = true;
        }
		

        // Caches the active widgets under each area, including the area itself, and sets them to
        // alpha 0 so the fade coroutines can bring them in later.
        this.hpAreaWidgets = hpArea.GetComponentsInChildren<UIWidget>();
        this.rewardDataAreaWidgets = rewardDataArea.GetComponentsInChildren<UIWidget>();
        this.remainTimeAreaWidgets = remainTimeArea.GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < hpAreaWidgets.Length; i++)
        {
            hpAreaWidgets[i].alpha = 0f;
        }

        for (int i = 0; i < rewardDataAreaWidgets.Length; i++)
        {
            rewardDataAreaWidgets[i].alpha = 0f;
        }

        for (int i = 0; i < remainTimeAreaWidgets.Length; i++)
        {
            remainTimeAreaWidgets[i].alpha = 0f;
        }

        // Starts the buttons below view; SetStartEventRator later tweens buttonAreaGameobj to this
        // position plus 300 on y, which is (188, -290).
        this.buttonArea.localPosition = new Vector3(188f, -590f, 0f);

        // Zero scale hides the result sprite until the scale tween grows it.
        this.winSprite.cachedTransform.localScale = new Vector3(0f, 0f, 0f);
        SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(giantSkeleton, MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.TargetGiantCreature);
        this.giantSkeleton.state.SetAnimation(0, "idle", false);
        // Sorts the skeleton one step above the current popup depth so it draws over the popup UI.
        this.giantSkeleton.cachedRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth + 1;
        Transform trans = this.giantSkeleton.cachedTransform;
        trans.localScale = Vector3.one;
        trans.localPosition = new Vector3(0, -250f, 0f);

        double giantRemainTime = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantRemainTime;
        // The countdown starts during initialization, before the reveal sequence begins.
        StartCoroutine(this.TimeCoroutine(giantRemainTime));
    }
    
	#endregion
	#region Tween Callback

	/// <summary>
	/// iTween calls this by name when the 1.5x grow in SetStartEventRator finishes. It waits 0.5 s,
	/// then moves the sprite up 300 over 0.5 s. At the same time, with no delay, it shrinks the
	/// sprite back to scale 1. Only the move ignores the time scale.
	/// </summary>
	void WinToBigComplete()
	{
		Hashtable pass = new Hashtable();
		pass.Add("looptype", iTween.LoopType.none);
		pass.Add("islocal", true);
		pass.Add("easetype", iTween.EaseType.easeInOutQuart);
		pass.Add("time", 0.5f);
		pass.Add("position", winSprite.cachedTransform.localPosition + new Vector3(0f, 300f, 0f));
		pass.Add("delay", 0.5f);
		pass.Add("ignoretimescale", true);
		iTween.MoveTo(winSprite.cachedGameObject, pass);

		Hashtable pass1 = new Hashtable();
		pass1.Add("looptype", iTween.LoopType.none);
		pass1.Add("islocal", true);
		pass1.Add("easetype", iTween.EaseType.easeOutBack);
		pass1.Add("delay", 0);
		pass1.Add("time", 0.5f);
		pass1.Add("scale", new Vector3(1f, 1f, 1f));
		iTween.ScaleTo(winSprite.cachedGameObject, pass1);

	}
	#endregion

	#region Coroutine
	/// <summary>
	/// Eases alpha from 0 to 1 with t = sin(progress·π/2), which starts fast and settles; a quarter
	/// of the way into a 0.5 s fade, alpha is already sin(π/4) ≈ 0.71. Once time passes the
	/// duration it clamps, so the last frame writes exactly 1 and then exits.
	/// </summary>
	IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
	{
		float lerpTime = duration;

		float currentLerpTime = 0f;

		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;

			t = Mathf.Sin(t * Mathf.PI * 0.5f);

			float toAlpha = Mathf.Lerp(0f, 1f, t);

			for (int i = 0; i < targetWigets.Length; i++)
			{
				targetWigets[i].alpha = toAlpha;
			}

			if (isFinish)
			{
				break;
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Each 0.02 s the value moves toward endValue by the largest power of ten, from 10^7 down to
	/// 10, that still stays strictly short of it, and otherwise by 1. Counting from 0 to 12345
	/// takes 1 step of 10000, 2 of 1000, 3 of 100, 4 of 10 and 5 of 1, which is 15 steps or about
	/// 0.3 s. Because the checks are strict, the value always lands exactly on endValue.
	/// </summary>
	IEnumerator ValueCountRator(UILabel targetLabel, string strFormat, int startValue, int endValue)
	{
		// Equal values write the label once and do not animate.
		if (startValue == endValue)
		{
			targetLabel.text = CommonNew.StrBuilder.AppendFormat(strFormat, endValue).ToString();
		}
		else
		{
			bool isIncrease = false;
			if (startValue < endValue)
			{
				isIncrease = true;
			}
			
			int checkGold = startValue;
			
			while (true)
			{
				if (checkGold == endValue)
				{
					break;
				}
				
				if (isIncrease)
				{
					if (checkGold + 10000000 < endValue)
					{
						checkGold += 10000000;
					}
					else if (checkGold + 1000000 < endValue)
					{
						checkGold += 1000000;
					}
					else if (checkGold + 100000 < endValue)
					{
						checkGold += 100000;
					}
					else if (checkGold + 10000 < endValue)
					{
						checkGold += 10000;
					}
					else if (checkGold + 1000 < endValue)
					{
						checkGold += 1000;
					}
					else if (checkGold + 100 < endValue)
					{
						checkGold += 100;
					}
					else if (checkGold + 10 < endValue)
					{
						checkGold += 10;
					}
					else
					{
						checkGold++;
					}
				}
				else
				{
					if (checkGold - 10000000 > endValue)
					{
						checkGold -= 10000000;
					}
					else if (checkGold - 1000000 > endValue)
					{
						checkGold -= 1000000;
					}
					else if (checkGold - 100000 > endValue)
					{
						checkGold -= 100000;
					}
					else if (checkGold - 10000 > endValue)
					{
						checkGold -= 10000;
					}
					else if (checkGold - 1000 > endValue)
					{
						checkGold -= 1000;
					}
					else if (checkGold - 100 > endValue)
					{
						checkGold -= 100;
					}
					else if (checkGold - 10 > endValue)
					{
						checkGold -= 10;
					}
					else
					{
						checkGold--;
					}
				}

				targetLabel.text = CommonNew.StrBuilder.AppendFormat(strFormat, checkGold).ToString();

				yield return new WaitForSeconds(0.02f);
			}
		}
	}

	/// <summary>
	/// Uses the same sine ease-out as the fade, applied to fillAmount between the two amounts.
	/// </summary>
	IEnumerator SpriteAmountRator(UISprite targetWiget, float startAmount, float toAmount, float duration)
	{
		float lerpTime = duration;

		float currentLerpTime = 0f;

		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;

			t = Mathf.Sin(t * Mathf.PI * 0.5f);

			float toValue = Mathf.Lerp(startAmount, toAmount, t);

			targetWiget.fillAmount = toValue;

			if (isFinish)
			{
				break;
			}

			yield return null;
		}
	}

	IEnumerator SetStartEventRator()
	{
		float delayActionArea = 0.5f;
		
		#region general info area
		int giantNo = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.TargetGiant.GiantNo;
		
		int giantCreatureNo = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.TargetGiantCreature.mInfo.CharNo;
		int giantNowHp = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantNowHp;
		CreatureBasic giantMonsterInfo = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0)[0];

		// A Giant built from the target number supplies the title and name shown.
		Giant monsterGiant = new Giant(giantNo);
	
		this.giantTitleLabel.text = monsterGiant.GiantTitle;
		this.giantNameLabel.text = monsterGiant.GiantName;

		string winSpriteAtlasName = "UI_BattleResultPopup_Win_Atlas";
		string winSpriteName = "win";


		// A loss swaps in the lose atlas and sprite.
		if (!this.isWinBattle)
		{
			winSpriteAtlasName = "UI_BattleResultPopup_Lose_Atlas";
			winSpriteName = "lose";
		}
		UIAtlas winSpriteAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>
            (winSpriteAtlasName, winSpriteAtlasName, true, false);

		this.winSprite.atlas = winSpriteAtlas;
		this.winSprite.spriteName = winSpriteName;

        // Sizes the sprite to its original pixel size and then scales it to 80%. The int cast
        // truncates, so a width of 301 becomes 240.
        SingleInstance<GameManager>.Instance.setSpriteOriginSize(winSprite, 1f);
        this.winSprite.MakePixelPerfect();
        this.winSprite.width = Mathf.CeilToInt((float)winSprite.width);
        this.winSprite.height = Mathf.CeilToInt((float)winSprite.height);
        this.winSprite.width = (int)(this.winSprite.width * 0.8f);
        this.winSprite.height = (int)(this.winSprite.height * 0.8f);

		Hashtable param = new Hashtable();
		param.Add("looptype", iTween.LoopType.none);
		param.Add("islocal", true);
		param.Add("easetype", iTween.EaseType.easeOutBack);
		param.Add("time", 0.5f);
		// Three full turns in 0.5 s, running alongside the grow to 1.5x below.
		param.Add("rotation", new Vector3(0f, 0f, 1080f));
		iTween.RotateTo(winSprite.cachedGameObject, param);
		
		Hashtable pass1 = new Hashtable();
		pass1.Add("looptype", iTween.LoopType.none);
		pass1.Add("islocal", true);
		pass1.Add("easetype", iTween.EaseType.easeOutBack);
		pass1.Add("delay", 0);
		pass1.Add("time", 0.5f);
		pass1.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
		// When the grow finishes, WinToBigComplete is called on this object.
		pass1.Add("oncompletetarget", this.gameObject);
		pass1.Add("oncomplete", "WinToBigComplete");
		iTween.ScaleTo(winSprite.cachedGameObject, pass1);
		
		// The pause covers the 0.5 s spin and grow plus the callback's 0.5 s delay and 0.5 s move.
		yield return new WaitForSeconds(2.0f);
		#endregion
		#region hp area

		CreatureBasic giantCreature = SingleInstance<CreateCharacterManager>.Instance.getListMonster(0)[0];
		int giantStartHp = giantCreature.ability.mAbility.nStartHp;
		int giantMaxHp = giantCreature.battleOrigin.hpTotal;

		// A start HP of -1 means the giant began at full HP, so the maximum is used.
		if (giantStartHp == -1)
			giantStartHp = giantMaxHp;

		this.giantHpLeftLabel.text = giantStartHp.ToString();
		this.giantHpRightLabel.text = giantMaxHp.ToString();

		// Fill fractions for the bar; for example, start 8000, max 10000 and now 3000 give a drain
		// from 0.8 to 0.3.
		float startAmount = (float)giantStartHp / (float)giantMaxHp;
		float endAmount = (float)giantNowHp / (float)giantCreature.battleOrigin.hpTotal;
		
		this.giantHpSprite.fillAmount = startAmount;

        Debug.Log("startAmount = " + startAmount + ", endAmount = " + endAmount + ", giantStartHp = " + giantStartHp + ", giantMaxHp = " + giantMaxHp);

        StartCoroutine(TargetWigetsFadeInRator(hpAreaWidgets, 0.5f));
        StartCoroutine(TargetWigetsFadeInRator(rewardDataAreaWidgets, 0.5f));
        StartCoroutine(TargetWigetsFadeInRator(remainTimeAreaWidgets, 0.5f));
		// Waits for the 0.5 s fades to end; then the bar and the HP number animate together from
		// the start HP to the current HP.
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(SpriteAmountRator(giantHpSprite, startAmount, endAmount, 1f));
		
		StartCoroutine(ValueCountRator(this.giantHpLeftLabel,  "{0}", giantStartHp, giantNowHp));
		
		#endregion
		#region reward area

		// The added reward is written whether the battle was won or lost.
		this.rewardValueGiantValue_Added.text = SingleInstance<GiantBattleData>.Instance.m_iAddedReward.ToString();

		if (isWinBattle)
		{
			StartCoroutine(TargetWigetsFadeInRator(rewardDataAreaWidgets, 0.5f));

			int giantRewardExp = MonoSingleInstance<AccountManager>.Instance.Player.GiantPoint.ChangeValue;
			int giantRewardGold = MonoSingleInstance<AccountManager>.Instance.Player.Garnet.ChangeValue;

			// Shows the GiantPoint change minus the added reward; for example, a change of 150
			// with 50 added shows 100.
			this.rewardGiantValueLabel.text = (giantRewardExp - SingleInstance<GiantBattleData>.Instance.m_iAddedReward).ToString();
			
			// Makes the grid lay out its children again on its next update.
			this.f_gridObj.repositionNow = true;
		}

		#endregion
		
		yield return new WaitForSeconds(delayActionArea);
		#region button

		// On a win only the exit button stays, moved to x = 210.
		if (isWinBattle)
		{
			this.retryButton.cachedGameObject.SetActive(false);
			this.exitButton.cachedTransform.localPosition = new Vector3( 210f, 0f, 0f );
		}

		Hashtable param2 = new Hashtable();
		param2.Add("looptype", iTween.LoopType.none);
		param2.Add("islocal", true);
		param2.Add("easetype", iTween.EaseType.easeInOutQuart);
		param2.Add("time", 1f);
		// Slides the buttons up 300 over 1 s, from -590 to -290 on y.
		param2.Add("position", this.buttonArea.localPosition + new Vector3(0f, 300f, 0f));
		iTween.MoveTo(buttonAreaGameobj, param2);
		
		#endregion

		yield return null;
    }

    #endregion
}
