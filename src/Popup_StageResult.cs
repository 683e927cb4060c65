/*
 * Drives the end-of-stage result popup as one long chain of timed animations. UIUpdate prepares
 * everything at once: it parks areas off screen, zeroes alphas, builds the reward cells and the
 * ExpCharacter views, and formats the clear-time and clear-count labels. It then starts
 * WaitForEffect. From there each step starts the next, either through coroutines or through iTween
 * and Common_Action completion callbacks. The order is result banner, title effect (experience,
 * gold and rewards), creature experience, battle data, buttons, and last the level-up, quest,
 * tutorial and fail-guide follow-ups. State is shared through fields: the cached widget arrays,
 * the reward cells, the ExpCharacter list and its finish counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

/// <summary>
/// Shows the stage result after a battle, for a win or a loss. Its timing depends on the call order
/// set up in UIUpdate and on the callback chain described at each step.
/// </summary>
public class Popup_StageResult : PopupInstance<Popup_StageResult> {	
	public UISprite ArenaResultSprite;
	
	public Common_Action ArenaResultAction;
	public Common_Cached ArenaResultCached;
	
	public UIPanel ParticlePanel;
	
	public UISprite[] DecoSprite;
	public Common_Action[] DecoAction;
	
	public ActionLine ActionLineEffect;
	ParticleControl CircleParticle;
	ParticleControl ResultParticle;
	
	public StageClearStarTooltip[] starToolTip;
	
	public UILabel ClearCountLabel;
	
	public ParticleControl particleControl1;
	
	public Common_Cached infoArea;
	public UISprite infoAreaBg;
	
	public Common_Cached expArea;
	public Common_Cached goldArea;
	public Common_Cached starArea;
	public Common_Cached itemArea;
	public Common_Cached timeArea;
	
	public BattleData BattleDataArea;
	public Common_Cached[] BattleDataInfos;
	
	public Common_Cached CreatureArea;
	public UIGrid CreatureAreaGrid;
	
	public Common_Cached ButtonArea;
	public UIButton RetryButton;
	public UIButton ExitButton;
	public UIButton NextButton;
	
	public UISprite BackGroundSprite;
	public Common_Action BackGroundAction;
	
	public UISprite GoldStageBonusObj;
	public UISprite ExpStageBonusObj;
	
	public UILabel TimeLabel;
	
	/// <summary>
	/// Holds the ExpCharacter views added by setExpCharacterSpine, in front, left, right order for
	/// the slots that had a creature. Its Count is the number of finish callbacks
	/// expCharacterDelegate waits for.
	/// </summary>
	private List<ExpCharacter> expCharacterList = new List<ExpCharacter>();
	
	/// <summary>
	/// Duration in seconds shared by every slide in this popup: the info area, creature area,
	/// battle data area and button area moves.
	/// </summary>
	private float moveTime = 0.7f;
	
	public UIGrid DropGrid;
	
	public UILabel DropRewardLabel;
	public UILabel StageClearRewardLabel;
	public UILabel AllStarRewardLabel;
	public UILabel RareMonsterRewardLabel;
	public UILabel StageNoDropLabel;
	
	[SerializeField] UISprite BoxAreaLineSprite;
	
	ExpCharacter expCharacter1;
	ExpCharacter expCharacter2;
	ExpCharacter expCharacter3;
	
	ExpCharacter.ExpCharacterDelegate expDelegate1;
	ExpCharacter.ExpCharacterDelegate expDelegate2;
	ExpCharacter.ExpCharacterDelegate expDelegate3;
	
	Creature chaAbility1;
	Creature chaAbility2;
	Creature chaAbility3;
	
	/// <summary>
	/// Counts ExpCharacter finish callbacks. It is only ever incremented, and the battle data step
	/// starts when it equals expCharacterList.Count.
	/// </summary>
	int characterFinishCount = 0;
	
	/// <summary>
	/// Widget arrays are cached by initData. setStartInitData and StarAndTimeEvent read them, so
	/// both must run after initData.
	/// </summary>
	UIWidget[] expAreaWidgets;
	UIWidget[] goldAreaWidgets;
	UIWidget[] starAreaWidgets;
	UIWidget[] itemAreaWidgets;
	UIWidget[] buttonAreaWigets;
	
	/// <summary>
	/// Sets the shared popup configuration before any instance exists: touches are blocked, there
	/// is no background and no background-tap exit, and the prefab path used to load the popup.
	/// </summary>
	static Popup_StageResult() {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_StageResult/Popup_StageResult";
	}
	
	/// <summary>
	/// Called from setExpCharacterSpine during UIUpdate. It must run before setStartInitData, which
	/// reads these arrays.
	/// </summary>
	void initData() {
		expAreaWidgets = expArea.GetComponentsInChildren<UIWidget>();
		goldAreaWidgets = goldArea.GetComponentsInChildren<UIWidget>();
		starAreaWidgets = starArea.GetComponentsInChildren<UIWidget>();
		itemAreaWidgets = itemArea.GetComponentsInChildren<UIWidget>();
		buttonAreaWigets = ButtonArea.cachedGameObject.GetComponentsInChildren<UIWidget>();
		
		// Both areas start 1000 units below view. ExpCharacterStartRator later slides CreatureArea
		// to y 0, and moveInBattleDataArea brings BattleDataArea to (250, -80).
		CreatureArea.cachedTransform.localPosition = new Vector3(250.0f, -1000.0f, 0.0f);
		BattleDataArea.cachedTransform.localPosition = new Vector3(250.0f, -1000.0f, 0.0f);
		
		// Colliders stay off so no button can be pressed until buttonMoveFinish runs after the
		// button area has slid into place.
		RetryButton.GetComponent< BoxCollider >().enabled = false;
		ExitButton.GetComponent< BoxCollider >().enabled = false;
		NextButton.GetComponent< BoxCollider >().enabled = false;
		
		// The button area is parked below and deactivated. recoverButton reactivates it and slides
		// it up to y -45.
		ButtonArea.cachedTransform.localPosition = new Vector3(25.0f, -500.0f, 0.0f);
		ButtonArea.cachedGameObject.SetActive(false);
	}
	
	/// <summary>
	/// Animates the player's experience bar from the pre-battle ratio to the post-battle ratio.
	/// Lerp clamps its t to 0..1, so at the 1.5 speed factor each pass lasts about 0.67 seconds. On
	/// a level-up the bar first fills to 1, then resets to 0, updates the level label and refills
	/// to the new ratio. Example: 80/100 before, then a level-up with 30/120 after, runs 0.8 to
	/// 1.0, then 0 to 0.25.
	/// </summary>
	IEnumerator expGageRator(UISprite expGage, UILabel lvLabel) {
		
		float timer = 0.0f;
        float toExpGageAmount = 0.0f;
		
        // Start ratio uses the previous level's requirement (BeforeNeedExp), not the current
        // NeedExp.
        float startExpGage = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue / (float)MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp;
		
		float endExpGage;

        // Any level increase makes the first pass end at a full bar. The remaining experience is
        // shown by the second pass below.
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value > MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue)
        {
            endExpGage = 1.0f;
        }
        else
        {
            endExpGage = (float)MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value / (float)MonoSingleInstance<AccountManager>.Instance.Player.NeedExp;
        }
		
		// The loop stops once the interpolated value reaches the target. Because Lerp clamps at t
		// = 1, this is reached within about 0.67 seconds whatever the frame rate.
		while(true) {
			timer += Time.deltaTime * 1.5f;
			
			toExpGageAmount = Mathf.Lerp(startExpGage, endExpGage, timer);
			expGage.fillAmount = toExpGageAmount;
			
			if(toExpGageAmount >= endExpGage)
				break;
			
			yield return null;
		}
		
        // A full bar is cleared before the second pass, so the refill visibly starts from empty.
        if (expGage.fillAmount >= 1.0f) {
		    expGage.fillAmount = 0.0f;
	    }
		
		// Only a pass that reached 1.0 (a level-up) goes on to the second pass. Otherwise the
		// coroutine ends here with the bar at the post-battle ratio.
		if(toExpGageAmount >= 1.0f)
		{
			ChangeLevelSpriteInfo(lvLabel, MonoSingleInstance< AccountManager >.Instance.Player.Level.Value);
			
			startExpGage = 0.0f;
			timer = 0.0f;
			
			endExpGage = (float)MonoSingleInstance< AccountManager >.Instance.Player.Exp.Value / (float)MonoSingleInstance< AccountManager >.Instance.Player.NeedExp;
			
			while(true) {
				timer += Time.deltaTime * 1.5f;
			
				toExpGageAmount = Mathf.Lerp(startExpGage, endExpGage, timer);
			
				expGage.fillAmount = toExpGageAmount;
			
				if(toExpGageAmount >= endExpGage)
					break;
				
				yield return null;
			}
			
			
		}
	}
	
	[SerializeField] UIPanel goldParticlePanel;
	ParticleControl goldParticle;
	
	/// <summary>
	/// Counts the gold label up to targetAddGold. Each 0.02-second tick adds the largest power of
	/// ten (10,000,000 down to 10) that keeps the running total strictly below the target, and
	/// otherwise adds 1. Example: 2345 goes 1000, 2000, 2100, 2200, 2300, 2310 up to 2340, then
	/// 2341 up to 2345, which is 14 ticks. A target of zero or less skips the particle and the
	/// sound and writes the value at once.
	/// </summary>
	IEnumerator goldAddRator(UILabel goldLabel,int targetAddGold) {
		
		//	역플 골드를 획득하였을 시의 파티클
		if(targetAddGold > 0){
			goldParticle.Play();
			yield return new WaitForSeconds(0.1f);
			SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "goldGet");
		} else {
			goldLabel.text = string.Format("+{0}", targetAddGold);
			yield break;
		}
		
		// The loop ends only on exact equality. Since every step stays below the target until the
		// final +1 steps, the total always lands exactly on targetAddGold.
		int checkGold = 0;
		while(true) {
			
			if(checkGold == targetAddGold)
				break;
			
			if(checkGold + 10000000 < targetAddGold) {
				checkGold += 10000000;
			} else if(checkGold + 1000000 < targetAddGold) {
				checkGold += 1000000;				
			} else if(checkGold + 100000 < targetAddGold) {
				checkGold += 100000;
			} else if(checkGold + 10000 < targetAddGold) {
				checkGold += 10000;
			} else if(checkGold + 1000 < targetAddGold) {
				checkGold += 1000;
			} else if(checkGold + 100 < targetAddGold) {
				checkGold += 100;
			} else if(checkGold + 10 < targetAddGold) {
				checkGold += 10;
			} else {
				checkGold ++;
			}
			
			goldLabel.text = string.Format("+{0}", checkGold);
			
			yield return new WaitForSeconds(0.02f);
		}				
	}
	
	/// <summary>
	/// Writes the level text. expGageRator uses it to switch the label to the new level when the
	/// bar rolls over, and TitleEffectStartIE uses it to show the pre-battle level first.
	/// </summary>
	void ChangeLevelSpriteInfo(UILabel targetLevelLabel, int toLevel)
	{
		targetLevelLabel.text = string.Format("Lv {0}", toLevel);
	}
	
	
	
	
	
	/// <summary>
	/// The main reveal sequence, started by name from setStartEvent with a 1-second delay. It fades
	/// in the experience area and counts up experience. It fades in the gold area and counts up
	/// gold. It pops in the stage clear, all-star, rare monster and drop reward labels and cells
	/// one after another, 0.4 seconds apart. It then replays each filled cell with a star particle,
	/// slides the info area left, fades in its background, and finally starts
	/// ExpCharacterStartRator.
	/// </summary>
	IEnumerator TitleEffectStartIE(float delay) {
		
		UISprite expGage = expArea.cachedTransform.Find("ExpBg/ExpGage").GetComponent< UISprite >();
		UILabel lvLabel = expArea.cachedTransform.Find("LvLabel").GetComponent< UILabel >();
		
		UILabel nickLabel = expArea.cachedTransform.Find("NickLabel").GetComponent< UILabel >();
		UILabel expLabel = expArea.cachedTransform.Find("ExpValueLabel").GetComponent< UILabel >();
		UILabel goldLabel = goldArea.cachedTransform.Find("GoldValueLabel").GetComponent< UILabel >();
		
		UILabel expTitleLabel = expArea.cachedTransform.Find("ExpLabel").GetComponent< UILabel >();
		
		UISprite goldSprite = goldArea.cachedTransform.Find("GoldSprite").GetComponent< UISprite >();
		
		// The label starts at the pre-battle level. expGageRator switches it to the new level only
		// when the bar fills.
		ChangeLevelSpriteInfo(lvLabel, MonoSingleInstance< AccountManager >.Instance.Player.Level.BeforeValue);
		
		// Child lookups and label setup happen before this wait. Everything after it happens once
		// the delay has passed.
		yield return new WaitForSeconds(delay);
		
		// These locals hide the same-named fields within this method and are collected again at
		// this point.
		UIWidget[] expAreaWidgets = expArea.GetComponentsInChildren< UIWidget >();
		UIWidget[] goldAreaWidgets = goldArea.GetComponentsInChildren< UIWidget >();
		UIWidget[] starAreaWidgets = starArea.GetComponentsInChildren< UIWidget >();
		UIWidget[] itemAreaWidgets = itemArea.GetComponentsInChildren< UIWidget >();
		
		float timer = 0.0f;
		
		float StartVal = 0.0f;
		float EndVal = 1.0f;
		
		float speedTime = 10.0f;
		
		float waitTum = 0.0f;
		
		string targetNick = MonoSingleInstance< AccountManager >.Instance.Player.NickName;
		
		// Experience gained for the counter. On a level-up it is the remainder of the old level
		// plus the experience held in the new level. Example: 80 of 100 before and 30 after gives
		// 20 + 30 = 50. Otherwise it is the plain difference.
		int targetAddExp = 0;
        if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value > MonoSingleInstance<AccountManager>.Instance.Player.Level.BeforeValue) {
			targetAddExp = MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp - MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
			targetAddExp += MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value;
		} else {
			targetAddExp = MonoSingleInstance<AccountManager>.Instance.Player.Exp.Value - MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
		}
		
		// Gold gained comes straight from the player's Gold change value and is handed to
		// goldAddRator later.
		int targetAddGold = MonoSingleInstance< AccountManager >.Instance.Player.Gold.ChangeValue;
		
		
		
		float beforeExp = MonoSingleInstance<AccountManager>.Instance.Player.Exp.BeforeValue;
		float beforeMaxExp = MonoSingleInstance<AccountManager>.Instance.Player.BeforeNeedExp;
		
		// Same start ratio that expGageRator uses. It is applied now so the bar shows the old
		// value while the area fades in.
		float startExpAmountValue = beforeExp / beforeMaxExp;
		
		expGage.fillAmount = startExpAmountValue;
		
		// Title label and gold icon start collapsed. The scaleIconHash tweens below pop each one
		// back to full size.
		expTitleLabel.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		goldSprite.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		nickLabel.text = targetNick;
		expLabel.text = string.Empty;
		goldLabel.text = string.Empty;
		
		timer = 0.0f;
		float lerpTime = 0.5f;
		float currentLerpTime = 0.0f;
		bool isFinish = false;
		// Alpha fade from 0 to 1 over 0.5 seconds. When the clock passes lerpTime it is clamped,
		// so the last frame writes exactly 1 before the loop breaks.
		while(true) {
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				
				isFinish = true;
			}
			float perc = currentLerpTime / lerpTime;
			float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
			for(int i=0;i<expAreaWidgets.Length;i++) {
				expAreaWidgets[i].alpha = toAmount;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		
		int checkExp = 0;
		
		// Shared by the experience title and gold icon pops: a 0.3-second easeOutBack scale to 1.
		Hashtable scaleIconHash = new Hashtable();
		scaleIconHash.Add("looptype", iTween.LoopType.none);
		scaleIconHash.Add("islocal", true);
		scaleIconHash.Add("easetype", iTween.EaseType.easeOutBack);
		scaleIconHash.Add("delay", 0);
		scaleIconHash.Add("time", 0.3f);
		scaleIconHash.Add("scale", new Vector3(1,1,1));
		
		iTween.ScaleTo(expTitleLabel.cachedGameObject, scaleIconHash);
		
		
		Stage stage = SingleInstance< PlayGameManager >.Instance.TargetStage;
		
		// The bar animation runs in parallel with the numeric count below, rather than being
		// waited on.
		StartCoroutine(expGageRator(expGage, lvLabel));
		
		// Same step-down counting as goldAddRator but capped at steps of 10,000, one tick every
		// 0.02 seconds. For example, 250 counts 100, 200, 210 up to 250. A gain of zero or less
		// just prints the zero start value.
		if(targetAddExp > 0) {
			while(true) {
				
				if(checkExp == targetAddExp)
					break;
				
				if(checkExp + 10000 < targetAddExp) {
					checkExp += 10000;	
				} else if(checkExp + 1000 < targetAddExp) {
					checkExp += 1000;
				} else if(checkExp + 100 < targetAddExp) {
					checkExp += 100;
				} else if(checkExp + 10 < targetAddExp) {
					checkExp += 10;
				} else {
					checkExp ++;
				}
				
				expLabel.text = string.Format("+{0}", checkExp);
				
				yield return new WaitForSeconds(0.02f);
			}
		} else {
			expLabel.text = string.Format("+{0}", checkExp);
		}
		// The experience bonus badge appears only for stages whose bonus type is EXP. UIUpdate hid
		// it.
		ExpStageBonusObj.cachedGameObject.SetActive((stage.BonusType == Stage.ENUM_STAGE_BONUS_TYPE.EXP));
		
		timer = 0.0f;
		
		lerpTime = 0.5f;
		currentLerpTime = 0.0f;
		isFinish = false;
		while(true) {
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				
				isFinish = true;
			}
			float perc = currentLerpTime / lerpTime;

			float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
			for(int i=0;i<goldAreaWidgets.Length;i++) {
				goldAreaWidgets[i].alpha = toAmount;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		iTween.ScaleTo(goldSprite.cachedGameObject, scaleIconHash);
		
		// Gold counting runs on its own coroutine. Only the 0.5-second wait below separates it
		// from the reward reveal, so the two can overlap.
		StartCoroutine(goldAddRator(goldLabel, targetAddGold));
				
		yield return new WaitForSeconds(0.5f);
		
		
		// The gold bonus badge is shown only for GOLD-bonus stages, mirroring the experience badge
		// above.
		GoldStageBonusObj.cachedGameObject.SetActive((stage.BonusType == Stage.ENUM_STAGE_BONUS_TYPE.GOLD));
		
		float itemTime = 0.4f;
		float delayTime = 0.0f;
		
		// The tween settings differ only in target scale: labels go to 1, while reward labels and
		// item cells go to 0.9. All use easeOutElastic over itemTime and ignore time scale.
		Hashtable scaleLabelHash = new Hashtable();
		scaleLabelHash.Add("looptype", iTween.LoopType.none);
		scaleLabelHash.Add("islocal", true);
		scaleLabelHash.Add("easetype", iTween.EaseType.easeOutElastic);
		scaleLabelHash.Add("delay", 0);
		scaleLabelHash.Add("time", itemTime);
		scaleLabelHash.Add("ignoretimescale", true);
		scaleLabelHash.Add("scale", new Vector3(1,1,1));
		
		Hashtable scaleItemHash = new Hashtable();
		scaleItemHash.Add("looptype", iTween.LoopType.none);
		scaleItemHash.Add("islocal", true);
		scaleItemHash.Add("easetype", iTween.EaseType.easeOutElastic);
		scaleItemHash.Add("delay", 0);
		scaleItemHash.Add("time", itemTime);
		scaleItemHash.Add("ignoretimescale", true);
		scaleItemHash.Add("scale", new Vector3(0.9f,0.9f,0.9f));
		
		// Move template without a position. Each use clones it and adds its own target, because
		// Hashtable.Add throws on a key that is already present.
		Hashtable moveItemHash = new Hashtable();
		moveItemHash.Add("looptype", iTween.LoopType.none);
		moveItemHash.Add("islocal", true);
		moveItemHash.Add("easetype", iTween.EaseType.easeOutElastic);
		moveItemHash.Add("time", itemTime);
		moveItemHash.Add("delay", 0);
		moveItemHash.Add("ignoretimescale", true);
		
		#region ENUM_SCENARIO
		// Each reward block follows the same pattern. The label, scaled to zero in
		// setRewardItemInfo, pops to 0.9 while it starts 50 units lower and springs back to its
		// original position. Its cell, created as a child of the label, does the same.
		iTween.ScaleTo(StageClearRewardLabel.cachedGameObject, scaleItemHash);
				
		// The resting position is captured before the offset is applied, so the tween returns the
		// label exactly where the layout put it.
		Vector3 originClearPos = StageClearRewardLabel.cachedTransform.localPosition;
		StageClearRewardLabel.cachedTransform.localPosition = originClearPos - new Vector3(0.0f, 50.0f, 0.0f);
		
		Hashtable copyMove1 = (Hashtable)moveItemHash.Clone();
		copyMove1.Add("position", originClearPos);
				
		iTween.MoveTo(StageClearRewardLabel.cachedGameObject, copyMove1);

        // With no clear-reward box, the cell is given the NONE box type, so it still animates but
        // with that type.
        StageRewardBox Box1 = SingleInstance<BattleStageManager>.Instance.StageClearReward;
        if (Box1 != null)
        {
            StageClearReward.BoxParty(Box1.BoxType);
        }
        else
        {
            StageClearReward.BoxParty(StageRewardBox.ENUM_BOX_TYPE.NONE);
        }
		
		iTween.ScaleTo(StageClearReward.cachedGameObject, scaleItemHash);
				
		Vector3 originClearPos1 = StageClearReward.cachedTransform.localPosition;
		StageClearReward.cachedTransform.localPosition = originClearPos1 - new Vector3(0.0f, 50.0f, 0.0f);
		
		Hashtable copyMove2 = (Hashtable)moveItemHash.Clone();
		copyMove2.Add("position", originClearPos1);
		
		iTween.MoveTo(StageClearReward.cachedGameObject, copyMove2);

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Reward", "get_item");

        // The 0.4-second wait (itemTime plus a zero delayTime) spaces the clear, all-star, rare
        // monster and drop blocks so each reveal and its sound start one after another.
        yield return new WaitForSeconds(itemTime + delayTime);

        iTween.ScaleTo(AllStarRewardLabel.cachedGameObject, scaleItemHash);

        Vector3 originAllStarPos = AllStarRewardLabel.cachedTransform.localPosition;
        AllStarRewardLabel.cachedTransform.localPosition = originAllStarPos - new Vector3(0.0f, 50.0f, 0.0f);

        Hashtable copyMove3 = (Hashtable)moveItemHash.Clone();
        copyMove3.Add("position", originAllStarPos);

        iTween.MoveTo(AllStarRewardLabel.cachedGameObject, copyMove3);

        StageRewardBox Box2 = SingleInstance<BattleStageManager>.Instance.StageAllStarReward;
        if (Box2 != null)
        {
            StageAllStarReward.BoxParty(Box2.BoxType);
        }
        else
        {
            StageAllStarReward.BoxParty(StageRewardBox.ENUM_BOX_TYPE.NONE);
        }

        iTween.ScaleTo(StageAllStarReward.cachedGameObject, scaleItemHash);

        Vector3 originAllStarPos1 = StageAllStarReward.cachedTransform.localPosition;
        StageAllStarReward.cachedTransform.localPosition = originAllStarPos1 - new Vector3(0.0f, 50.0f, 0.0f);

        Hashtable copyMove4 = (Hashtable)moveItemHash.Clone();
        copyMove4.Add("position", originAllStarPos1);

        iTween.MoveTo(StageAllStarReward.cachedGameObject, copyMove4);

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Reward", "get_item");

        yield return new WaitForSeconds(itemTime + delayTime);

        iTween.ScaleTo(RareMonsterRewardLabel.cachedGameObject, scaleItemHash);

        Vector3 originRarePos = RareMonsterRewardLabel.cachedTransform.localPosition;
        RareMonsterRewardLabel.cachedTransform.localPosition = originRarePos - new Vector3(0.0f, 50.0f, 0.0f);

        Hashtable copyMove5 = (Hashtable)moveItemHash.Clone();
        copyMove5.Add("position", originRarePos);

        iTween.MoveTo(RareMonsterRewardLabel.cachedGameObject, copyMove5);

        StageRewardBox Box3 = SingleInstance<BattleStageManager>.Instance.StageRareMonsterReward;
        if (Box3 != null)
        {
            RareMonsterReward.BoxParty(Box3.BoxType);
        }
        else
        {
            RareMonsterReward.BoxParty(StageRewardBox.ENUM_BOX_TYPE.NONE);
        }

        iTween.ScaleTo(RareMonsterReward.cachedGameObject, scaleItemHash);

        Vector3 originRarePos1 = RareMonsterReward.cachedTransform.localPosition;
        RareMonsterReward.cachedTransform.localPosition = originRarePos1 - new Vector3(0.0f, 50.0f, 0.0f);

        Hashtable copyMove6 = (Hashtable)moveItemHash.Clone();
        copyMove6.Add("position", originRarePos1);

        iTween.MoveTo(RareMonsterReward.cachedGameObject, copyMove6);

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Reward", "get_item");

		yield return new WaitForSeconds(itemTime + delayTime);

        BoxAreaLineSprite.cachedGameObject.SetActive(true);

        iTween.ScaleTo(DropRewardLabel.cachedGameObject, scaleItemHash);

        Vector3 originDropPos = DropRewardLabel.cachedTransform.localPosition;
        DropRewardLabel.cachedTransform.localPosition = originDropPos - new Vector3(0.0f, 50.0f, 0.0f);

        Hashtable copyMove7 = (Hashtable)moveItemHash.Clone();
        copyMove7.Add("position", originDropPos);

        iTween.MoveTo(DropRewardLabel.cachedGameObject, copyMove7);

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Reward", "get_item");

		yield return new WaitForSeconds(itemTime + delayTime);

        {
            // Reads the drop list again here. DropItemList was built from the same list in
            // setRewardItemInfo, so the two normally have equal length.
            List<StageRewardBox> RewardList = SingleInstance<BattleStageManager>.Instance.stageRewardItems;

            for (int i = 0; i < RewardList.Count; ++i)
            {
                // The count guard skips the animation for an index with no matching cell. The
                // 0.4-second wait still happens for every reward entry.
                if (DropItemList.Count > i)
                {
                    DropItemList[i].BoxParty(RewardList[i].BoxType);

                    iTween.ScaleTo(DropItemList[i].cachedGameObject, scaleItemHash);

                    Vector3 originPos = DropItemList[i].cachedTransform.localPosition;
                    DropItemList[i].cachedTransform.localPosition = originPos - new Vector3(0.0f, 50.0f, 0.0f);

                    Hashtable copyMove = (Hashtable)moveItemHash.Clone();
                    copyMove.Add("position", originPos);

                    iTween.MoveTo(DropItemList[i].cachedGameObject, copyMove);

				    SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_Reward", "get_item");
                }

				yield return new WaitForSeconds(itemTime + delayTime);
            }

            // An empty drop list shows the no-drop label instead, with the same pop, slide and
            // sound.
            if (RewardList.Count == 0)
            {
                iTween.ScaleTo(StageNoDropLabel.cachedGameObject, scaleItemHash);

                Vector3 originNoDropPos = StageNoDropLabel.cachedTransform.localPosition;
                StageNoDropLabel.cachedTransform.localPosition = originNoDropPos - new Vector3(0.0f, 50.0f, 0.0f);

                Hashtable copyMove8 = (Hashtable)moveItemHash.Clone();
                copyMove8.Add("position", originNoDropPos);

                iTween.MoveTo(StageNoDropLabel.cachedGameObject, copyMove8);

                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item");

                yield return new WaitForSeconds(itemTime + delayTime);
            }
        }
        #endregion

        // waitTum is 0, so these waits add no fixed delay beyond resuming on a later frame.
        yield return new WaitForSeconds(waitTum);

        #region UI Event Parts

        // Second-pass pop: a faster 0.2-second easeOutBack scale to 0.9, used after each cell is
        // collapsed to zero again.
        Hashtable scaleHash1 = new Hashtable();
        scaleHash1.Add("looptype", iTween.LoopType.none);
        scaleHash1.Add("islocal", true);
        scaleHash1.Add("easetype", iTween.EaseType.easeOutBack);
        scaleHash1.Add("delay", 0);
        scaleHash1.Add("time", 0.2f);
        scaleHash1.Add("scale", new Vector3(0.9f, 0.9f, 0.9f));

        // Only the fixed reward cells that received a reward object get this replay. It attaches a
        // star particle, collapses the cell, waits 0.1 seconds, pops it back, and refreshes its
        // item display.
        if (StageClearReward.UserObj != null)
        {
            GameObject go = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishStar");
            go = NGUITools.AddChild(StageClearReward.cachedGameObject, go);
            ParticleControl pc = go.GetComponent< ParticleControl >();
            pc.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
            pc.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			StageClearReward.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.1f);
			iTween.ScaleTo(StageClearReward.cachedGameObject, scaleHash1);
			
			StageClearReward.UserObj = StageClearReward.UserObj;
			StageClearReward.setItemInfo(true);
			Item item = StageClearReward.UserObj as Item;
			// When this reward is the item the player was focusing on, userFocusItemNo is cleared
			// to 0 so no later cell matches it, and an extra highlight particle is added to the
			// cell.
			if(item != null && item.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo) {
				SingleInstance< PlayGameManager >.Instance.userFocusItemNo = 0;
				GameObject temp = (GameObject)Resources.Load("Prefabs/Particle/StageResultItemParticle");
				temp.transform.localPosition = new Vector3(0f, 0f, 0f);
				ParticleControl pc1 = NGUITools.AddChild(StageClearReward.cachedGameObject, temp).GetComponent<ParticleControl>();
				pc1.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);					
			}
        }

        if (StageAllStarReward.UserObj != null)
        {
            GameObject go = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishStar");
            go = NGUITools.AddChild(StageAllStarReward.cachedGameObject, go);
            ParticleControl pc = go.GetComponent< ParticleControl >();
            pc.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
            pc.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			StageAllStarReward.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.1f);
			iTween.ScaleTo(StageAllStarReward.cachedGameObject, scaleHash1);
			
			StageAllStarReward.UserObj = StageAllStarReward.UserObj;
			StageAllStarReward.setItemInfo(true);
			Item item1 = StageAllStarReward.UserObj as Item;
			if(item1 != null && item1.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo) {
				SingleInstance< PlayGameManager >.Instance.userFocusItemNo = 0;
				GameObject temp = (GameObject)Resources.Load("Prefabs/Particle/StageResultItemParticle");
				temp.transform.localPosition = new Vector3(0f, 0f, 0f);
				ParticleControl pc1 = NGUITools.AddChild(StageAllStarReward.cachedGameObject, temp).GetComponent<ParticleControl>();
				pc1.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			}
        }

        if (RareMonsterReward.UserObj != null)
        {
            GameObject go = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishStar");
            go = NGUITools.AddChild(RareMonsterReward.cachedGameObject, go);
            ParticleControl pc = go.GetComponent< ParticleControl >();
            pc.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
            pc.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			RareMonsterReward.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.1f);
			iTween.ScaleTo(RareMonsterReward.cachedGameObject, scaleHash1);
			
			RareMonsterReward.UserObj = RareMonsterReward.UserObj;
			RareMonsterReward.setItemInfo(true);
			Item item2 = RareMonsterReward.UserObj as Item;
			if(item2 != null && item2.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo) {
				SingleInstance< PlayGameManager >.Instance.userFocusItemNo = 0;
				GameObject temp = (GameObject)Resources.Load("Prefabs/Particle/StageResultItemParticle");
				temp.transform.localPosition = new Vector3(0f, 0f, 0f);
				ParticleControl pc1 = NGUITools.AddChild(RareMonsterReward.cachedGameObject, temp).GetComponent<ParticleControl>();
				pc1.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			}
        }

        // Unlike the three fixed cells, every drop cell gets the replay here without a UserObj
        // check, one after another 0.1 seconds apart.
        for (int i = 0; i < DropItemList.Count; ++i)
        {
            Cell_ItemDefaultInfo targetItem = DropItemList[i];

            GameObject go = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishStar");
            go = NGUITools.AddChild(targetItem.cachedGameObject, go);
            ParticleControl pc = go.GetComponent< ParticleControl >();
            pc.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
            pc.cachedTransform.localScale = new Vector3(1f, 1f, 1f);
            pc.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			targetItem.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			yield return new WaitForSeconds(0.1f);
			iTween.ScaleTo(targetItem.cachedGameObject, scaleHash1);
			
			targetItem.UserObj = targetItem.UserObj;
			targetItem.setItemInfo(true);
			Item item = targetItem.UserObj as Item;
			if(item != null && item.ItemNo == SingleInstance<PlayGameManager>.Instance.userFocusItemNo) {
				SingleInstance< PlayGameManager >.Instance.userFocusItemNo = 0;
				GameObject temp = (GameObject)Resources.Load("Prefabs/Particle/StageResultItemParticle");
				temp.transform.localPosition = new Vector3(0f, 0f, 0f);
				ParticleControl pc1 = NGUITools.AddChild(targetItem.cachedGameObject, temp).GetComponent<ParticleControl>();
				pc1.SetSortingOrder (SingleInstance<PopupManager>.Instance.PopupNowDepth, 9, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			}
        }

        #endregion

		yield return new WaitForSeconds(waitTum);
		#region Particle
		
		// Slides the info area 360 units to the left after a 0.2-second delay. This makes room for
		// the creature area that ExpCharacterStartRator brings up next.
		Hashtable move1 = new Hashtable();
		move1.Add("looptype", iTween.LoopType.none);
		move1.Add("islocal", true);
		move1.Add("easetype", iTween.EaseType.easeInOutQuart);
		move1.Add("time", moveTime);
		move1.Add("delay", 0.2f);
		move1.Add("ignoretimescale", true);
		move1.Add("position", infoArea.cachedTransform.localPosition + new Vector3(-360.0f,0.0f,0.0f));
		
		iTween.MoveTo(infoArea.cachedGameObject, move1);
		
		
		// The banner particles started by onFinishResultEffect and StartEffect are stopped as the
		// info area moves away.
		CircleParticle.Stop();
		ResultParticle.Stop();
		
		#endregion
		
		yield return new WaitForSeconds(waitTum);
			
		timer = 0.0f;
		
		lerpTime = 0.5f;
		currentLerpTime = 0.0f;
		isFinish = false;
		while(true) {
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				
				isFinish = true;
			}
			float perc = currentLerpTime / lerpTime;
			float toAmount = Mathf.Lerp(StartVal, EndVal, perc);
			infoAreaBg.alpha = toAmount;
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		// Started by name with a zero delay. It moves in the creature area and begins the
		// experience animation of each character.
		StartCoroutine("ExpCharacterStartRator", 0);
	}
	
	/// <summary>
	/// Runs only on a win, awaited from WaitForEffect before the banner effect. It assigns tooltip
	/// types, fades in the star area, pops one star per earned condition and fades in the clear
	/// time. Stars always fill slots 1, 2, 3 in order, counting conditions met rather than which
	/// ones.
	/// </summary>
	IEnumerator StarAndTimeEvent() {
		int starCount = 0;
		bool isOnStar1 = false;
		bool isOnStar2 = false;
		bool isOnStar3 = false;
		
		// Tooltip order puts earned conditions first (in STAR1, STAR2, STAR3 order), then unearned
		// ones. Example: win, star info 2 false and star info 1 true gives STAR1, STAR3, STAR2.
		List<StageClearStarTooltip.ENUM_TOOLTIP_TYPE> resultToolList = new List<StageClearStarTooltip.ENUM_TOOLTIP_TYPE>();
		if(SingleInstance< BattleDataManager >.Instance.IsBattleWin)
		{
			starCount++;
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR1);
			isOnStar1 = true;
		}
		
		
		// Star info index 2 maps to the STAR2 tooltip and index 1 to STAR3, as written here.
		if(SingleInstance< BattleDataManager >.Instance.GetStageStarInfo(2))
		{
			starCount++;
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR2);
			isOnStar2 = true;
		}
		
		if(SingleInstance< BattleDataManager >.Instance.GetStageStarInfo(1))
		{
			starCount++;
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR3);
			isOnStar3 = true;
		}
		
		
		if(!isOnStar1)
		{
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR1);
		}
		
		if(!isOnStar2)
		{
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR2);
		}
		
		if(!isOnStar3)
		{
			resultToolList.Add(StageClearStarTooltip.ENUM_TOOLTIP_TYPE.STAR3);
		}
		
		// The list always holds exactly three entries, one per type, so starToolTip must have at
		// most three elements.
		for(int i=0;i<starToolTip.Length;i++)
		{
			starToolTip[i].Type = resultToolList[i];
		}
		
		UISprite targetStarSprite1 = starArea.cachedTransform.Find("StarBg1Sprite/StarSprite").GetComponent< UISprite >();
		UISprite targetStarSprite2 = starArea.cachedTransform.Find("StarBg2Sprite/StarSprite").GetComponent< UISprite >();
		UISprite targetStarSprite3 = starArea.cachedTransform.Find("StarBg3Sprite/StarSprite").GetComponent< UISprite >();
		
		// Star sprites start at zero scale, so they stay invisible even while the area fades in.
		// setStarEffect grows them afterwards.
		targetStarSprite1.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		targetStarSprite2.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		targetStarSprite3.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		
		// Fades the star area widgets over 0.3 seconds. The first star sprite is excluded and
		// keeps the zero alpha from setStartInitData until setStarEffect raises it.
		float lerpTime = 0.3f;
		float currentLerpTime = 0.0f;
		bool isFinish = false;
		while(true) {
			currentLerpTime += Time.deltaTime;
			if(currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				
				isFinish = true;
			}
			float perc = currentLerpTime / lerpTime;

			float toAmount = Mathf.Lerp(0.0f, 1.0f, perc);
			for(int i=0;i<starAreaWidgets.Length;i++) {
				if(starAreaWidgets[i].cachedGameObject != targetStarSprite1.cachedGameObject)
					starAreaWidgets[i].alpha = toAmount;
			}
			
			if(isFinish)
				break;
			
			yield return null;
		}
		
		// Each earned star starts its effect 0.2 seconds after the previous one. The effects run
		// in parallel coroutines that are not awaited.
		if(starCount > 0) {
			StartCoroutine(setStarEffect(1, targetStarSprite1, true));
			yield return new WaitForSeconds(0.2f);
			
		}
		
		if(starCount > 1) {
			StartCoroutine(setStarEffect(2,targetStarSprite2,true));
			yield return new WaitForSeconds(0.2f);
			
		}
		
		if(starCount > 2) {
			StartCoroutine(setStarEffect(3,targetStarSprite3,true));
			yield return new WaitForSeconds(0.2f);
			
		}		
		
		// The final wait precedes the time label reveal. TimeLabel was zeroed in UIUpdate and is
		// brought toward alpha 1 here.
		yield return new WaitForSeconds(0.2f);
		
		Common_Action timeAction = TimeLabel.cachedGameObject.AddMissingComponent< Common_Action >();
		timeAction.ActionAlpha(ActionType.actionTo, ActionEaseType.linear, TimeLabel, 1.0f, 0.0f, 0.5f, null, true);
	}
	
	/// <summary>
	/// Raises the star's alpha over about a third of a second. It then spins the star two full
	/// turns while scaling it to 2x over 0.4 seconds. When the scale finishes, iTween calls the
	/// matching setStarBigComplete method on this popup's GameObject, chosen by starPos.
	/// </summary>
	IEnumerator setStarEffect(int starPos, UISprite targetStarSprite, bool isSuccess) {
		
		// A non-success star is tinted cyan. The only calls in this class pass true.
		if(!isSuccess) {
			targetStarSprite.color = Color.cyan;	
		}
		
			float timer = 0.0f;
			while(true) {
				timer += Time.deltaTime * 3.0f;
				float toAmount = Mathf.Lerp(0.0f, 1.0f, timer);
				targetStarSprite.alpha = toAmount;
				
				if(toAmount >= 1.0f)
					break;
				
				yield return null;
			}
			
			float toTime = 0.4f;
		
		
		Hashtable rotateHash1 = new Hashtable();
		rotateHash1.Add("looptype", iTween.LoopType.none);
		rotateHash1.Add("islocal", true);
		rotateHash1.Add("easetype", iTween.EaseType.easeOutBack);
		rotateHash1.Add("time", toTime * 1.2f);
		rotateHash1.Add("rotation", new Vector3(0,0,720.0f));
		
		iTween.RotateTo(targetStarSprite.cachedGameObject, rotateHash1);
		
		Hashtable scaleHash1 = new Hashtable();
		scaleHash1.Add("looptype", iTween.LoopType.none);
		scaleHash1.Add("islocal", true);
		scaleHash1.Add("easetype", iTween.EaseType.easeOutQuart);
		scaleHash1.Add("delay", 0);
		scaleHash1.Add("time", toTime);
		scaleHash1.Add("scale", new Vector3(2.0f,2.0f,1.0f));
		scaleHash1.Add("oncompletetarget", cachedGameObject);
		
		// Only positions 1 to 3 get a completion callback. Any other value grows the star without
		// settling it back.
		if(starPos == 1)
			scaleHash1.Add("oncomplete", "setStarBigComplete1");
		else if(starPos == 2)
			scaleHash1.Add("oncomplete", "setStarBigComplete2");
		else if(starPos == 3)
			scaleHash1.Add("oncomplete", "setStarBigComplete3");
		
		if(isSuccess)
			SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "151108_stage_result_star", false, 1.0f);
		
		iTween.ScaleTo(targetStarSprite.cachedGameObject, scaleHash1);
	}

    /// <summary>
    /// Completion for star 1. It settles the star from 2x back to 1x with easeInBack. It restarts
    /// its particle by deactivating and reactivating it, then sorts it just in front of the current
    /// popup depth. Methods 2 and 3 do the same for their slots.
    /// </summary>
    void setStarBigComplete1() {
        UISprite targetStarSprite1 = starArea.cachedTransform.Find("StarBg1Sprite/StarSprite").GetComponent< UISprite >();

		Hashtable scaleHash1 = new Hashtable();
		scaleHash1.Add("looptype", iTween.LoopType.none);
		scaleHash1.Add("islocal", true);
		scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
		scaleHash1.Add("time", 0.3f);
		scaleHash1.Add("scale", new Vector3(1.0f,1.0f,1.0f));
		
		iTween.ScaleTo(targetStarSprite1.cachedGameObject, scaleHash1);
		
		ParticleControl pc1 = starArea.cachedTransform.Find ("StarBg1Sprite/StarParticle").GetComponent< ParticleControl >();
        // Toggling active off then on restarts the particle object even if it was already active.
        pc1.cachedGameObject.SetActive(false);
        pc1.cachedGameObject.SetActive(true);
        pc1.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    void setStarBigComplete2() {
        UISprite targetStarSprite2 = starArea.cachedTransform.Find("StarBg2Sprite/StarSprite").GetComponent< UISprite >();

		Hashtable scaleHash1 = new Hashtable();
		scaleHash1.Add("looptype", iTween.LoopType.none);
		scaleHash1.Add("islocal", true);
		scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
		scaleHash1.Add("time", 0.3f);
		scaleHash1.Add("scale", new Vector3(1.0f,1.0f,1.0f));
		
		iTween.ScaleTo(targetStarSprite2.cachedGameObject, scaleHash1);
		
		ParticleControl pc1 = starArea.cachedTransform.Find ("StarBg2Sprite/StarParticle").GetComponent< ParticleControl >();
        pc1.cachedGameObject.SetActive(false);
        pc1.cachedGameObject.SetActive(true);
        pc1.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    void setStarBigComplete3() {
        UISprite targetStarSprite3 = starArea.cachedTransform.Find("StarBg3Sprite/StarSprite").GetComponent< UISprite >();

		Hashtable scaleHash1 = new Hashtable();
		scaleHash1.Add("looptype", iTween.LoopType.none);
		scaleHash1.Add("islocal", true);
		scaleHash1.Add("easetype", iTween.EaseType.easeInBack);
		scaleHash1.Add("time", 0.3f);
		scaleHash1.Add("scale", new Vector3(1.0f,1.0f,1.0f));
		
		iTween.ScaleTo(targetStarSprite3.cachedGameObject, scaleHash1);
		
		ParticleControl pc1 = starArea.cachedTransform.Find ("StarBg3Sprite/StarParticle").GetComponent< ParticleControl >();
        pc1.cachedGameObject.SetActive(false);
        pc1.cachedGameObject.SetActive(true);
        pc1.SetSortingOrder(SingleInstance<PopupManager>.Instance.PopupNowDepth + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
    }

    /// <summary>
    /// Hides the experience, gold and star areas and the info background before any animation. It
    /// relies on the arrays cached by initData, so UIUpdate calls it after setExpCharacterSpine.
    /// </summary>
    void setStartInitData() {
        for (int i = 0; i < expAreaWidgets.Length; i++) {
            expAreaWidgets[i].alpha = 0.0f;
        }
        for (int i = 0; i < goldAreaWidgets.Length; i++) {
            goldAreaWidgets[i].alpha = 0.0f;
        }
        for (int i = 0; i < starAreaWidgets.Length; i++) {
            starAreaWidgets[i].alpha = 0.0f;
        }

        infoAreaBg.alpha = 0.0f;
    }

    /// <summary>
    /// Reached from moveInBattleDataArea. It shows the button area and greys out Next on a loss or
    /// on the last stage. It then slides the area to (25, -45) after a 0.5-second delay, and
    /// buttonMoveFinish runs on completion.
    /// </summary>
    void recoverButton() {
        ButtonArea.cachedGameObject.SetActive(true);		

		if(SingleInstance< PlayGameManager >.Instance.TargetStage.isLastStage || !SingleInstance< BattleDataManager >.Instance.IsBattleWin) {
			SingleInstance< GameManager >.Instance.setDisableButton(NextButton);
		}

        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0.5f);
	    move1.Add ("ignoretimescale", true);
        // Target y is -26.5 - 18.5 = -45, up from the -500 parking spot set in initData.
        move1.Add("position", new Vector3(25f, -26.5f - 18.5f, 0f));
        move1.Add("oncompletetarget", gameObject);
        move1.Add("oncomplete", "buttonMoveFinish");

        iTween.MoveTo(ButtonArea.cachedGameObject, move1);
    }
	
	/// <summary>
	/// Runs when the buttons land. It removes the Popup_Prevent blocker shown in UIUpdate and
	/// enables the colliders. It shows the level-up popup when the level changed, and otherwise
	/// continues straight to UserLevelEventFinish.
	/// </summary>
	void buttonMoveFinish() {
		PopupInstance< Popup_Prevent >.Hide();
		
		RetryButton.GetComponent< BoxCollider >().enabled = true;
		ExitButton.GetComponent< BoxCollider >().enabled = true;
		NextButton.GetComponent< BoxCollider >().enabled = true;
		
		if(MonoSingleInstance< AccountManager >.Instance.Player.Level.Value != MonoSingleInstance< AccountManager >.Instance.Player.Level.BeforeValue) {
			PopupInstance< Popup_UserLevelUp >.Show().exitCallback = new Action(UserLevelEventFinish);
		} else {
			UserLevelEventFinish();
		}
	}
	
	/// <summary>
	/// A false result from CallClearQuestList means StageResultFinishFunc is called here directly.
	/// Otherwise the call is left to the callback handed to CallClearQuestList.
	/// </summary>
	void UserLevelEventFinish() {
		if(!MonoSingleInstance< AccountManager >.Instance.CallClearQuestList(new Action(StageResultFinishFunc))) {
			StageResultFinishFunc();
		}
	}
	
	/// <summary>
	/// Decides what follows the result, in priority order. A pending scenario comes first, then a
	/// matching stage tutorial. Stage repeat comes next: on a loss with the STAGE_FAIL goal set it
	/// vibrates and stops, otherwise it auto-retries. Only after that come the fail-guide popups,
	/// which appear only after a loss below level 30.
	/// </summary>
	void StageResultFinishFunc() {
		if(MonoSingleInstance< ScenarioManager >.Instance.CheckScenario(string.Empty, false))
			return;
		
		Stage targetStage = SingleInstance< PlayGameManager >.Instance.TargetStage;
		// Tutorial data is keyed by "MainNo-StageNo". For example, main 2, stage 5 looks up "2-5".
		string stageKey = CommonNew.StrBuilder1.AppendFormat("{0}-{1}", targetStage.MainNo, targetStage.StageNo).ToString();
		
		bool isTutorialStarted = false;
		TutorialManager.TutorialInfoData tutorialInfo = null;
		if(SingleInstance< ClientDataManager >.Instance.getTutorialDicData().TryGetValue(stageKey, out tutorialInfo)) {
			// A tutorial entry fires when its required result is None, or Win on a win, or Lose on
			// a loss. Only then is CheckTutorial asked to start it.
			bool isResultMatched = tutorialInfo.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.None
				|| (tutorialInfo.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.Win && SingleInstance< BattleDataManager >.Instance.IsBattleWin)
				|| (tutorialInfo.BattleResultStatus == TutorialManager.TutorialExecuteBattleResult.Lose && !SingleInstance< BattleDataManager >.Instance.IsBattleWin);
			
			if(isResultMatched)
				isTutorialStarted = SingleInstance< TutorialManager >.Instance.CheckTutorial(stageKey, TutorialManager.TutorialStartTrigger.StageResultStart, false);
		}
		
		if(isTutorialStarted)
			return;
		
		StageRepeat repeatData = SingleInstance< PlayGameManager >.Instance.StageRepeatData;
		if(repeatData != null) {
			if(!SingleInstance< BattleDataManager >.Instance.IsBattleWin
				&& repeatData.TypeList.ContainsKey(StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_FAIL)
				&& repeatData.TypeList[StageRepeat.ENUM_REPEAT_GOAL_TYPE.STAGE_FAIL]) {
				SingleInstance< SoundManager >.Instance.Vibrate();
				return;
			}
			
			// With repeat data present and no stop condition met, the result behaves as if Retry
			// were pressed, which opens the stage entry popup for the same stage.
			ClickListener(RetryButton.cachedGameObject);
			return;
		}
		
		// Wins and players at level 30 or above get no fail guide.
		if(SingleInstance< BattleDataManager >.Instance.IsBattleWin || MonoSingleInstance< AccountManager >.Instance.Player.Level.Value >= 30)
			return;
		
		// A loss with main stage 1 at stage level 0 as the last selected stage always gets the
		// beginner fail popup instead of a random guide.
		Stage lastStage = MonoSingleInstance< AccountManager >.Instance.Player.SelectedLastStage;
		if(lastStage.MainNo == 1 && lastStage.StageLevel == 0) {
			PopupInstance< Popup_StageFailBeginer >.Show();
			return;
		}
		
		// The integer Random.Range excludes its upper bound, so the roll is 1 to 98.
		int guideRoll = UnityEngine.Random.Range(1, 99);
		
		// Without a giant summon this battle, rolls 1 to 20 show the USER_BATTLE guide, 21 to 40
		// the BATTLE guide, and 41 to 98 the giant popup.
		if(!SingleInstance< BattleDataManager >.Instance.IsExecuteGiantSummon) {
			if(guideRoll <= 20) {
				PopupInstance< Popup_StageFailGuide >.Show().Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
			} else if(guideRoll <= 40) {
				PopupInstance< Popup_StageFailGuide >.Show().Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
			} else {
				PopupInstance< Popup_StageFailGiant >.Show();
			}
			return;
		}
		
		// Thresholds for the three-way guide pick. Example: roll 60 with cash not above 100 and
		// the arena enabled gives summonLimit 25 and userBattleLimit 75, so the USER_BATTLE guide
		// is shown.
		int summonLimit;
		int userBattleLimit;
		if(MonoSingleInstance< AccountManager >.Instance.Player.Cash > 100) {
			summonLimit = 50;
			userBattleLimit = 75;
		} else if(MonoSingleInstance< AccountManager >.Instance.Player.ArenaData.IsEnableArena || MonoSingleInstance< AccountManager >.Instance.Player.RoyalRumbleData.IsEnableRumbleBattle) {
			summonLimit = 25;
			userBattleLimit = 75;
		} else {
			summonLimit = 25;
			userBattleLimit = 50;
		}
		
		Popup_StageFailGuide failGuide = PopupInstance< Popup_StageFailGuide >.Show();
		if(guideRoll <= summonLimit) {
			failGuide.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.SUMMON;
		} else if(guideRoll <= userBattleLimit) {
			failGuide.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.USER_BATTLE;
		} else {
			failGuide.Type = Popup_StageFailGuide.ENUM_STAGE_FAIL_TYPE.BATTLE;
		}
	}
	
	/// <summary>
	/// Returns whether the creature gained experience in this battle. It compares before and after
	/// level and experience against the per-level maximum from Creature.getMaxExp.
	/// </summary>
	bool setCheckGainExp(JSONNode data, Creature ability) {
		JSONNode items = null;
		
		bool isGain = false;
		
		ExpStruct info = new ExpStruct();
		info.charNo = ability.mInfo.CharNo;
		info.CharRarity = ability.CharRarity;
		info.before_Level = ability.mLevel.BeforeLevel;
		info.before_Exp = ability.mLevel.BeforeExp;
		// The maximum experience depends on both level and rarity, so each side is looked up
		// separately.
		info.before_MaxExp = Creature.getMaxExp(info.before_Level, info.CharRarity);
		
		info.after_Level = ability.mLevel.NowLevel;
		info.after_Exp = ability.mLevel.NowExp;
		info.after_MaxExp = Creature.getMaxExp(info.after_Level, info.CharRarity);
		
		if(info.before_Level == info.after_Level) {
			info.gainExp = info.after_Exp - info.before_Exp;
		}
		else if(info.after_Level > info.before_Level) {
			// On a level-up the gain is the rest of the old level plus the experience in the new
			// level. Example: level 3 at 40 of 100, then level 4 at 25, gives 60 + 25 = 85.
			info.gainExp += info.before_MaxExp - info.before_Exp;
			
			info.gainExp += info.after_Exp;
		}
		
		// A level decrease fills neither branch, so gainExp keeps the value ExpStruct was
		// constructed with.
		if(info.gainExp > 0) isGain = true;
		
		return isGain;
	}
	
	/// <summary>
	/// Each ExpCharacter gets a delegate bound to this method and calls it when its experience
	/// animation ends. The battle data step starts only once every added character has reported.
	/// </summary>
	void expCharacterDelegate() {
		
		characterFinishCount++;
		
		if(expCharacterList.Count == characterFinishCount) {
			StartCoroutine(delayBattleDataEvent(1.0f));
		}
		
	}
	
	/// <summary>
	/// After a 1-second pause it swaps the creature area for the battle data area.
	/// moveInBattleDataArea then goes on to the buttons.
	/// </summary>
	IEnumerator delayBattleDataEvent(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		moveOutCreatureArea();
		moveInBattleDataArea();
	}

    /// <summary>
    /// Slides the creature area up 250 units from wherever it is, out of the way of the incoming
    /// battle data.
    /// </summary>
    void moveOutCreatureArea() {
        Hashtable move1 = new Hashtable();
        move1.Add("looptype", iTween.LoopType.none);
        move1.Add("islocal", true);
        move1.Add("easetype", iTween.EaseType.easeInOutQuart);
        move1.Add("time", moveTime);
        move1.Add("delay", 0);
	    move1.Add ("ignoretimescale", true);
        move1.Add("position", CreatureArea.cachedTransform.localPosition + new Vector3(0f, 250f, 0f));

        iTween.MoveTo(CreatureArea.cachedGameObject, move1);
    }
	
	/// <summary>
	/// Brings the battle data area from its -1000 parking spot to (250, -80). It passes the win
	/// flag and the three creature slots, any of which may be null. It then starts the button
	/// sequence.
	/// </summary>
	void moveInBattleDataArea() {
		
		
		Hashtable move1 = new Hashtable();
		move1.Add("looptype", iTween.LoopType.none);
		move1.Add("islocal", true);
		move1.Add("easetype", iTween.EaseType.easeInOutQuart);
		move1.Add("time", moveTime);
		move1.Add("delay", 0);
		move1.Add ("ignoretimescale", true);
		move1.Add("position", new Vector3(250, -80, 0));
		
		iTween.MoveTo(BattleDataArea.cachedGameObject, move1);

		BattleDataArea.GetComponent< BattleData >().SetCreatureInfo(SingleInstance< BattleDataManager >.Instance.IsBattleWin, chaAbility1, chaAbility2, chaAbility3);

		// Button recovery starts together with this slide. recoverButton's own 0.5-second delay
		// lets this slide get under way first.
		recoverButton();
	}
	
	/// <summary>
	/// The three fixed reward cells are kept both in ClearRewardItemList and in their own fields.
	/// The fields are what the reveal code uses.
	/// </summary>
	List< Cell_ItemDefaultInfo > ClearRewardItemList = new List<Cell_ItemDefaultInfo>();
	List< Cell_ItemDefaultInfo > DropItemList = new List<Cell_ItemDefaultInfo>();
	
	Cell_ItemDefaultInfo StageClearReward;
	Cell_ItemDefaultInfo StageAllStarReward;
	Cell_ItemDefaultInfo RareMonsterReward;
	
	/// <summary>
	/// Instantiates a reward cell under the given parent at zero scale. It stays invisible until
	/// the title effect pops it.
	/// </summary>
	Cell_ItemDefaultInfo getRewardBox(GameObject PrefabObj, GameObject ParentObj) {
		
		GameObject go = NGUITools.AddChild(ParentObj, PrefabObj);
		Cell_ItemDefaultInfo cid = go.GetComponent< Cell_ItemDefaultInfo >();
		cid.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		
		return cid;
		
	}
	
	/// <summary>
	/// Builds every reward cell before the reveal. The clear, all-star and rare monster cells are
	/// created even when their reward is missing, with UserObj left unset. Drop cells are added to
	/// DropGrid, one per reward item.
	/// </summary>
	public void setRewardItemInfo() {
		
		GameObject depthPrefab = (GameObject)Resources.Load("Prefabs/UI/Common/Cell_ItemDefault");
		
		// All reward labels start at zero scale. The cells are their children, so they are hidden
		// with them until TitleEffectStartIE pops each label.
		StageClearRewardLabel.cachedTransform.localScale = Vector3.zero;
		AllStarRewardLabel.cachedTransform.localScale = Vector3.zero;
		RareMonsterRewardLabel.cachedTransform.localScale = Vector3.zero;
		DropRewardLabel.cachedTransform.localScale = Vector3.zero;
		StageNoDropLabel.cachedTransform.localScale = Vector3.zero;
		
		// Each fixed cell sits 80 units under its label. That position is what the reveal tween
		// later returns to after the 50-unit drop.
		Cell_ItemDefaultInfo cid1 = getRewardBox(depthPrefab, StageClearRewardLabel.cachedGameObject);
		cid1.cachedTransform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
        
        if (SingleInstance<BattleStageManager>.Instance.StageClearReward != null)
        {
            cid1.UserObj = SingleInstance<BattleStageManager>.Instance.StageClearReward.Reward;    
        }
		StageClearReward = cid1;
		ClearRewardItemList.Add(cid1);
		
		Cell_ItemDefaultInfo cid2 = getRewardBox(depthPrefab, AllStarRewardLabel.cachedGameObject);
		cid2.cachedTransform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);

        if (SingleInstance<BattleStageManager>.Instance.StageAllStarReward != null)
        {
            cid2.UserObj = SingleInstance<BattleStageManager>.Instance.StageAllStarReward.Reward;
        }
		StageAllStarReward = cid2;
		ClearRewardItemList.Add(cid2);
		
		Cell_ItemDefaultInfo cid3 = getRewardBox(depthPrefab, RareMonsterRewardLabel.cachedGameObject);

        if (SingleInstance<BattleStageManager>.Instance.StageRareMonsterReward != null)
        {
            cid3.UserObj = SingleInstance<BattleStageManager>.Instance.StageRareMonsterReward.Reward;
        }
		cid3.cachedTransform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
		RareMonsterReward = cid3;
		ClearRewardItemList.Add(cid3);
		
		if (SingleInstance<BattleStageManager>.Instance.stageRewardItems.Count > 0) {
			for (int i = 0; i < SingleInstance<BattleStageManager>.Instance.stageRewardItems.Count; i++) {
				Cell_ItemDefaultInfo dropRewards = getRewardBox(depthPrefab, DropGrid.cachedGameObject);
				dropRewards.UserObj = SingleInstance<BattleStageManager>.Instance.stageRewardItems[i].Reward;
				DropItemList.Add(dropRewards);
			}
			// The grid is repositioned only when at least one drop cell was added. The reveal
			// captures each cell's position after this layout.
			DropGrid.Reposition();
		}
	}
	
	/// <summary>
	/// Moves the creature area from y -1000 to y 0, keeping its x, over moveTime. It starts each
	/// character's experience animation and fades all the area's widgets in.
	/// </summary>
	IEnumerator ExpCharacterStartRator(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Vector3 toMove = CreatureArea.cachedTransform.localPosition;
		toMove.y = 0.0f;
		
		Hashtable move1 = new Hashtable();
		move1.Add("looptype", iTween.LoopType.none);
		move1.Add("islocal", true);
		move1.Add("easetype", iTween.EaseType.easeInOutQuart);
		move1.Add("time", moveTime);
		move1.Add("delay", 0);
		move1.Add ("ignoretimescale", true);
		move1.Add("position", toMove);
		
		iTween.MoveTo(CreatureArea.cachedGameObject, move1);
		
		#region Test AreaInit
		// Experience animations start at the same moment as the slide, not after it.
		CreatureAreaExpStart();
		#endregion
		
		UIWidget[] creatureAreaWidgets = CreatureArea.cachedGameObject.GetComponentsInChildren< UIWidget >();
		
		float timer = 0.0f;
		
		float StartVal = 0.0f;
		float EndVal = 1.0f;
		
		timer = 0.0f;
		// A speed factor of 8 makes the fade take about 0.125 seconds. Lerp clamps at 1, so the
		// loop always ends.
		while(true) {
			timer += Time.deltaTime * 8.0f;
			
			float toAmount = Mathf.Lerp(StartVal, EndVal, timer);
			for(int i=0;i<creatureAreaWidgets.Length;i++) {
				creatureAreaWidgets[i].alpha = toAmount;
			}
			
			if(toAmount >= 1.0f)
				break;
			
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Called from UIUpdate with the front, left and right creatures, each possibly null. It runs
	/// initData first and then creates one ExpCharacter view per non-null creature under the
	/// creature grid. Each view gets the creature, the battle JSON and a delegate back to
	/// expCharacterDelegate.
	/// </summary>
	public void setExpCharacterSpine(Creature ability1, Creature ability2, Creature ability3) {
		
		// initData runs here, so any later use of the cached widget arrays depends on this call
		// having happened.
		initData();
		
		// Slots are independent. For example, with only a left creature, just expCharacter2 and
		// chaAbility2 are set and the list holds one entry.
		if(ability1 != null) {
			chaAbility1 = ability1;
			
			expDelegate1 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);
			
			GameObject depthPrefab1 = (GameObject)Resources.Load("Prefabs/Common/ExpCharacter");
			depthPrefab1 = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject, depthPrefab1);
			depthPrefab1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			expCharacter1 = depthPrefab1.GetComponent< ExpCharacter >();
			expCharacter1.SetExpSpine(ability1);
			
			expCharacter1.SetExpCharacter(chaAbility1, SingleInstance< PlayGameManager >.Instance.jsonNode, expDelegate1);


			expCharacterList.Add(expCharacter1);
		}
		
		if(ability2 != null) {
			chaAbility2 = ability2;
			
			expDelegate2 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);
			
			GameObject depthPrefab2 = (GameObject)Resources.Load("Prefabs/Common/ExpCharacter");
			depthPrefab2 = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject, depthPrefab2);
			depthPrefab2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			expCharacter2 = depthPrefab2.GetComponent< ExpCharacter >();
			expCharacter2.SetExpSpine(ability2);
			
			expCharacter2.SetExpCharacter(chaAbility2, SingleInstance< PlayGameManager >.Instance.jsonNode, expDelegate2);

			
			expCharacterList.Add(expCharacter2);
		}
		
		if(ability3 != null) {
			chaAbility3 = ability3;
			
			expDelegate3 = new ExpCharacter.ExpCharacterDelegate(expCharacterDelegate);
			
			GameObject depthPrefab3 = (GameObject)Resources.Load("Prefabs/Common/ExpCharacter");
			depthPrefab3 = NGUITools.AddChild(CreatureAreaGrid.cachedGameObject, depthPrefab3);
			depthPrefab3.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			expCharacter3 = depthPrefab3.GetComponent< ExpCharacter >();
			expCharacter3.SetExpSpine(ability3);
			
			expCharacter3.SetExpCharacter(chaAbility3, SingleInstance< PlayGameManager >.Instance.jsonNode, expDelegate3);
			
			
			expCharacterList.Add(expCharacter3);
		}
	}
	
	/// <summary>
	/// Starts every character's experience animation and lays out the grid. Two characters use
	/// 260-unit cells, while one or three use 200. It then lines each character's BattleDataInfos
	/// entry up with that character's x at y 160.
	/// </summary>
	private void CreatureAreaExpStart()
	{
		for(int i=0;i<expCharacterList.Count;i++)
		{
			expCharacterList[i].StartExpEvent();
		}
		
		CreatureAreaGrid.cachedTransform.localPosition = new Vector3(0.0f, -100.0f, 0.0f);
		
		if(expCharacterList.Count == 2) {
			CreatureAreaGrid.cellWidth = 260.0f;
		} else {
			CreatureAreaGrid.cellWidth = 200.0f;
		}
		
		// Reposition must run before the character positions are read below, or the info panels
		// would copy stale x values.
		CreatureAreaGrid.Reposition();

		float plusYPos = 160.0f;

		// Characters map to BattleDataInfos indices 1 to 3 by slot, so a present third character
		// requires at least four entries.
		if(expCharacter1 != null)
		{
			Vector3 toValue1 = expCharacter1.cachedTransform.localPosition;
			toValue1.y = plusYPos;
			BattleDataInfos[1].cachedTransform.localPosition = toValue1;
		}
		
		if(expCharacter2 != null)
		{
			Vector3 toValue2 = expCharacter2.cachedTransform.localPosition;
			toValue2.y = plusYPos;
			BattleDataInfos[2].cachedTransform.localPosition = toValue2;
		}
		
		if(expCharacter3 != null)
		{
			Vector3 toValue3 = expCharacter3.cachedTransform.localPosition;
			toValue3.y = plusYPos;
			BattleDataInfos[3].cachedTransform.localPosition = toValue3;
		}
	}
	
	/// <summary>
	/// Starts the title stage after the banner: it fades in the clear-count label and every deco
	/// sprite, then starts TitleEffectStartIE by name with a 1-second delay.
	/// </summary>
	private void setStartEvent() {
		StartClearCountEvent();
		for(int i = 0; i < DecoAction.Length; i++) {
			DecoAction[i].ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, DecoSprite[i], 0.0f, 1.0f, 1.0f, null);
		}
		StartCoroutine("TitleEffectStartIE", 1f);
	}
	
	/// <summary>
	/// Fades ClearCountLabel from 0 to 1 over 0.2 seconds through iTween calling onUpdateClearCount
	/// with each value.
	/// </summary>
	private void StartClearCountEvent() {
		Hashtable hash = new Hashtable();
		hash.Add("time",0.2f);
		hash.Add("ignoretimescale", true);
		hash.Add("onupdatetarget", this.cachedGameObject);
		hash.Add("onupdate","onUpdateClearCount");
		hash.Add("from",0.0f);
		hash.Add("to",1.0f);
		iTween.ValueTo( cachedGameObject, hash);
	}
	
	private void onUpdateClearCount(float v) {
		ClearCountLabel.alpha = v;
	}
	
	/// <summary>
	/// Prepares the result banner and its particles, then starts WaitForEffect. On a loss the
	/// banner uses the "failed" sprite, and it is resized to match whichever atlas sprite is set.
	/// </summary>
	void initDecoEffect() {
		
		if(!SingleInstance< BattleDataManager >.Instance.IsBattleWin)
		{			
			ArenaResultSprite.spriteName = "failed";
		}
		
		ArenaResultSprite.width = ArenaResultSprite.GetAtlasSprite().width;
		ArenaResultSprite.height = ArenaResultSprite.GetAtlasSprite().height;
		
		// Both particles are stopped and sorted to the particle panel's order so they render with
		// it. StartEffect and onFinishResultEffect play them later.
		CircleParticle.Stop();
		CircleParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		ResultParticle.Stop();
		ResultParticle.SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		
		
		
		ArenaResultSprite.alpha = 0.0f;
		ArenaResultSprite.cachedTransform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // Deco sprites start empty. onUpdateEffect fills them as the circle particle sweeps round.
        for (int i = 0; i < DecoSprite.Length; ++i)
        {
            DecoSprite[i].fillAmount = 0.0f;
        }
		
		StartCoroutine(WaitForEffect());
		
		
		
	}
	
	/// <summary>
	/// Waits five frames before anything animates. StartCoroutine runs only up to the first yield,
	/// so the rest of UIUpdate finishes first: initData, alpha zeroing and reward cells.
	/// StarAndTimeEvent needs starAreaWidgets, which initData sets after this coroutine was
	/// started.
	/// </summary>
	IEnumerator WaitForEffect() {
		int Count = 0;
		
		for(int i = 0; i < 5; i++)
			yield return null;
		
		// A win awaits the star sequence, then runs the circle sweep and the banner. A loss goes
		// straight to the banner. Both paths continue through onFinishResultEffect.
		if(SingleInstance<BattleDataManager>.Instance.IsBattleWin)
		{		
			yield return StarAndTimeEvent();
			
			StartEffect();
			arenaResultEffect();
		}
		else
		{			
			arenaResultEffect();
		}
	}
	
	/// <summary>
	/// Plays the win light sweep. The circle particle starts at the top of a 220-radius circle
	/// centred at (0, 144), with sin 0 = 0 and cos 0 = 1 giving (0, 364). iTween then drives
	/// onUpdateEffect from 0 to 360 over 1 second. ActionLineEffect is pointed at the particle's
	/// transform.
	/// </summary>
	void StartEffect() {
		
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_GamePlay_Basic", "151108_battlemode_light");
		
		float angle = Mathf.Sin(0f);
		
		float radian = Mathf.Cos(0.0f);
		
		float z = 0.0f;
		
		CircleParticle.cachedTransform.localPosition = new Vector3(angle * 220f, radian * 220f + 144.0f, z);
		CircleParticle.Play();
		Hashtable hash = new Hashtable();
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("easetype", iTween.EaseType.linear );
		hash.Add("time", 1.0f);
		hash.Add("delay", 0.0f);
		hash.Add("onupdatetarget", cachedGameObject);
		hash.Add("onupdate","onUpdateEffect");
		hash.Add("oncompletetarget", cachedGameObject);
		hash.Add("from", 0.0f);
		hash.Add("to", 360.0f);
		iTween.ValueTo(cachedGameObject, hash);
		
		ActionLineEffect.SetLineDrawTarget(CircleParticle.cachedTransform);
	}
	
	/// <summary>
	/// Receives the sweep angle in degrees and converts it with π/180. Using sine for x and cosine
	/// for y moves the particle clockwise from the top. Deco sprite 0 fills over 30 to 150 degrees
	/// and sprite 1 over 210 to 330. Example: at 90 degrees sprite 0 is (90 - 30) / 120 = 0.5.
	/// </summary>
	protected void onUpdateEffect(float value) {


		float angle = Mathf.Sin(value * 0.017453292f);
		float radian = Mathf.Cos(value * 0.017453292f);
		
		float z = 0.0f;
		
		CircleParticle.cachedTransform.localPosition = new Vector3(angle * 220f, radian * 220f + 144.0f, z);
		
		// Writes indices 0 and 1 only, so DecoSprite needs at least two entries.
		for(int i = 0; i < 2; i++) {
			switch(i) {
			case 0:
				DecoSprite[i].fillAmount = ((value-30)/120);
				break;
			case 1:
				DecoSprite[i].fillAmount = ((value-210)/120);
				break;
			}
		}
	}
	
	/// <summary>
	/// Grows the result banner to 1.2x over 0.5 seconds after a 0.3-second delay while its alpha
	/// rises to 1. The scale action's finish delegate continues the chain in onFinishResultEffect.
	/// </summary>
	void arenaResultEffect() {
		float scaleTime = .5f;
		float delayTime = 0.3f;
		ActionFinishDelegate afd1 = new ActionFinishDelegate(onFinishResultEffect);
		ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeInOut,
			ArenaResultCached, new Vector3(1.2f, 1.2f, 1.0f), scaleTime, delayTime, afd1, false, 1.0f);
		
		ArenaResultAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, ArenaResultSprite,
			1.0f, scaleTime, delayTime, null, false);
	}
	
	/// <summary>
	/// Banner completion: plays the result particle, returns the banner to 1x, and begins the title
	/// sequence through setStartEvent.
	/// </summary>
	void onFinishResultEffect(GameObject targetObj) {
		ResultParticle.Play();
		// This second scale is given a zero duration and a 0.2-second delay, the reverse of the
		// arguments passed in arenaResultEffect.
		ArenaResultAction.ActionScale(ActionKind.scale, ActionType.actionTo, ActionEaseType.easeIn,
			ArenaResultCached, new Vector3(1.0f, 1.0f, 1.0f), 0.0f, 0.2f, null, false, 1.0f);
		
		setStartEvent();
	}
	
	
	/// <summary>
	/// Dispatches on the clicked object's name. StageResultFinishFunc also calls it with the retry
	/// button to auto-retry.
	/// </summary>
	public void ClickListener(GameObject obj) {
		switch(obj.name) {
		case "RetryButton":
			Popup_StageEnter spop = PopupInstance< Popup_StageEnter >.Show();
			spop.UserStage = SingleInstance< PlayGameManager >.Instance.TargetStage;
			break;
		case "ExitButton":
			onClickExit();
			break;
		case "NextButton":
			Stage targetStage = SingleInstance<PlayGameManager>.Instance.TargetStage;
			List<Stage> stageList = targetStage.Parent.StageList;
			Stage nextStage = null;
			
			// The next stage is read from the parent's stage list at index StageNo. The last stage
			// yields none, and Next does nothing.
			if(!targetStage.isLastStage) {
				nextStage = stageList[targetStage.StageNo];
			}
			
			if(nextStage != null) {
				
				// The stage entry popup opens only if the scenario manager allows that stage.
				if(MonoSingleInstance< ScenarioManager >.Instance.IsAbleScenarioStage(nextStage)) {
					Popup_StageEnter spop1 = PopupInstance< Popup_StageEnter >.Show();
					spop1.UserStage = nextStage;
				}
			}
			break;
		case "HomeButton":
			onClickHome();
			break;
		}
	}
	
	/// <summary>
	/// Exit leaves play with false, while onClickHome runs the base exit first and then leaves with
	/// true. This override does not call the base exit.
	/// </summary>
	protected override void onClickExit() {
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(false);
	}
	
	private void onClickHome()
	{
		base.onClickExit();
		
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit(true);
	}
	
	/// <summary>
	/// Squash-and-stretch bounce: four scale steps of 0.15 seconds each, eased with a sine
	/// ease-out. The steps are (1.4, 0.6), (0.7, 1.3), (1.25, 1.15) and (1, 1). Each step starts
	/// from the scale the previous one left.
	/// </summary>
	protected IEnumerator PingPongEffectRator(GameObject targetObj) {
		
		float lerpTime = 0.15f;
		float currentLerpTime = 0.0f;
		
		List< Vector2 > effectVectorList = new List<Vector2>();
		effectVectorList.Add(new Vector2(1.4f, 0.6f));
		effectVectorList.Add(new Vector2(0.7f, 1.3f));
		effectVectorList.Add(new Vector2(1.25f, 1.15f));
		effectVectorList.Add(new Vector2(1.0f, 1.0f));
		
		for(int i = 0; i < effectVectorList.Count; i++) {
			
			Vector2 info = effectVectorList[i];
			
			Transform targetTransform = targetObj.transform;
			
			float startX = targetTransform.localScale.x;
			float startY = targetTransform.localScale.y;
			
			while(true) {
				yield return null;
				
				currentLerpTime += Time.deltaTime;
				if(currentLerpTime > lerpTime) {
					currentLerpTime = lerpTime;
					break;
				}
				
				float t = currentLerpTime / lerpTime;
				
				// Sine over a quarter period turns linear progress into ease-out. For example, t
				// 0.5 becomes about 0.71.
				t = Mathf.Sin(t * Mathf.PI * 0.5f);
				
				float scaletoX = Mathf.Lerp(startX, info.x, t);
				float scaletoY = Mathf.Lerp(startY, info.y, t);
				
				targetTransform.localScale = new Vector3(scaletoX, scaletoY, 1.0f);
			}
			currentLerpTime = 0.0f;
		}
	}
	
	/// <summary>
	/// One-time setup: marks the popup as not hideable, then instantiates the circle and
	/// result-text particles under the particle panel and the gold burst particle under its own
	/// panel.
	/// </summary>
	protected override void onInit() {
		base.onInit();
		IsPreventHide = true;
		
		GameObject goTemp = (GameObject)Resources.Load("Prefabs/Particle/BattleResultParticle");
		CircleParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, goTemp).GetComponent< ParticleControl >();
		CircleParticle.cachedTransform.localPosition = new Vector3(0.0f, 144, 0.0f);
		
		GameObject goTemp1 = (GameObject)Resources.Load("Prefabs/Particle/BattleFinishTextParticle");
		ResultParticle = NGUITools.AddChild(ParticlePanel.cachedGameObject, goTemp1).GetComponent< ParticleControl >();
		ResultParticle.cachedTransform.localPosition = new Vector3(0.0f, 110.0f, 0.0f);
		
		GameObject goodPrefab = (GameObject)Resources.Load("Prefabs/Particle/GoldBoomParticle");
		goldParticle = NGUITools.AddChild(goldParticlePanel.cachedGameObject, goodPrefab).GetComponent< ParticleControl >();
		// The gold particle is tilted -90 degrees about X. UIUpdate stops it, and goldAddRator
		// plays it when gold is gained.
		goldParticle.cachedTransform.Rotate(-90, 0, 0);
	}

    /// <summary>
    /// All three buttons share the same click sound.
    /// </summary>
    protected override void onStart() {
        base.onStart();

        RetryButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
        NextButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
		ExitButton.setEffectSound(new UIButton.EffectSoundStruct("Sound_Effect_StageInfo", "stage_in"));
	}
	
	/// <summary>
	/// Entry point for the result. It blocks input with Popup_Prevent, which buttonMoveFinish
	/// removes, and sends analytics. It starts the banner chain, builds the creature and reward
	/// views, and fills the clear-count and time labels. Animation waits for WaitForEffect's five
	/// frames, so this method runs to completion first.
	/// </summary>
	protected override void UIUpdate() {

        base.UIUpdate();
		
		PopupInstance< Popup_Prevent >.Show();
		
		if(MonoSingleInstance< ScenarioManager >.Instance.checkCurrentScenarioNoAndStep(ScenarioCommonData.ENUM_SCENARIO.UTG_001_009, ScenarioCommonData.ENUM_STEP.SCENARIO_STEP_26)){
			MonoSingleInstance<Analytics>.Instance.trackEvent(TrackingEventType.First_Stage_Clear_1_1);
		}
		
		Stage userStage = MonoSingleInstance< AccountManager >.Instance.Player.SelectedLastStage;
		
		if(userStage != null) {
			MonoSingleInstance< Analytics >.Instance.trackStageClearEvent(userStage.MainNo, userStage.StageNo, userStage.StageLevel);
		}
		
		// Starts the banner chain early. Its five-frame wait covers the setup that follows in this
		// method.
		initDecoEffect();
		
		Creature ability1 = null;
		Creature ability2 = null;
		Creature ability3 = null;
		
		// Creature slots come from the first character at the front, left and right positions. A
		// missing character leaves that slot null.
		if(SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.FRONT, 0) != null)
			ability1 = SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.FRONT, 0).ability;
		
		if(SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.LEFT, 0) != null)
			ability2 = SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.LEFT, 0).ability;
		
		if(SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.RIGHT, 0) != null)
			ability3 = SingleInstance< CreateCharacterManager >.Instance.GetCharacterCreature((int)PlayGameManager.ENUM_PLAY_GAME_POSITION.RIGHT, 0).ability;
		
		
		// Order matters here. setExpCharacterSpine runs initData, which caches the widget arrays
		// that setStartInitData zeroes.
		setExpCharacterSpine(ability1, ability2, ability3);
		setStartInitData();
		setRewardItemInfo();
		
		// Background fades to 0.75 alpha while the result effects start.
		BackGroundAction.ActionAlpha(ActionType.actionTo, ActionEaseType.easeOut, BackGroundSprite, 0.75f, 0.5f, 1.0f, null);
		
		// Clear count comes from the stage history keyed "StageLevel-MainNo-StageNo". The label
		// shows "MainNo-StageNo" in white followed by the localized count in gold, using NGUI
		// colour tags.
		if(userStage != null) {
			StageHistory stageHistory = MonoSingleInstance< AccountManager >.Instance.Player.getStageHistory(
				CommonNew.StrBuilder.AppendFormat("{0}-{1}-{2}", userStage.StageLevel, userStage.MainNo, userStage.StageNo).ToString());
			
			if(stageHistory != null) {
				
				string clearCountStr = CommonNew.StrBuilder.AppendFormat(SingleInstance< StringManager >.Instance.getString("StageResultClearCount"), stageHistory.StageClearCount).ToString();
				ClearCountLabel.text = CommonNew.StrBuilder.AppendFormat("[FFFFFF]{0}-{1}[-] [FFD441FF]{2}[-]",
					userStage.MainNo, userStage.StageNo, clearCountStr).ToString();
				
			}
		}
		
		// Bonus badges and the time and clear-count labels start hidden. The title and star
		// sequences reveal them later.
		GoldStageBonusObj.cachedGameObject.SetActive(false);
		ExpStageBonusObj.cachedGameObject.SetActive(false);
		
		ClearCountLabel.alpha = 0.0f;
		TimeLabel.alpha = 0.0f;
		
		// Clear time is shown as two zero-padded fields. For example, left 3 and right 7 become
		// "TIME 03:07".
		BattleTimer.TimeLeftRight clearSecond = SingleInstance< BattleDataManager >.Instance.getSceneControl().battleTimer.GetClearTime();
		int right = clearSecond.right;
		int left = clearSecond.left;
		
		string leftStr = string.Empty;
		string rightStr = string.Empty;
		
		if(left < 10) {
			leftStr = CommonNew.StrBuilder.AppendFormat("0{0}", left).ToString();
		} else {
			leftStr = CommonNew.StrBuilder.AppendFormat("{0}", left).ToString();
		}
		
		if(right < 10) {
			rightStr = CommonNew.StrBuilder.AppendFormat("0{0}", right).ToString();
		} else {
			rightStr = CommonNew.StrBuilder.AppendFormat("{0}", right).ToString();
		}
		
		TimeLabel.text = CommonNew.StrBuilder.AppendFormat("TIME {0}:{1}", leftStr, rightStr).ToString();
		
		BoxAreaLineSprite.cachedGameObject.SetActive(false);
		
		// Gold particle is stopped at setup so it plays only when goldAddRator sees a positive
		// gain.
		goldParticle.Stop();
	}
}
