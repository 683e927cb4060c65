/*
 * Drives the creature limit-break popup: assigning userCreature prices the break, fills the
 * material list and sets up the three equipment slots. The player then picks one material creature
 * and one locked slot, and the break button sends both to the server. A successful response starts
 * a coroutine that shakes the chosen slot, plays its effect and hides its lock. It then reassigns
 * userCreature to itself, which reprices and refreshes everything for the newly unlocked slot. The
 * material list, the material cell and the selected slot are shared state that the click handlers
 * keep consistent as creatures move between the list and the cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;
using Spine;

/// <summary>
/// 크리쳐 한계돌파 팝업
/// </summary>
public class Popup_CreatureBreakLimit : PopupInstance<Popup_CreatureBreakLimit>
{
    /// <summary>
    /// Sets popup-wide flags before any instance exists: the popup shows a background, a background
    /// tap does not close it, touches behind it are blocked, and the prefab path used to load it.
    /// </summary>
    static Popup_CreatureBreakLimit()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;

        _PopupName = "Prefabs/UI/Popup/Popup_CreatureUpgrade/Popup_CreatureBreakLimit";
    }

    [SerializeField]
    GameObject CreatureListBg = null;
    [SerializeField]
    UIButton CreatureExtendBtn = null;
    [SerializeField]
    UILabel creatureCountLabel;

    [SerializeField]
    GameObject spineParent;
    [SerializeField]
    CommonPrice goldPrice;
    [SerializeField]
    CommonPrice garnetPrice;
    [SerializeField]
    UIButton weaponButton;
    [SerializeField]
    UIButton armButton;
    [SerializeField]
    UIButton accButton;
    [SerializeField]
    UISprite weaponLock;
    [SerializeField]
    UISprite armLock;
    [SerializeField]
    UISprite accLock;
    [SerializeField]
    UIButton breakButton;
    [SerializeField]
    UIPanel topPanel;
    [SerializeField]
    UILabel noMaterialLabel;
    /// <summary>
    /// Found among the break button's children in onInit so its color can follow the button's
    /// enabled state.
    /// </summary>
    UILabel breakButtonLabel;

    // 몬스터 리스트 스크롤과 셀
    List<Cell_CreatureInfo> CreatureInfoCellList;
    /// <summary>
    /// The candidate material creatures shown in the scroll; a creature moved into materialCell is
    /// taken out of this list and put back when it is swapped out or the popup exits.
    /// </summary>
    List<Creature> CreatureList;
    UltimateScroll CreatureListScroll;

	CreatureSpineInfo Info;
    Cell_CreatureUpgradeMaterial materialCell;
	/// <summary>
	/// END means no slot is selected.
	/// </summary>
	Equip.ENUM_EQUIP_TYPE selectedSlotType = Equip.ENUM_EQUIP_TYPE.END;
    UIButton selectedSlotButton;

    SkeletonAnimation weaponSlotEffect;
    SkeletonAnimation armSlotEffect;
    SkeletonAnimation accSlotEffect;

    /// <summary>
    /// minRarity and the three cost weights are read from client data in onInit; the cost fields
    /// hold the last computed, discounted prices that onClickBreakButton checks against.
    /// </summary>
    int minRarity;
    int goldCost;
    int garnetCost;
    float costWeight1;
    float costWeight2;
    float costGarnetWeight;

    ShakeAnimation weaponShakeAnim;
    ShakeAnimation armShakeAnim;
    ShakeAnimation accShakeAnim;
    
    public Creature userCreature {
        // Setting this property recomputes the whole popup and depends on onInit having created
        // Info and materialCell; a null value is stored but leaves the display as it was.
        set {
            _userCreature = value;
            if (_userCreature != null) {
                Info.UserCreature = _userCreature;
				Info.alignVertical();
                Vector3 localScale = Info.CreatureSpine.cachedTransform.localScale;
                // Mirrors the spine by making its x scale negative, and flips only when x is
                // positive, so assigning the same creature again does not flip it back.
                if (localScale.x > 0) {
                    Info.CreatureSpine.cachedTransform.localScale = new Vector3(-1 * localScale.x, localScale.y, localScale.z);
                }

                // equipCount is 1 plus the number of slots already unlocked, so it runs from 1 to
                // 4; at 4 every slot is open and the break is free and, further down, disabled.
                int equipCount = 1;
                equipCount += _userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.WEAPON) ? 1 : 0;
                equipCount += _userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ARMOR) ? 1 : 0;
                equipCount += _userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ACC) ? 1 : 0;
                if (equipCount > 3) {
                    goldCost = 0;
                    garnetCost = 0;
            } else {
                    // For example, with Weight1 of 100 and Weight2 of 50, one unlocked slot gives
                    // equipCount 2 and gold round(8 × 100 + 50) = 850; garnet is then round(850 ×
                    // Weight3).
                    goldCost = Mathf.RoundToInt(Mathf.Pow(equipCount, 3) * costWeight1 + costWeight2);
                    garnetCost = Mathf.RoundToInt(goldCost * costGarnetWeight);
                }

                GameEvent targetEvent = null;
                GameEvent discountAllEvent = AccountManager.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_ALL_DISCOUNT);
                GameEvent discountGoldEvent = AccountManager.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_GOLD_DISCOUNT);
                GameEvent discountGarnetEvent = AccountManager.Instance.GameEventData.getEvent(GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_GARNET_DISCOUNT);
                List<GameEvent> discountEventList = new List<GameEvent>();
                if (discountAllEvent != null) {
                    discountEventList.Add(discountAllEvent);
                }
                if (discountGoldEvent != null) {
                    discountEventList.Add(discountGoldEvent);
                }
                if (discountGarnetEvent != null) {
                    discountEventList.Add(discountGarnetEvent);
                }
                // Only one discount applies: of the active events, the one with the lowest EventNo
                // wins, and ties keep the earlier event in the order all, gold, garnet.
                for (int discountEventIdx = 0; discountEventIdx < discountEventList.Count; discountEventIdx++) {
                    if (targetEvent != null) {
                        if (discountEventList[discountEventIdx].EventNo < targetEvent.EventNo) {
                            targetEvent = discountEventList[discountEventIdx];
                        }
                    } else {
                        targetEvent = discountEventList[discountEventIdx];
                    }
                }
                
                if (targetEvent != null) {
                    switch (targetEvent.EventType) {
                        case GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_ALL_DISCOUNT:
                            // Rate is a percentage, so a rate of 20 turns gold 850 into round(850
                            // × 0.8) = 680.
                            goldCost = Mathf.RoundToInt(goldCost * (1f - targetEvent.Rate / 100f));
                            garnetCost = Mathf.RoundToInt(garnetCost * (1f - targetEvent.Rate / 100f));
                            break;

                        case GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_GOLD_DISCOUNT:
                            goldCost = Mathf.RoundToInt(goldCost * (1f - targetEvent.Rate / 100f));
                            break;

                        case GameEvent.ENUM_EVENT_TYPE.LIMITBREAK_GARNET_DISCOUNT:
                            garnetCost = Mathf.RoundToInt(garnetCost * (1f - targetEvent.Rate / 100f));
                            break;
                    }
                }

                goldPrice.setPrice(goldCost, Item.ENUM_ITEM_BUY_TYPE.GOLD);
                garnetPrice.setPrice(garnetCost, Item.ENUM_ITEM_BUY_TYPE.GARNET);
                
                // Rebuilds the candidate list from the bag and empties the material cell without
                // returning its creature, since the fresh list already holds every eligible
                // creature.
                CreatureList = AccountManager.Instance.Player.Bag.getCreatureLimitBreakMaterials(_userCreature);
                materialCell.UserCreature = null;
                // Passing null clears the selected button and restores all three slot scales;
                // selectedSlotType is left unchanged, and the break request only goes out when a
                // button is selected.
                setSlotSelected(null);

                // Unlocked slots can no longer be clicked and lose their lock sprite; locked ones
                // stay clickable with the lock shown.
                weaponButton.isEnabled = !_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.WEAPON);
                armButton.isEnabled = !_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ARMOR);
                accButton.isEnabled = !_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ACC);
                weaponLock.cachedGameObject.SetActive(!_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.WEAPON));
                armLock.cachedGameObject.SetActive(!_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ARMOR));
                accLock.cachedGameObject.SetActive(!_userCreature.IsUnLmitedEquip(Equip.ENUM_EQUIP_TYPE.ACC));

                creatureCountLabel.text = CommonNew.StrBuilder.AppendFormat("{0}/{1}", CreatureList.Count, AccountManager.Instance.Player.Bag.CreatureMax).ToString();

                // The break is allowed only for creatures at or above the minimum rarity that
                // still have a locked slot.
                setBreakButtonEnable(_userCreature.CharRarity >= minRarity && equipCount <= 3);

                SetCreatureList(true);

                noMaterialLabel.cachedGameObject.SetActive(CreatureList.Count == 0);
            }
        }
    }
    /// <summary>
    /// 강화시킬 크리쳐
    /// </summary>
    Creature _userCreature = null;

    /// <summary>
    /// Reads tuning values and builds the child objects that the userCreature setter and the
    /// handlers use; int.Parse and float.Parse throw if a client data value is not a number.
    /// </summary>
    protected override void onInit()
    {
        base.onInit();
        minRarity = int.Parse(ClientDataManager.Instance.getClientData("CreatureBreakLimitMinRarity"));
        costWeight1 = float.Parse(ClientDataManager.Instance.getClientData("CreatureBreakLimitWeight1"));
        costWeight2 = float.Parse(ClientDataManager.Instance.getClientData("CreatureBreakLimitWeight2"));
        costGarnetWeight = float.Parse(ClientDataManager.Instance.getClientData("CreatureBreakLimitWeight3"));

        breakButtonLabel = breakButton.GetComponentInChildren<UILabel>();
        CreatureListScroll = CreatureListBg.GetComponentInChildren<UltimateScroll>();

        GameObject tempobj = Resources.Load("Prefabs/UI/Common/CreatureSpineInfo") as GameObject;
        Info = NGUITools.AddChild(spineParent, tempobj).GetComponent<CreatureSpineInfo>();
        Info.cachedTransform.localPosition = new Vector3(-194, 72, 0);
	    Info.alignVertical();
        Info.CreatureNameLabel.cachedGameObject.SetActive(false);
		Info.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1);

        tempobj = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
        materialCell = NGUITools.AddChild(spineParent, tempobj).GetComponent<Cell_CreatureUpgradeMaterial>();
        materialCell.cachedTransform.localPosition = new Vector3(200, 207, 0);

		// Each slot button gets its own delegate whose first parameter is the button itself, so
		// onClickEquipSlot can tell which slot was clicked.
		EventDelegate clickEvent = new EventDelegate();
		clickEvent.Set(this, "onClickEquipSlot");
		clickEvent.parameters[0].value = weaponButton;
		weaponButton.onClick.Add(clickEvent);
		EventDelegate clickEvent1 = new EventDelegate();
		clickEvent1.Set(this, "onClickEquipSlot");
		clickEvent1.parameters[0].value = armButton;
		armButton.onClick.Add(clickEvent1);
		EventDelegate clickEvent2 = new EventDelegate();
		clickEvent2.Set(this, "onClickEquipSlot");
		clickEvent2.parameters[0].value = accButton;
		accButton.onClick.Add(clickEvent2);

        EventDelegate clickEvent3 = new EventDelegate();
        clickEvent3.Set(this, "onClickBreakButton");
        breakButton.onClick.Add(clickEvent3);

        // A separate effect instance is loaded under each slot button and starts inactive, so each
        // slot can play its effect on its own.
        GameObject go = AssetBundleManager.Instance.getBundleObject<GameObject>("Creature_BreakLimit_Effect_Obj", "Creature_BreakLimit_Effect_Obj", true);
        weaponSlotEffect = NGUITools.AddChild(weaponButton.cachedGameObject, go).GetComponent<SkeletonAnimation>();
        weaponSlotEffect.Reset();
        weaponSlotEffect.cachedGameObject.SetActive(false);

        go = AssetBundleManager.Instance.getBundleObject<GameObject>("Creature_BreakLimit_Effect_Obj", "Creature_BreakLimit_Effect_Obj", true);
        armSlotEffect = NGUITools.AddChild(armButton.cachedGameObject, go).GetComponent<SkeletonAnimation>();
        armSlotEffect.Reset();
        armSlotEffect.cachedGameObject.SetActive(false);

        go = AssetBundleManager.Instance.getBundleObject<GameObject>("Creature_BreakLimit_Effect_Obj", "Creature_BreakLimit_Effect_Obj", true);
        accSlotEffect = NGUITools.AddChild(accButton.cachedGameObject, go).GetComponent<SkeletonAnimation>();
        accSlotEffect.Reset();
        accSlotEffect.cachedGameObject.SetActive(false);

        weaponShakeAnim = weaponButton.GetComponent<ShakeAnimation>();
        armShakeAnim = armButton.GetComponent<ShakeAnimation>();
        accShakeAnim = accButton.GetComponent<ShakeAnimation>();

        // Shake settings shared by all three slots; the shake duration itself is set only when a
        // break succeeds.
        float addRange = 2;
        float range = 10;
        weaponShakeAnim.addRange = addRange;
        weaponShakeAnim.range = range;
        armShakeAnim.addRange = addRange;
        armShakeAnim.range = range;
        accShakeAnim.addRange = addRange;
        accShakeAnim.range = range;
    }

    /// <summary>
    /// Hooks spine events and puts the effect renderers one sorting order above topPanel so they
    /// draw over it; the effects must already exist, which onInit ensures.
    /// </summary>
    protected override void onStart()
    {
        base.onStart();
        weaponSlotEffect.state.Event += SpineEvent;
        armSlotEffect.state.Event += SpineEvent;
        accSlotEffect.state.Event += SpineEvent;
        weaponSlotEffect.cachedRenderer.sortingOrder = topPanel.sortingOrder + 1;
        armSlotEffect.cachedRenderer.sortingOrder = weaponSlotEffect.cachedRenderer.sortingOrder;
        accSlotEffect.cachedRenderer.sortingOrder = weaponSlotEffect.cachedRenderer.sortingOrder;
    }

    /// <summary>
    /// Spine event strings are read as "kind/argument"; for "sound" the argument names the clip
    /// played from the limit-break sound group, and other kinds are ignored.
    /// </summary>
    void SpineEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string[] messageSplit = e.ToString().Split('/');
        switch (messageSplit[0])
        {
            case "sound":
                SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_CreatureBreakLimit", messageSplit[1]);
                break;
        }
    }
    
    /// <summary>
    /// Adds the navigation bar with the "UpgradeLimit" title and the gold, cash and garnet
    /// displays.
    /// </summary>
    protected override void UIUpdate() {
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("UpgradeLimit"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.GARNET);
        setBackGround();
    }

    /// <summary>
    /// Returns any creature still in the material cell to the candidate list so the list matches
    /// the bag again.
    /// </summary>
    protected override void onClickExit() {
        base.onClickExit();

        if(materialCell.UserCreature != null) {
            CreatureList.Add(materialCell.UserCreature);
            materialCell.UserCreature = null;
        }
    }

    /// <summary>
    /// 크리쳐리스트 갱신
    /// </summary>
    /// <param name="IsReset"></param>
    public void SetCreatureList(bool IsReset = true)
    {
        if (CreatureListScroll.IsInit == false)
        {
            GameObject go = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;

            CreatureInfoCellList = CreatureListScroll.setUltimateScroll<Cell_CreatureInfo>(go, getCreatureListCount, setCreatureCell);
            for (int i = 0; i < CreatureInfoCellList.Count; i++)
            {
                Cell_CreatureInfo cell = CreatureInfoCellList[i];
                cell.IsJoinCover = false;

                EventDelegate ev = new EventDelegate();
                ev.Set(this, "onClickCreature");
                ev.parameters[0].obj = cell;
                cell.button.IsPlayButtonEffect = false;
                cell.button.onClick.Add(ev);
            }
        }

        if (IsReset == true)
        {
            CreatureListScroll.ResetPosition();
        }

        CreatureListScroll.CallNotiAllCell();
    }

    /// <summary>
    /// Row count callback for the scroll; before the first userCreature assignment the list is
    /// null, so the scroll shows zero rows.
    /// </summary>
    int getCreatureListCount()
    {
        if (CreatureList != null)
        {
            return CreatureList.Count;
        }

        return 0;
    }

    /// <summary>
    /// CellIndex picks a pooled cell and index picks the creature in CreatureList, so one cell
    /// shows different creatures as the list scrolls.
    /// </summary>
    void setCreatureCell(int CellIndex, int index)
    {
        if (CreatureList != null)
        {
            Cell_CreatureInfo cell = CreatureInfoCellList[CellIndex];
            cell.UserCreature = CreatureList[index];
            cell.setPreventCreature(cell.UserCreature.IsPrevent);
        }
    }

    /// <summary>
    /// 크리쳐 선택
    /// </summary>
    /// <param name="cell"></param>
    void onClickCreature(Cell_CreatureInfo cell)
    {
        // Locked-out creatures cannot be used; the popup shows the reason and nothing changes.
        if(cell.UserCreature.IsPrevent) {
            PopupInstance<Popup_Message>.Show().setMessage(cell.UserCreature.PreventReason());
            return;
        }

        if(materialCell.UserCreature != null) {
            CreatureList.Add(materialCell.UserCreature);   
        }
        CreatureList.Remove(cell.UserCreature);
        materialCell.UserCreature = cell.UserCreature;
        // The scroll position is kept so the list does not jump back to the top after each pick.
        SetCreatureList(false);

        // A LIMIT_BREAK material may not go into the accessory slot, so an accessory selection is
        // cleared when such a material is chosen.
        if(materialCell.UserCreature.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK &&
            selectedSlotType == Equip.ENUM_EQUIP_TYPE.ACC) {
            resetAllEquipSlot();
        }
    }

	/// <summary>
	/// Enlarges the clicked slot and makes it the selection; setSlotSelected shrinks the other two
	/// back. An accessory click is refused while a LIMIT_BREAK material is in the cell.
	/// </summary>
	void onClickEquipSlot(UIButton button) {
        if (materialCell.UserCreature != null && materialCell.UserCreature.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK &&
		    button == accButton) {
			    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureBreakLimitWarningAccSlot"));
			    return;
		    }

        button.cachedTransform.localScale = new Vector3(1.2f, 1.2f, 1);
        setSlotSelected(button);
    }

	/// <summary>
	/// Unlike setSlotSelected(null), this also resets selectedSlotType to END.
	/// </summary>
	void resetAllEquipSlot() {
        weaponButton.cachedTransform.localScale = Vector3.one;
		armButton.cachedTransform.localScale = Vector3.one;
		accButton.cachedTransform.localScale = Vector3.one;
        selectedSlotButton = null;
		selectedSlotType = Equip.ENUM_EQUIP_TYPE.END;
	}

    /// <summary>
    /// A button that matches no slot, such as null, leaves selectedSlotType as it was.
    /// </summary>
    void setSlotSelected(UIButton button) {
        selectedSlotButton = button;
        if(button == weaponButton) {
            selectedSlotType = Equip.ENUM_EQUIP_TYPE.WEAPON;
        }else if(button == armButton) {
            selectedSlotType = Equip.ENUM_EQUIP_TYPE.ARMOR;
        }else if(button == accButton) {
            selectedSlotType = Equip.ENUM_EQUIP_TYPE.ACC;
        }

        if(button != weaponButton) {
            weaponButton.cachedTransform.localScale = Vector3.one;
        }
        if(button != armButton) {
            armButton.cachedTransform.localScale = Vector3.one;
        }
        if(button != accButton) {
            accButton.cachedTransform.localScale = Vector3.one;
        }
    }

    void setBreakButtonEnable(bool isEnable) {
        breakButton.isEnabled = isEnable;
        breakButton.BtnSprite.color = isEnable ? Color.white : Color.black;
        // An enabled button gets a white sprite and a cream label; a disabled one gets a black
        // sprite and a white label.
        breakButtonLabel.color = isEnable ? new Color(254f/255f, 245f/255f, 207f/255f) : Color.white;
    }

    /// <summary>
    /// Checks run in order: material chosen, slot chosen, enough gold, then enough garnet. The
    /// first one that fails shows its message and stops, so the request is sent only when all four
    /// pass.
    /// </summary>
    void onClickBreakButton() {
        if(materialCell.UserCreature == null) {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureBreakLimitWarning1"));
            return;
        }
        
        if(selectedSlotButton == null) {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("CreatureBreakLimitWarning2"));
            return;
        }

        if(AccountManager.Instance.Player.Gold.Value < goldCost) {
            PopupInstance<Popup_Guide>.Show().setMessage(AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].Message, AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GOLD].BtnData);
            return;
        }

        if(AccountManager.Instance.Player.Garnet.Value < garnetCost) {
            PopupInstance<Popup_Guide>.Show().setMessage(AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GARNET].Message, AccountManager.Instance.ResourceLeakCallback[Item.ENUM_ITEM_BUY_TYPE.GARNET].BtnData);
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        // The server receives both creatures' tags and the slot enum's name as strings.
        param.Add("target_tag", _userCreature.CharTag.ToString());
        param.Add("material_tag", materialCell.UserCreature.CharTag.ToString());
        param.Add("equip_slot", selectedSlotType.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_creature/creature_limit_break.php", param, responseBreakLimitResult);
    }

    /// <summary>
    /// The response body is not read; any callback starts the result effect.
    /// </summary>
    void responseBreakLimitResult(SimpleJSON.JSONNode json) {
        playResultEffect();
    }

    void playResultEffect() {
        // The prevent popup stays up during the whole effect sequence and is hidden at its end.
        PopupInstance<Popup_Prevent>.Show();

        StartCoroutine(resultEffectProcess());
    }

    /// <summary>
    /// Timeline from the start: the selected slot shakes for 1 s, its effect starts at 0.2 s, the
    /// lock hides at 1.0 s, and at 1.7 s the effect is reset. Then userCreature is reassigned to
    /// itself, which reprices and refreshes the popup with the new slot open.
    /// </summary>
    IEnumerator resultEffectProcess() {
        float shakeTime = 1;
        float lockDisapperWaitTime = 0.8f;
        if(selectedSlotButton == weaponButton) {
            weaponShakeAnim.reset();
            weaponShakeAnim.duration = shakeTime;
        } else if(selectedSlotButton == armButton) {
            armShakeAnim.reset();
            armShakeAnim.duration = shakeTime;
        } else if(selectedSlotButton == accButton) {
            accShakeAnim.reset();
            accShakeAnim.duration = shakeTime;
        }

        yield return new WaitForSeconds(shakeTime - lockDisapperWaitTime);
        playSlotSpine();

        yield return new WaitForSeconds(lockDisapperWaitTime);

        if(selectedSlotButton == weaponButton) {
            weaponLock.cachedGameObject.SetActive(false);
        }else if(selectedSlotButton == armButton) {
            armLock.cachedGameObject.SetActive(false);
        }else if(selectedSlotButton == accButton) {
            accLock.cachedGameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.7f);

        PopupInstance<Popup_Prevent>.Hide();
        playSlotSpine(true);
        userCreature = _userCreature;
    }

    /// <summary>
    /// Works only on the currently selected slot's effect; with no selection it does nothing. With
    /// isReset true it hides and resets the effect, otherwise it shows it and plays "play1" once on
    /// track 0.
    /// </summary>
    void playSlotSpine(bool isReset = false) {
        SkeletonAnimation targetSpine = null;
        if(selectedSlotButton == weaponButton) {
            targetSpine = weaponSlotEffect;
        } else if(selectedSlotButton == armButton) {
            targetSpine = armSlotEffect;
        } else if(selectedSlotButton == accButton) {
            targetSpine = accSlotEffect;
        }

        if(targetSpine != null) {
            if(isReset) {
                targetSpine.Reset();
                targetSpine.cachedGameObject.SetActive(false);
            } else {
                targetSpine.cachedGameObject.SetActive(true);
                targetSpine.state.SetAnimation(0, "play1", false);
            }
        }
    }
}
