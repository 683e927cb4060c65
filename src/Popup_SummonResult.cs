/*
 * Displays the outcome of a summon in one of three layouts: a single creature with illustration,
 * stars and a spine that fades in from white; a single item, optionally with old and new equipment
 * options for a reset; or several rewards as cards. setRewardSummon and setReward reset the
 * widgets and pick the layout, then a shine effect calls onShineOver to place buttons and
 * onShineFinish to start animations. For eleven-reward creature results, iRewardIndex steps
 * through rewards one at a time before the card grid opens. While bIsAnimating is set, Next, One
 * More and Skip clicks are ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Spine;

public class Popup_SummonResult : PopupInstance<Popup_SummonResult>
{
	/// <summary>
	/// Set when a result starts and cleared when its final animation or card reveal completes;
	/// OnClickNext, onClickOneMore and OnClickSkipSerialSummon return early while it is true.
	/// </summary>
	private bool bIsAnimating;
	private ENUM_SUMMON_TYPE SummonType;
	private Cell_SummonResultItem[] ItemList;
	private Cell_SummonResultCreature[] CreatureCells;
	private CreatureSpineInfo CreatureSpine;
	public Cell_SummonResultItem ItemOne;
	private Summon _OneMoreSummon;
	private int _OneMorePullCount;
	public SkeletonAnimation m_Special5StarEffect;
	public UnityEngine.GameObject CreatureObj;
	public UnityEngine.GameObject ItemObj;
	public UnityEngine.GameObject SpecialCreatureSummonEffect;
	public UnityEngine.GameObject SpecialEquipSummonEffect;
	public UnityEngine.GameObject mGoSpecialSummonLabel;
	CreatureCardShop csCardShop;
	/// <summary>
	/// Minimum ObjectRarity at which a creature gets the special spine intro before its shine
	/// effect.
	/// </summary>
	const int m_iShowLimitRarity = 5;

	public UIButton m_SkipBtn;

	public UIButton CardOpenButton;
	public UIButton ConfirmButton;
	public UIButton OneMoreButton;
	public UIPanel SpinePanel;

	[UnityEngine.SerializeField]
	private UISprite illust;

	[UnityEngine.SerializeField]
	private Common_Action illustAction;

	[UnityEngine.SerializeField]
	private UILabel illustNameLabel;

	[UnityEngine.SerializeField]
	private UISprite creatureAttributeIcon;

	[UnityEngine.SerializeField]
	private UISprite creatureTypeIcon;

	[UnityEngine.SerializeField]
	private UIGrid starGradeGrid;

	[UnityEngine.SerializeField]
	private Common_Action illustContainer;

	private List<UISprite> starGradeList;

	[UnityEngine.SerializeField]
	private UIWidget resetOptionContainer1;

	[UnityEngine.SerializeField]
	private UIWidget resetOptionContainer2;

	[UnityEngine.SerializeField]
	private UIButton confirmResetBtn;

	[UnityEngine.SerializeField]
	private UIButton cancelResetBtn;

	[UnityEngine.SerializeField]
	private UILabel[] oldOptionLabelArr;

	[UnityEngine.SerializeField]
	private UILabel[] newOptionLabelArr;

	[UnityEngine.SerializeField]
	private UILabel ResetToolTipLabel;

	/// <summary>
	/// Configures the base popup's static settings once for this type: touches are blocked, there
	/// is no background and no background exit, and the prefab is loaded from the given path.
	/// </summary>
	static Popup_SummonResult()
	{
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_SummonResult";
	}

	/// <summary>
	/// Working copy of the current rewards; iRewardIndex indexes into it, so it must be filled
	/// before setReward or the shine methods read it.
	/// </summary>
	List<CommonObj> _RewardList = new List<CommonObj>();

	/// <summary>
	/// Set only by setRewardResetOptionItem; switches the single-item layout to the option-reset
	/// view and is cleared again by onClickOpen and onClickExit.
	/// </summary>
	bool isResetItemOption = false;

	public UIPanel UIParent;

	public UILabel EquipToolTip;

	public UISprite BgSprite;

	public UISprite BgSprite_equipSummon;

	ParticleControl SummonEffect;
	ParticleControl EffectParticleSpread;
	ParticleControl BackParticle;

	bool bActiveShine;
	bool IsCreature;

	public Popup_SummonResult()
	{
	}

	/// <summary>
	/// Caches child components, wires button and card callbacks, and instantiates the creature
	/// spine and the three particle effects. It must run before setReward, which uses all of these
	/// objects.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();
		// The popup may not be closed by the generic exit path; closing goes through the confirm
		// or reset buttons.
		IsEnableExit = false;
		if (BgSprite == null)
		{
			BgSprite = GetComponent<UISprite>();
		}
		ConfirmObj = ConfirmButton.cachedTransform.parent.gameObject;
		ConfirmObjTrans = ConfirmObj.transform;
		OneMorePrice = OneMoreButton.GetComponentInChildren<CommonPrice>();
		OneMorePriceWidget = OneMorePrice.cachedGameObject.GetComponent<UIWidget>();

		ItemList = ItemObj.GetComponentsInChildren<Cell_SummonResultItem>();
		CreatureCells = CreatureObj.GetComponentsInChildren<Cell_SummonResultCreature>(true);

		csCardShop = SpecialCreatureSummonEffect.GetComponent<CreatureCardShop>();
		// When the special card-shop effect finishes it calls ShineForAni, which continues the
		// reveal for high-rarity creatures.
		csCardShop.callbackFin = ShineForAni;

		for (int i = 0; i < CreatureCells.Length; i++)
		{
			// Each card reports back when its cover opens; CheckForOpenCard counts these reports
			// to know when every card is revealed.
			CreatureCells[i].OpenCallback = CheckForOpenCard;
		}

		EventDelegate open_evt = new EventDelegate(this, "onClickOpen");
		CardOpenButton.onClick.Add(open_evt);

		EventDelegate exit_evt = new EventDelegate(this, "onClickExit");
		ConfirmButton.onClick.Add(exit_evt);

		EventDelegate onemore_evt = new EventDelegate(this, "onClickOneMore");
		OneMoreButton.onClick.Add(onemore_evt);

		UnityEngine.GameObject refOBj = UnityEngine.Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as UnityEngine.GameObject;
		CreatureSpine = NGUITools.AddChild(UIParent.cachedGameObject, refOBj).GetComponent<CreatureSpineInfo>();
		CreatureSpine.cachedTransform.localScale = new UnityEngine.Vector3(1.3f, 1.3f, 1.3f);
		CreatureSpine.cachedTransform.localPosition = new UnityEngine.Vector3(0, -75, 0);

		UnityEngine.GameObject particleObj = UnityEngine.Resources.Load("Prefabs/Particle/SummonEffect") as UnityEngine.GameObject;
		SummonEffect = NGUITools.AddChild(cachedGameObject, particleObj).GetComponent<ParticleControl>();

		particleObj = UnityEngine.Resources.Load("Prefabs/Particle/CardEffect4") as UnityEngine.GameObject;
		EffectParticleSpread = NGUITools.AddChild(cachedGameObject, particleObj).GetComponent<ParticleControl>();
		EffectParticleSpread.cachedTransform.localPosition = new UnityEngine.Vector3(0, 30, 0);

		particleObj = UnityEngine.Resources.Load("Prefabs/Particle/SummonParticle1") as UnityEngine.GameObject;
		BackParticle = NGUITools.AddChild(cachedGameObject, particleObj).GetComponent<ParticleControl>();
		BackParticle.cachedTransform.localPosition = new UnityEngine.Vector3(0, 30, 0);

		EventDelegate confirm = new EventDelegate(this, "onClickConfirmReset");
		// Both reset buttons call the same handler; the parameter 1 applies the new options and 0
		// keeps the old ones.
		confirm.parameters[0].value = 1;
		confirmResetBtn.onClick.Add(confirm);

		EventDelegate cancel = new EventDelegate(this, "onClickConfirmReset");// 0 => cancel.
		cancel.parameters[0].value = 0;
		cancelResetBtn.onClick.Add(cancel);

		starGradeList = new List<UISprite>();

		// The star sprites found under the grid, in child order, become the slots for the rarity
		// display; slot i is shown when i is below the creature's rarity.
		UISprite[] avaliableList = starGradeGrid.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < avaliableList.Length; i++)
		{
			starGradeList.Add(avaliableList[i]);
		}
		// Reading the property runs its lazy getter, so the label's SkeletonAnimation is located
		// and its skeleton data swapped here rather than on first use in setReward.
		SkeletonAnimation sa = MSkAnim_SummonSpecialLabelEffect;
	}

	/// <summary>
	/// Selects which branch of onShineOver and onShineFinish lays out and animates the result.
	/// </summary>
	private enum ENUM_SUMMON_TYPE
	{
		CREATURE_ONE,
		CREATURES,
		ITEM_ONE,
		ITEMS
	}

	/// <summary>
	/// Sends the equipment tag and the apply or cancel flag to the server; the completion message
	/// is shown only after the response arrives.
	/// </summary>
	private void onClickConfirmReset(int value)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("equip_tag", (ItemOne.UserItem as Equip).EquipTag.ToString());
		param.Add("reset_flag", value.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_equip/equip_option_reset_confirm.php", param,
			(json) =>
			{
				completeResetEquipOption(value);
			});
	}

	/// <summary>
	/// Shows the apply or cancel message and hands the popup a callback that closes this result
	/// popup.
	/// </summary>
	private void completeResetEquipOption(int value)
	{
		string msg = SingleInstance<StringManager>.Instance.getString(value == 1 ? "EquipOptionResetCompleteApply" : "EquipOptionResetCompleteCancel");
		PopupInstance<Popup_Message>.Show().setPopupCancel(msg, () => {
			onClickExit();
		});
	}

	/// <summary>
	/// Advances to the next reward in a multi-reward creature result. With more than one reward the
	/// index is incremented first. If the card-shop effect is active, the shine is started here,
	/// because setReward starts it only when bActiveShine is false, so each step starts exactly one
	/// shine.
	/// </summary>
	public void OnClickNext()
	{
		if (bIsAnimating)
			return;

		OpenNextButton.SetActive(false);
		if (_RewardList.Count == 0)
			return;

		if (_RewardList.Count > 1)
		{
			iRewardIndex++;
		}

		if (bActiveShine)
			ShineForSummonCardResult();
		// The reward count is passed as the pull count, so an eleven-reward list keeps
		// m_bIs10Summon true. The summon is passed as null, which leaves the stored _OneMoreSummon
		// unchanged.
		setReward(_RewardList, null, _RewardList.Count);
	}

	protected override void onStart()
	{
		base.onStart();
		IsPreventHide = true;
	}

	/// <summary>
	/// Spine completion handler for the special creature animation: it hides the animation and,
	/// unless the special card-shop effect is showing, plays the open sounds and starts the shine
	/// that leads to onShineOver and onShineFinish.
	/// </summary>
	void SpecialGradeSummonEffectComp(AnimationState state, int trackIndex, int loopCount)
	{
		OpenNextButton.SetActive(false);
		if (_RewardList.Count == 0)
			return;

		m_Special5StarEffect.cachedGameObject.SetActive(false);
		if (!SpecialCreatureSummonEffect.activeSelf)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open");
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_effect");

			ShineEffect shine = PopupInstance<ShineEffect>.Show();
			shine.SetShineEffect(0, 1.2f, onShineOver, onShineFinish, 0.7f);
		}
	}

	/// <summary>
	/// Stops all particles and sorts them above the parent panel: the back particle and summon
	/// effect at +1 and the spread particle at +2, so the spread draws over the others.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();

		SummonEffect.Stop();
		EffectParticleSpread.Stop();
		BackParticle.Stop();

		BackParticle.SetSortingOrder(popupScript.ParentPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		EffectParticleSpread.SetSortingOrder(popupScript.ParentPanel.sortingOrder + 2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		SummonEffect.SetSortingOrder(popupScript.ParentPanel.sortingOrder + 1, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

	}

	/// <summary>
	/// Only creature rewards react to a click, by opening the creature book; other reward types do
	/// nothing.
	/// </summary>
	void onClickReward(Cell_SummonResult cell)
	{
		if (cell.UserObj == null)
			return;
		CommonObj.ENUM_COMMON_TYPE eType = cell.UserObj.Type;
		switch (eType)
		{
			case CommonObj.ENUM_COMMON_TYPE.CREATURE:
				PopupInstance<Popup_CreatureBook>.Show().setPopup(cell.UserObj as Creature, null);
				break;			
		}
	}

	/// <summary>
	/// Clears the card-shop shine flag on every activation, so a result shown without
	/// setRewardSummon starts its shine from setReward.
	/// </summary>
	public void OnEnable()
	{
		//전역으로 잡은 카드 등급 쉐이프 이펙트 실행 체크
		bActiveShine = false;
	}

	internal void setRewardSummon(List<CommonObj> getObjs, SummonRarityInterface RarityInterface)
	{
		// Convenience overload with no summon and a count of 0, which skips the daily-limit checks
		// below and leaves One More enabled.
		setRewardSummon(getObjs, RarityInterface, null, 0);
	}

	/// <summary>
	/// Entry point after a summon purchase. It marks whether any reward is a creature, asks the
	/// card-shop effect whether the special sequence should play, copies the rewards, builds the
	/// result through setReward, and then enables or greys out One More according to the daily
	/// limits.
	/// </summary>
	internal void setRewardSummon(List<CommonObj> getObjs, SummonRarityInterface RarityInterface, Summon UserSummon, int _Count)
	{
		IsCreature = false;
		for (int i = 0; i < getObjs.Count; i++)
		{
			if (getObjs[i].Type == CommonObj.ENUM_COMMON_TYPE.CREATURE)
			{
				IsCreature = true;
			}
		}

		// When this returns true, setReward does not start the shine itself; the card-shop effect
		// finishes first and calls ShineForAni.
		bActiveShine = csCardShop.CheckSummonObj(getObjs, RarityInterface);
		if (IsCreature)
		{
			SpecialCreatureSummonEffect.SetActive(bActiveShine);
		}
		else
		{
			// Deactivating before activating means that when bActiveShine is true the effect is
			// re-enabled even if it was already active, so Unity runs its enable logic again.
			SpecialEquipSummonEffect.SetActive(false);
			SpecialEquipSummonEffect.SetActive(bActiveShine);
		}

		_RewardList.Clear();
		_RewardList.AddRange(getObjs);
		setReward(getObjs, UserSummon, _Count);

		//소환이 일일 소환제한에 적용된다면 한번더 뽑기 버튼 비활성화
		bool bEnableReSummon = true;
		// A limit of 0 disables the check. For example, with DailyLimitCountSingle 3 and three
		// single pulls today, the count reaches the limit and One More is turned off.
		if (_Count == 1)
		{
			if (UserSummon.DailyLimitCountSingle > 0)
			{
				int iCount = MonoSingleInstance<AccountManager>.Instance.Player.getUserSummonDailyCount(UserSummon.SummonNo, Summon.ENUM_SUMMON_COUNT.SINGLE);
				if (iCount >= UserSummon.DailyLimitCountSingle)
				{
					bEnableReSummon = false;
				}
			}
		}
		else if (_Count > 1)
		{
			if (UserSummon.DailyLimitCountMultiple > 0)
			{
				int iCount = MonoSingleInstance<AccountManager>.Instance.Player.getUserSummonDailyCount(UserSummon.SummonNo, Summon.ENUM_SUMMON_COUNT.MULTIPLE);
				if (iCount >= UserSummon.DailyLimitCountMultiple)
				{
					bEnableReSummon = false;
				}
			}
		}
		OneMoreButton.isEnabled = bEnableReSummon;
		// A disabled button is shown greyed: black sprite, and the title and price at half alpha.
		OneMoreButton.BtnSprite.color = bEnableReSummon ? UnityEngine.Color.white : UnityEngine.Color.black;
		OneMoreButton.titlelabel.alpha = bEnableReSummon ? 1f : 0.5f;
		OneMorePriceWidget.alpha = bEnableReSummon ? 1f : 0.5f;
	}

	/// <summary>
	/// Starts the reveal for the current reward and hides Skip. A creature at or above the rarity
	/// threshold first plays the special spine, with both its completion handler and playShine
	/// registered to follow it. Any other reward goes directly to the shine, unless the special
	/// card-shop effect is active.
	/// </summary>
	public void ShineForSummonCardResult()
	{
		m_SkipBtn.cachedGameObject.SetActive(false);

		if (_RewardList[iRewardIndex].Type == CommonObj.ENUM_COMMON_TYPE.CREATURE 
			&& _RewardList[iRewardIndex].ObjectRarity >= m_iShowLimitRarity)
		{
			m_Special5StarEffect.cachedGameObject.SetActive(true);
			m_Special5StarEffect.state.addCompleteDelegateOnce(SpecialGradeSummonEffectComp);
			m_Special5StarEffect.state.SetAnimation(0, "play", false);
			StartCoroutine(playShine());
		}
		else
		{
			if (!SpecialCreatureSummonEffect.activeSelf)
			{
				ShineEffect shine = PopupInstance<ShineEffect>.Show();
				SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open");
				SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_effect");
				shine.SetShineEffect(0, 1.2f, onShineOver, onShineFinish, 0.7f);
			}
		}
	}

	/// <summary>
	/// Waits 2.2 seconds after the special animation starts, then runs the same steps as
	/// SpecialGradeSummonEffectComp.
	/// </summary>
	IEnumerator playShine()
	{
		yield return new UnityEngine.WaitForSeconds(2.2f);
		OpenNextButton.SetActive(false);
		// The reward list can be cleared during the wait; in that case the shine is not started.
		if (_RewardList.Count == 0)
			yield break;

		m_Special5StarEffect.cachedGameObject.SetActive(false);
		if (!SpecialCreatureSummonEffect.activeSelf)
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open");
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_effect");

			ShineEffect shine = PopupInstance<ShineEffect>.Show();
			shine.SetShineEffect(0, 1.2f, onShineOver, onShineFinish, 0.7f);
		}
	}

	/// <summary>
	/// Callback for the card-shop effect. It returns true and starts the special creature sequence
	/// with the background on only when the current reward is a creature at or above the rarity
	/// threshold; otherwise it returns false and does nothing beyond hiding Next and Skip.
	/// </summary>
	public bool ShineForAni()
	{
		OpenNextButton.SetActive(false);
		m_SkipBtn.cachedGameObject.SetActive(false);

		if (_RewardList[iRewardIndex].Type == CommonObj.ENUM_COMMON_TYPE.CREATURE
			&& _RewardList[iRewardIndex].ObjectRarity >= m_iShowLimitRarity)
		{
			BgSprite.enabled = true;
			m_Special5StarEffect.cachedGameObject.SetActive(true);
			m_Special5StarEffect.state.addCompleteDelegateOnce(SpecialGradeSummonEffectComp);
			m_Special5StarEffect.state.SetAnimation(0, "play", false);
			StartCoroutine(playShine());
			return true;
		}

		return false;
	}

	/// <summary>
	/// The flag must be set before setReward, because onShineOver reads it to build the
	/// option-reset layout.
	/// </summary>
	public void setRewardResetOptionItem(List<CommonObj> RewardList)
	{
		isResetItemOption = true;
		setReward(RewardList);
	}

	/// <summary>
	/// Resets every result widget, fixes the reward index, updates the One More price, chooses
	/// SummonType and fills the creature or item views. It ends by starting the shine directly
	/// unless the card-shop effect will trigger it.
	/// </summary>
	public void setReward(List<CommonObj> RewardList, Summon OneMoreSummon = null, int OneMorePullCount = 0, Common_Popup EffectPopup = null)
	{
		bIsAnimating = true;
		// Only a pull count of exactly 11 enables the step-by-step creature flow with Next, Skip
		// and the final card opening.
		m_bIs10Summon = OneMorePullCount == 11;

		// Single-reward callers such as setRewardResetOptionItem do not go through
		// setRewardSummon, so the working list is replaced here.
		if (RewardList.Count == 1)
		{
			_RewardList.Clear();
			_RewardList.AddRange(RewardList);
		}

		if (RewardList.Count == 1)
			iRewardIndex = 0;
		// Indices 0 to 10 are valid; anything at 11 or above, such as the 12 set by skipping,
		// wraps back to the first reward.
		if (iRewardIndex >= 11)
			iRewardIndex = 0;

		mGoSpecialSummonLabel.SetActive(false);
		MSkAnim_SummonSpecialLabelEffect.state.ClearTracks();

		if (OneMoreSummon != null)
			_OneMoreSummon = OneMoreSummon;

		_OneMorePullCount = OneMorePullCount;
		ButtonEnableCheck();
		_EffectPopup = EffectPopup;
		
		if (_OneMoreSummon != null)
			OneMorePrice.setPrice(_OneMoreSummon.Price * Summon.getSummonPriceCount(_OneMorePullCount), _OneMoreSummon.BuyType, false);
		RemainCardCount = 0;
		ActiveCardCount = 0;

		BgSprite.enabled = false;
		BackParticle.Stop();
		SummonEffect.Stop();
		EffectParticleSpread.Stop();

		ConfirmObj.SetActive(false);
		CreatureObj.SetActive(false);
		ItemObj.SetActive(false);
		CreatureSpine.cachedGameObject.SetActive(false);
		ItemOne.cachedGameObject.SetActive(false);
		EquipToolTip.cachedGameObject.SetActive(false);

		if (!m_bIs10Summon)
		{
			ConfirmButton.cachedGameObject.SetActive(true);
		}

		resetOptionContainer1.cachedGameObject.SetActive(false);
		resetOptionContainer2.cachedGameObject.SetActive(false);
		ResetToolTipLabel.cachedGameObject.SetActive(false);

		// Restores the single item card's height; the reset-option layout in onShineOver moves it
		// to y = 0.
		UnityEngine.Vector3 componentPos = ItemOne.cachedTransform.localPosition;
		componentPos.y = 100f;
		ItemOne.cachedTransform.localPosition = componentPos;

		IsCreature = false;
		for (int i = 0; i < RewardList.Count; i++)
		{
			// Any reward of rarity 5 or above sets the review condition flag.
			if (RewardList[i].ObjectRarity >= 5)
			{
				Popup_Review.IsReviewCondition = true;
			}
			if (RewardList[i].Type == CommonObj.ENUM_COMMON_TYPE.CREATURE)
			{
				IsCreature = true;
			}
		}

		// Parks the illustration off-screen to the left, its width plus 50 beyond its final x of
		// -691. For example, a width of 500 gives -1241. The container follows the same x so both
		// slide in together.
		illust.cachedTransform.localPosition = new UnityEngine.Vector3(-691f - illust.width - 50f, 0f, 0f);
		illustContainer.cachedTransform.localPosition = new UnityEngine.Vector3(illust.cachedTransform.localPosition.x, 0f, 0f);

		//아이템 유무 세팅

		if (IsCreature)
		{
			switch (RewardList[0].Type)
			{
				case CommonObj.ENUM_COMMON_TYPE.CREATURE:
					CreatureSpine.UserCreature = RewardList[iRewardIndex] as Creature;
					Creature creature = RewardList[iRewardIndex] as Creature;

					SingleInstance<GameManager>.Instance.setIllustBattleImage(illust, creature);
					illust.MakePixelPerfect();

					// Scales the illustration to a height of 768 while keeping its aspect ratio.
					// For example, 1024 by 512 gives a ratio of 2, a width of 1536, and a parked x
					// of -691 - 1536 - 50 = -2277.
					float ratio = (float)illust.width / (float)illust.height;
					illust.height = 768;
					illust.width = (int)(768f * ratio);

					illust.cachedTransform.localPosition = new UnityEngine.Vector3(-691f - illust.width - 50f, 0f, 0f);
					illustContainer.cachedTransform.localPosition = new UnityEngine.Vector3(illust.cachedTransform.localPosition.x, 0f, 0f);

					illustNameLabel.text = creature.CharFullName;
					creatureAttributeIcon.spriteName = Creature.getAttributeSpriteName(creature);
					creatureAttributeIcon.MakePixelPerfect();
					creatureTypeIcon.spriteName = Creature.getTypeSpriteName(creature);
					creatureTypeIcon.MakePixelPerfect();

					// The single-creature layout shifts the spine, particles and label right to x
					// = 270. onClickOpen and onClickExit move them back to x = 0, which is why
					// this check only fires when they sit at or left of 0.
					if (CreatureSpine.cachedTransform.localPosition.x <= 0.0f)
						CreatureSpine.cachedTransform.localPosition = new UnityEngine.Vector3(270.0f, -160f, 0f);

					if (BackParticle.cachedTransform.localPosition.x <= 0f)
						BackParticle.cachedTransform.localPosition = new UnityEngine.Vector3(270, BackParticle.cachedTransform.localPosition.y, 0f);

					if (mGoSpecialSummonLabel.transform.localPosition.x <= 0f)
						mGoSpecialSummonLabel.transform.localPosition = new UnityEngine.Vector3(270, mGoSpecialSummonLabel.transform.localPosition.y, 0f);

					if (EffectParticleSpread.cachedTransform.localPosition.x <= 0f)
						EffectParticleSpread.cachedTransform.localPosition = new UnityEngine.Vector3(270, EffectParticleSpread.cachedTransform.localPosition.y, 0f);

					// Shows exactly CharRarity stars and resets their alpha and scale, because
					// IllustEffectProcess may have left earlier stars shrunk from scale 5 or
					// transparent.
					for (int i = 0; i < starGradeList.Count; i++)
					{
						if (i < creature.CharRarity)
						{
							starGradeList[i].cachedGameObject.SetActive(true);
							SingleInstance<GameManager>.Instance.ChangeStar(starGradeList[i], creature.CharRarity);
							starGradeList[i].alpha = 1;
							starGradeList[i].cachedTransform.localScale = UnityEngine.Vector3.one;
						}
						else
						{
							starGradeList[i].cachedGameObject.SetActive(false);
						}
					}
					starGradeGrid.Reposition();

					CreatureSpine.CreatureInfosObjTrans.gameObject.SetActive(false);
					CreatureSpine.CreatureNameLabel.cachedGameObject.SetActive(false);
					CreatureSpine.CreatureSpine.cachedTransform.localScale = UnityEngine.Vector3.one;

					break;			
			}

			SummonType = ENUM_SUMMON_TYPE.CREATURE_ONE;
		}
		else
		{
			// Non-creature results use the working list: one entry gives the single item card,
			// more entries fill the item grid, and unused grid cells are hidden.
			if (_RewardList.Count == 1)
			{
				SummonType = ENUM_SUMMON_TYPE.ITEM_ONE;
				
				ItemOne.InitCard();
				ItemOne.UserItem = _RewardList[0] as Item;
			}
			else
			{
				SummonType = ENUM_SUMMON_TYPE.ITEMS;
				for (int i = 0; i < ItemList.Length; i++)
				{
					if (_RewardList.Count > i)
					{
						ItemList[i].InitCard();
						ItemList[i].UserItem = _RewardList[i] as Item;						
						ItemList[i].cachedGameObject.SetActive(true);
					}
					else
					{
						ItemList[i].cachedGameObject.SetActive(false);
					}
				}
			}
		}

		// For multi-reward results every creature cell is loaded and counted in RemainCardCount.
		// ActiveCard later compares against this total, and CheckForOpenCard counts it down.
		if (RewardList.Count > 1)
		{
			for (int i = 0; i < CreatureCells.Length; i++)
			{
				CreatureCells[i].cachedGameObject.SetActive(true);
				CreatureCells[i].InitCard();
				CreatureCells[i].UserObj = RewardList[i];
				RemainCardCount += 1;
			}
		}

		if (!bActiveShine)
		{
			ShineForSummonCardResult();
		}
	}

	CommonPrice OneMorePrice;
	int RemainCardCount;
	int ActiveCardCount;
	Common_Popup _EffectPopup;

	UnityEngine.GameObject ConfirmObj;
	UnityEngine.Transform ConfirmObjTrans;
	UIWidget OneMorePriceWidget;

	/// <summary>
	/// Hides Next, Skip and Open and shows Confirm unless this is an eleven-pull creature result,
	/// where Confirm appears only once the cards are revealed.
	/// </summary>
	private void ButtonEnableCheck()
	{
		ConfirmButton.cachedGameObject.SetActive(!m_bIs10Summon || !IsCreature);
		OpenNextButton.SetActive(false);
		m_SkipBtn.cachedGameObject.SetActive(false);
		CardOpenButton.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Second callback of the shine. It decides which step buttons appear: Next and Skip while the
	/// index is below 10 in an eleven-pull creature result, Open on index 10. It starts the
	/// illustration slide, the white fade, the special label and the star effects, then wraps the
	/// index back to 0 after the last reward.
	/// </summary>
	public void onShineFinish()
	{
		bool bNextBtnShow = (m_bIs10Summon && iRewardIndex < (11 - 1))&&(IsCreature);
		OpenNextButton.SetActive(bNextBtnShow);
		m_SkipBtn.cachedGameObject.SetActive(bNextBtnShow);

		bool bOpenBtnShow = (iRewardIndex == (11-1)) && (m_bIs10Summon) && (IsCreature);
		CardOpenButton.cachedGameObject.SetActive(bOpenBtnShow);

		HideUI();

		bool bIsSound = false;
		bIsAnimating = false;

		switch (SummonType)
		{
			case ENUM_SUMMON_TYPE.CREATURE_ONE:
				{
					// Rarity above 3 enables the star animation and a vibration.
					bIsSound = CreatureSpine.UserCreature.CharRarity > 3;

					const float time = 0.2f;

					// The label starts 0.4 seconds in, after the 0.2-second slide of the
					// illustration has finished.
					StartCoroutine(PlaySpecialLabel(CreatureSpine.UserCreature.CharRarity, time + 0.2f));

					illust.drawCall.dynamicMaterial.SetFloat("_WhiteValue", 1f);
					illustAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, illust,
					new UnityEngine.Vector3(-691f, 0f, 0f), 0f, time, (obj) =>
					{
						StartCoroutine(IllustWhiteEffectProcess());
					});
					illustContainer.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, illustContainer, new UnityEngine.Vector3(-691f, 0f, 0f), 0f, time);

					if (bIsSound)
					{
						StartCoroutine(IllustEffectProcess(time));
					}

					// Stays set for creature results until onFinishCreatureSpine or
					// CheckForOpenCard clears it, so input stays blocked during the animations.
					bIsAnimating = true;
				}
				break;
			case ENUM_SUMMON_TYPE.CREATURES:
				{
					bIsSound = CreatureSpine.UserCreature.CharRarity > 3;

					const float time = 0.2f;

					StartCoroutine(PlaySpecialLabel(CreatureSpine.UserCreature.CharRarity, time + 0.2f));

					illust.drawCall.dynamicMaterial.SetFloat("_WhiteValue", 1f);
					illustAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, illust,
					new UnityEngine.Vector3(-691f, 0f, 0f), 0f, time, (obj) =>
					{
						StartCoroutine(IllustWhiteEffectProcess());
					});
					illustContainer.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, illustContainer, new UnityEngine.Vector3(-691f, 0f, 0f), 0f, time);

					if (bIsSound)
					{
						StartCoroutine(IllustEffectProcess(time));
					}

					bIsAnimating = true;
				}
				break;
			case ENUM_SUMMON_TYPE.ITEM_ONE:
				SingleInstance<TutorialManager>.Instance.CheckTutorial();
				break;
			case ENUM_SUMMON_TYPE.ITEMS:
				{
				}
				break;
		}

		if (bIsSound)
		{
			SingleInstance<SoundManager>.Instance.Vibrate();
		}

		BackParticle.Play();

		if (iRewardIndex >= 11 - 1)
			iRewardIndex = 0;
	}

	/// <summary>
	/// Callback of the shine that builds the visible result. It removes any effect popup, plays the
	/// summon particle, decides whether One More appears, and then places buttons and content for
	/// the current SummonType.
	/// </summary>
	public void onShineOver()
	{
		BgSprite_equipSummon.enabled = false;
		if (_EffectPopup != null)
		{
			_EffectPopup.Remove();
			_EffectPopup = null;
		}

		SummonEffect.Play();

		BgSprite.enabled = true;

		// One More appears only with a stored summon that is not free and a positive pull count;
		// creature results additionally hide it during an eleven-pull sequence.
		OneMoreButton.cachedGameObject.SetActive(_OneMoreSummon != null && _OneMoreSummon.BuyType != Item.ENUM_ITEM_BUY_TYPE.FREE && _OneMorePullCount > 0);
		if (IsCreature)
		{
			OneMoreButton.cachedGameObject.SetActive(_OneMoreSummon != null && _OneMoreSummon.BuyType != Item.ENUM_ITEM_BUY_TYPE.FREE && _OneMorePullCount > 0 && !m_bIs10Summon);
		}

		switch (SummonType)
		{
			case ENUM_SUMMON_TYPE.CREATURE_ONE:
			case ENUM_SUMMON_TYPE.CREATURES:
				MSkAnim_SummonSpecialLabelEffect.cachedGameObject.SetActive(true);

				ConfirmObjTrans.localPosition = new UnityEngine.Vector3(270f, -255f, 0f);
				OneMoreButton.cachedTransform.localPosition = new UnityEngine.Vector3(-180, 0, 0);
				// Confirm is centred when it is the only button and moved to x = 180 beside One
				// More otherwise.
				if (OneMoreButton.cachedGameObject.activeSelf)
				{
					ConfirmButton.cachedTransform.localPosition = new UnityEngine.Vector3(180, 0, 0);
				}
				else
				{
					ConfirmButton.cachedTransform.localPosition = UnityEngine.Vector3.zero;
				}
				ConfirmButton.BtnSprite.width = OneMoreButton.BtnSprite.width;
				ConfirmObj.SetActive(true);
				CreatureSpine.CreatureSpine.WhiteValue = 1f;
				CreatureSpine.cachedGameObject.SetActive(true);
				// Fades the creature spine from white (1) to normal (0) over 0.6 seconds after a
				// 0.5-second delay. onUpdateCreatureSpine receives each value, and
				// onFinishCreatureSpine ends the animating state.
				Hashtable itween = new Hashtable();
				itween.Add("looptype", iTween.LoopType.none);
				itween.Add("easetype", iTween.EaseType.linear);
				itween.Add("time", 0.6f);
				itween.Add("delay", 0.5f);
				itween.Add("onupdatetarget", cachedGameObject);
				itween.Add("onupdate", "onUpdateCreatureSpine");
				itween.Add("oncomplegtetarget", cachedGameObject);
				itween.Add("oncomplete", "onFinishCreatureSpine");
				itween.Add("from", 1.0f);
				itween.Add("to", 0.0f);
				iTween.ValueTo(cachedGameObject, itween);
				break;
			case ENUM_SUMMON_TYPE.ITEM_ONE:
				ConfirmObjTrans.localPosition = new UnityEngine.Vector3(0f, -160f, 0f);
				OneMoreButton.cachedTransform.localPosition = new UnityEngine.Vector3(-180, 0, 0);
				if (OneMoreButton.cachedGameObject.activeSelf)
				{
					ConfirmButton.cachedTransform.localPosition = new UnityEngine.Vector3(180, 0, 0);
				}
				else
				{
					ConfirmButton.cachedTransform.localPosition = UnityEngine.Vector3.zero;
				}
				ConfirmButton.BtnSprite.width = OneMoreButton.BtnSprite.width;
				ConfirmObj.SetActive(true);
				ItemOne.cachedGameObject.SetActive(true);
				ItemOne.StartCoverEvent();

				//장비 옵션 변경
				EquipToolTip.cachedGameObject.SetActive(!isResetItemOption);
				resetOptionContainer1.cachedGameObject.SetActive(isResetItemOption);
				resetOptionContainer2.cachedGameObject.SetActive(isResetItemOption);
				ResetToolTipLabel.cachedGameObject.SetActive(isResetItemOption);
				ConfirmButton.cachedGameObject.SetActive(!isResetItemOption);

				// In the reset view, the item card moves to y = 0 and the old and new percent
				// options are listed side by side. Confirm is hidden, because the apply and cancel
				// buttons replace it.
				if (isResetItemOption)
				{
					UnityEngine.Vector3 componentPos2 = ItemOne.cachedTransform.localPosition;
					componentPos2.y = 0f;
					ItemOne.cachedTransform.localPosition = componentPos2;

					Equip Equipcomponent = ItemOne.UserItem as Equip;
					// optionIndex is shared across label slots, so each label takes the next
					// percent option and skips flat ones. For example, with options [flat, %A, %B]
					// and two labels, label 0 shows %A and label 1 shows %B. Labels left over when
					// options run out stay hidden.
					int optionIndex = 0;
					for (int i = 0; i < oldOptionLabelArr.Length; i++)
					{
						oldOptionLabelArr[i].cachedGameObject.SetActive(false);

						for (; optionIndex < Equipcomponent.OptionList.Count; optionIndex++)
						{
							if (Equipcomponent.OptionList[optionIndex].IsPercent)
							{
								oldOptionLabelArr[i].cachedGameObject.SetActive(true);
								oldOptionLabelArr[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", Equipcomponent.OptionList[optionIndex].OptionName, Equipcomponent.OptionList[optionIndex].OptionValueComment).ToString();

								optionIndex += 1;
								break;
							}
						}
					}

					// The same scan runs over TempOptionList, which holds the options offered by
					// the reset.
					optionIndex = 0;
					for (int i = 0; i < newOptionLabelArr.Length; i++)
					{
						newOptionLabelArr[i].cachedGameObject.SetActive(false);

						for (; optionIndex < Equipcomponent.TempOptionList.Count; optionIndex++)
						{
							if (Equipcomponent.TempOptionList[optionIndex].IsPercent)
							{
								newOptionLabelArr[i].cachedGameObject.SetActive(true);
								newOptionLabelArr[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", Equipcomponent.TempOptionList[optionIndex].OptionName, Equipcomponent.TempOptionList[optionIndex].OptionValueComment).ToString();

								optionIndex += 1;
								break;
							}
						}
					}
				}
				
				break;
			case ENUM_SUMMON_TYPE.ITEMS:
				ConfirmObjTrans.localPosition = UnityEngine.Vector3.zero;
				OneMoreButton.cachedTransform.localPosition = new UnityEngine.Vector3(-180, -270, 0);
				ConfirmButton.cachedTransform.localPosition = new UnityEngine.Vector3(180, -270, 0);
				ConfirmButton.BtnSprite.width = 200;
				ConfirmObj.SetActive(true);
				ItemObj.SetActive(true);
				for (int i = 0; i < ItemList.Length; i++)
				{
					ItemList[i].StartCoverEvent();
				}
				EquipToolTip.cachedGameObject.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Handler for Open after the last step of an eleven-pull creature result. The first shine
	/// callback shows the card grid and lays out the buttons; the second deals the cards 0.15
	/// seconds apart. Shifted effects return to x = 0, and the single-creature and reset views are
	/// cleared.
	/// </summary>
	void onClickOpen()
	{
		//카드 결과창 클릭시 이벤트

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_card_open");
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Summon", "summon_effect");

		ShineEffect shine = PopupInstance<ShineEffect>.Show();
		shine.SetShineEffect(0f, 1.2f, () =>
		{
			CreatureObj.SetActive(true);
			ConfirmObjTrans.localPosition = UnityEngine.Vector3.zero;
			OneMoreButton.cachedTransform.localPosition = new UnityEngine.Vector3(-115f, 0f, 0f);
			ConfirmButton.cachedTransform.localPosition = new UnityEngine.Vector3(200f, 0f, 0f);
			ConfirmButton.BtnSprite.width = 340;
		}
		, () =>
		{
			for (int i = 0; i < CreatureCells.Length; i++)
			{
				// Each card calls ActiveCard when its deal event completes.
				CreatureCells[i].StartCardEvent(0.15f * i, true, ActiveCard);
			}
		}
		, 0.7f);

		CreatureSpine.cachedTransform.localPosition = new UnityEngine.Vector3(0f, CreatureSpine.cachedTransform.localPosition.y, 0f);
		BackParticle.cachedTransform.localPosition = new UnityEngine.Vector3(0f, BackParticle.cachedTransform.localPosition.y, 0f);
		mGoSpecialSummonLabel.transform.localPosition = new UnityEngine.Vector3(0f, mGoSpecialSummonLabel.transform.localPosition.y, 0f);
		EffectParticleSpread.cachedTransform.localPosition = new UnityEngine.Vector3(0f, EffectParticleSpread.cachedTransform.localPosition.y, 0f);

		isResetItemOption = false;
		resetOptionContainer1.cachedGameObject.SetActive(false);
		resetOptionContainer2.cachedGameObject.SetActive(false);
		ResetToolTipLabel.cachedGameObject.SetActive(false);

		MSkAnim_SummonSpecialLabelEffect.state.ClearTracks();
		MSkAnim_SummonSpecialLabelEffect.cachedGameObject.SetActive(false);
		CreatureSpine.cachedGameObject.SetActive(false);
		illust.cachedTransform.localPosition = new UnityEngine.Vector3(-691f - illust.width - 50f, 0f, 0f);
		illustContainer.cachedTransform.localPosition = new UnityEngine.Vector3(illust.cachedTransform.localPosition.x, 0f, 0f);
		CardOpenButton.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Flips the covers of all active cards, one every 0.15 seconds after a 0.3-second pause.
	/// During tutorial 1 a touch-blocking popup is shown first; CheckForOpenCard hides it after the
	/// last card opens.
	/// </summary>
	IEnumerator CardOpenEvent()
	{
		if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(1))
		{
			PopupInstance<Popup_Prevent>.Show();
		}
		 
		yield return new UnityEngine.WaitForSeconds(.3f);
		CardOpenButton.cachedGameObject.SetActive(false);
		for (int i = 0; i < CreatureCells.Length; i++)
		{
			if (CreatureCells[i].cachedGameObject.activeSelf)
			{
				yield return new UnityEngine.WaitForSeconds(0.15f);
				CreatureCells[i].OpenCover();
			}
		}
	}

	/// <summary>
	/// Counts dealt cards; once the count reaches RemainCardCount, every active card is switched to
	/// its open state and the cover-flip sequence starts.
	/// </summary>
	void ActiveCard()
	{
		ActiveCardCount++;
		if (RemainCardCount == ActiveCardCount)
		{
			for (int i = 0; i < CreatureCells.Length; i++)
			{
				if (CreatureCells[i].cachedGameObject.activeSelf == true)
					CreatureCells[i].ActiveCardOpen();
			}

			StartCoroutine(CardOpenEvent());
		}
	}

	/// <summary>
	/// Called as each cover opens. When the countdown reaches zero it shows the final Confirm and
	/// One More buttons below the grid, displays mail rewards, ends the animating state and
	/// continues the tutorial.
	/// </summary>
	private void CheckForOpenCard()
	{
		RemainCardCount -= 1;
		if (RemainCardCount <= 0)
		{
			CardOpenButton.cachedGameObject.SetActive(false);
			OneMoreButton.cachedGameObject.SetActive(true);
			ConfirmObj.SetActive(true);
			ConfirmButton.cachedGameObject.SetActive(true);

			ConfirmButton.cachedTransform.localPosition = new UnityEngine.Vector3(180f, -270f, 0f);
			OneMoreButton.cachedTransform.localPosition = new UnityEngine.Vector3(-180f, -270f, 0f);
			EquipToolTip.cachedGameObject.SetActive(true);

			MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
			bIsAnimating = false;
			if (SingleInstance<TutorialManager>.Instance.IsRunningTutorial(1))
			{
				PopupInstance<Popup_Prevent>.Hide();
			}

			SingleInstance<TutorialManager>.Instance.CheckTutorial();
		}
	}

	/// <summary>
	/// Sends the repeat summon only when bag space and resources suffice for the stored summon and
	/// pull count; otherwise nothing is requested from here.
	/// </summary>
	void OneMoreReQuest()
	{
		//소환권확인
		if (MonoSingleInstance<AccountManager>.Instance.CheckForBagForString(_OneMoreSummon.SummonString, _OneMorePullCount)
			&& MonoSingleInstance<AccountManager>.Instance.checkForResource(_OneMoreSummon.BuyType, _OneMoreSummon.Price * Summon.getSummonPriceCount(_OneMorePullCount)))
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("summon_no", _OneMoreSummon.SummonNo.ToString());
			param.Add("item_count", _OneMorePullCount.ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_shop/item_summon_shop_new.php", param, ResponseOneMore);
		}
	}

	/// <summary>
	/// Asks for confirmation with the price and price count; OneMoreReQuest runs only if the player
	/// confirms.
	/// </summary>
	void onClickOneMore()
	{
		if (bIsAnimating)
			return;
		PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(string.Empty, UnityEngine.Color.white,
			SingleInstance<StringManager>.Instance.getString("SummonConfirmMessage"), 
			SingleInstance<StringManager>.Instance.getString("Confirm"),
			OneMoreReQuest, _OneMoreSummon.BuyType, _OneMoreSummon.Price, Summon.getSummonPriceCount(_OneMorePullCount));
	}

	/// <summary>
	/// On success the bag's objects feed back into setRewardSummon, with the stored summon passed
	/// as both the rarity source and the summon, so the popup replays for the new pull.
	/// </summary>
	void ResponseOneMore(SimpleJSON.JSONNode data)
	{
		if (data["error"] == null)
		{
			setRewardSummon(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetObjs, this._OneMoreSummon, _OneMoreSummon, _OneMorePullCount);
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("SummonEventError"));
		}
		return;
	}

	/// <summary>
	/// Clearing the stored summon means a later setReward without a summon shows no One More price
	/// or button. The shifted effects return to x = 0 and the equipment effect is turned off.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();

		_OneMoreSummon = null;

		isResetItemOption = false;
		resetOptionContainer1.cachedGameObject.SetActive(false);
		resetOptionContainer2.cachedGameObject.SetActive(false);
		ResetToolTipLabel.cachedGameObject.SetActive(false);

		CreatureSpine.cachedTransform.localPosition = new UnityEngine.Vector3(0f, CreatureSpine.cachedTransform.localPosition.y, 0f);
		BackParticle.cachedTransform.localPosition = new UnityEngine.Vector3(0f, BackParticle.cachedTransform.localPosition.y, 0f);
		mGoSpecialSummonLabel.transform.localPosition = new UnityEngine.Vector3(0f, mGoSpecialSummonLabel.transform.localPosition.y, 0f);
		EffectParticleSpread.cachedTransform.localPosition = new UnityEngine.Vector3(0f, EffectParticleSpread.cachedTransform.localPosition.y, 0f);
		SpecialEquipSummonEffect.SetActive(false);
	}

	/// <summary>
	/// Starts the spread particle on the first update and applies each tween value as the spine's
	/// white amount, from 1 down to 0.
	/// </summary>
	void onUpdateCreatureSpine(float value)
	{
		if (EffectParticleSpread.cachedGameObject.activeSelf == false)
		{
			EffectParticleSpread.Play();
		}
		CreatureSpine.CreatureSpine.WhiteValue = value;
	}

	/// <summary>
	/// Ends the creature spine fade. Mail is shown here only outside the eleven-pull flow, where
	/// CheckForOpenCard shows it instead.
	/// </summary>
	void onFinishCreatureSpine()
	{
		if (!m_bIs10Summon)
		{
			MonoSingleInstance<AccountManager>.Instance.Player.ItemMailGetShow();
		}

		bIsAnimating = false;

		SingleInstance<TutorialManager>.Instance.CheckTutorial();
	}

	/// <summary>
	/// After 0.1 seconds, lowers the illustration's white value linearly from 1 to 0 over 0.6
	/// seconds; at 0.3 seconds it is 0.5. Time is clamped so the final frame writes exactly 0.
	/// </summary>
	IEnumerator IllustWhiteEffectProcess()
	{
		float time = 0.6f;
		float whiteValue = 1f;
		float deltaTime = 0f;

		yield return new UnityEngine.WaitForSeconds(0.1f);
		while (true)
		{
			deltaTime = System.Math.Min(deltaTime + UnityEngine.Time.deltaTime, time);
			if (illust.drawCall != null)
				illust.drawCall.dynamicMaterial.SetFloat("_WhiteValue", whiteValue - (whiteValue * (deltaTime / time)));
			yield return new UnityEngine.WaitForEndOfFrame();
			if (deltaTime >= time)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Hides the first CharRarity stars at scale 5, waits delayTime, then starts their pop-in
	/// animations 0.1 seconds apart.
	/// </summary>
	IEnumerator IllustEffectProcess(float delayTime)
	{
		float bigScale = 5f;
		Creature summonCreature = CreatureSpine.UserCreature;
		for (int i = 0; i < summonCreature.CharRarity; i++)
		{
			UISprite star = starGradeList[i];
			star.alpha = 0f;
			star.cachedTransform.localScale = new UnityEngine.Vector3(bigScale, bigScale, 1f);
		}

		yield return new UnityEngine.WaitForSeconds(delayTime);

		for (int i = 0; i < summonCreature.CharRarity; i++)
		{
			UISprite star = starGradeList[i];
			StartCoroutine(IllustStarEffectProcess(star));
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Brings a star to full alpha and scale 1 over 0.2 seconds. Starting from scale 5, at 0.1
	/// seconds alpha is 0.5 and scale is 5 - 4 * 0.5 = 3.
	/// </summary>
	IEnumerator IllustStarEffectProcess(UISprite star)
	{
		float time = 0.2f;
		float fromScale = star.cachedTransform.localScale.x;
		float deltaTime = 0f;

		while (true)
		{
			deltaTime = System.Math.Min(time, deltaTime + UnityEngine.Time.deltaTime);
			star.alpha = 1f * (deltaTime / time);
			float scale = fromScale - ((fromScale - 1f) * (deltaTime / time));
			star.cachedTransform.localScale = new UnityEngine.Vector3(scale, scale, 1f);
			yield return new UnityEngine.WaitForEndOfFrame();
			if (deltaTime >= time)
			{
				break;
			}
		}
	}

	SkeletonAnimation mSkAnim_SummonSpecialLabelEffect = null;
	/// <summary>
	/// Finds the label's SkeletonAnimation on first access and swaps in the skeleton data keyed by
	/// "SummonSpecialLabelEffect_" plus the game language.
	/// </summary>
	public SkeletonAnimation MSkAnim_SummonSpecialLabelEffect
	{
		get
		{
			if (mSkAnim_SummonSpecialLabelEffect == null)
			{
				var strSkeletonDataKey = CommonNew.StrBuilder.AppendFormat("{0}_{1}", "SummonSpecialLabelEffect"
					, SingleInstance<GameManager>.Instance.GameLanguage).ToString();
				mSkAnim_SummonSpecialLabelEffect = mGoSpecialSummonLabel.GetComponentInChildren<SkeletonAnimation>();
				SingleInstance<SpineManager>.Instance.ChangeSpine(mSkAnim_SummonSpecialLabelEffect, strSkeletonDataKey);
			}

			return mSkAnim_SummonSpecialLabelEffect;
		}
	}

	public UnityEngine.GameObject OpenNextButton = null;
	/// <summary>
	/// Position of the shown reward in _RewardList; setReward wraps it to 0 when it reaches 11, and
	/// onShineFinish when it reaches 10.
	/// </summary>
	int iRewardIndex = 0;

	/// <summary>
	/// Spine completion handler that shows Next and Skip during an eleven-pull creature result
	/// while the index is below 11.
	/// </summary>
	void SkipOpenBtnCheck(AnimationState state, int trackIndex, int loopCount)
	{
		bool bNextBtnShow = (m_bIs10Summon && iRewardIndex < 11) && IsCreature;
		OpenNextButton.SetActive(bNextBtnShow);
		m_SkipBtn.cachedGameObject.SetActive(bNextBtnShow);
	}

	IEnumerator PlaySpecialLabel(int iRaryty, float delay)
	{
		yield return new UnityEngine.WaitForSeconds(delay);

		PlaySpecialLabelAnimation(iRaryty);
	}

	/// <summary>
	/// Plays only for rarity 3 or higher, picking animation index rarity - 3 (3 gives 0, 5 gives
	/// 2). Update applies the first pose immediately.
	/// </summary>
	void PlaySpecialLabelAnimation(int iRarity)
	{
		if (iRarity >= 3)
		{
			mGoSpecialSummonLabel.SetActive(true);
			MSkAnim_SummonSpecialLabelEffect.state.SetAnimation_AniIndex(0, iRarity - 3, false);
			MSkAnim_SummonSpecialLabelEffect.Update();
		}
	}


	bool m_bIs10Summon = false;

	/// <summary>
	/// Skips the remaining step-by-step reveals. Index 12 fails both the Next and Open checks in
	/// onShineFinish and wraps to 0 on the next setReward. onClickOpen then deals the card grid,
	/// and ButtonEnableCheck hides the step buttons.
	/// </summary>
	public void OnClickSkipSerialSummon()
	{
		if (bIsAnimating)
			return;
		iRewardIndex = 12;
		onClickOpen();
		ButtonEnableCheck();
		m_SkipBtn.cachedGameObject.SetActive(false);
	}
}
