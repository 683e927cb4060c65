/*
 * Runs the popup where a player attaches other owned creatures as transmission materials to one
 * target creature, or detaches them, to gain capped stat buffs. Assigning UserCreature drives the
 * whole view: it rebuilds the filtered candidate list, fills the material slots up to the target's
 * rarity, sums each material's buff per type into buffDic, and redraws the status labels from
 * those sums. Clicking a candidate runs a chain of checks, prices the attach with any discount
 * event and opens a price confirm whose callback posts the request. Clicking a filled slot posts a
 * detach to the same endpoint. Each response reassigns UserCreature to itself, so everything
 * redraws and newly filled slots play an equip animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_CreatureTransmission : PopupInstance<Popup_CreatureTransmission>
{
	[SerializeField]
	private GameObject CreatureListBg;
	[SerializeField]
	private UIWidget SlotBg;
	[SerializeField]
	private Cell_CreatureInfo targetCreatureInfo;
	[SerializeField]
	private BgStatusScript bgStatusScript;
	[SerializeField]
	private UILabel battlePointTitleLabel;
	[SerializeField]
	private UILabel battlePointLabel;
	[SerializeField]
	private Cell_SkillIcon skillIcon1;
	[SerializeField]
	private Cell_SkillIcon skillIcon2;
	[SerializeField]
	private CommonPrice goldPrice;
	[SerializeField]
	private UIButton transButton;
	private UILabel transBtnLabel;
	[SerializeField]
	private UIPanel effectPanel;
	
	/// <summary>
	/// Pooled cells created once by the scroll; setCreatureCell maps a data index onto one of them,
	/// so this count is not the number of candidates.
	/// </summary>
	private List<Cell_CreatureInfo> CreatureInfoCellList;
	/// <summary>
	/// Candidates after filtering, rebuilt in place by refreshSortCreatureList and sorted in place
	/// by SetCreatureList; it never holds the target creature itself.
	/// </summary>
	private List<Creature> CreatureList;
	private UltimateScroll CreatureListScroll;
	
	private Creature.Transmission.ENUM_TRANSMISSION_TYPE SelectSortType;

	private List<UISprite> materialLockList;
	private List<Cell_CreatureUpgradeMaterial> materialList;
	/// <summary>
	/// Creature picked for the pending confirm; the attach or detach request reads it only after
	/// the player confirms, so each click overwrites the previous pick.
	/// </summary>
	private Creature selectedCreature;
	/// <summary>
	/// Target creature; it is null between onClickExit and the next assignment, which is how the
	/// setter tells a first open from a refresh.
	/// </summary>
	private Creature _userCreature;

	/// <summary>
	/// Set in onClickCreature and read again in requestTransmission for the balance check, so both
	/// must come from the same click.
	/// </summary>
	private int goldCost = 0;
	private int garnetCost = 0;

	/// <summary>
	/// Cost formula coefficients parsed from client data in onInit; they stay 0 until then.
	/// </summary>
	private float costWeight1 = 0.0f;
	private float costWeight2 = 0.0f;
	private float costWeight3 = 0.0f;
	private float costGoldWeight = 0.0f;

	/// <summary>
	/// Sum of TransmissionValue per transmission type over the filled slots, keyed by the enum's
	/// ToString name; cleared and rebuilt on every UserCreature assignment.
	/// </summary>
	private Dictionary<string, float> buffDic;

	/// <summary>
	/// One Spine equip animation per material slot, index-aligned with materialList.
	/// </summary>
	private List<SkeletonAnimation> equipEffectSpineList;

	/// <summary>
	/// Whether candidate cells show their transmission buff; set back to true on init and on exit.
	/// </summary>
	private bool _isTransOn;
	private CreatureSortFilterArea _sortFilterArea;

	/// <summary>
	/// Sets the base class's static popup flags and the prefab path before any instance is created.
	/// </summary>
	static Popup_CreatureTransmission()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureTransmission";
	}
	
	public Creature UserCreature
	{
		set
		{
			// Read before overwriting: true only when no target was set, which selects a scroll
			// reset below and suppresses the equip animation.
			bool isFirst = _userCreature == null;
			_userCreature = value;
			if (_userCreature != null)
			{
				// Sums are rebuilt from scratch below, so a detached material stops counting.
				buffDic.Clear();
				
				targetCreatureInfo.UserCreature = _userCreature;
				bgStatusScript._UserChar = _userCreature;
				
				// Positions are reset first, then the value label is moved to the title's x plus
				// its width plus 10; a title 70 wide gives -252 + 70 + 10 = -172, so the value
				// follows the title's text length.
				battlePointTitleLabel.cachedTransform.localPosition = new Vector3(-252f, -2f, 0f);
				battlePointLabel.cachedTransform.localPosition = new Vector3(-172f, 0f, 0f);
				Vector3 localPosition = battlePointLabel.cachedTransform.localPosition;
				localPosition.x = battlePointTitleLabel.cachedTransform.localPosition.x + battlePointTitleLabel.width + 10f;
				battlePointLabel.cachedTransform.localPosition = localPosition;

				// The list must be rebuilt before SetCreatureList sorts and shows it, because it
				// is built from the bag minus the current target.
				refreshSortCreatureList();

				// A first open scrolls the list back to its start; a refresh keeps the scroll
				// position.
				if (isFirst)
				{
					SetCreatureList(true);
				}
				else
				{
					SetCreatureList(false);
				}

				skillIcon1.setUserCreatureSkill(_userCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1, _userCreature.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1), false);
				skillIcon2.setUserCreatureSkill(_userCreature, Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2, _userCreature.IsChain(Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2), false);
				
				// Slots below CharRarity are unlocked and the rest locked and emptied; a rarity-3
				// target with five slots gets slots 0 to 2 usable and 3 and 4 locked.
				for (int i = 0; i < materialList.Count; i++)
				{
					materialList[i].button.isEnabled = ( i < _userCreature.CharRarity );
					materialLockList[i].cachedGameObject.SetActive(!(i < _userCreature.CharRarity));

					if( i < _userCreature.CharRarity )
					{
						Creature creatureItem = _userCreature.getTransmissionCreature(i);

						//장비 효과 연출
						bool isEquipEffect = (!isFirst
						                      && materialList[i].UserCreature == null
						                      && creatureItem != null);
						// The check relies on the slot still holding its old creature at this
						// point, since it is overwritten just below; only a slot that was empty
						// and is now filled plays the effect, and only on a refresh.
						if( isEquipEffect == true )
						{
							equipEffectSpineList[i].cachedGameObject.SetActive( true );
							equipEffectSpineList[i].state.Event += equipSpineEvent;
							equipEffectSpineList[i].state.SetAnimation( 0, "play1", false );
						}

						// Overwritten only after the effect check above has read the old value.
						materialList[i].UserCreature = creatureItem;

						if (creatureItem != null)
						{
							string buffInfo = getTransBuffName(creatureItem.TransmissionType);
							// The label is the value with at most two decimals, a percent sign, a
							// line break and the buff name; a value of 2.5 prints as 2.5%.
							buffInfo = CommonNew.StrBuilder.AppendFormat("{0:0.##}%\n{1}", creatureItem.TransmissionValue, buffInfo).ToString();
							materialList[i].setInfoLabel(buffInfo);
						}
						else
						{
							materialList[i].setInfoLabel(string.Empty);
						}

						if(creatureItem != null)
						{
							// Keyed by the enum name so makeStatusLabel and checkTransBuffMax can
							// look up by type.ToString(); two critical materials of 2.5 and 1.5
							// sum to 4.
							string key = creatureItem.TransmissionType.ToString();
							if (buffDic.ContainsKey(key))
							{ buffDic[key] += creatureItem.TransmissionValue; }
							else
							{ buffDic.Add(key, (float)creatureItem.TransmissionValue); }
						}
					}
					else
					{
						materialList[i].UserCreature = null;
						materialList[i].setInfoLabel(string.Empty);
					}
				}
				
				// Runs after buffDic is complete because the status labels read the sums.
				resetStatusUI();
				setTransButtonEnable(false);
			}
		}
	}

	private List<Creature.Transmission.ENUM_TRANSMISSION_TYPE> sortTypeList;
	/// <summary>
	/// After the filter area confirms, the list is refiltered and shown from the top.
	/// </summary>
	void confirmFilterCallback()
	{
		refreshSortCreatureList();
		SetCreatureList();
	}

	void resetFilterCallback()
	{
		// Clears the stored filter for this popup type before refiltering, so every bag creature
		// except the target comes back.
		SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType()).resetFilterData();
		refreshSortCreatureList();
		SetCreatureList();
	}

	/// <summary>
	/// Toggles the buff display on candidate cells; the list is not refiltered and keeps its scroll
	/// position.
	/// </summary>
	void transOnCallback(bool on)
	{
		_isTransOn = on;
		_sortFilterArea.transOn = _isTransOn;
		SetCreatureList(false);
	}

	/// <summary>
	/// Builds CreatureList from the bag, excluding the target by reference; an empty filter list is
	/// ignored, and a creature must match every non-empty one to be kept.
	/// </summary>
	void refreshSortCreatureList()
	{
		List<Creature> orgCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.FindAll(
			(Creature target) =>
			{
				return target != _userCreature;
			}
		);

		// The same list object is reused, since the scroll reads it through getCreatureListCount
		// and setCreatureCell.
		if (CreatureList == null)
		{ CreatureList = new List<Creature>(); }
		else
		{ CreatureList.Clear(); }


		CreatureSortFilter sortFilterData = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType());
		
		for (int i = 0; i < orgCreatureList.Count; ++i)
		{
			Creature target = orgCreatureList[i];

			if(sortFilterData.RarityList.Count > 0 && !sortFilterData.RarityList.Contains(target.CharRarity))
			{ continue; }
			if(sortFilterData.AttributeList.Count > 0 && !sortFilterData.AttributeList.Contains(target.Attribute))
			{ continue; }
			if(sortFilterData.TransList.Count > 0 && !sortFilterData.TransList.Contains(target.TransmissionType))
			{ continue; }
			if(sortFilterData.ActList.Count > 0 && !sortFilterData.ActList.Contains(target.mInfo.CharBookNo))
			{ continue; }
			if(sortFilterData.ClassList.Count > 0 && !sortFilterData.ClassList.Contains(target.mInfo.CharSimpleType))
			{ continue; }
		
			CreatureList.Add(orgCreatureList[i]);
		}
	}
	
	/// <summary>
	/// Each shown stat is base plus added plus buff ability; attack, defence and HP pass NONE and
	/// show the raw value only, while the others also show the capped transmission sum against its
	/// limit.
	/// </summary>
	void resetStatusUI()
	{
		float value = _userCreature.mAbility.nAtt + _userCreature.mAddAbility.nAtt + _userCreature.mBuffAbility.nAtt;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE, bgStatusScript.StatusAttLabel);
		
		value = _userCreature.mAbility.nDef + _userCreature.mAddAbility.nDef + _userCreature.mBuffAbility.nDef;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE, bgStatusScript.StatusDefLabel);
		
		value = _userCreature.mAbility.nHp + _userCreature.mAddAbility.nHp + _userCreature.mBuffAbility.nHp;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE, bgStatusScript.StatusHpLabel);
		
		value = _userCreature.mAbility.fCriRate + _userCreature.mAddAbility.fCriRate + _userCreature.mBuffAbility.fCriRate;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.CRITICAL, bgStatusScript.StatusCriLabel, true);
		
		value = _userCreature.mAbility.fBlockRate + _userCreature.mAddAbility.fBlockRate+ _userCreature.mBuffAbility.fBlockRate;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.BLOCK, bgStatusScript.StatusBlockLabel, true);

		value = _userCreature.mAbility.fPvpAtt + _userCreature.mAddAbility.fPvpAtt + _userCreature.mBuffAbility.fPvpAtt;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_ATT, bgStatusScript.StatusPvpAtkLabel, true);

		value = _userCreature.mAbility.fPvpDef + _userCreature.mAddAbility.fPvpDef + _userCreature.mBuffAbility.fPvpDef;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_DEF, bgStatusScript.StatusPvpDefLabel, true);

		value = _userCreature.mAbility.nCoolDown + _userCreature.mAddAbility.nCoolDown + _userCreature.mBuffAbility.nCoolDown;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.COOLDOWN, bgStatusScript.StatusCoolTime, true);

		value = _userCreature.mAbility.nDropRate + _userCreature.mAddAbility.nDropRate + _userCreature.mBuffAbility.nDropRate;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.DROP_UP, bgStatusScript.StatusDropRate, true);

		value = _userCreature.mAbility.nSouldCharge + _userCreature.mAddAbility.nSouldCharge + _userCreature.mBuffAbility.nSouldCharge;
		makeStatusLabel(value, Creature.Transmission.ENUM_TRANSMISSION_TYPE.SOUL_CHARGE, bgStatusScript.StatusSoulChargeRate, true);
	}

	void makeStatusLabel(float value, Creature.Transmission.ENUM_TRANSMISSION_TYPE type, UILabel label, bool isRate = false)
	{
		// NONE prints the value as is, or floored with a percent sign when isRate is set.
		if (type == Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE)
		{
			label.text = isRate ? CommonNew.StrBuilder.AppendFormat("{0}%", Mathf.FloorToInt(value)).ToString() : value.ToString();
		}
		else
		{
			// The summed buff for the type is capped at the limit for the target's rarity; value
			// 12.7, sum 13 and limit 10 with isRate print 12% then 10/10% inside NGUI color tags.
			float transValue = buffDic.ContainsKey(type.ToString()) ? buffDic[type.ToString()] : 0.0f;
			float limitValue = SingleInstance<ClientDataManager>.Instance.getTransmissionLimitData(_userCreature.CharRarity, type);
			transValue = Mathf.Min(transValue, limitValue);
			
			if (isRate)
			{ label.text = CommonNew.StrBuilder.AppendFormat("{0}% ([56BFDC]{1}/[D95C4B]{2:0.##}%[-])", Mathf.FloorToInt(value), Mathf.FloorToInt(transValue), limitValue).ToString(); }
			else
			{ label.text = CommonNew.StrBuilder.AppendFormat("{0} ([56BFDC]{1}/[D95C4B]{2:0.##}%[-])", Mathf.FloorToInt(value), Mathf.FloorToInt(transValue), limitValue).ToString(); }
		}
	}

	/// <summary>
	/// One-time setup that must run before any UserCreature assignment, which uses buffDic,
	/// materialList, materialLockList and the spine list created here.
	/// </summary>
	protected override void onInit ()
	{
		base.onInit ();
		transBtnLabel = transButton.GetComponentInChildren<UILabel>();
		materialLockList = new List<UISprite> ();
		CreatureListScroll = CreatureListBg.GetComponentInChildren<UltimateScroll> ();

		sortTypeList = new List<Creature.Transmission.ENUM_TRANSMISSION_TYPE> ();
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.CRITICAL); //Critical
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.BLOCK); //Block
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.COOLDOWN); //Attack Speed
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_ATT); //PVP Attack
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_DEF); //PVP Defense
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.DROP_UP); //Drop Rate
		sortTypeList.Add (Creature.Transmission.ENUM_TRANSMISSION_TYPE.SOUL_CHARGE); //Soul Charge Rate


		_isTransOn = true;
		// The filter area is instantiated under the list background and bound to this popup's
		// type, so its stored filter is the one refreshSortCreatureList and SetCreatureList read.
		GameObject filterPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureSortFilter/CreatureSortFilterArea") as GameObject;
		_sortFilterArea = NGUITools.AddChild(CreatureListBg, filterPrefab).GetComponent<CreatureSortFilterArea>();
		_sortFilterArea.cachedTransform.localPosition = new Vector3(-12.0f, 300.0f, 0.0f);
		_sortFilterArea.setSortFilterType(GetType(), true);
		_sortFilterArea.ResetCallback = resetFilterCallback;
		_sortFilterArea.TransOnCallback = transOnCallback;
		_sortFilterArea.ConfirmFilterCallback = confirmFilterCallback;
		_sortFilterArea.transOn = _isTransOn;

		materialList = new List<Cell_CreatureUpgradeMaterial>();
		// Slot order follows GetComponentsInChildren, and that index is the slot index used for
		// rarity unlocking, getTransmissionCreature and equip_pos; each slot needs a child named
		// Lock carrying a UISprite.
		Cell_CreatureUpgradeMaterial[] tempCells = SlotBg.GetComponentsInChildren<Cell_CreatureUpgradeMaterial>();
		for(int i = 0; i < tempCells.Length; ++i)
		{
			materialList.Add(tempCells[i]);
			materialLockList.Add(tempCells[i].cachedTransform.FindChild("Lock").GetComponent<UISprite>());
		}

		buffDic = new Dictionary<string, float>();

		// float.Parse throws if a stored value is not a number, which stops the rest of this
		// setup.
		costWeight1 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransCostWeight1"));
		costWeight2 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransCostWeight2"));
		costWeight3 = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransCostWeight3"));

		costGoldWeight = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("CreatureTransCostGoldWeight"));

		equipEffectSpineList = new List<SkeletonAnimation>();
		// Effects are parented to effectPanel but placed at each slot's local position, then
		// hidden until an attach plays one.
		for(int i = 0; i < materialList.Count; ++i)
		{
			var itemResource = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<GameObject>("Creature_Equip_Spine", "Creature_Equip_Spine", true, false);
			var go = NGUITools.AddChild(effectPanel.cachedGameObject, itemResource);
			
			var spine = go.GetComponent<SkeletonAnimation>();
			spine.cachedTransform.localPosition = materialList[i].cachedTransform.localPosition;
			spine.Reset();
			spine.cachedGameObject.SetActive(false);
			equipEffectSpineList.Add (spine);
		}
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();
		// Adds the navigation header with gold, cash and garnet counters, then sets the
		// background.
		popupScript.AddGlobalNavi (SingleInstance<StringManager>.Instance.getString ("Rebirth"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, new Item.ENUM_ITEM_BUY_TYPE[]{ Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET });
		setBackGround ();
	}
	
	protected override void onStart ()
	{
		base.onStart ();
		for(int i = 0; i < materialList.Count; ++i)
		{
			// NGUI's EventDelegate binds by method name with the slot as the single parameter, so
			// the string must match onClickMaterial.
			EventDelegate ev = new EventDelegate(this, "onClickMaterial");
			ev.parameters[0].value = materialList[i];
			materialList[i].button.onClick.Add(ev);
		}
		setQuestBeginer ();
	}
	
	protected override void onClickExit ()
	{
		base.onClickExit ();
		// Clearing the target makes the next assignment count as a first open; effects are reset
		// and hidden and the buff display is turned back on.
		_userCreature = null;
		for(int i = 0; i < equipEffectSpineList.Count; ++i)
		{
			equipEffectSpineList[i].Reset();
			equipEffectSpineList[i].cachedGameObject.SetActive(false);
		}

		_isTransOn = true;
		if(_sortFilterArea != null)
		{ _sortFilterArea.transOn = _isTransOn; }
	}

	//Sort
	private void onClickSquadSortTab()
	{
		SetCreatureList ();
	}

	//============================================ 크리쳐 보유 목록 셋팅 ============================================
	public void SetCreatureList(bool IsReset = true)
	{
		// Sorts CreatureList in place by the stored sort type before any cell is redrawn.
		UserBag.CreatureSort(ENUM_TEAM_TYPE.NONE, SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(GetType()).sortType, CreatureList, true);

		// The scroll is set up only once: it creates a fixed pool of cells and afterwards calls
		// getCreatureListCount and setCreatureCell to fill them; later calls just resort and
		// redraw.
		if (CreatureListScroll.IsInit == false)
		{
			GameObject infoPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			CreatureInfoCellList = CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>(infoPrefab, getCreatureListCount, setCreatureCell);
			
			for (int i = 0; i < CreatureInfoCellList.Count; ++i)
			{
				Cell_CreatureInfo temp = CreatureInfoCellList[i];
				temp.IsJoinCover = false;
				
				EventDelegate ev = new EventDelegate ();
				ev.Set (this, "onClickCreature");
				// Each pooled cell passes itself to onClickCreature, which then reads whatever
				// creature the cell currently shows.
				ev.parameters[0].obj = temp;
				temp.button.IsPlayButtonEffect = false;
				temp.button.onClick.Add (ev);
			}
		}

		// False keeps the current scroll position.
		if (IsReset)
		{ CreatureListScroll.ResetPosition(); }
		CreatureListScroll.CallNotiAllCell ();
	}


	private int getCreatureListCount()
	{
		// Reports 0 before the list exists so the scroll can initialize empty.
		if (CreatureList != null)
		{ return CreatureList.Count; }

		return 0;
	}

	
	private void setCreatureCell (int CellIndex, int index)
	{
		if (CreatureList != null)
		{
			// CellIndex picks the pooled cell and index the creature; a candidate is greyed out
			// when it is protected, shares the target's CharNo, or has no transmission type.
			Cell_CreatureInfo tempCell = CreatureInfoCellList[CellIndex];
			tempCell.UserCreature = CreatureList[index];

			tempCell.setPreventCreature(tempCell.UserCreature.IsPrevent || tempCell.UserCreature.mInfo.CharNo == _userCreature.mInfo.CharNo || tempCell.UserCreature.TransmissionType == Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE);

			tempCell.setTransBuffUI(_isTransOn);
		}
	}
	
	private void onClickCreature(Cell_CreatureInfo cell)
	{
		// Checks run in order and the first failure stops: no buff type is ignored silently, then
		// protected, same creature, same CharNo as the target, same CharNo as an attached
		// material, candidate carries materials, no free slot, and buff already at its limit each
		// show a message.
		if(cell.UserCreature.TransmissionType == Creature.Transmission.ENUM_TRANSMISSION_TYPE.NONE)
		{ return; }

		if (cell.UserCreature.IsPrevent)
		{
			PopupInstance<Popup_Message>.Show().setMessage(cell.UserCreature.PreventReason(), null);
			return;
		}
		
		if(cell.UserCreature == _userCreature)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionWarning2"));
			return;
		}
		else if(_userCreature.mInfo.CharNo == cell.UserCreature.mInfo.CharNo)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionWarning4"));
			return;
		}

		//재료 등록 - 이미 등록됨
		for (int i = 0; i < _userCreature.CharRarity; i++)
		{
			if (_userCreature.getTransmissionCreature(i) != null && _userCreature.getTransmissionCreature(i).mInfo.CharNo == cell.UserCreature.mInfo.CharNo)
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionWarning3"));
				return;
			}
		}

		//재료 등록 - 내가 재료임
		bool isMeMaterial = false;
		// Any filled slot on the candidate means it already carries materials, and such a creature
		// is refused as a material.
		for (int i = 0; i < cell.UserCreature.CharRarity; i++)
		{
			if (cell.UserCreature.getTransmissionCreature(i) != null)
			{
				isMeMaterial = true;
				break;
			}
		}

		if (isMeMaterial == true)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionDenied1"));
			return;
		}

		//재료 등록 - 등록 가능 영역 없음
		bool isMaxRegistration = true;
		// Full when every slot below the target's rarity is filled; locked slots never count as
		// free.
		for(int i = 0; i < materialList.Count; ++i)
		{
			if(i < _userCreature.CharRarity && materialList[i].UserCreature == null)
			{
				isMaxRegistration = false;
				break;
			}
		}
		
		if (isMaxRegistration == true)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionDenied"));
			return;
		}

		//버프타입 강화제한 초과 시 확인
		if (checkTransBuffMax(cell.UserCreature) == true)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionDeniedMaxValue"));
			return;
		}

		//장비 착용 확인
		bool isEquip = false;
		// Equipped items only change which confirm text is shown; they do not block the attach.
		for(int i = 0; i < cell.UserCreature.mEquips.Length; ++i)
		{
			EquipStruct equips = cell.UserCreature.mEquips[i];
			if (equips.Acc != null) { isEquip = true; break; }
			if (equips.Weapon != null) { isEquip = true; break; }
			if (equips.Armor != null) { isEquip = true; break; }
		}

		string confirmMessage = string.Empty;

		if(isEquip)
		{ confirmMessage = SingleInstance<StringManager>.Instance.getString("CreatureTransmissionWarning1"); }
		else
		{ confirmMessage = SingleInstance<StringManager>.Instance.getString("CreatureTransmissionConfirm"); }

		selectedCreature = cell.UserCreature;
		// The buff name with the material's value and the limit for the target's rarity are
		// inserted into the localized confirm template.
		string transmissionConfirmMessage = CommonNew.StrBuilder.AppendFormat("{0}+{1}%", getTransBuffName(selectedCreature.TransmissionType), selectedCreature.TransmissionValue).ToString();
		string capValue = CommonNew.StrBuilder.AppendFormat("{0}%", SingleInstance<ClientDataManager>.Instance.getTransmissionLimitData(_userCreature.CharRarity, selectedCreature.TransmissionType)).ToString();
		transmissionConfirmMessage = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("CreatureTransmissionDataMsg"), transmissionConfirmMessage, capValue).ToString();

		// Quadratic in the material's rarity R, round(goldWeight*R - w1*R*R + w2); with goldWeight
		// 1000, w1 50, w2 200 and R 3 this is 3000 - 450 + 200 = 2750 gold, and w3 0.02 then gives
		// 55 garnet.
		goldCost = Mathf.RoundToInt(costGoldWeight * cell.UserCreature.CharRarity - costWeight1 * Mathf.Pow(cell.UserCreature.CharRarity, 2) + costWeight2);
		garnetCost = Mathf.RoundToInt(goldCost * costWeight3);
		
		GameEvent salesEvent = null;
		GameEvent salesEvent1 = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_ALL_DISCOUNT);
		GameEvent salesEvent2 = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_GOLD_DISCOUNT);
		GameEvent salesEvent3 = MonoSingleInstance<AccountManager>.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_GARNET_DISCOUNT);
		
		List<GameEvent> eventList = new List<GameEvent>();
		if (salesEvent1 != null) { eventList.Add(salesEvent1); }
		if (salesEvent2 != null) { eventList.Add(salesEvent2); }
		if (salesEvent3 != null) { eventList.Add(salesEvent3); }
		
		// Of the discount events present, only the one with the smallest EventNo is applied, so
		// discounts never stack.
		for(int i = 0; i < eventList.Count; ++i)
		{
			if(salesEvent == null)
			{ salesEvent = eventList[i]; }
			else if(eventList[i].EventNo < salesEvent.EventNo)
			{ salesEvent = eventList[i]; }
		}
		
		if (salesEvent != null)
		{
			switch(salesEvent.EventType)
			{
			case GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_ALL_DISCOUNT:
				{
					// Rate is a percentage; 20 turns 2750 gold into 2200.
					goldCost = Mathf.RoundToInt(goldCost * (1.0f - salesEvent.Rate/100.0f));
					garnetCost = Mathf.RoundToInt(garnetCost * (1.0f - salesEvent.Rate/100.0f));
				} break;

			case GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_GOLD_DISCOUNT:
				{
					goldCost = Mathf.RoundToInt(goldCost * (1.0f - salesEvent.Rate/100.0f));
				} break;

			case GameEvent.ENUM_EVENT_TYPE.TRANSMISSION_GARNET_DISCOUNT:
				{
					garnetCost = Mathf.RoundToInt(garnetCost * (1.0f - salesEvent.Rate/100.0f));
				} break;	
			}
		}
		
		int transmissionFreeCount = MonoSingleInstance<AccountManager>.Instance.Player.TransmissionFreeCount;
		// With free uses left, both prices show the free count flagged true instead of the
		// computed costs, and requestTransmission skips the balance checks.
		if (transmissionFreeCount > 0)
		{
			PopupInstance<Popup_TwoPriceConfirm>.Show().setPopupConfirmPrice(string.Empty, Color.white, confirmMessage + "\n\n" + transmissionConfirmMessage, SingleInstance<StringManager>.Instance.getString("Equipped"), requestTransmission, new Popup_TwoPriceConfirm.PriceData(Item.ENUM_ITEM_BUY_TYPE.GOLD, transmissionFreeCount, true), new Popup_TwoPriceConfirm.PriceData(Item.ENUM_ITEM_BUY_TYPE.GARNET, transmissionFreeCount, true));
		}
		else
		{
			PopupInstance<Popup_TwoPriceConfirm>.Show().setPopupConfirmPrice(string.Empty, Color.white, confirmMessage + "\n\n" + transmissionConfirmMessage, SingleInstance<StringManager>.Instance.getString("Equipped"), requestTransmission, new Popup_TwoPriceConfirm.PriceData(Item.ENUM_ITEM_BUY_TYPE.GOLD, goldCost, false), new Popup_TwoPriceConfirm.PriceData(Item.ENUM_ITEM_BUY_TYPE.GARNET, garnetCost, false));
		}
	}
	
	void onClickMaterial(Cell_CreatureUpgradeMaterial cell)
	{
		// Empty slots ignore clicks; a filled one asks to detach that material.
		if(cell.UserCreature == null)
		{ return; }
		
		// Detaching returns the material to the bag, so it is refused when the bag's full creature
		// count has reached CreatureMax, regardless of any filter on the shown list.
		if ( MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax)
		{
			PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageBagFull"));
			return;
		}

		selectedCreature = cell.UserCreature;
		PopupInstance<Popup_Confirm>.Show().setPopupConfirm(string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("CreatureUnTransmissionConfirm"), SingleInstance<StringManager>.Instance.getString("Clear"), requestUnTransmission);
	}

	private void requestTransmission()
	{
		// When no free uses remain, gold is checked before garnet, and the first shortfall opens
		// the guide popup for that currency without sending anything.
		if(MonoSingleInstance<AccountManager>.Instance.Player.TransmissionFreeCount <= 0)
		{
			if(MonoSingleInstance<AccountManager>.Instance.Player.Gold.Value < goldCost)
			{
				PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].BtnData);
				return;
			}

			if(MonoSingleInstance<AccountManager>.Instance.Player.Garnet.Value < garnetCost)
			{
				PopupInstance<Popup_Guide>.Show().setMessage(MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GARNET].Message, MonoSingleInstance<AccountManager>.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GARNET].BtnData);
				return;
			}
		}
		
		// equip_pos is the 1-based number of the first empty unlocked slot; slots 0 and 1 filled
		// and 2 empty give 3, and it stays 0 if none is found.
		int index = 0;
		for(int i = 0; i < materialList.Count; ++i)
		{
			if(i < _userCreature.CharRarity && materialList[i].UserCreature == null)
			{
				index = i+1;
				break;
			}
		}
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		// The target tag comes from the info cell, which the setter keeps in step with
		// _userCreature.
		data.Add("target_tag", targetCreatureInfo.UserCreature.CharTag.ToString());
		data.Add("material_tag", selectedCreature.CharTag.ToString());
		data.Add("equip_pos", index.ToString());
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_transmission.php", data, responseTransmission, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	private void requestUnTransmission()
	{
		// A detach uses the same endpoint with equip_pos 0 and the chosen material's tag.
		Dictionary<string, string> data = new Dictionary<string, string> ();
		data.Add("target_tag", targetCreatureInfo.UserCreature.CharTag.ToString());
		data.Add("material_tag", selectedCreature.CharTag.ToString());
		data.Add("equip_pos", "0");
		SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_transmission.php", data, responseTransmission, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	private void responseTransmission(JSONNode json)
	{
		// The JSON payload is not read; reassigning the same target rebuilds slots, sums and
		// labels and, because _userCreature is not null, plays the equip effect on slots that
		// became filled.
		UserCreature = _userCreature;
	}

	private void setTransButtonEnable(bool isEnable)
	{
		// Disabled shows a black button sprite and a white label; enabled shows a white sprite and
		// a light cream label.
		transButton.isEnabled = isEnable;
		transButton.BtnSprite.color = isEnable ? Color.white : Color.black;
		transBtnLabel.color = isEnable ? new Color(253.0f/255.0f, 241.0f/255.0f, 199.0f/255.0f) : Color.white;
	}

	string getTransBuffName(Creature.Transmission.ENUM_TRANSMISSION_TYPE type)
	{
		// NONE or any type without a case yields an empty string.
		string buffName = string.Empty;

		switch(type)
		{
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.BLOCK: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption6"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.COOLDOWN: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption2"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.CRITICAL: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption3"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.DROP_UP: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption8"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_ATT: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption9"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.PVP_DEF: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption7"); } break;
		case Creature.Transmission.ENUM_TRANSMISSION_TYPE.SOUL_CHARGE: { buffName = SingleInstance<StringManager>.Instance.getString("EquipOption10"); } break;
		}

		return buffName;
	}

	//TRUE : 더이상 강화할 수 없다.
	//FALSE : 강화가능
	bool checkTransBuffMax(Creature material)
	{
		// The candidate's own value is not added: with limit 10, a current sum of 8 and a
		// candidate of 5 the attach is allowed and the sum becomes 13, which makeStatusLabel shows
		// capped at 10.
		float limitValue = SingleInstance<ClientDataManager>.Instance.getTransmissionLimitData(_userCreature.CharRarity, material.TransmissionType);
		float transValue = buffDic.ContainsKey(material.TransmissionType.ToString()) ? buffDic[material.TransmissionType.ToString()] : 0.0f;
		
		if (transValue >= limitValue)
		{ return true; }

		return false;
	}

	#region Spine
	/// <summary>
	/// Spine event text is split on slashes; for a sound event the second part names the clip
	/// passed to playEffect, and every other event kind is ignored.
	/// </summary>
	void equipSpineEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		var strs = e.ToString().Split('/');
		var type = strs[0];
		switch(type) {
		case "sound":
			SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureTransmission", strs[1], true, 1f);
			break;
		}
	}
	#endregion
}
