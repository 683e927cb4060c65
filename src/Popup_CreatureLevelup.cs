/*
 * Runs a popup that levels up one target creature using creature-exp tickets and up to eight other
 * creatures as material. setPopup loads the target and computes the ticket cap. Taps on the
 * scrolling list move creatures out of the player's bag into MaterialList, and taps on a slot move
 * them back; each move recomputes gold cost, material exp and the cap. setExpBar is the shared
 * preview that turns tickets, material exp and the event rate into a projected level and leftover
 * exp. The level-up button sends target, ticket count and material tags to the server, and the
 * response plays slot effects, animates the bar level by level, then reloads through setPopup.
 */
#region Header
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using UnityEngine;
#endregion

public class Popup_CreatureLevelup : Popup_UpDownAnimation<Popup_CreatureLevelup>
{
	#region Serialize Fields
	[SerializeField]
	private GameObject CreatureListBg;

	[SerializeField]
	private UltimateScroll CreatureListScroll;

	[SerializeField]
	private UIWidget leftContainer;
	
	[SerializeField]
	private UIGrid materialGrid;

	[SerializeField]
	private UIWidget usedTicketContainer;
	[SerializeField]
	private UILabel usedTicketCountLabel;
	[SerializeField]
	private UISprite usedTicketBg;
	[SerializeField]
	private UISprite usedTicketSprite;
	[SerializeField]
	private CommonPrice commonPrice;

	[SerializeField]
	private UILabel nowLevelLabel;
	[SerializeField]
	private UILabel resultLevelLabel;
	[SerializeField]
	private UILabel maxLevelLabel;

	[SerializeField]
	private UIEventTrigger leftTicketBtn10;
	[SerializeField]
	private UIEventTrigger leftTicketBtn;
	[SerializeField]
	private UIEventTrigger rightTicketBtn;
	[SerializeField]
	private UIEventTrigger rightTicketBtn10;

	[SerializeField]
	private UISprite oldExpBar;
	[SerializeField]
	private UISprite newExpBar;
	[SerializeField]
	private TweenAlpha newExpBarTweenAlpha;

	[SerializeField]
	private UIPanel ParticlePanel;

	[SerializeField]
	private UIButton levelupButton;
	[SerializeField]
	private UILabel levelupBtnLabel;
	[SerializeField]
	private UIPanel materialEffectPanel;

	[SerializeField]
	private UIButton bonusTipButton;

	[SerializeField]
	private List<Common_Cached> levelExceedChangeUpDownUIList;
	#endregion

	[SerializeField]
	private Cell_GameEvent GameEventCell;
	/// <summary>
	/// Extra fraction of total exp added in setExpBar, written by GameEventCall; it stays 0 until
	/// the event cell reports a rate.
	/// </summary>
	private float EventRate;

	private UIPanel targetCellEffectPanel;
	private SkeletonAnimation targetEffectSpine;

	// ticket
	private Item LevelUpTicket;
	/// <summary>
	/// Tickets the player has dialed in; countUsedTicket wraps it within
	/// 0..MaxCreatureExpTicketCount and resetUI zeroes it.
	/// </summary>
	private long usedTicketCount;
	/// <summary>
	/// Gold cost summed by setMaterialCells from calCost of each material; onClickLevelUpBtn
	/// compares it with the player's gold.
	/// </summary>
	private float totalCost;
	/// <summary>
	/// Tickets needed to take the target from its current exp to max level after material exp,
	/// capped by the tickets the player owns.
	/// </summary>
	private long MaxCreatureExpTicketCount;

	// creature list
	private List<Creature> CreatureList;
	/// <summary>
	/// Creatures chosen as material, in slot order; while listed here they are kept out of the
	/// bag's CreatureList and go back on removal or exit.
	/// </summary>
	private List<Creature> MaterialList;
	private UserBag.ENUM_CREATURE_SORT_TYPE SelectedSortType;
	private List<Cell_CreatureInfo> CreatureInfoCellList;

	// target & material cell list
	private Cell_CreatureThum targetMaterialCell;
	/// <summary>
	/// Eight slot cells built in onInit; index i shows MaterialList[i], and bonusIconList and
	/// materialSpineEffectList use the same indices.
	/// </summary>
	private List<Cell_CreatureUpgradeMaterial> materialCellList;

	// particle list
	private List<ParticleControl> ExpUpParticleList;
	private List<SkeletonAnimation> materialSpineEffectList;

	// bonus mark
	private List<UISprite> bonusIconList;
	private Cell_LevelupBonusTip bonusToolTip;
	
	// cost equir val
	private float costA;
	private float costB;
	private float costC;
	/// <summary>
	/// Base exp per material rarity at index rarity-1, so only rarities 1 to 6 give exp; larger
	/// rarities are skipped by every caller.
	/// </summary>
	private int[] materialAsExpArr;
	private float materialAsExpBonusAtt;
	private float materialAsExpBonusSpec;
	private float materialAsExpBonusType;

	// animation info
	private int lastLevel;
	/// <summary>
	/// Level shown while animating; setPopup sets it and levelupEffectProcess raises it each time
	/// the old bar fills.
	/// </summary>
	private int nowLevel;
	private int expFromMaterial;
	/// <summary>
	/// Leftover exp at the projected level from the last setExpBar, or 0 when the projection hits
	/// max level; it becomes the final bar fill in levelupEffectProcess.
	/// </summary>
	private long remainExp;

	/// <summary>
	/// True while levelupEffectProcess runs; TargetSkeletonAnimation_End keeps replaying the target
	/// effect while it is set.
	/// </summary>
	private bool isExpEffectStart;
	/// <summary>
	/// Step applied by countUsedTicket: -10, -1, 1 or 10 from the buttons, reset to 0 on release.
	/// </summary>
	private int addTicket = 1;
	
	private bool _isTransOn;
	private CreatureSortFilterArea _sortFilterArea;

	/// <summary>
	/// Vertical shift applied to levelExceedChangeUpDownUIList whenever checkLevelExceedUI switches
	/// modes.
	/// </summary>
	private float levelExceedUpDownMovePos;

	#region CAppInterface methods

	/// <summary>
	/// Sets the shared popup options: show a background, block touches behind it, ignore taps on
	/// the background, and the prefab path to load.
	/// </summary>
	static Popup_CreatureLevelup()
	{
		_IsBg = true;
		_IsPreventTouch = true;
		_IsBgExit = false;
		
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureLevelup";
	}
	
	/// <summary>
	/// Calls setQuestBeginer only after the base class finishes its move-on step.
	/// </summary>
	protected override void FinishMoveOn()
	{
		base.FinishMoveOn();

		setQuestBeginer();
	}

	/// <summary>
	/// Builds every persistent child once: sort/filter area, enlarged target thumbnail, eight
	/// material slots, one Spine effect per slot and the target effect. It also reads cost and exp
	/// constants from client data and wires the ticket and level-up buttons.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		levelExceedUpDownMovePos = 50f;
		ExpUpParticleList = new List<ParticleControl>();
		MaterialList = new List<Creature>();
		bonusIconList = new List<UISprite>();

		SelectedSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		_isTransOn = false;
		GameObject resource = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSortFilter/CreatureSortFilterArea") as GameObject;
		_sortFilterArea = NGUITools.AddChild(CreatureListBg, resource).GetComponent<CreatureSortFilterArea>();
		_sortFilterArea.cachedTransform.localPosition = new Vector3(-12f, 305f, 0);
		// The filter area is keyed by this popup's type, matching the
		// getCreatureSortFilter(this.GetType()) lookups used when filtering and sorting.
		_sortFilterArea.setSortFilterType(this.GetType(), true);
		_sortFilterArea.ResetCallback = resetFilterCallback;
		_sortFilterArea.TransOnCallback = transOnCallback;
		_sortFilterArea.ConfirmFilterCallback = confirmFilterCallback;
		_sortFilterArea.transOn = _isTransOn;

		GameObject creatureCellPrefab = Resources.Load("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		targetMaterialCell = NGUITools.AddChild(leftContainer.cachedGameObject, creatureCellPrefab).GetComponent<Cell_CreatureThum>();
		targetMaterialCell.cachedTransform.localPosition = new Vector3(-173, 248);
		targetMaterialCell.cachedTransform.localScale = new Vector3(1.3f, 1.3f, 1.0f);

		materialCellList = new List<Cell_CreatureUpgradeMaterial>();
		GameObject materialCellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		float materialScale = 0.8f;
		// The slot count of 8 caps materials: onClickCreature ignores taps once MaterialList.Count
		// equals materialCellList.Count.
		for(int i = 0; i < 8; i++)
		{
			Cell_CreatureUpgradeMaterial materialCell = NGUITools.AddChild(materialGrid.cachedGameObject, materialCellPrefab).GetComponent<Cell_CreatureUpgradeMaterial>();
			materialCell.cachedTransform.localScale = new Vector3(materialScale, materialScale, 1.0f);

			EventDelegate evtDele = new EventDelegate();
			evtDele.Set(this, "onClickMaterial");
			// The cell itself is the delegate argument, so one onClickMaterial handler serves
			// every slot.
			evtDele.parameters[0].obj = materialCell;
			materialCell.button.onClick.Add(evtDele);

			materialCellList.Add(materialCell);
		}
		// Reposition must run before the effects below copy each cell's local position.
		materialGrid.Reposition();

		materialSpineEffectList = new List<SkeletonAnimation>();
		// Aligning the effect panel with the grid makes a position copied from a cell land over
		// that cell.
		materialEffectPanel.cachedTransform.localPosition = materialGrid.cachedTransform.localPosition;
		for(int i = 0; i < materialCellList.Count; i++)
		{
			GameObject prefab = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("CreatureEquipEffect_Obj", "CreatureEquipEffect_Obj", true, false);
			SkeletonAnimation tmp = NGUITools.AddChild(materialEffectPanel.cachedGameObject, prefab).GetComponent<SkeletonAnimation>();			
			tmp.cachedTransform.localPosition = materialCellList[i].cachedTransform.localPosition;
			tmp.Reset();
			// Events raised by the slot animation, such as sound cues, are routed to
			// matrialSpineEvent.
			tmp.state.Event += new Spine.AnimationState.EventDelegate(matrialSpineEvent);
			tmp.cachedGameObject.SetActive(false);
			materialSpineEffectList.Add(tmp);
		}

		// The target effect gets its own child panel under the thumbnail cell.
		targetCellEffectPanel = NGUITools.AddChild<UIPanel>(targetMaterialCell.cachedGameObject);
		GameObject targetPrefab = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("UI_CreatureUpgrade_Effect", "UI_CreatureUpgrade_Effect", true, false);
		targetEffectSpine = NGUITools.AddChild(targetCellEffectPanel.cachedGameObject, targetPrefab).GetComponent<SkeletonAnimation>();
		targetEffectSpine.Reset();
		targetEffectSpine.cachedGameObject.SetActive(false);
		
		// These parse with the current culture and throw if a client data value is missing or not
		// numeric, which would abort onInit.
		costA = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelupCostA"));
		costB = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelupCostB"));
		costC = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelupCostC"));
		materialAsExpArr = new int[6];
		materialAsExpArr[0] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp1"));
		materialAsExpArr[1] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp2"));
		materialAsExpArr[2] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp3"));
		materialAsExpArr[3] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp4"));
		materialAsExpArr[4] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp5"));
		materialAsExpArr[5] = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExp6"));
		materialAsExpBonusAtt = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExpBonusAtt"));
		materialAsExpBonusSpec = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExpBonusSpec"));
		materialAsExpBonusType = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("MaterialAsExpBonusType"));

		bonusToolTip = bonusTipButton.GetComponent<Cell_LevelupBonusTip>();
		// The tip shows four percentages: spec+att, spec, att and type+att, each times 100; for
		// example an att bonus of 0.2 and spec bonus of 0.3 gives 50 first.
		bonusToolTip.setMessage(CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureLevelBonusTipMessage"), (materialAsExpBonusSpec + materialAsExpBonusAtt) * 100, materialAsExpBonusSpec * 100, materialAsExpBonusAtt * 100, (materialAsExpBonusType + materialAsExpBonusAtt) * 100).ToString());
		
		// ticket, exp bar
		EventDelegate leftTicketBtnAddEvtDele = new EventDelegate();
		// Each of the four ticket buttons gets three delegates carrying its step: click adds once,
		// press starts the repeat coroutine, release stops it.
		leftTicketBtnAddEvtDele.Set(this, "onClickAddTicket");
		leftTicketBtnAddEvtDele.parameters[0].value = -1;
		leftTicketBtn.onClick.Add(leftTicketBtnAddEvtDele);
		EventDelegate rightTicketBtnAddEvtDele = new EventDelegate();
		rightTicketBtnAddEvtDele.Set(this, "onClickAddTicket");
		rightTicketBtnAddEvtDele.parameters[0].value = 1;
		rightTicketBtn.onClick.Add(rightTicketBtnAddEvtDele);

		EventDelegate leftTicketBtn10AddEvtDele = new EventDelegate();
		leftTicketBtn10AddEvtDele.Set(this, "onClickAddTicket");
		leftTicketBtn10AddEvtDele.parameters[0].value = -10;
		leftTicketBtn10.onClick.Add(leftTicketBtn10AddEvtDele);
		EventDelegate rightTicketBtn10AddEvtDele = new EventDelegate();
		rightTicketBtn10AddEvtDele.Set(this, "onClickAddTicket");
		rightTicketBtn10AddEvtDele.parameters[0].value = 10;
		rightTicketBtn10.onClick.Add(rightTicketBtn10AddEvtDele);

		// pressed
		EventDelegate leftTicketBtnPressEvtDele = new EventDelegate();
		leftTicketBtnPressEvtDele.Set(this, "onPressAddTicket");
		leftTicketBtnPressEvtDele.parameters[0].value = -1;
		leftTicketBtn.onPress.Add(leftTicketBtnPressEvtDele);
		EventDelegate rightTicketBtnPressEvtDele = new EventDelegate();
		rightTicketBtnPressEvtDele.Set(this, "onPressAddTicket");
		rightTicketBtnPressEvtDele.parameters[0].value = 1;
		rightTicketBtn.onPress.Add(rightTicketBtnPressEvtDele);
		
		EventDelegate leftTicketBtn10PressEvtDele = new EventDelegate();
		leftTicketBtn10PressEvtDele.Set(this, "onPressAddTicket");
		leftTicketBtn10PressEvtDele.parameters[0].value = -10;
		leftTicketBtn10.onPress.Add(leftTicketBtn10PressEvtDele);
		EventDelegate rightTicketBtn10PressEvtDele = new EventDelegate();
		rightTicketBtn10PressEvtDele.Set(this, "onPressAddTicket");
		rightTicketBtn10PressEvtDele.parameters[0].value = 10;
		rightTicketBtn10.onPress.Add(rightTicketBtn10PressEvtDele);

		EventDelegate releaseTicketEvtDele = new EventDelegate();
		releaseTicketEvtDele.Set(this, "onReleaseAddTicket");
		leftTicketBtn.onRelease.Add(releaseTicketEvtDele);		
		EventDelegate releaseTicketEvtDele2 = new EventDelegate();
		releaseTicketEvtDele2.Set(this, "onReleaseAddTicket");
		rightTicketBtn.onRelease.Add(releaseTicketEvtDele2);

		EventDelegate releaseTicketEvtDele10 = new EventDelegate();
		releaseTicketEvtDele10.Set(this, "onReleaseAddTicket");
		leftTicketBtn10.onRelease.Add(releaseTicketEvtDele10);		
		EventDelegate releaseTicketEvtDele210 = new EventDelegate();
		releaseTicketEvtDele210.Set(this, "onReleaseAddTicket");
		rightTicketBtn10.onRelease.Add(releaseTicketEvtDele210);

		// levelup button
		EventDelegate levelupBtnEvtDele = new EventDelegate();
		// Level-up only opens a confirmation; the request itself is sent by requestLevelUp.
		levelupBtnEvtDele.Set(this, "onClickLevelUpBtn");
		levelupButton.onClick.Add(levelupBtnEvtDele);

		// The event cell reports the exp-up event rate through GameEventCall.
		GameEventCell.EventType = GameEvent.ENUM_EVENT_TYPE.CREATURE_EXP_UP;
		GameEventCell.EventCallback = GameEventCall;
	}

	/// <summary>
	/// Applies a new filter by rebuilding CreatureList and redrawing with the scroll reset to the
	/// top.
	/// </summary>
	private void confirmFilterCallback()
	{
		refreshSortCreatureList();
		SetCreatureList();
	}

	/// <summary>
	/// Clears the stored filter for this popup type before rebuilding, so every filter list is
	/// empty and nothing is filtered out.
	/// </summary>
	private void resetFilterCallback()
	{
		SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType()).resetFilterData();
		refreshSortCreatureList();
		SetCreatureList();
	}

	/// <summary>
	/// Toggles the transmission buff display on list cells without moving the scroll position.
	/// </summary>
	private void transOnCallback(bool on)
	{
		_isTransOn = on;
		_sortFilterArea.transOn = _isTransOn;
		SetCreatureList(false);
	}

	/// <summary>
	/// Rebuilds CreatureList from the bag's level-up candidates for the current target. A creature
	/// stays only if it passes every non-empty filter list (rarity, attribute, transmission, book
	/// number, class); an empty list puts no limit on that field. Sorting is left to
	/// SetCreatureList, and the target must already be set.
	/// </summary>
	private void refreshSortCreatureList()
	{
		List<Creature> defaultCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.getCreatureLevelupMaterials(targetMaterialCell.UserCreature);
		
		if (CreatureList == null)
			CreatureList = new List<Creature>();
		else
			CreatureList.Clear();
		
		CreatureSortFilter sortData = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType());

		for (int i=0; i<defaultCreatureList.Count; i++)
		{
			Creature creature = defaultCreatureList[i];

			if (sortData.RarityList.Count > 0)
			{
				if (!sortData.RarityList.Contains(creature.CharRarity))
				{
					continue;
				}
			}
			
			if (sortData.AttributeList.Count > 0)
			{
				if (!sortData.AttributeList.Contains(creature.Attribute))
				{
					continue;
				}
			}
			
			if (sortData.TransList.Count > 0)
			{
				if (!sortData.TransList.Contains(creature.TransmissionType))
				{
					continue;
				}
			}
			
			if (sortData.ActList.Count > 0)
			{
				if (!sortData.ActList.Contains(creature.mInfo.CharBookNo))
				{
					continue;
				}
			}

			if (sortData.ClassList.Count > 0)
			{
				if (!sortData.ClassList.Contains(creature.mInfo.CharSimpleType))
				{
					continue;
				}
			}

			CreatureList.Add(defaultCreatureList[i]);
		}
	}

	/// <summary>
	/// Adds three exp-up particles at a fixed spot near the bar and a bonus label on every material
	/// slot.
	/// </summary>
	protected override void onStart()
	{
		base.onStart();
		GameObject particlePrefab = Resources.Load("Prefabs/Particle/ExpUpParticle") as GameObject;
		for(int i = 0; i < 3; i++)
		{
			ParticleControl tmpPc = NGUITools.AddChild(ParticlePanel.cachedGameObject, particlePrefab).GetComponent<ParticleControl>();
			tmpPc.cachedTransform.localPosition = new Vector3(249,193,0.0f);
			ExpUpParticleList.Add(tmpPc);
		}

		for (int i=0; i<materialCellList.Count; i++)
		{
			float scale = materialCellList[i].cachedTransform.localScale.x;
			
			UISprite tempSprite = NGUITools.AddChild<UISprite>(materialCellList[i].cachedGameObject);
			tempSprite.atlas = bonusTipButton.BtnSprite.atlas;
			tempSprite.spriteName = "label_bonus";
			tempSprite.MakePixelPerfect();
			tempSprite.cachedTransform.localPosition = new Vector3 (0, 63.0f);
			// The inverse scale undoes the slot's 0.8 scale: 1/0.8 = 1.25, so the label shows at
			// its natural pixel size.
			tempSprite.cachedTransform.localScale = new Vector3 (1/scale, 1/scale, 1.0f);
			tempSprite.depth = bonusTipButton.BtnSprite.depth;
			
			bonusIconList.Add(tempSprite);
		}
	}

	/// <summary>
	/// Zeroes cost, tickets and material exp and shows the new bar without blinking; MaterialList
	/// is left as it is.
	/// </summary>
	private void resetUI()
	{
		commonPrice.setPrice(0.0f, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
		newExpBar.cachedGameObject.SetActive(true);
		newExpBarTweenAlpha.ResetToBeginning();
		newExpBarTweenAlpha.enabled = false;

		expFromMaterial = 0;
		newExpBar.fillAmount = 0.0f;
		oldExpBar.fillAmount = 0.0f;
		totalCost = 0;
		usedTicketCount = 0;
		// Re-lays out the counter for the zeroed count.
		setUsedTicket();
	}

	/// <summary>
	/// Entry point when the popup opens and the reload after the level-up animation. resetUI runs
	/// first, so the ticket cap and bar are computed with zero tickets and zero material exp.
	/// </summary>
	public void setPopup(Creature UpgradeCreature, bool IsReset = true)
	{
		resetUI();

		targetMaterialCell.UserCreature = UpgradeCreature;
		targetMaterialCell.AreaChainSprite.cachedGameObject.SetActive(false);
		targetMaterialCell.LevelLabel.cachedGameObject.SetActive(false);
		targetMaterialCell.UpgradeLabel.cachedGameObject.SetActive(false);
		// Seeds the animation level counter with the target's level before any request.
		nowLevel = UpgradeCreature.mLevel.NowLevel;

		// The ticket item is looked up once from the local item table and cached across calls.
		if (LevelUpTicket == null)
		{
			DataTable cTable = SingleInstance<DBManager>.Instance.ExecuteQuery("select item_no from INFO_ITEM where item_type = 'CREATURE_EXP'");
			if (cTable != null && cTable.Rows.Count > 0 ) {
				int itemNo = (int)cTable.Rows[0]["item_no"];
				LevelUpTicket = SingleInstance<GameManager>.Instance.makeItem(itemNo);
			}
		}

		// Needs the target set and LevelUpTicket loaded, since it divides by the ticket's
		// ItemParam.
		resetMaxExpTicketCount();
		SingleInstance<GameManager>.Instance.setCreatureLevelLabel(nowLevelLabel, UpgradeCreature);
		resultLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", targetMaterialCell.UserCreature.mLevel.NowLevel).ToString();
		maxLevelLabel.text = CommonNew.StrBuilder.AppendFormat("MAX Lv {0}", targetMaterialCell.UserCreature.CharMaxLevel).ToString();

		// The candidate list depends on the target, so it is rebuilt after the target changes.
		refreshSortCreatureList();
		SetCreatureList(false);
		setExpBar();

		checkLevelExceedUI();
	}

	/// <summary>
	/// Switches between normal and level-exceed modes. The ticket container's active state acts as
	/// the current-mode flag, so each branch applies only on a real switch. Entering exceed mode
	/// hides tickets, moves the listed widgets up by 50, and uses a blue label and the gauge3 bar;
	/// returning moves them down by 50. Calling twice in the same mode leaves posChange at 0 and
	/// moves nothing.
	/// </summary>
	private void checkLevelExceedUI()
	{
		float posChange = 0f;
		if(SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && targetMaterialCell.UserCreature.IsEnableLevelExceed)
		{
			if(usedTicketContainer.cachedGameObject.activeSelf)
			{
				posChange = levelExceedUpDownMovePos;
				usedTicketContainer.cachedGameObject.SetActive(false);
			
				resultLevelLabel.gradientTop = new Color(151f/255f, 220f/255f, 250f/255f);
				resultLevelLabel.gradientBottom = new Color(47f/255f, 112f/255f, 146f/255f);
				levelupBtnLabel.text = SingleInstance<StringManager>.Instance.getString("LevelExceed");
			
				newExpBar.spriteName = "level_up_exp_bar_gauge3";
				oldExpBar.spriteName = newExpBar.spriteName;
			}
		}
		else
		{	
			if(!usedTicketContainer.cachedGameObject.activeSelf)
			{
				posChange = -levelExceedUpDownMovePos;
				usedTicketContainer.cachedGameObject.SetActive(true);

				resultLevelLabel.gradientTop = new Color(226f/255f, 253f/255f, 147f/255f);
				resultLevelLabel.gradientBottom = new Color(142f/255f, 180f/255f, 55f/255f);
				levelupBtnLabel.text = SingleInstance<StringManager>.Instance.getString("LevelUp");
				
				newExpBar.spriteName = "level_up_exp_bar_gauge1";
				oldExpBar.spriteName = newExpBar.spriteName;
			}
		}

		if(posChange != 0f)
		{
			for(int i = 0 ; i < levelExceedChangeUpDownUIList.Count ; i++)
			{
				Vector3 pos = levelExceedChangeUpDownUIList[i].cachedTransform.localPosition;
				pos.y += posChange;
				levelExceedChangeUpDownUIList[i].cachedTransform.localPosition = pos;
			}
		}
	}
	
	/// <summary>
	/// Refreshes on every popup update. It adds the navigation bar showing gold and tickets, hides
	/// effects, stops particles, resets counts, redraws the slots from whatever MaterialList holds,
	/// and rebuilds the list with the scroll reset.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("LevelUp"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.TICKET);

		resetSpineEffect();

		for(int i = 0; i < ExpUpParticleList.Count; i++)
		{
			ExpUpParticleList[i].Stop();
		}
		resetUI();
		setMaterialCells();
		refreshSortCreatureList();
		SetCreatureList();
		HideUI();
		setBackGround();
	}

	/// <summary>
	/// Returns every selected material to the bag's CreatureList, so materials are not lost when
	/// the popup closes without leveling.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();

		for (int i=0; i<MaterialList.Count; i++)
		{
			MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Add(MaterialList[i]);
		}
		MaterialList.Clear();

		targetEffectSpine.cachedGameObject.SetActive(false);
		
		_isTransOn = false;
		
		if (_sortFilterArea != null)
			_sortFilterArea.transOn = _isTransOn;
	}
	#endregion

	#region CreatureList & materialList
	/// <summary>
	/// Row count callback for the scroll; 0 before the list is first built.
	/// </summary>
	private int getCreatureListCount()
	{
		if (CreatureList != null)
			return CreatureList.Count;

		return 0;
	}

	/// <summary>
	/// Fill callback for the scroll: CellIndex picks the pooled cell and index the data row it
	/// should show.
	/// </summary>
	private void setCreatureCell(int CellIndex, int index)
	{
		if (CreatureList != null)
		{
			Cell_CreatureInfo cell = CreatureInfoCellList[CellIndex];
			cell.UserCreature = CreatureList[index];

			cell.setPreventCreature(cell.UserCreature.IsPrevent);
			cell.setTransBuffUI(_isTransOn);
		}
	}

	/// <summary>
	/// Sorts CreatureList in place by the stored sort type. On the first call it builds the pooled
	/// cells through setUltimateScroll and wires each to onClickCreature. The IsInit guard keeps
	/// cells and click delegates from being added twice. It then optionally scrolls to the top and
	/// has every cell refill.
	/// </summary>
	public void SetCreatureList(bool IsReset = true)
	{
		UserBag.CreatureSort(ENUM_TEAM_TYPE.NONE, SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(this.GetType()).sortType, CreatureList, true);

		if(CreatureListScroll.IsInit == false)
		{
			GameObject CreatureCellPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			
			CreatureInfoCellList = CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>
				(CreatureCellPrefab, getCreatureListCount, setCreatureCell);
			
			for (int i = 0; i < CreatureInfoCellList.Count; i++)
			{
				Cell_CreatureInfo cell = CreatureInfoCellList[i];
				cell.IsJoinCover = false;

				EventDelegate evtDele = new EventDelegate();
				evtDele.Set(this, "onClickCreature");
				evtDele.parameters[0].obj = cell;

				cell.button.IsPlayButtonEffect = false;
				cell.button.onClick.Add(evtDele);
			}
		}

		if(IsReset == true)
		{
			CreatureListScroll.ResetPosition(0);
		}
		
		// Every visible cell is refilled from the just-sorted list, whether or not the scroll was
		// reset.
		CreatureListScroll.CallNotiAllCell();
	}

	/// <summary>
	/// Empty slots are ignored. The creature goes back to the bag, and the remaining materials
	/// shift left so slots stay packed. The list and slots are redrawn and the cap recomputed,
	/// because materials now cover less exp.
	/// </summary>
	private void onClickMaterial(Cell_CreatureUpgradeMaterial cell)
	{
		if (cell.UserCreature == null)
			return;

		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_out", false, 1f);
		MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Add(cell.UserCreature);
		MaterialList.Remove(cell.UserCreature);
		refreshSortCreatureList();
		SetCreatureList(false);
		setMaterialCells();

		resetMaxExpTicketCount();
	}

	/// <summary>
	/// Tapping a list creature runs these gates in order: slots full is ignored, a prevented
	/// creature shows its reason, and a creature whose exp would be entirely wasted is silently
	/// refused. A creature with any transmission link gets the first warning, and otherwise one
	/// with any equipment gets the second. Only confirming the warning adds it.
	/// </summary>
	private void onClickCreature(Cell_CreatureInfo cell)
	{
		if(MaterialList.Count == materialCellList.Count)
			return;

		if(cell.UserCreature.IsPrevent)
		{
			PopupInstance<Popup_Message>.Show().setMessage(cell.UserCreature.PreventReason(), null);
			return;
		}

		//강화 가능 여부 체크
		if(checkMaterialEnable(cell.UserCreature) == false)
		{
			return;
		}

		bool hasTransmission = false;
		// Checks transmission slot indices 0 to 5; one filled slot is enough.
		for(int i = 0; i < 6; i++)
		{
			if(cell.UserCreature.getTransmissionCreature(i) != null)
			{
				hasTransmission = true;
				break;
			}
		}

		bool hasEquip = false;
		// Any accessory, weapon or armor in any equip set counts.
		for(int i = 0; i < cell.UserCreature.mEquips.Length; i++)
		{
			EquipStruct equip = cell.UserCreature.mEquips[i];
			if(equip.Acc != null)
			{
				hasEquip = true;
				break;
			}
			else if(equip.Weapon != null)
			{
				hasEquip = true;
				break;
			}
			else if(equip.Armor != null)
			{
				hasEquip = true;
				break;
			}
		}

		if(hasTransmission)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureLevelupTicketWarning1"), SingleInstance<StringManager>.Instance.getString("Confirm"),()=>
			{
				confirmAddCreature(cell);
			});
		}
		else if(hasEquip)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureLevelupTicketWarning2"), SingleInstance<StringManager>.Instance.getString("Confirm"),()=>
			{
				confirmAddCreature(cell);
			});
		}
		else
		{
			confirmAddCreature(cell);
		}
	}

	/// <summary>
	/// Moves the creature from the bag into MaterialList, then redraws the list and slots and
	/// recomputes the ticket cap, since the new material covers part of the remaining exp.
	/// </summary>
	private void confirmAddCreature(Cell_CreatureInfo cell)
	{
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Common", "effect_slot_in", false, 1f);
		MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Remove(cell.UserCreature);
		refreshSortCreatureList();
		MaterialList.Add(cell.UserCreature);
		SetCreatureList(false);
		setMaterialCells();

		resetMaxExpTicketCount();
	}

	/// <summary>
	/// Recomputes cost and material exp from scratch on each call, so adds and removes need no
	/// running totals. A rarity above 6 adds cost but no exp. The bonus label shows only when the
	/// weight exceeds 1; an empty slot yields weight 0 and hides it.
	/// </summary>
	private void setMaterialCells()
	{
		totalCost = 0;
		expFromMaterial = 0;

		for (int i=0; i<materialCellList.Count; i++)
		{
			if (i < MaterialList.Count)
			{
				materialCellList[i].UserCreature = MaterialList[i];
				totalCost += calCost(MaterialList[i]);
				if(MaterialList[i].CharRarity <= materialAsExpArr.Length)
				{
					expFromMaterial += getMatrialExp(MaterialList[i]);
				}
			}
			else
			{
				materialCellList[i].UserCreature = null;
			}

			bonusIconList[i].cachedGameObject.SetActive(bonusMaterialWeight(materialCellList[i].UserCreature) > 1.0f);
		}

		commonPrice.setPrice(totalCost, Item.ENUM_ITEM_BUY_TYPE.GOLD, false);
		setExpBar();
	}

	/// <summary>
	/// Gold per material: rarity 1 costs round(costC), others round(costC*r - costA*r^2 + costB).
	/// For example costA 10, costB 100, costC 200 and rarity 3 give 600 - 90 + 100 = 610.
	/// </summary>
	private int calCost(Creature creature)
	{
		if (creature.CharRarity == 1)
		{
			return Mathf.RoundToInt(costC);
		}
		else
		{
			return Mathf.RoundToInt(costC * creature.CharRarity - costA * Mathf.Pow(creature.CharRarity, 2) + costB);
		}
	}
	#endregion //CreatureList & materialList

	#region exp ticket, exp bar
	/// <summary>
	/// Shows the ticket count with thousands grouping (12345 becomes "12,345" under a
	/// comma-grouping culture) and centers icon plus label inside the background.
	/// </summary>
	private void setUsedTicket()
	{
		usedTicketCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0:##,##0}", usedTicketCount).ToString();

		float bgWidth = usedTicketBg.width;

		float iconWidth = usedTicketSprite.width * usedTicketSprite.cachedTransform.localScale.x;
		float labelWidth = usedTicketCountLabel.width;

		float padding = 30f;
		// A 30 margin and 5 gap are reserved. With bg 200, icon 40 and label 150, 195 > 170, so
		// the label scales by 125/150 and counts as 125 wide.
		if (iconWidth + labelWidth + 5 > bgWidth - padding)
		{
			float scale = (bgWidth - iconWidth - padding - 5) / labelWidth;
			usedTicketCountLabel.cachedTransform.localScale = new Vector3(scale, scale, 1);
			labelWidth *= scale;
		}
		else
		{
			usedTicketCountLabel.cachedTransform.localScale = Vector3.one;
		}

		Vector3 pos = usedTicketSprite.cachedTransform.localPosition;
		// Centers the pair on 0: with icon 40, gap 5 and label 125 the span is 170, so the icon
		// sits at 20 - 85 = -65 and the label at -65 + 20 + 5 + 62.5 = 22.5.
		pos.x = iconWidth / 2 - (iconWidth + 5 + labelWidth) / 2;
		usedTicketSprite.cachedTransform.localPosition = pos;
		
		pos = usedTicketCountLabel.cachedTransform.localPosition;
		pos.x = usedTicketSprite.cachedTransform.localPosition.x + iconWidth / 2 + 5 + labelWidth / 2;
		usedTicketCountLabel.cachedTransform.localPosition = pos;
	}

	/// <summary>
	/// One step per click; the step is stored in addTicket and applied by countUsedTicket.
	/// </summary>
	private void onClickAddTicket(int value)
	{
		addTicket = value;
		countUsedTicket();				
	}

	private void onPressAddTicket(int value)
	{
		addTicket = value;
		// Started by name, so the string-based StopCoroutine in onReleaseAddTicket can stop it.
		StartCoroutine("addTicketProcess");
	}
	
	private void onReleaseAddTicket()
	{
		StopCoroutine("addTicketProcess");
		addTicket = 0;
	}
	
	/// <summary>
	/// Repeats while held, faster each time: waits 0.6, 0.4 and 0.2 seconds, then 0.1 seconds from
	/// then on.
	/// </summary>
	private IEnumerator addTicketProcess()
	{
		float delay = 0.6f;
		while (true)
		{
			yield return new WaitForSeconds(delay);
			delay = delay - 0.2f > 0.1f ? delay - 0.2f : 0.1f;
			countUsedTicket();
		}
	}
	
	/// <summary>
	/// Wraps instead of clamping: with a cap of 7, count 3 and step -10 gives -7, which jumps to 7;
	/// count 5 and step +10 gives 15, which jumps to 0.
	/// </summary>
	private void countUsedTicket()
	{
		usedTicketCount += addTicket;
		if (usedTicketCount < 0)
		{
			usedTicketCount = MaxCreatureExpTicketCount;
		}
		else if (usedTicketCount > MaxCreatureExpTicketCount)
		{
			usedTicketCount = 0;
		}
		
		setUsedTicket();
		setExpBar();
	}

	/// <summary>
	/// Projects the result of the current tickets and materials. The old bar shows current exp over
	/// the current level's need, and the new bar shows exp after the gain, capped at a full bar.
	/// The loop walks levels to find the projected level and leftover, and the outcome drives the
	/// level label, the bar blink and the button.
	/// </summary>
	private void setExpBar()
	{
		Creature creature = targetMaterialCell.UserCreature;
		long maxExp = Creature.getMaxExp(creature.mLevel.NowLevel, creature.CharRarity);
		
		// old bar
		float oldFill = (float)(creature.mLevel.NowExp) / (float)maxExp;
		
		// new bar
		long totalExp = usedTicketCount * LevelUpTicket.ItemParam + expFromMaterial;
		// Event bonus on the whole sum, floored: 200 exp at rate 0.5 becomes 300.
		totalExp += Mathf.FloorToInt(totalExp*EventRate);
		long resultExp = creature.mLevel.NowExp + totalExp;
		float newFill = resultExp <= maxExp ? (float)(resultExp) / (float)maxExp : 1;
		
		// resultLevelLabel
		int resultLevel = creature.mLevel.NowLevel;
		// Example: at level 5 with 30 exp and a gain of 250, resultExp is 280. If levels 5, 6 and
		// 7 need 100, 120 and 150, it goes to level 6 with 180, level 7 with 60, and stops there
		// with 60 left.
		while (true)
		{
			int nowMaxExp = Creature.getMaxExp(resultLevel, creature.CharRarity);
			if (resultLevel < creature.CharMaxLevel && resultExp >= nowMaxExp)
			{
				resultLevel++;
				resultExp -= nowMaxExp;
			}
			else
			{
				// At max level the leftover is discarded, so remainExp is 0.
				remainExp = resultLevel < creature.CharMaxLevel ? resultExp : 0;
				break;
			}	
		}
		
		SingleInstance<GameManager>.Instance.setCreatureLevelLabel(resultLevelLabel, resultLevel, false);
		oldExpBar.fillAmount = oldFill;
		newExpBar.fillAmount = newFill;
		
		// The new bar blinks only while something is gained and stops blinking when the projection
		// equals the current state.
		if ((resultLevel > creature.mLevel.NowLevel || resultExp > creature.mLevel.NowExp)
		    && !newExpBarTweenAlpha.enabled)
		{
			newExpBarTweenAlpha.enabled = true;
		}
		
		if (resultLevel == creature.mLevel.NowLevel && resultExp == creature.mLevel.NowExp
		    && newExpBarTweenAlpha.enabled)
		{
			newExpBarTweenAlpha.enabled = false;
		}
		
		// The button is usable only when the projection gains a level or exp.
		setLevelupButtonEnable(resultLevel > creature.mLevel.NowLevel || resultExp > creature.mLevel.NowExp);
	}

	private void setLevelupButtonEnable(bool enable)
	{
		Color enableColor = new Color(250f/255f, 238f/255f, 151f/255f);
		levelupButton.isEnabled = enable;
		levelupButton.BtnSprite.color = enable ? Color.white : Color.black;
		levelupBtnLabel.color = enable ? enableColor : Color.white;
	}
	#endregion

	#region Effect
	/// <summary>
	/// Fires when the last slot effect ends, unsubscribes itself and hides all slot effects.
	/// </summary>
	private void SkeletonAnimation_End(Spine.AnimationState state, int trackIndex)
	{
		materialSpineEffectList[0].state.End -= SkeletonAnimation_End;
		resetSpineEffect();
	}
	
	/// <summary>
	/// Hides every slot effect and resets the target effect without hiding it.
	/// </summary>
	private void resetSpineEffect()
	{
		for(int i = 0; i < materialSpineEffectList.Count; i++)
		{
			SkeletonAnimation animation = materialSpineEffectList[i];
			animation.cachedGameObject.SetActive(false);
		}
		targetEffectSpine.Reset();
	}

	/// <summary>
	/// Plays each filled slot's effect 0.15 seconds apart and empties the slot. Because slots are
	/// packed from 0, index MaterialList.Count - 1 is the last material, whose end event triggers
	/// cleanup. MaterialList is then cleared without returning creatures to the bag, and the bar
	/// animation starts without waiting for the effects to end.
	/// </summary>
	private IEnumerator playSpineEffect()
	{
		for (int i = 0; i < materialCellList.Count; i++)
		{
			bonusIconList[i].cachedGameObject.SetActive(false);
			
			if (materialCellList[i].UserCreature != null)
			{
				SkeletonAnimation animation = materialSpineEffectList[i];
				
				animation.cachedGameObject.SetActive(true);
				animation.state.SetAnimation(0, "play1", false);
				
				materialCellList[i].UserCreature = null;

				if (i == MaterialList.Count - 1)
				{
					animation.state.End += SkeletonAnimation_End;
				}
				else
				{
					yield return new WaitForSeconds(0.15f);
				}
			}
		}
		MaterialList.Clear();
		StartCoroutine(levelupEffectProcess());	
	}
	#endregion
	
	#region Result
	/// <summary>
	/// Animates the old bar from its current fill, adding one level each time it fills. It stops
	/// once nowLevel reaches the target's current level and the fill reaches remainExp's share of
	/// that level. Then it reloads the popup, clears the effect flag and lifts the touch block.
	/// </summary>
	private IEnumerator levelupEffectProcess()
	{
		isExpEffectStart = true;
		playTargetSpine();
		for(int i =0; i< ExpUpParticleList.Count; i++)
		{
			ExpUpParticleList[i].Stop();
			ExpUpParticleList[i].SetSortingOrder(ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		}
		
		newExpBarTweenAlpha.enabled = false;
		newExpBar.cachedGameObject.SetActive(false);
		
		// Seconds per full bar: 0.1 for levels passed through, 0.3 for the final stretch.
		float perTime1 = 0.1f;
		float perTime2 = 0.3f;
		{
			int resultLevel = targetMaterialCell.UserCreature.mLevel.NowLevel;
			
			int nowMaxExpForLabel = Creature.getMaxExp(resultLevel, targetMaterialCell.UserCreature.CharRarity);
			// Final fill, capped at a full bar; for example a remainExp of 60 against a level
			// needing 150 ends at 0.4.
			float nextFillAmt = Mathf.Min(1f, (float)remainExp/(float)nowMaxExpForLabel);
			
			
			bool isBreak = false;
			while (!isBreak)
			{
				float tempAmount = oldExpBar.fillAmount;
				if (remainExp > 0)
				{
					tempAmount += (Time.deltaTime / (nowLevel != resultLevel ? perTime1 : perTime2));
				}
				else
				{
					// With no leftover the target fill is 0, so the slow rate applies one level
					// earlier, to the bar that completes into the final level.
					tempAmount += (Time.deltaTime / (nowLevel != resultLevel-1 ?  perTime1 : perTime2));
				}
				
				
				// At the final level the fill is clamped to the target so it cannot overshoot.
				if (nowLevel == resultLevel && tempAmount >= nextFillAmt)
				{
					tempAmount = nextFillAmt;
					isBreak = true;
				}
				
				oldExpBar.fillAmount = tempAmount;
				
				if (oldExpBar.fillAmount >= 1)
				{
					nowLevel++;
					
					nowLevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", nowLevel).ToString();
					
					SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureInfo", "levelup", true, 1f);
					// Each level-up cycles through the three particles by nowLevel % 3.
					ExpUpParticleList[nowLevel%ExpUpParticleList.Count].Stop();
					ExpUpParticleList[nowLevel%ExpUpParticleList.Count].Play();
					
					oldExpBar.fillAmount = 0;
				}
				yield return new WaitForEndOfFrame();
			}
		}
		
		
		newExpBar.cachedGameObject.SetActive(true);
		newExpBar.fillAmount = oldExpBar.fillAmount;
		// The reload resets cost, tickets and bar from the target creature's current state.
		setPopup(targetMaterialCell.UserCreature, false);

		isExpEffectStart = false;

		// Ends the touch block that responseResult started, so input stays blocked for the whole
		// animation.
		PopupInstance<Popup_Prevent>.Hide();

		// Shows a one-time notice when this level-up first brings the creature to
		// MaxLevelWithMaxRarity and level exceed is open.
		if (SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && lastLevel < Creature.MaxLevelWithMaxRarity && targetMaterialCell.UserCreature.mLevel.NowLevel == Creature.MaxLevelWithMaxRarity)
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("ExitForLevelExceed"), SingleInstance<StringManager>.Instance.getString("Confirm"),null);
		}
	}
	#endregion

	#region Level Up
	/// <summary>
	/// Blocks the request when gold is below totalCost and shows the shared gold-shortage guide.
	/// Otherwise it confirms, using the stronger message if any material has rarity 4 or higher.
	/// </summary>
	private void onClickLevelUpBtn()
	{
		if (MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value < totalCost)
		{
			PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].BtnData);
			return;
		}

		string message = SingleInstance<StringManager>.Instance.getString("CreatureMaterialAndTicketLevelupMsg");

		for(int i = 0; i < MaterialList.Count; i++)
		{
			if(MaterialList[i].CharRarity >= 4)
			{
				message = SingleInstance<StringManager>.Instance.getString("CreatureMaterialAndTicketLevelupMsgRarity");
				break;
			}
		}

		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, message, 
		                                                    SingleInstance<StringManager>.Instance.getString("LevelUp"),requestLevelUp);
	}

	/// <summary>
	/// Sends the target's tag, the ticket count and the material tags joined by commas (for example
	/// "11,12,13", or empty with no materials). The target level is captured first for the notice
	/// shown after the animation.
	/// </summary>
	private void requestLevelUp()
	{
		StringBuilder materialCreatureTags = CommonNew.StrBuilder;
		for (int i=0; i<MaterialList.Count; i++)
		{
			if (i > 0)
				materialCreatureTags.Append(",");
			materialCreatureTags.Append(MaterialList[i].CharTag);
		}

		lastLevel = targetMaterialCell.UserCreature.mLevel.NowLevel;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("creature_no", targetMaterialCell.UserCreature.CharTag.ToString());
		param.Add("ticket_count", usedTicketCount.ToString());
		param.Add("material_tags", materialCreatureTags.ToString());
		
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_levelup_new.php", param, responseResult, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}

	/// <summary>
	/// The response payload is not read here. It blocks input, redraws the list, and plays slot
	/// effects before the bar animation when materials were used, or goes straight to the bar
	/// otherwise.
	/// </summary>
	private void responseResult(JSONNode data)
	{
		PopupInstance<Popup_Prevent>.Show();
		SetCreatureList(false);
		
		if (MaterialList.Count > 0)
		{
			StartCoroutine(playSpineEffect());
		}
		else
		{
			StartCoroutine(levelupEffectProcess());
		}
	}
	
	/// <summary>
	/// Sums the exp needed from the current level to max level minus current exp, then subtracts
	/// material exp, flooring at 0. It divides by the ticket's ItemParam rounding up and caps by
	/// tickets owned. Example: level 8 of 10 needing 100 and 150 with 40 exp gives 210; materials
	/// worth 60 leave 150; at 100 per ticket that is 1 + 1 = 2.
	/// </summary>
	private void resetMaxExpTicketCount()
	{
		Creature targetCreature = targetMaterialCell.UserCreature;
		long totalCreatureExp = 0;

		for (int i = 0; i < MaterialList.Count; ++i)
		{
			if(MaterialList[i].CharRarity <= materialAsExpArr.Length)
			{
				totalCreatureExp -= getMatrialExp(MaterialList[i]);
			}
		}

		for (int i = targetCreature.mLevel.NowLevel; i < targetCreature.CharMaxLevel; ++i)
		{
			totalCreatureExp += Creature.getMaxExp(i, targetCreature.CharRarity);
			if (i == targetCreature.mLevel.NowLevel)
			{
				totalCreatureExp -= targetCreature.mLevel.NowExp;
			}
		}

		if (totalCreatureExp < 0)
		{
			totalCreatureExp = 0;
		}

		MaxCreatureExpTicketCount = (totalCreatureExp / LevelUpTicket.ItemParam) + (totalCreatureExp % LevelUpTicket.ItemParam == 0 ? 0 : 1);

		// 뽑기권이 소진 티켓보다 적으면 뽑기권 최대치로 전환
		if (MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value < MaxCreatureExpTicketCount)
		{
			MaxCreatureExpTicketCount = MonoSingleInstance<AccountManager>.Instance.Player.CreatureExpTicket.Value;
		}
	}

	/// <summary>
	/// Simulates adding the candidate to the tickets and current materials. It refuses only when
	/// the projection reaches max level with a leftover at least as large as the candidate's own
	/// exp. Example: reaching max with 70 left refuses a candidate worth 50 but accepts one worth
	/// 100.
	/// </summary>
	private bool checkMaterialEnable(Creature materialCreature)
	{
		int materialExp = materialCreature.CharRarity <= materialAsExpArr.Length ? getMatrialExp(materialCreature) : 0;
		int materialTotalExp = 0;
		
		for (int i = 0; i < MaterialList.Count; ++i)
		{
			if(MaterialList[i].CharRarity <= materialAsExpArr.Length)
			{
				materialTotalExp += getMatrialExp(MaterialList[i]);
			}
		}
		materialTotalExp += materialExp;

		// 마스터 레벨까지 필요한 강화치
		Creature targetCreature =  targetMaterialCell.UserCreature;
		long maxExp = Creature.getMaxExp(targetCreature.mLevel.NowLevel, targetCreature.CharRarity);	
		long resultExp = targetCreature.mLevel.NowExp + usedTicketCount * LevelUpTicket.ItemParam + materialTotalExp;
	
		int resultLevel = targetCreature.mLevel.NowLevel;
		while (true)
		{
			int nowMaxExp = Creature.getMaxExp(resultLevel, targetCreature.CharRarity);
			// At max level the loop stops, so any excess stays in resultExp for the check below.
			if (resultLevel < targetCreature.CharMaxLevel && resultExp >= nowMaxExp)
			{
				resultLevel++;
				resultExp -= nowMaxExp;
			}
			else
			{
				break;
			}	
		}
		
		if(resultLevel == targetCreature.CharMaxLevel)
		{
			if(resultExp >= materialExp)
				return false;
			else
				return true;
		}
		else if(resultLevel < targetCreature.CharMaxLevel)
		{
			return true;
		}

		return false;
	}
	#endregion

	#region Spine Effect
	/// <summary>
	/// Restarts the target effect and its sound. The end handler unsubscribes itself before
	/// replaying, so only one subscription is active at a time.
	/// </summary>
	private void playTargetSpine()
	{
		if(targetEffectSpine.cachedGameObject.activeSelf == false)
		{
			targetEffectSpine.cachedGameObject.SetActive(true);
		}
		
		targetEffectSpine.Reset();
		targetEffectSpine.state.SetAnimation(0, "animation", false);
		targetEffectSpine.state.End += TargetSkeletonAnimation_End;
		SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureUpgrade", "act_effect1", true, 1f);
	}

	/// <summary>
	/// Replays the target effect in a loop while the bar animation runs, and leaves it hidden once
	/// the flag clears.
	/// </summary>
	private void TargetSkeletonAnimation_End(Spine.AnimationState state, int trackIndex)
	{
		targetEffectSpine.state.End -= TargetSkeletonAnimation_End;
		targetEffectSpine.cachedGameObject.SetActive(false);
		if(isExpEffectStart)
		{
			playTargetSpine();
		}
	}
	
	/// <summary>
	/// Splits the event's string form on '/'. A "sound" type plays the part after the slash from
	/// the transmission sound group, and other types are ignored.
	/// </summary>
	private void matrialSpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		string[] tempStr = e.ToString().Split('/');
		
		string type = tempStr[0];
		switch(type)
		{
		case "sound":
		{
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureTransmission", tempStr[1], true, 1f);
			
			break;
		}
			
		default:
		{
			break;
		}
		}
	}
	#endregion

	/// <summary>
	/// Exp from one material: the base for its rarity times the bonus weight, floored. In
	/// level-exceed mode rarities 5 and 6 get an extra client-data weight; otherwise an active
	/// exp-up event multiplies by (Rate+100)/100. Example: base 100 and weight 1.5 give 150, and a
	/// rate of 20 gives 180. Callers check only that rarity is at most 6.
	/// </summary>
	private int getMatrialExp(Creature material)
	{
		int exp =  materialAsExpArr[material.CharRarity-1];
		float weight = bonusMaterialWeight(material);
		exp = Mathf.FloorToInt(exp*weight);
		if(SingleInstance<ClientDataManager>.Instance.IsContentOpenLevelExceed() && targetMaterialCell.UserCreature.IsEnableLevelExceed)
		{
			if(material.CharRarity == 5)
			{
				exp = Mathf.FloorToInt(exp * float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelExceedExpWeight5")));
			}
			else if(material.CharRarity == 6)
			{
				exp = Mathf.FloorToInt(exp * float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureLevelExceedExpWeight6")));
			}
		}
		else
		{
			GameEvent gamevent = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.CREATURE_EXP_UP);
			if(gamevent != null)
				exp = Mathf.FloorToInt(exp * ((MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.CREATURE_EXP_UP).Rate + 100) / 100.0f));
		}
		return exp;
	}

	/// <summary>
	/// Returns 1 plus the type bonus for the same CharNo as the target, the attribute bonus for the
	/// same attribute, and the spec bonus for EXP_BONUS or LIMIT_BREAK materials. A null material
	/// returns 0. Example: type 0.5 and attribute 0.2 give 1.7.
	/// </summary>
	private float bonusMaterialWeight(Creature material)
	{
		float totalWeight = 1.0f;
		
		if(material == null)
		{
			return 0.0f;
		}
		
		if(targetMaterialCell.UserCreature.mInfo.CharNo == material.mInfo.CharNo)
		{
			totalWeight += materialAsExpBonusType;
		}
		
		if(targetMaterialCell.UserCreature.mInfo.CharAttribute == material.mInfo.CharAttribute)
		{
			totalWeight += materialAsExpBonusAtt;
		}
		
		if(material.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS || material.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK)
		{
			totalWeight += materialAsExpBonusSpec;
		}
		
		return totalWeight;
	}

	/// <summary>
	/// Stores the event rate and refreshes the preview only once a target is set, since the
	/// callback can arrive before setPopup.
	/// </summary>
	private void GameEventCall(float Rate)
	{
		EventRate = Rate;
		if(targetMaterialCell.UserCreature != null)
			setExpBar();
	}
}
