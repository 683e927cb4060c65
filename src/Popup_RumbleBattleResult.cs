/*
 * Runs the end-of-battle result popup. onInit hides the stat widgets, drops the button area 300
 * units and spawns two particle effects under ParticlePanel. UIUpdate picks the win, draw or lose
 * atlas and sprite from BattleDataManager, resets the banner, particles and deco fills, and starts
 * WaitForEffect. After five frames, a win adds a particle orbiting the banner while the deco
 * sprites fill in; every result scales the banner in. When that scale finishes,
 * onFinishResultEffect starts showDataRator, which reveals the rank, point, weekly record and
 * reward rows in turn and then slides the buttons back up. UIUpdate uses the particles created in
 * onInit.
 */
using System.Collections;
using UnityEngine;

public class Popup_RumbleBattleResult : PopupInstance<Popup_RumbleBattleResult>
{
	public UISprite ArenaResultSprite;

	public Common_Action ArenaResultAction;

	public Common_Cached ArenaResultCached;

	public UIPanel ParticlePanel;

	public UISprite[] DecoSprite;

	public ActionLine ActionLineEffect;

	/// <summary>
	/// Created in onInit. During the win effect it moves on a circle of radius 220 centred at (0,
	/// 144).
	/// </summary>
	private ParticleControl CircleParticle;

	private ParticleControl ResultParticle;

	public Common_Cached rewardArea;

	public Common_Cached buttonArea;

	public Common_Cached pointArea;

	public UILabel timeOverLabel;

	public UILabel rankLabel;

	public UILabel rankValueLabel;

	public UILabel rankValueAddLabel;

	public UISprite rankTypeSprite;

	public UILabel totalPointLabel;

	public UILabel totalPointValueLabel;

	public UILabel weekLabel;

	public UILabel weekValueLabel;

	public UILabel weekValueAddLabel;

	public CommonPrice RewardPrice;

	public UISprite HotEventSprite;

	/// <summary>
	/// Collected and hidden in initWigets, then faded back in near the end of showDataRator.
	/// </summary>
	private UIWidget[] rewardWigets;

	/// <summary>
	/// Set in UIUpdate. It chooses whether the orbit effect plays and whether the time-over label
	/// may appear.
	/// </summary>
	private bool WinResult;

	static Popup_RumbleBattleResult()
	{
		PopupInstance<Popup_RumbleBattleResult>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleResult>._IsBg = true;
		PopupInstance<Popup_RumbleBattleResult>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleResult>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleResult";
	}

	protected override void onInit()
	{
		base.onInit();
		IsEnableExit = false;
		initWigets();
		// Both particle prefabs are instantiated here, and UIUpdate stops them so they stay off
		// until their effect starts.
		GameObject original = Resources.Load("Prefabs/Particle/BattleResultParticle") as GameObject;
		CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, original).GetComponent<ParticleControl>();
		CircleParticle.cachedTransform.localPosition = new Vector3(0f, 144f, 0f);
		GameObject original2 = Resources.Load("Prefabs/Particle/BattleFinishTextParticle") as GameObject;
		ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, original2).GetComponent<ParticleControl>();
		ResultParticle.cachedTransform.localPosition = new Vector3(0f, 110f, 0f);
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		WinResult = SingleInstance<BattleDataManager>.Instance.IsBattleWin;
		// Defaults to win; only DRAW and LOSE override it, so any other status shows the win
		// sprite. The same string serves as both bundle name and asset name.
		string text = "UI_BattleResultPopup_Win_Atlas";
		string text2 = "win";
		BattleDataManager.ENUM_BATTLE_RESULT isBattleResultStatus = SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus;
		if (isBattleResultStatus == BattleDataManager.ENUM_BATTLE_RESULT.DRAW)
		{
			text = "UI_BattleResultPopup_Draw_Atlas";
			text2 = "draw";
		}
		else if (isBattleResultStatus == BattleDataManager.ENUM_BATTLE_RESULT.LOSE)
		{
			text = "UI_BattleResultPopup_Lose_Atlas";
			text2 = "lose";
		}
		HotEventSprite.cachedGameObject.SetActive(false);
		UIAtlas bundleObjectForGameObject = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(text, text, true, false);
		ArenaResultSprite.atlas = bundleObjectForGameObject;
		ArenaResultSprite.spriteName = text2;
		SingleInstance<GameManager>.Instance.setSpriteOriginSize(ArenaResultSprite, 1f);
		CircleParticle.Stop();
		CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		ResultParticle.Stop();
		ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		// The banner starts invisible at scale 0, and arenaResultEffect grows and fades it in.
		ArenaResultSprite.alpha = 0f;
		ArenaResultSprite.cachedTransform.localScale = new Vector3(0f, 0f, 0f);
		for (int i = 0; i < DecoSprite.Length; i++)
		{
			DecoSprite[i].fillAmount = 0f;
		}
		StartCoroutine(WaitForEffect());
	}

	private IEnumerator WaitForEffect()
	{
		int i = 0;
		// Waits five frames before any effect starts.
		while (i < 5)
		{
			yield return null;
			i++;
		}
		if (WinResult)
		{
			StartEffect();
			arenaResultEffect();
		}
		else
		{
			arenaResultEffect();
		}
	}

	private void StartEffect()
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "151108_battlemode_light", true, 1f);
		// sin(0) = 0 and cos(0) = 1, so the particle starts at (0, 364), the top of the circle.
		float num = Mathf.Sin(0f);
		float num2 = Mathf.Cos(0f);
		float z = 0f;
		CircleParticle.cachedTransform.localPosition = new Vector3(num * 220f, num2 * 220f + 144f, z);
		CircleParticle.Play();
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("easetype", iTween.EaseType.linear);
		hashtable.Add("time", 1f);
		hashtable.Add("delay", 0f);
		hashtable.Add("onupdatetarget", cachedGameObject);
		hashtable.Add("onupdate", "onUpdateEffect");
		hashtable.Add("oncompletetarget", cachedGameObject);
		// The angle runs from 0 to 360 degrees linearly over 1 s, and onUpdateEffect receives it
		// in degrees.
		hashtable.Add("from", 0f);
		hashtable.Add("to", 360f);
		iTween.ValueTo(cachedGameObject, hashtable);
		// The action line follows the orbiting particle's transform.
		ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);
	}

	private void onUpdateEffect(float value)
	{
		// Degrees are converted to radians with x from sine and y from cosine, so the path runs
		// clockwise from the top. For example, 90 degrees gives (220, 144).
		float num = Mathf.Sin(value * ((float)System.Math.PI / 180f));
		float num2 = Mathf.Cos(value * ((float)System.Math.PI / 180f));
		float z = 0f;
		CircleParticle.cachedTransform.localPosition = new Vector3(num * 220f, num2 * 220f + 144f, z);
		for (int i = 0; i < 2; i++)
		{
			switch (i)
			{
			case 0:
				// Deco 0 fills across angles 30 to 150 and deco 1 across 210 to 330. At 90 degrees
				// deco 0 gets (90 - 30) / 120 = 0.5. Outside each arc the formula falls below 0 or
				// rises above 1. This loop needs DecoSprite to hold at least two entries.
				DecoSprite[i].fillAmount = (value - 30f) / 120f;
				break;
			case 1:
				DecoSprite[i].fillAmount = (value - 210f) / 120f;
				break;
			}
		}
	}

	private void arenaResultEffect()
	{
		float time = 0.5f;
		float delay = 0.3f;
		ActionFinishDelegate onFinish = onFinishResultEffect;
		// Scale to 1.2 and alpha to 1 share a 0.5 s time and a 0.3 s delay. Only the scale action
		// carries the finish callback.
		ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut, ArenaResultCached, new Vector3(1.2f, 1.2f, 1f), time, delay, onFinish, false, 1f);
		ArenaResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, ArenaResultSprite, 1f, time, delay, null, false);
	}

	private void onFinishResultEffect(GameObject targetObj)
	{
		ResultParticle.Play();
		// A zero-time scale back to 1 after 0.2 s settles the banner, while the result particle
		// plays and the stat sequence starts.
		ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn, ArenaResultCached, new Vector3(1f, 1f, 1f), 0f, 0.2f, null, false, 1f);
		setStartEvent();
	}

	public void ClickRumble(GameObject obj)
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}

	private void setStartEvent()
	{
		StartCoroutine(showDataRator());
	}

	private void initWigets()
	{
		timeOverLabel.alpha = 0f;
		// Pushes the buttons 300 units down. showDataRator adds the same 300 back at its end, so
		// the two offsets must stay matched.
		buttonArea.cachedTransform.localPosition = buttonArea.cachedTransform.localPosition + new Vector3(0f, -300f, 0f);
		rewardWigets = rewardArea.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < rewardWigets.Length; i++)
		{
			rewardWigets[i].alpha = 0f;
		}
		UIWidget[] componentsInChildren = pointArea.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget uIWidget in componentsInChildren)
		{
			uIWidget.alpha = 0f;
		}
		totalPointValueLabel.text = "0 Pt";
		weekValueAddLabel.text = string.Empty;
		// Shows the rank from before this battle. For example, Rank 12 with ChangeRank -3 shows
		// 15, and the counter later jumps to 12.
		int num = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank - MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.ChangeRank;
		rankValueLabel.text = num.ToString("#.#");
		// "(+0)" is shown when the rank did not change; otherwise the label stays empty until
		// showDataRator fills it.
		if (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.ChangeRank == 0)
		{
			rankValueAddLabel.text = "(+0)";
		}
		else
		{
			rankValueAddLabel.text = string.Empty;
		}
	}

	private IEnumerator showDataRator()
	{
		float delayDuration = 0.5f;
		// The time-over label can appear only on a non-win whose battle timer ran out.
		// delayDuration is used as the fade length, not as a wait.
		if (!WinResult && SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.IsTimeOver)
		{
			StartCoroutine(TargetWigetsFadeInRator(new UIWidget[1]
			{
				timeOverLabel
			}, delayDuration));
		}
		// delayActionArea is 0, so the waits on it set no fixed spacing between rows.
		float delayActionArea = 0f;
		// Account values are read once here, before the first wait, so later changes do not reach
		// this display.
		int rank = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Rank;
		int addRank = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.ChangeRank;
		int totalPoint = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.Point;
		int rewardMeral = MonoSingleInstance<AccountManager>.Instance.Player.Garnet.ChangeValue;
		float weekWinValue = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.SeasonWin;
		float weekLoseValue = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.SeasonLose;
		// The weekly win rate is a percentage. For example, 3 wins and 1 loss give 75. The int
		// cast at the counter truncates, so 66.67 shows 66.
		float winRate = weekWinValue / (weekWinValue + weekLoseValue) * 100f;
		yield return new WaitForSeconds(1f);
		// The arrow sprite joins the fade only when the rank changed.
		if (addRank == 0)
		{
			StartCoroutine(TargetWigetsFadeInRator(new UIWidget[3]
			{
				rankLabel,
				rankValueLabel,
				rankValueAddLabel
			}, 0.5f));
		}
		else
		{
			StartCoroutine(TargetWigetsFadeInRator(new UIWidget[4]
			{
				rankLabel,
				rankValueLabel,
				rankValueAddLabel,
				rankTypeSprite
			}, 0.5f));
		}
		yield return new WaitForSeconds(delayActionArea);
		StartCoroutine(ValueCountRator(rankValueLabel, "{0}", rank - addRank, rank));
		Transform transform = rankValueAddLabel.cachedTransform;
		Vector3 localPosition = rankValueLabel.cachedTransform.localPosition;
		// Places the change label 10 units to the right of the rank value, using the value label's
		// current width, and puts the arrow 35 units further right.
		float x = 10 + rankValueLabel.width;
		Vector3 vector = (transform.localPosition = localPosition + new Vector3(x, 0f, 0f));
		rankTypeSprite.cachedTransform.localPosition = vector + new Vector3(35f, 0f, 0f);
		if (addRank == 0)
		{
			rankTypeSprite.alpha = 0f;
			rankValueAddLabel.text = "(+0)";
		}
		else if (addRank > 0)
		{
			rankTypeSprite.spriteName = "v1_stat_arrow1";
			StartCoroutine(ValueCountRator(rankValueAddLabel, "(       {0})", 0, addRank));
		}
		else
		{
			rankTypeSprite.spriteName = "v1_stat_arrow2";
			// A negative change is shown as its magnitude beside the second arrow sprite. For
			// example, -4 shows 4.
			int intValue = addRank * -1;
			StartCoroutine(ValueCountRator(rankValueAddLabel, "(       {0})", 0, intValue));
		}
		yield return new WaitForSeconds(delayActionArea);
		StartCoroutine(TargetWigetsFadeInRator(new UIWidget[2]
		{
			totalPointLabel,
			totalPointValueLabel
		}, 0.5f));
		StartCoroutine(ValueCountRator(totalPointValueLabel, "{0} Pt", 0, totalPoint));
		yield return new WaitForSeconds(delayActionArea);
		StartCoroutine(TargetWigetsFadeInRator(new UIWidget[3]
		{
			weekLabel,
			weekValueLabel,
			weekValueAddLabel
		}, 0.5f));
		string text = SingleInstance<StringManager>.Instance.getString("WinValue");
		string text2 = SingleInstance<StringManager>.Instance.getString("LoseValue");
		// The localized win and loss format strings are filled with the season counts and joined
		// with a space.
		text = CommonNew.StrBuilder.AppendFormat(text, weekWinValue).ToString();
		text2 = CommonNew.StrBuilder.AppendFormat(text2, weekLoseValue).ToString();
		weekValueLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", text, text2).ToString();
		yield return new WaitForSeconds(0.5f);
		string strWinRateFormat = SingleInstance<StringManager>.Instance.getString("WinRateValue");
		StartCoroutine(TargetWigetsFadeInRator(new UIWidget[1]
		{
			weekValueAddLabel
		}, 0.5f));
		// Lines up the win-rate label 10 units to the right of the record label's current width.
		Transform transform2 = weekValueAddLabel.cachedTransform;
		Vector3 localPosition2 = weekValueLabel.cachedTransform.localPosition;
		float x2 = 10 + weekValueLabel.width;
		transform2.localPosition = localPosition2 + new Vector3(x2, 0f, 0f);
		StartCoroutine(ValueCountRator(weekValueAddLabel, strWinRateFormat, 0, (int)winRate));
		yield return new WaitForSeconds(delayActionArea);
		StartCoroutine(TargetWigetsFadeInRator(rewardWigets, 0.5f));
		RewardPrice.setPrice(rewardMeral, Item.ENUM_ITEM_BUY_TYPE.GARNET, false);
		// The hot-event badge shows whenever the game JSON has a HOT_EVENT entry.
		HotEventSprite.cachedGameObject.SetActive(SingleInstance<PlayGameManager>.Instance.jsonNode["HOT_EVENT"] != null);
		yield return new WaitForSeconds(delayActionArea);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("looptype", iTween.LoopType.none);
		hashtable.Add("islocal", true);
		hashtable.Add("easetype", iTween.EaseType.easeInOutQuart);
		hashtable.Add("time", 0.5f);
		hashtable.Add("delay", 0.5f);
		hashtable.Add("ignoretimescale", true);
		// Adds back the 300-unit drop from initWigets. ignoretimescale makes the slide run on
		// unscaled time.
		hashtable.Add("position", buttonArea.cachedTransform.localPosition + new Vector3(0f, 300f, 0f));
		iTween.MoveTo(buttonArea.cachedGameObject, hashtable);
	}

	/// <summary>
	/// Fades widgets from 0 to 1 with a sine ease-out. At half the duration t = 0.5, which maps to
	/// sin(π/4) ≈ 0.71.
	/// </summary>
	private IEnumerator TargetWigetsFadeInRator(UIWidget[] targetWigets, float duration)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.deltaTime;
			// Clamping to the full duration guarantees the last pass sets alpha exactly 1 before
			// the loop ends.
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * (float)System.Math.PI * 0.5f);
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
	/// There is no counting animation: the label jumps straight to endValue and startValue is not
	/// used. A value of 0 shows as 0.
	/// </summary>
	private IEnumerator ValueCountRator(UILabel targetLabel, string strFormat, int startValue, int endValue)
	{
		targetLabel.text = CommonNew.StrBuilder.AppendFormat(strFormat, endValue.ToString("0")).ToString();
		yield return null;
	}
}
