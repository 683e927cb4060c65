/*
 * Drives the battle HUD for a giant creature. A status coroutine polls the shared soul gauge and
 * the giant's summon timer each frame, and it eases sprite fills toward any new value.
 * StartGiantInterface switches between the soul/button view and the HP/timer view by fading widget
 * groups and recoloring the two dragon frames. SetGiantCreatureInfo must run before giant mode is
 * turned on or a skill is clicked, because UpdateGiantStatus and ClickGiantSkill read
 * giantCreature without a null check. Gauge, fade and pulse animations use unscaled time, while
 * the touch guide loops use scaled Time.deltaTime; a small InterfaceCreature subclass is declared
 * at the end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static BattleInfos;

/// <summary>
/// Interface giant area.
/// 기가몹 전용 Interface.
/// </summary>
public class InterfaceGiantArea : Common_Cached
{
	[Header ("<color=red>기가몹 전용 Interface</color>")]

	public Common_Cached LeftArea;
	public Common_Cached RightArea;
	public Common_Cached CenterArea;

	public DragonArea LeftDragonArea;
	public DragonArea RightDragonArea;

	public Transform GiantSoulArea;
    public Transform GiantHpArea;
    public UIButton GiantButton;
	public GameObject GiantClickEffectArea;
	public Transform GiantSkillArea;
	public Transform CreatureSkillArea;
	public CreatureBasic giantCreature;
	/// <summary>
	/// Every UIWidget under GiantSoulArea, collected in Start; SwitchGiantSoulAndHp fades them as
	/// one group, so it must not run before Start.
	/// </summary>
	private UIWidget[] GiantSoulAreaWiget;
	/// <summary>
	/// Every UIWidget under GiantHpArea, zeroed in Start so the HP view starts hidden.
	/// </summary>
	private UIWidget[] GiantHpAreaWiget;

	public UIWidget GiantButtonBgWiget;
	public UIWidget GiantTimerBgWiget;

	[Header ("<color=red>터치 이펙트 Sprites</color>")]
	public Common_Cached TouchHandObj;
	public UISprite touchGuideSprite1;
	public UISprite touchGuideSprite2;

	private IEnumerator PingPongRator = null;

	[Header ("<color=red>소울 관련</color>")]
	public UILabel SoulLabel;
	public UISprite SoulSprite;

	[Header ("<color=red>기가 HP 관련</color>")]
	public UISprite GiantHpSprite;

	[Header ("<color=red>스킬 관련</color>")]
	public UISprite[] SkillSpriteArr;
	public UISprite[] SkillCoolSpriteArr;
	public UILabel[] SkillCoolDownLabelArr;
	/// <summary>
	/// Index 0 and 1 are the two action buttons and index 2 is the skill button, matching the order
	/// used in ClickGiantSkill.
	/// </summary>
	public GameObject[] skillButtonObj = new GameObject[3];
	/// <summary>
	/// Indexed by actionNo - 1 in ClickGiantSkill, so slot 0 is Action1, slot 1 is Action2 and slot
	/// 2 is Skill1.
	/// </summary>
	public ParticleControl[] skillParticleControlArr = new ParticleControl[3];
	public BoxCollider[] SkillBoxColliderArr;

	[Header ("<color=red>소환 버튼 관련</color>")]
	public BoxCollider giantSummonCollider;
	public UILabel giantSummonTimerLabel;
	public UISprite giantSummonTimerSprite;
	public UISprite giantSummonGraySprite;
	/// <summary>
	/// Last soul value that UpdateStatusRator drew; a different value triggers a relabel and a new
	/// ease. Because it starts at 0, a soul of 0 at startup causes no refresh.
	/// </summary>
	private float prevSoulValue = 0f;
	/// <summary>
	/// Written by GiantSummonSoulRator when it starts, not by the poll loop, so each new summon
	/// amount restarts the ease only once.
	/// </summary>
	private float prevGiantSummonAmount = 0f;

	[Header ("<color=red>미니미 파워 관련</color>")]
	public UISprite minimiPowerSprite;
	public Common_Action minimiPowerAction;
	public ParticleControl[] minimiPowerParticleControlArr = new ParticleControl[3];

	/// <summary>
	/// Current state of the pulse loop; StartGiantPingPongRator compares against it so repeated
	/// calls with the same flag do nothing.
	/// </summary>
	private bool isGiantPingPongStatus = false;

	/// <summary>
	/// Starts with the soul view showing: the HP widgets and timer background are transparent and
	/// the timer fill is empty. GiantSkillArea may be unassigned, but GiantSoulArea, GiantHpArea
	/// and the sprites used below must be set.
	/// </summary>
	void Start ()
	{
		if (GiantSkillArea != null)
		{
			GiantSkillArea.gameObject.SetActive (false);
		}

		GiantSoulAreaWiget = GiantSoulArea.GetComponentsInChildren<UIWidget> ();
		GiantHpAreaWiget = GiantHpArea.GetComponentsInChildren<UIWidget> ();
		for (int i = 0; i < GiantHpAreaWiget.Length; ++i)
		{
			GiantHpAreaWiget [i].alpha = 0f;
		}

		GiantTimerBgWiget.alpha = 0f;
		giantSummonTimerSprite.fillAmount = 0f;

		// Started by name so that StopCoroutine with the same string could stop it.
		this.StartCoroutine ("UpdateStatusRator");

		// 터치 이펙트 초기화.
        TouchHandObj.cachedTransform.localPosition = new Vector3(-30f, -30f, 0f);
		touchGuideSprite1.alpha = 0f;
		touchGuideSprite2.alpha = 0f;

		// A depth this high draws the guide sprites above lower-depth widgets in the same panel.
		touchGuideSprite1.depth = 300;
		touchGuideSprite2.depth = 300;
    }

	/// <summary>
	/// 기가스킬 콜라이더 ON / OFF
	/// </summary>
	/// <param name="isOn">If set to <c>true</c> is on.</param>
	public void SetGiantSkillColliderStatus(bool isOn)
	{
		// Disabling the colliders stops the skill buttons from receiving clicks without hiding
		// them.
		for (int i = 0; i < SkillBoxColliderArr.Length; ++i)
		{
			SkillBoxColliderArr [i].enabled = isOn;
		}
	}

	/// <summary>
	/// 기가소환 콜라이더 ON / OFF
	/// </summary>
	/// <param name="isOn">If set to <c>true</c> is on.</param>
	public void SetGiantSummonColliderStatus(bool isOn)
	{
		giantSummonCollider.enabled = isOn;
	}

	/// <summary>
	/// Eases SoulSprite.fillAmount from its current value to toValue over 0.5 s of unscaled time.
	/// Starting from the current fill keeps the bar continuous when the ease is restarted midway.
	/// </summary>
	private IEnumerator SoulGageAmountRator(float toValue)
	{
		float lerpTime = 0.5f;
		float currentLerpTime = 0f;
		float startValue = SoulSprite.fillAmount;
		float endValue = toValue;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			// Smoothstep 3t² − 2t³, which eases in and out; for example t = 0.25 gives 0.15625 and
			// t = 0.5 gives 0.5.
			t = t * t * (3f - 2f * t);

			float value = Mathf.Lerp (startValue, endValue, t);
			SoulSprite.fillAmount = value;

			if (isFinish)
			{
				// Snaps to the exact target so rounding in the lerp never leaves the bar short.
				SoulSprite.fillAmount = endValue;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// 소울 및 기가 소환 타이머 업데이트.
	/// </summary>
	/// <returns>The status rator.</returns>
	private IEnumerator UpdateStatusRator()
	{
		while (true)
		{
			// Yields first, so the first check happens on the frame after Start.
			yield return null;

			// Cleared every frame, so the timer text shows only while giant mode is on with time
			// remaining.
			giantSummonTimerLabel.text = string.Empty;
			if (giantCreature != null)
			{
				if (giantCreature.isGiantModeOn == true)
				{
					if (giantCreature.summonGiantTimerInfo.giantDurationTime > 0f)
					{
						// "N0" rounds to a whole number; for example 12.6 seconds shows "13".
						giantSummonTimerLabel.text = giantCreature.summonGiantTimerInfo.giantDurationTime.ToString ("N0");
					}

					giantSummonTimerSprite.fillAmount = giantCreature.summonGiantTimerInfo.giantDurationAmount;
				}
				else
				{
					if (prevGiantSummonAmount != giantCreature.summonGiantTimerInfo.giantSummonSoulAmount)
					{
						// Stopping first keeps a single ease running. The new ease starts from the
						// fill the old one had reached.
						this.StopCoroutine ("GiantSummonSoulRator");
						this.StartCoroutine ("GiantSummonSoulRator", giantCreature.summonGiantTimerInfo.giantSummonSoulAmount);
					}
				}
			}

			float soulValue = SingleInstance<BattleDataManager>.Instance.getSceneControl ().GiantGageAliance;
			if (prevSoulValue != soulValue)
			{
				// Soul is capped at 9 for both the label and the fill mapping.
				float maxValue = 9f;
				if (soulValue >= maxValue)
				{
					SoulLabel.text = "MAX";
				}
				else
				{
					// The label shows soul × 10 with its fraction cut off by splitting the string,
					// not rounded; for example 4.56 becomes "45.6" and the label reads "45".
					float toValue = soulValue * 10f;
					string labelString = toValue.ToString ("F1").Split ('.') [0];
					SoulLabel.text = labelString;
				}

				// Maps 0..9 onto fill 0..1: (100 / 9) * soul * 0.01, e.g. soul 4.5 gives 0.5.
				float defaultValue = 100f / maxValue;
				float checkValue = defaultValue * soulValue;
				checkValue *= 0.01f;
				this.StopCoroutine ("SoulGageAmountRator");
				this.StartCoroutine ("SoulGageAmountRator", checkValue);

				prevSoulValue = soulValue;
			}
		}
	}

	/// <summary>
	/// Starts the giant ping pong rator.
	/// </summary>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	public void StartGiantPingPongRator(bool isStart)
	{
		// Early return makes repeated calls with the same flag no-ops, so the loop is never
		// started twice.
		if (isStart == isGiantPingPongStatus)
		{
			return;
		}

		// The touch guide is hidden whenever the pulse state changes in either direction.
		SetTouchGuideEffect (false);

		isGiantPingPongStatus = isStart;
		if (true == isStart)
		{
			this.StartCoroutine ("GiantPingPongRator");
		}
		else
		{
			this.StopCoroutine ("GiantPingPongRator");
		}
	}

	/// <summary>
	/// Giants the ping pong rator.
	/// </summary>
	/// <returns>The ping pong rator.</returns>
	private IEnumerator GiantPingPongRator()
	{
		// Each round pulses both the summon button and the right dragon frame.
		GiantPingPong (GiantButton.cachedGameObject);
		GiantPingPong (RightDragonArea.gameObject);

		yield return new WaitForSeconds (2.0f);

		// Restarts itself by name after the 2 s wait, so StopCoroutine with that name ends the
		// chain. A pulse already running in PingPongEffectRator was started from an IEnumerator,
		// so it is not stopped and finishes.
		this.StartCoroutine ("GiantPingPongRator");
	}

	private void GiantPingPong(GameObject targetObj)
	{
		this.StartCoroutine (PingPongEffectRator (targetObj));
	}

	/// <summary>
	/// Squash-and-stretch pulse through four keyframes of 0.1 s each, each eased with a sine
	/// ease-out from the current scale. For a base scale of 1 the targets are (1.02, 0.68), (0.765,
	/// 0.935), (0.9775, 0.8925) and (1, 1).
	/// </summary>
	private IEnumerator PingPongEffectRator(GameObject targetObj)
	{
		if (targetObj != null)
		{
			Vector3 basicScale = targetObj.transform.localScale;
			Transform targetTransform = targetObj.transform;

			if (targetObj != null && targetObj.activeSelf == true)
			{
				float lerpTime = 0.1f;
				float currentLerpTime = 0f;
				float checkSize = 0.85f;
				List<Vector2> effectVectorList = new List<Vector2> ();
				effectVectorList.Add (new Vector2 (basicScale.x * 1.2f * checkSize, basicScale.y * 0.8f * checkSize));
				effectVectorList.Add (new Vector2 (basicScale.x * 0.9f * checkSize, basicScale.y * 1.1f * checkSize));
				effectVectorList.Add (new Vector2 (basicScale.x * 1.15f * checkSize, basicScale.y * 1.05f * checkSize));
				effectVectorList.Add (new Vector2 (basicScale.x * 1f, basicScale.y * 1f));
				for (int i = 0; i < effectVectorList.Count; ++i)
				{
					// Unity's overloaded null check also catches an object destroyed while the
					// pulse runs.
					if (targetObj == null)
					{
						break;
					}

					Vector2 info = effectVectorList [i];
					float startX = targetTransform.localScale.x;
					float startY = targetTransform.localScale.y;
					while (true)
					{
						yield return null;
						if (targetObj == null)
						{
							break;
						}

						currentLerpTime += Time.unscaledDeltaTime;
						// When time runs out the loop breaks without applying the keyframe
						// exactly; the next keyframe starts from the last scale that was applied.
						if (currentLerpTime > lerpTime)
						{
							currentLerpTime = lerpTime;
							break;
						}

						float t = currentLerpTime / lerpTime;
						t = Mathf.Sin (t * Mathf.PI * 0.5f);

						float scaletoX = Mathf.Lerp (startX, info.x, t);
						float scaletoY = Mathf.Lerp (startY, info.y, t);

						// Z is forced to 1 on every step.
						targetTransform.localScale = new Vector3 (scaletoX, scaletoY, 1f);
					}
					currentLerpTime = 0f;
				}

				// The pulse always ends at unit scale, not at the scale captured as basicScale.
				targetTransform.localScale = new Vector3 (1f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Linearly moves the summon timer fill from its current value to toValue over 1 s of unscaled
	/// time. It records toValue at once, so the poll loop stops seeing a difference on the next
	/// frame.
	/// </summary>
	private IEnumerator GiantSummonSoulRator(float toValue)
	{
		float lerpTime = 1.0f;
		float currentLerpTime = 0f;
		prevGiantSummonAmount = toValue;

		float startValue = giantSummonTimerSprite.fillAmount;
		float endValue = toValue;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float perc = currentLerpTime / lerpTime;

			float checkValue = Mathf.Lerp (startValue, endValue, perc);
			giantSummonTimerSprite.fillAmount = checkValue;

			if (isFinish)
			{
				giantSummonTimerSprite.fillAmount = endValue;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Runs only while giant mode is on. Each frame it copies the giant's HP fraction and cooldown
	/// state into the HUD.
	/// </summary>
	private IEnumerator UpdateGiantStatus()
	{
		while (true)
		{
			GiantHpSprite.fillAmount = giantCreature.battleOrigin.hpAmount;
			// ClickGiantSkill sets the cool amounts to 0 on use, and a cool amount below 1 means
			// not ready. The cover fill is 1 minus the amount, so an amount of 0.25 shows a cover
			// of 0.75. Sprites past index 2 get a fill of 0.
			for (int i = 0; i < SkillCoolSpriteArr.Length; ++i)
			{
				UISprite checkSprite = SkillCoolSpriteArr [i];
				float checkValue = 0f;
				switch (i)
				{
				case 0:
					checkValue = 1f - giantCreature.coolDownStruct.coolAmountAction1;
					break;
				case 1:
					checkValue = 1f - giantCreature.coolDownStruct.coolAmountAction2;
					break;
				case 2:
					checkValue = 1f - giantCreature.coolDownStruct.coolAmountSkill1;
					break;
				}

				checkSprite.fillAmount = checkValue;
			}

			for (int i = 0; i < SkillCoolDownLabelArr.Length; ++i)
			{
				UILabel targetLabel = SkillCoolDownLabelArr [i];

				float checkValue = 0f;
				switch (i)
				{
				case 0:
					if (giantCreature.coolDownStruct.coolAmountAction1 < 1f)
					{
						checkValue = giantCreature.coolDownStruct.cooldownAction1;
					}
					break;
				case 1:
					if (giantCreature.coolDownStruct.coolAmountAction2 < 1f)
					{
						checkValue = giantCreature.coolDownStruct.cooldownAction2;
					}
					break;
				case 2:
					if (giantCreature.coolDownStruct.coolAmountSkill1 < 1f)
					{
						checkValue = giantCreature.coolDownStruct.cooldownSkill1;
					}
					break;
				}

				// The label is blank when the skill is ready or when the remaining cooldown is
				// exactly 0.
				if (0f != checkValue)
				{
					targetLabel.text = checkValue.ToString ("N0");
				}
				else
				{
					targetLabel.text = string.Empty;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Clicks the giant skill.
	/// </summary>
	/// <param name="objName">Object name.</param>
	public void ClickGiantSkill(string objName)
	{
		int actionNo = 0;
		switch (objName)
		{
		case "ActionButton1":
			{
				NoteActionInfo action = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo ();
				action.action = BattleInfos.EnumAction.Action1;
				if (true == giantCreature.setAction (action, true))
				{
					actionNo = 1;
				}

				StaticCoroutine.Instance.PingPong(skillButtonObj [0]);
			}
			break;
		case "ActionButton2":
			{
				NoteActionInfo action = SingleInstance<BattleDataManager>.Instance.NewNoteActionInfo ();
				action.action = BattleInfos.EnumAction.Action2;
				if (true == giantCreature.setAction (action, true))
				{
					actionNo = 2;
				}

				StaticCoroutine.Instance.PingPong(skillButtonObj [1]);
			}
			break;
		case "SkillButton":
			{
				// A return value of 0 from setSkillAction is treated as success here.
				if (0 == giantCreature.setSkillAction (1, true, false, false)) {
					actionNo = 3;
				}

				StaticCoroutine.Instance.PingPong (skillButtonObj [2], 0f, false, true, null, 1.2f);
			}
			break;
		default:
			break;
		}

		switch (actionNo)
		{
		case 1:
			{
				// Resets the fill fraction to 0 and loads the creature's full cooldown, which
				// UpdateGiantStatus then displays.
				giantCreature.coolDownStruct.coolAmountAction1 = 0f;
				giantCreature.coolDownStruct.cooldownAction1 = giantCreature.resultAddCoolDownAction1;
			}
			break;
		case 2:
			{
				giantCreature.coolDownStruct.coolAmountAction2 = 0f;
				giantCreature.coolDownStruct.cooldownAction2 = giantCreature.resultAddCoolDownAction2;
			}
			break;
		case 3:
			{
				giantCreature.coolDownStruct.coolAmountSkill1 = 0f;
				giantCreature.coolDownStruct.cooldownSkill1 = giantCreature.resultAddCoolDownSkill;
			}
			break;
		default:
			return;
		}

		ParticleControl checkParticleControl = skillParticleControlArr [actionNo - 1];
		// Deactivating and then reactivating replays the particle from its start even if it is
		// still playing.
		checkParticleControl.gameObject.SetActive (false);
		checkParticleControl.gameObject.SetActive (true);
		checkParticleControl.ignoreTimeScale = true;
		checkParticleControl.ignoreTimeScaleNoneStopStatus = true;
		checkParticleControl.SetSortingOrder (10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	}

	/// <summary>
	/// Applies the color to the left or right dragon frame; other enum values leave targetDragon
	/// null.
	/// </summary>
	private void SwitchDragonStatus(EnumSwitchDragon infoPos, DragonArea.EnumSwitchDragonColor infoColor)
	{
		DragonArea targetDragon = null;
		switch (infoPos)
		{
		case EnumSwitchDragon.LeftDragon:
			targetDragon = LeftDragonArea;
			break;
		case EnumSwitchDragon.RightDragon:
			targetDragon = RightDragonArea;
			break;
		}

		targetDragon.SetDragonEffect (infoColor);
	}

	/// <summary>
	/// Must run before giant mode is turned on. Skill sprite slots 0 and 1 take mActionList entries
	/// 0 and 1, and slot 2 takes mSkill1, so mActionList needs at least two entries. Each atlas is
	/// loaded from an asset bundle under the same name.
	/// </summary>
	public void SetGiantCreatureInfo(CreatureBasic targetGiant)
	{
		giantCreature = targetGiant;

		SkillSpriteArr[0].atlas =  MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mActionList[0].SkillAtlas, targetGiant.ability.mActionList[0].SkillAtlas, false, false);
		SkillSpriteArr[1].atlas =  MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mActionList[1].SkillAtlas, targetGiant.ability.mActionList[1].SkillAtlas, false, false);
		SkillSpriteArr[2].atlas =  MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(targetGiant.ability.mSkill1.SkillAtlas, targetGiant.ability.mSkill1.SkillAtlas, false, false);

		SkillSpriteArr[0].spriteName = targetGiant.ability.mActionList[0].Image;
		SkillSpriteArr[1].spriteName = targetGiant.ability.mActionList[1].Image;
		SkillSpriteArr[2].spriteName = targetGiant.ability.mSkill1.Image;

		SingleInstance<GameManager>.Instance.setStageThumImage(giantSummonTimerSprite, targetGiant.ability, false);
		SingleInstance<GameManager>.Instance.setStageThumImage(giantSummonGraySprite, targetGiant.ability, false);
		// The sizes are set after setStageThumImage, so 170×170 is what remains.
		giantSummonTimerSprite.width = 170;
		giantSummonTimerSprite.height = 170;
		giantSummonGraySprite.width = 170;
		giantSummonGraySprite.height = 170;
		// Only the tint differs between the two portraits; elsewhere in this class only the timer
		// sprite's fill changes.
		giantSummonGraySprite.color = Color.gray; 
	}

	/// <summary>
	/// Stopping before starting means repeated calls with true never run two update loops at once.
	/// </summary>
	public void StartGiantInterface(bool isGiantOn)
	{
		if (true == isGiantOn)
		{
			// Giant Mode On
			this.StopCoroutine ("UpdateGiantStatus");
			this.StartCoroutine ("UpdateGiantStatus");
			SwitchGiantSoulAndHp(EnumSwitchGiant.HpView);
			SwitchGiantButtonMode(EnumSwitchGiant.TimerView);
		}
		else
		{
			// Giant Mode Off
			this.StopCoroutine ("UpdateGiantStatus");
			SwitchGiantSoulAndHp(EnumSwitchGiant.SoulView);
			SwitchGiantButtonMode(EnumSwitchGiant.ButtonView);
		}
	}

	/// <summary>
	/// The dragon recolor is immediate, while every widget fade waits 1 s and then runs for 0.5 s.
	/// These fades are not tracked, so switching views again within 1.5 s leaves fades running in
	/// both directions on the same widgets.
	/// </summary>
	private void SwitchGiantSoulAndHp(EnumSwitchGiant info)
	{
		switch (info)
		{
		case EnumSwitchGiant.SoulView:
			{
				SwitchDragonStatus(EnumSwitchDragon.LeftDragon, DragonArea.EnumSwitchDragonColor.Gray);

				for (int i = 0; i < GiantSoulAreaWiget.Length; ++i)
				{
					this.StartCoroutine (WigetToAlphaRator (GiantSoulAreaWiget [i], 1.0f, 1.0f, 0.5f));
				}

				for (int i = 0; i < GiantHpAreaWiget.Length; ++i)
				{
					this.StartCoroutine (WigetToAlphaRator (GiantHpAreaWiget [i], 0.0f, 1.0f, 0.5f));
				}

				this.StartCoroutine (WigetToAlphaRator (GiantTimerBgWiget, 0.0f, 1.0f, 0.5f));

				this.StartCoroutine (WigetToAlphaRator (GiantButtonBgWiget, 1.0f, 1.0f, 0.5f));
			}
			break;
		case EnumSwitchGiant.HpView:
			{
				SwitchDragonStatus(EnumSwitchDragon.LeftDragon, DragonArea.EnumSwitchDragonColor.Gold);

				for (int i = 0; i < GiantSoulAreaWiget.Length; ++i)
				{
					this.StartCoroutine (WigetToAlphaRator (GiantSoulAreaWiget [i], 0.0f, 1.0f, 0.5f));
				}

				for (int i = 0; i < GiantHpAreaWiget.Length; ++i)
				{
					this.StartCoroutine (WigetToAlphaRator (GiantHpAreaWiget [i], 1.0f, 1.0f, 0.5f));
				}

				this.StartCoroutine (WigetToAlphaRator (GiantTimerBgWiget, 1.0f, 1.0f, 0.5f));

				this.StartCoroutine (WigetToAlphaRator (GiantButtonBgWiget, 0.0f, 1.0f, 0.5f));
			}
			break;
		default:
			Debug.Log ("SwitchGiantSoulAndHp - ERROR ENABLE ENUM VALUE!!");
			break;
		}
	}

	private void SwitchGiantButtonMode(EnumSwitchGiant info)
	{
		switch (info)
		{
		case EnumSwitchGiant.ButtonView:
			{
				SwitchDragonStatus(EnumSwitchDragon.RightDragon, DragonArea.EnumSwitchDragonColor.Gray);
			}
			break;
		case EnumSwitchGiant.TimerView:
			{
				SwitchDragonStatus(EnumSwitchDragon.RightDragon, DragonArea.EnumSwitchDragonColor.Gold);
			}
			break;
		default:
			Debug.Log ("SwitchGiantButtonMode - ERROR ENABLE ENUM VALUE!!");
			break;
		}
	}

	/// <summary>
	/// Waits for delay seconds of unscaled time, then linearly fades the widget from its current
	/// alpha to toValue over duration.
	/// </summary>
	private IEnumerator WigetToAlphaRator (UIWidget targetWiget, float toValue, float delay, float duration)
	{
		float delayTimer = 0f;
		while (true) {
			delayTimer += Time.unscaledDeltaTime;
			if (delayTimer >= delay)
			{
				break;
			}
			yield return null;
		}

		float lerpTime = duration;
		float currentLerpTime = 0f;
		float startValue = targetWiget.alpha;
		float endValue = toValue;
		while (true) {
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;

			float value = Mathf.Lerp (startValue, endValue, t);
			targetWiget.alpha = value;

			if (isFinish) {
				targetWiget.alpha = endValue;
				break;
			}

			yield return null;
		}
	}

	private IEnumerator TransformMoveTo (Transform target, float duration, Vector3 toPos)
	{
		float lerpTime = duration;
		float currentLerpTime = 0f;
		Vector3 startValue = target.localPosition;
		Vector3 endValue = toPos;
		while (true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if (currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			t = t * t * (3f - 2f * t);

			Vector3 value = Vector3.Lerp (startValue, endValue, t);
			target.localPosition = value;

			if (isFinish)
			{
				target.localPosition = endValue;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Sets the giant minimi power effect.
	/// </summary>
	public void SetGiantMinimiPowerEffect()
	{
		for (int i = 0; i < 1; ++i)
		{
			ParticleControl checkParticleControl = minimiPowerParticleControlArr [i];
			checkParticleControl.cachedGameObject.SetActive (false);
			checkParticleControl.cachedGameObject.SetActive (true);
			checkParticleControl.SetSortingOrder (10, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			checkParticleControl.ignoreTimeScale = true;
		}

		minimiPowerSprite.alpha = 1f;
		minimiPowerAction.ActionAlpha (ActionType.actionTo, ActionEaseType.easeOut, minimiPowerSprite, 0f, 0f, 2f);
	}

	/// <summary>
	/// All three loops are stopped first, so turning the guide on again restarts them from the
	/// beginning instead of running duplicates.
	/// </summary>
	public void SetTouchGuideEffect(bool isOn)
	{
		this.StopCoroutine ("TouchEffectRatorCheck");
		this.StopCoroutine ("TouchEffectRator1");
		this.StopCoroutine ("TouchEffectRator2");

		if (isOn == true)
		{
            // The scale is set before TouchEffectRatorCheck starts, because that loop captures it
            // as the scale to restore.
            TouchHandObj.cachedTransform.localScale = new Vector3(1.6f, 1.6f, 1.0f);
			touchGuideSprite1.alpha = 1f;
			touchGuideSprite2.alpha = 1f;

			this.StartCoroutine ("TouchEffectRatorCheck");
			this.StartCoroutine ("TouchEffectRator1");
			this.StartCoroutine ("TouchEffectRator2");
        }
        else
		{
			touchGuideSprite1.alpha = 0f;
			touchGuideSprite2.alpha = 0f;
        }
    }

	/// <summary>
	/// Hides the hand by scaling it to zero while a skill-ready pause is active or the battle is
	/// not running, and restores the captured scale otherwise.
	/// </summary>
	private IEnumerator TouchEffectRatorCheck()
	{
		Vector3 originScale = TouchHandObj.cachedTransform.localScale;
		Transform targetTransform = TouchHandObj.cachedTransform;

		while (true)
		{
			if (SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng == true || SingleInstance<BattleDataManager>.Instance.isBattleStatus == false)
			{
				targetTransform.localScale = new Vector3 (0f, 0f, 0f);
			}
			else
			{
				targetTransform.localScale = originScale;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Repeating ripple: the sprite grows from 0 to 1.5 over 0.8 s. Alpha holds at 1 for the first
	/// 0.4 s, then fades to 0 over the last 0.4 s. It uses scaled time, so it freezes when the time
	/// scale is 0.
	/// </summary>
	private IEnumerator TouchEffectRator1()
	{
		Vector3 startScale = new Vector3 (0f, 0f, 0f);
		float startAlpha = 1f;
		Vector3 endScale = new Vector3 (1.5f, 1.5f, 1.5f);
		float endAlpha = 0f;
		float lerpTime = 0.8f;
		float lerpTimeAlpha = lerpTime * 0.5f;
		float timer = 0f;
		float timerAlpha = 0f;

		Transform targetTransform = touchGuideSprite1.cachedTransform;

		bool isFinish = false;
		bool isFinishAlpha = false;
		while (true)
		{
			timer = 0f;
			timerAlpha = 0f;
			touchGuideSprite1.alpha = 1f;

			isFinishAlpha = false;
			isFinish = false;
			while (true)
			{
				timer += Time.deltaTime;
				if (timer > lerpTime)
				{
					timer = lerpTime;
					isFinish = true;
				}

				float t = timer / lerpTime;

				targetTransform.localScale = Vector3.Lerp (startScale, endScale, t);

				if (isFinishAlpha == false && timer >= lerpTimeAlpha)
				{
					timerAlpha += Time.deltaTime;
					if (timerAlpha > lerpTimeAlpha)
					{
						timerAlpha = lerpTimeAlpha;
						isFinishAlpha = true;
					}

					float a = timerAlpha / lerpTimeAlpha;

					touchGuideSprite1.alpha = Mathf.Lerp (startAlpha, endAlpha, a);

					if (isFinishAlpha == true)
					{
						touchGuideSprite1.alpha = endAlpha;
					}
				}

				if (isFinish)
				{
					targetTransform.localScale = endScale;
					break;
				}

				yield return null;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Loops a 0.3 s grow and a 0.3 s shrink. The negative X scale keeps the sprite mirrored
	/// horizontally through the whole cycle.
	/// </summary>
	private IEnumerator TouchEffectRator2()
	{
		Vector3 startScale = new Vector3 (-0.8f, 0.8f, 0f);
		Vector3 endScale = new Vector3 (-1.3f, 1.3f, 2f);

		float timer = 0f;
		float lerpTime = 0.3f;

		Transform targetTransform = touchGuideSprite2.cachedTransform;

		bool isFinish = false;
		while (true)
		{
			timer = 0f;
			isFinish = false;
			while (true)
			{
				timer += Time.deltaTime;
				if (timer > lerpTime)
				{
					timer = lerpTime;
					isFinish = true;
				}

				float t = timer / lerpTime;

				targetTransform.localScale = Vector3.Lerp (startScale, endScale, t);

				if (isFinish)
				{
					targetTransform.localScale = endScale;
					break;
				}

				yield return null;
			}

			timer = 0f;
			isFinish = false;
			while (true)
			{
				timer += Time.deltaTime;
				if (timer > lerpTime)
				{
					timer = lerpTime;
					isFinish = true;
				}

				float t = timer / lerpTime;

				targetTransform.localScale = Vector3.Lerp (endScale, startScale, t);

				if (isFinish)
				{
					targetTransform.localScale = startScale;
					break;
				}

				yield return null;
			}

			yield return null;
		}
	}
}

/// <summary>
/// The empty Start override keeps the base class Start from running for this subclass.
/// </summary>
public class InterfaceGiantFriend : InterfaceCreature
{
	public UISprite tagArrowBgSprite;
	public UISprite tagArrowSprite;
	public UISprite tagFriendSprite;

    // Use this for initialization
	protected override void Start () {

    }

	protected override void InitDatas()
	{
		base.InitDatas ();
    }

	/// <summary>
	/// Also stops every coroutine on this component after the base class cleanup.
	/// </summary>
	public override void StopInterfaceAllRator()
	{
		base.StopInterfaceAllRator ();
		StopAllCoroutines ();
	}
}
