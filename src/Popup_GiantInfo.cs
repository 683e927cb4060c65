/*
 * Shows a single giant's details and lets the player raise its five upgradeable levels, spending
 * giant pieces. Assigning UserGiant fills the labels and art, records each level as its starting
 * value and selects the first skill cell. Each outside-tutorial level-up raises the level on the
 * Giant at once and adds its price to AllPrice. The server request is sent on exit, listing only
 * levels that differ from the recorded start. During tutorial 7 each level-up is sent at once. The
 * story toggle fades the story text in or out and drives the Spine alpha from the same tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;
using Random = UnityEngine.Random;

public class Popup_GiantInfo : PopupInstance<Popup_GiantInfo>
{
	public UILabel GiantTitleLabel;

	public UILabel GiantNameLabel;

	public UILabel GiantStoryLabel;

	public UIWidget GiantStoryWidget;

	private TweenAlpha GiantStoryTween;

	public TweenAlpha GiantStoryTouchTween;

	public UIButton GiantStoryButton;

	private UIWidget GiantStoryTouchWidget;

	private Cell_GiantInfoSkillInfo[] GiantSkillInfo;

	public SkeletonAnimation Spine;

	public SkeletonAnimation GiantminiSpine;

	public UIPanel UIParent;

	public UISprite BgSprite;

	public UIPanel EffectPanel;

	private bool IsAnimating;

	private Giant _UserGiant;

	public UISprite SkillInfoLeftSprite;

	public UISprite SkillInfoRightSprite;

	public UISprite SkillInfoArrowSprite;

	public GameObject GiantSkillNameObj;

	public UILabel GiantSkillNameLabel;

	public UILabel GiantSkillCoolDownLabel;

	public UILabel GiantSkillCommentLabel;

	public UIButton SkillUpgrade;

	public CommonPrice SkillUpgradePrice;

	private int SkillMaxUpgradeLevel;

	private int SelectPrice;

	private Cell_GiantInfoSkillInfo SelectedSkillInfo;

	private List<ParticleControl> SkillUpgradeParticleList;

	public UIScrollView GiantStoryScroll;

	/// <summary>
	/// Running cost of level-ups applied locally but not yet sent; it is added to each
	/// affordability check and shown as a pending deduction.
	/// </summary>
	private int AllPrice;

	/// <summary>
	/// These five values are captured when UserGiant is set, and RequestGiantLevelUp compares
	/// against them to find the changed levels.
	/// </summary>
	private int PassiveOriginLevel;

	private int SkillOriginLevel;

	private int TimeOriginLevel;

	private int GaugeOriginLevel;

	private int BattlePointOriginLevel;

	public Giant UserGiant
	{
		get
		{
			return _UserGiant;
		}
		set
		{
			_UserGiant = value;
			// A new giant starts with no pending cost, including when the value is null.
			AllPrice = 0;
			if (UserGiant == null)
			{
				return;
			}
			GiantTitleLabel.text = UserGiant.GiantTitle;
			GiantNameLabel.text = UserGiant.GiantName;
			GiantStoryLabel.text = UserGiant.GiantComment;
			PassiveOriginLevel = UserGiant.GiantPassiveLevel;
			SkillOriginLevel = UserGiant.GiantSkillLevel;
			TimeOriginLevel = UserGiant.UserGiantSummonTimeLevel;
			GaugeOriginLevel = UserGiant.UserGiantGaugeLevel;
			BattlePointOriginLevel = UserGiant.UserGiantBattlePointLevel;
			SingleInstance<SpineManager>.Instance.ChangeCharacterSpine(Spine, UserGiant.UserCreature);
			string text = CommonNew.StrBuilder.AppendFormat("UI_GiantInfo_Bg{0}_Atlas", UserGiant.GiantNo).ToString();
			BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(text, text);
			// The loop index is cast to the skill-type enum, so the child order of the cells must
			// follow the enum order.
			for (int i = 0; i < GiantSkillInfo.Length; i++)
			{
				GiantSkillInfo[i].setGiantSkill(UserGiant, (Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE)i);
			}
			// Per-giant placement of the large Spine; a GiantNo outside 1–5 keeps whatever
			// position was set before.
			switch (UserGiant.GiantNo)
			{
			case 1:
				Spine.cachedTransform.localPosition = new Vector3(-300f, -260f, 0f);
				break;
			case 2:
			case 3:
				Spine.cachedTransform.localPosition = new Vector3(-300f, -200f, 0f);
				break;
			case 4:
				Spine.cachedTransform.localPosition = new Vector3(-300f, -340f, 0f);
				break;
			case 5:
				Spine.cachedTransform.localPosition = new Vector3(-215f, -290f, 0f);
				break;
			}
			// The upgrade button and its price are only shown for an enabled giant.
			SkillUpgrade.cachedGameObject.SetActive(UserGiant.IsEnableGiant);
			SkillUpgradePrice.cachedGameObject.SetActive(UserGiant.IsEnableGiant);
			Spine.state.Event += EvetSpineAnimation;
			Spine.state.SetAnimation(0, "idle_battle", true);
			SingleInstance<SpineManager>.Instance.ChangeSpine(GiantminiSpine, CommonNew.StrBuilder.AppendFormat("GiantMinimiData_{0}", UserGiant.UserCreature.mInfo.CharNo).ToString());
			GiantminiSpine.state.SetAnimation(0, "idle", true);
			// Selecting the first cell positions the arrow and fills the skill name, comment and
			// price for the new giant.
			onClickGiantSkill(GiantSkillInfo[0]);
		}
	}

	/// <summary>
	/// Static popup settings: a background that does not close the popup on tap, blocked touches
	/// behind, and the prefab path to load.
	/// </summary>
	static Popup_GiantInfo()
	{
		PopupInstance<Popup_GiantInfo>._IsBg = true;
		PopupInstance<Popup_GiantInfo>._IsBgExit = false;
		PopupInstance<Popup_GiantInfo>._IsPreventTouch = true;
		PopupInstance<Popup_GiantInfo>._PopupName = "Prefabs/UI/Popup/Popup_GiantInfo/Popup_GiantInfo";
	}

	protected override void onInit()
	{
		base.onInit();
		IsAnimating = false;
		GiantStoryTween = GiantStoryWidget.GetComponent<TweenAlpha>();
		GiantStoryTouchWidget = GiantStoryTouchTween.GetComponent<UIWidget>();
		SkillUpgradeParticleList = new List<ParticleControl>();
		EventDelegate item = new EventDelegate();
		item.Set(this, "onClickStory");
		GiantStoryButton.onClick.Add(item);
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.Set(this, "onFinishStory");
		GiantStoryTouchTween.SetOnFinished(eventDelegate);
		// The cells are found once here; their order sets both the setter's skill types and the
		// order used in RequestGiantLevelUp.
		GiantSkillInfo = GetComponentsInChildren<Cell_GiantInfoSkillInfo>();
		for (int i = 0; i < GiantSkillInfo.Length; i++)
		{
			EventDelegate eventDelegate2 = new EventDelegate();
			eventDelegate2.Set(this, "onClickGiantSkill");
			// Binds each cell as the argument, so one onClickGiantSkill handler serves every cell.
			eventDelegate2.parameters[0].value = GiantSkillInfo[i];
			GiantSkillInfo[i].Button.onClick.Add(eventDelegate2);
		}
		EventDelegate item2 = new EventDelegate();
		item2.Set(this, "onClickGiantSkillLevelUp");
		SkillUpgrade.onClick.Add(item2);
		// Pre-creates 20 upgrade particles under the effect panel; UpdateSkillLevel reuses an
		// inactive one rather than instantiating.
		GameObject original = Resources.Load("Prefabs/Particle/GiantSkillUpgradeParticle") as GameObject;
		for (int j = 0; j < 20; j++)
		{
			ParticleControl item3 = NGUITools.AddChild(EffectPanel.cachedGameObject, original).GetComponent<ParticleControl>();
			SkillUpgradeParticleList.Add(item3);
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		// int.Parse throws if the client data value is not an integer.
		SkillMaxUpgradeLevel = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GiantSkillMaxUpgrade"));
		ResetStoryView();
		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Giant"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		HideUI();
		// Each particle is stopped, put on the effect panel's sorting order and given a 0.2 second
		// lifetime on every child system.
		for (int i = 0; i < SkillUpgradeParticleList.Count; i++)
		{
			SkillUpgradeParticleList[i].Stop();
			SkillUpgradeParticleList[i].SetSortingOrder(EffectPanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			for (int j = 0; j < SkillUpgradeParticleList[i].control.Length; j++)
			{
				SkillUpgradeParticleList[i].control[j].GetComponent<ParticleSystem>().startLifetime = 0.2f;
			}
		}
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}

	private void EvetSpineAnimation(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string text = e.ToString();
		// Any Spine event whose text contains "sound" is passed to the sound manager with the
		// giant's character number and handles nothing else.
		if (text.Contains("sound"))
		{
			string[] array = text.Split('/');
			SingleInstance<SoundManager>.Instance.playSoundEvent(UserGiant.UserCreature.mInfo.CharNo, text);
			return;
		}
		switch (e.ToString())
		{
		// After a one-shot action such as "win", the giant returns to the looping idle animation.
		case "actFinish":
			Spine.state.SetAnimation(0, "idle_battle", true);
			break;
		}
	}

	private void onClickStory()
	{
		// Blocks re-entry until onFinishStory, which the touch-hint tween's finish callback calls.
		if (IsAnimating)
		{
			return;
		}
		IsAnimating = true;
		float endValue = 0f;
		// A story alpha of exactly 0 means hidden: fade the story in, fade the touch hint out and
		// aim the Spine at 0.2 alpha; otherwise reverse everything and aim at 1.
		if (GiantStoryTween.value == 0f)
		{
			GiantStoryTween.ResetToBeginning();
			GiantStoryTween.from = 0f;
			GiantStoryTween.to = 1f;
			GiantStoryTween.duration = 0.5f;
			GiantStoryTouchTween.ResetToBeginning();
			GiantStoryTouchTween.from = 1f;
			GiantStoryTouchTween.to = 0f;
			GiantStoryTouchTween.duration = 0.5f;
			endValue = 0.2f;
		}
		else
		{
			GiantStoryTouchTween.ResetToBeginning();
			GiantStoryTouchTween.from = 0f;
			GiantStoryTouchTween.to = 1f;
			GiantStoryTouchTween.duration = 0.5f;
			GiantStoryTween.ResetToBeginning();
			GiantStoryTween.from = 1f;
			GiantStoryTween.to = 0f;
			GiantStoryTween.duration = 0.5f;
			endValue = 1f;
		}
		GiantStoryTouchTween.Play();
		GiantStoryTween.Play();
		// Started by name so that onFinishStory can stop it by name.
		StartCoroutine("SpineAlphaRoutine", endValue);
	}

	private IEnumerator SpineAlphaRoutine(float EndValue)
	{
		// Alpha is interpolated from the starting value by the story tween's factor; from 1 toward
		// 0.2 at factor 0.5 gives 0.6.
		float StartValue = Spine.skeleton.a;
		float Range = EndValue - Spine.skeleton.a;
		// The loop has no exit; it runs until onFinishStory stops it.
		while (true)
		{
			Debug.Log(GiantStoryTween.tweenFactor);
			Spine.skeleton.SetColor(new global::UnityEngine.Color(1f, 1f, 1f, StartValue + Range * GiantStoryTween.tweenFactor));
			yield return null;
		}
	}

	private void onFinishStory()
	{
		IsAnimating = false;
		StopCoroutine("SpineAlphaRoutine");
	}

	/// <summary>
	/// Returns the story to hidden with the hint visible and both tweens idle, and restores the
	/// Spine to full opacity, ready for the next onClickStory check.
	/// </summary>
	private void ResetStoryView()
	{
		IsAnimating = false;
		GiantStoryScroll.ResetPosition();
		GiantStoryTouchTween.ResetToBeginning();
		GiantStoryTween.ResetToBeginning();
		GiantStoryTween.enabled = false;
		GiantStoryTouchTween.enabled = false;
		GiantStoryTouchTween.value = 1f;
		GiantStoryTween.value = 0f;
		GiantStoryTween.from = 0f;
		Spine.skeleton.SetColor(new global::UnityEngine.Color(1f, 1f, 1f, 1f));
	}

	private void onClickGiantSkill(Cell_GiantInfoSkillInfo cell)
	{
		SelectedSkillInfo = cell;
		Vector3 localPosition = cell.cachedTransform.localPosition;
		// The arrow sits 360 left of the cell, and the two panel halves split around it; a cell at
		// x 400 gives arrow x 40, left width 304 and right width 224.
		float num = localPosition.x - 360f;
		SkillInfoArrowSprite.cachedTransform.localPosition = new Vector3(num, SkillInfoArrowSprite.cachedTransform.localPosition.y, 0f);
		SkillInfoLeftSprite.width = Mathf.CeilToInt(264f + num);
		SkillInfoRightSprite.width = Mathf.CeilToInt(Mathf.Abs(-264f + num));
		UpdateSkillInfo();
	}

	/// <summary>
	/// Does nothing while content 7 is locked, and refuses once the selected level has reached the
	/// configured maximum. During tutorial 7 the level is raised and sent to the server at once.
	/// Otherwise the player must afford all pending upgrades plus this one; the level is then
	/// raised only in memory and its price added to AllPrice.
	/// </summary>
	private void onClickGiantSkillLevelUp()
	{
		if (!SingleInstance<TutorialManager>.Instance.IsAbleContent(7))
		{
			return;
		}
		int num = 0;
		switch (SelectedSkillInfo.SkillType)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
			num = UserGiant.GiantPassiveLevel;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
			num = UserGiant.GiantSkillLevel;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			num = UserGiant.UserGiantSummonTimeLevel;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			num = UserGiant.UserGiantGaugeLevel;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			num = UserGiant.UserGiantBattlePointLevel;
			break;
		}
		if (SkillMaxUpgradeLevel <= num)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GiantInfoSkillLevelUpError"));
		}
		else if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(7))
		{
			UpgradeSkillLevel();
			RequestGiantLevelUp();
		}
		else if (MonoSingleInstance<AccountManager>.Instance.checkForResource(SkillUpgradePrice._type, AllPrice + SelectPrice))
		{
			UpgradeSkillLevel();
			AllPrice += SelectPrice;
			UpdateSkillLevel();
		}
	}

	/// <summary>
	/// Changes only the in-memory Giant; nothing reaches the server until RequestGiantLevelUp.
	/// </summary>
	private void UpgradeSkillLevel()
	{
		switch (SelectedSkillInfo.SkillType)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
			UserGiant.GiantPassiveLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
			UserGiant.GiantSkillLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			UserGiant.UserGiantSummonTimeLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			UserGiant.UserGiantGaugeLevel++;
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			UserGiant.UserGiantBattlePointLevel++;
			break;
		}
	}

	/// <summary>
	/// Refreshes the selected cell and the info panel, then launches the first inactive pooled
	/// particle; if all 20 are active no particle plays.
	/// </summary>
	private void UpdateSkillLevel()
	{
		SelectedSkillInfo.UpdateGiantSkill();
		UpdateSkillInfo();
		for (int i = 0; i < SkillUpgradeParticleList.Count; i++)
		{
			if (!SkillUpgradeParticleList[i].cachedGameObject.activeSelf)
			{
				SkillUpgradeParticleList[i].cachedTransform.position = SelectedSkillInfo.cachedTransform.position;
				SkillUpgradeParticleList[i].Play();
				// Particles fly toward the giant's body, which sits further left for GiantNo 3.
				Vector3 position = new Vector3(-300f, 0f, 0f);
				switch (UserGiant.GiantNo)
				{
				case 3:
					position = new Vector3(-330f, 0f, 0f);
					break;
				}
				// The curve's control point is randomised: x from 0 to 19 and 150–200 above the
				// start. FinishParticle runs when it lands.
				StaticCoroutine.Instance.setPoinyToMove(SkillUpgradeParticleList[i], SkillUpgradeParticleList[i].cachedTransform.localPosition, position, new Vector2(Random.Range(0, 20), SkillUpgradeParticleList[i].cachedTransform.localPosition.y + Random.Range(150f, 200f)), 0.3f, FinishParticle);
				break;
			}
		}
	}

	/// <summary>
	/// Stops any running flash on this object, then whitens the Spine to 1 over time scaled by what
	/// is left; from WhiteValue 0.6 that is 0.15 × 0.4 = 0.06 seconds.
	/// </summary>
	private void FinishParticle()
	{
		iTween.Stop(cachedGameObject);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.15f * (1f - Spine.WhiteValue));
		hashtable.Add("onupdatetarget", cachedGameObject);
		hashtable.Add("onupdate", "UpdateSpineUpgrade");
		hashtable.Add("oncompletetarget", cachedGameObject);
		hashtable.Add("oncomplete", "ReturnSpineUpgrade");
		hashtable.Add("from", Spine.WhiteValue);
		hashtable.Add("to", 1);
		iTween.ValueTo(cachedGameObject, hashtable);
	}

	private void UpdateSpineUpgrade(float Value)
	{
		Spine.WhiteValue = Value;
	}

	/// <summary>
	/// Fades the white flash back to 0 over 0.4 seconds, then plays the one-shot "win" animation.
	/// </summary>
	private void ReturnSpineUpgrade()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("time", 0.4f);
		hashtable.Add("onupdatetarget", cachedGameObject);
		hashtable.Add("onupdate", "UpdateSpineUpgrade");
		hashtable.Add("oncompletetarget", cachedGameObject);
		hashtable.Add("oncomplete", "FinishSpineUpgrade");
		hashtable.Add("from", 1);
		hashtable.Add("to", 0);
		iTween.ValueTo(cachedGameObject, hashtable);
	}

	private void FinishSpineUpgrade()
	{
		Spine.state.SetAnimation(0, "win", false);
	}

	/// <summary>
	/// Fills the name, cooldown and comment for the selected type and takes the next upgrade price
	/// from that type's current level. Summon time, gauge and battle point comments show the
	/// current value beside the value at the upgrade maximum.
	/// </summary>
	private void UpdateSkillInfo()
	{
		int sPrice = 0;
		Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE skillType = SelectedSkillInfo.SkillType;
		CreaturePassive creaturePassive;
		switch (skillType)
		{
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
			GiantSkillNameLabel.text = UserGiant.UserCreature.mPassiveList[0].Name;
			creaturePassive = UserGiant.UserCreature.mPassiveList[0];
			if (creaturePassive != null)
			{
				GiantSkillCoolDownLabel.cachedGameObject.SetActive(true);
				StringBuilder strBuilder = CommonNew.StrBuilder;
				strBuilder.Append("(");
				strBuilder.Append(SingleInstance<StringManager>.Instance.getString("CoolTime"));
				strBuilder.Append(" ");
				strBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), creaturePassive.PassiveCoolDown);
				strBuilder.Append(")");
				GiantSkillCoolDownLabel.text = strBuilder.ToString();
			}
			else
			{
				GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			}
			GiantSkillCommentLabel.text = UserGiant.UserCreature.mPassiveList[0].Comment;
			sPrice = Giant.getSkillPrice(UserGiant.GiantPassiveLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
		{
			GiantSkillCoolDownLabel.cachedGameObject.SetActive(true);
			GiantSkillNameLabel.text = UserGiant.UserCreature.mSkill1.Name;
			StringBuilder strBuilder2 = CommonNew.StrBuilder;
			strBuilder2.Append("(");
			strBuilder2.Append(SingleInstance<StringManager>.Instance.getString("CoolTime"));
			strBuilder2.Append(" ");
			strBuilder2.AppendFormat(SingleInstance<StringManager>.Instance.getString("Sec"), UserGiant.UserCreature.mAbility.coolDownToSkill1);
			strBuilder2.Append(")");
			GiantSkillCoolDownLabel.text = strBuilder2.ToString();
			GiantSkillCommentLabel.text = UserGiant.UserCreature.mSkill1.Comment;
			sPrice = Giant.getSkillPrice(UserGiant.GiantSkillLevel);
			break;
		}
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
			GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonTimeName");
			GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonTimeComment"), UserGiant.GiantSummonTime, UserGiant.GiantSummonTimeForLevel(Giant.GiantSkillUpgradeMax)).ToString();
			sPrice = Giant.getSkillPrice(UserGiant.UserGiantSummonTimeLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
			GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonGaugeName");
			GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonGaugeComment"), UserGiant.GiantSummonGaugeReduce, UserGiant.GiantSummonGaugeReduceForLevel(Giant.GiantSkillUpgradeMax)).ToString();
			sPrice = Giant.getSkillPrice(UserGiant.UserGiantGaugeLevel);
			break;
		case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
			GiantSkillNameLabel.text = SingleInstance<StringManager>.Instance.getString("GiantInfoSummonBattlePointName");
			GiantSkillCoolDownLabel.cachedGameObject.SetActive(false);
			// Battle point rates are shown as whole percents; 0.155 displays as 15.
			GiantSkillCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("GiantInfoSummonBattlePointComment"), (int)(UserGiant.GiantBattlePointRate * 100f), (int)(UserGiant.GiantBattlePointRateForLevel(Giant.GiantSkillUpgradeMax) * 100f)).ToString();
			sPrice = Giant.getSkillPrice(UserGiant.UserGiantBattlePointLevel);
			break;
		}
		NGUIManager.WidgetsSort(GiantSkillNameObj, 5f, UIWidget.Pivot.Right);
		// SelectPrice is the price of the next single level, which onClickGiantSkillLevelUp adds
		// to AllPrice.
		SelectPrice = sPrice;
		SkillUpgradePrice.setPrice(SelectPrice, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE, false);
		UserResource resourceUI = GlobalNavigation.NaviObj.getResourceUI(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		if (resourceUI != null)
		{
			// Shows the pending cost as a negative gap on the giant-piece display before it is
			// charged.
			resourceUI.ResourceGapValue = -AllPrice;
		}
	}

	/// <summary>
	/// With unsent upgrades, exit sends them first, and ResponseGiantLevelUp closes the popup on
	/// success.
	/// </summary>
	protected override void onClickExit()
	{
		if (AllPrice > 0)
		{
			RequestGiantLevelUp();
		}
		else
		{
			base.onClickExit();
		}
	}

	/// <summary>
	/// Builds a JSON object keyed by each skill type's enum number, holding only changed levels. If
	/// only SKILL went from 3 to 5, the body holds just the SKILL number mapped to 5. The result is
	/// posted with the giant's number.
	/// </summary>
	private void RequestGiantLevelUp()
	{
		JSONClass jSONClass = new JSONClass();
		for (int i = 0; i < GiantSkillInfo.Length; i++)
		{
			int num = 0;
			switch (GiantSkillInfo[i].SkillType)
			{
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.PASSIVE:
				if (UserGiant.GiantPassiveLevel == PassiveOriginLevel)
				{
					continue;
				}
				num = UserGiant.GiantPassiveLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SKILL:
				if (UserGiant.GiantSkillLevel == SkillOriginLevel)
				{
					continue;
				}
				num = UserGiant.GiantSkillLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_TIME:
				if (UserGiant.UserGiantSummonTimeLevel == TimeOriginLevel)
				{
					continue;
				}
				num = UserGiant.UserGiantSummonTimeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.SUMMON_GAUGE:
				if (UserGiant.UserGiantGaugeLevel == GaugeOriginLevel)
				{
					continue;
				}
				num = UserGiant.UserGiantGaugeLevel;
				break;
			case Cell_GiantInfoSkillInfo.ENUM_GIANTSKILL_TYPE.BATTLE_POINT:
				if (UserGiant.UserGiantBattlePointLevel == BattlePointOriginLevel)
				{
					continue;
				}
				num = UserGiant.UserGiantBattlePointLevel;
				break;
			}
			jSONClass.Add(((int)GiantSkillInfo[i].SkillType).ToString(), new JSONData(num));
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("giant_no", UserGiant.GiantNo.ToString());
		dictionary.Add("giant_skill_level", jSONClass.ToString());
		Action<JSONNode> successAction = null;
		// The tutorial keeps the popup open and plays the upgrade effect on reply; otherwise the
		// reply closes the popup.
		if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(7))
		{
			successAction = ResponseGiantLevelUpTutorial;
		}
		else
		{
			successAction = ResponseGiantLevelUp;
		}
		SingleInstance<NetworkManager>.Instance.requestApi("game_giant/giant_level_up.php", dictionary, successAction, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API);
	}

	/// <summary>
	/// The server has accepted the upgrades, so the popup closes and the pending-cost gap is
	/// cleared.
	/// </summary>
	private void ResponseGiantLevelUp(JSONNode data)
	{
		base.onClickExit();
		UserResource resourceUI = GlobalNavigation.NaviObj.getResourceUI(Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		if (resourceUI != null)
		{
			resourceUI.ResourceGapValue = 0;
		}
	}

	/// <summary>
	/// Plays the upgrade effect only after the server replies, then moves the tutorial on.
	/// </summary>
	private void ResponseGiantLevelUpTutorial(JSONNode data)
	{
		UpdateSkillLevel();
		SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
	}
}
