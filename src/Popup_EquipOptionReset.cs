/*
 * Shows an equipment's current percent-type options beside those of a freshly built Equip with the
 * same item number, together with the cash price and remaining count for an option reset. The
 * reset limit and price factors come from client data read in onInit, which must run before
 * UserEquip is set. onClickReset checks the limit and the cash, then posts the equip tag. The
 * response shows the equip in Popup_SummonResult, and closing that popup reassigns UserEquip to
 * itself so the setter redraws everything.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_EquipOptionReset : PopupInstance<Popup_EquipOptionReset>
{
    public UILabel[] NowOptionLabels;
    public UILabel[] ResetOptionLabels;

    public CommonPrice Price;

    public UILabel RemainResetCountLabel;
    public UILabel ResetOptionCommentLabel;
    public UILabel EquipNameLabel;

    public UIButton ResetButton;
    public GameObject ItemParentObj;

    /// <summary>
    /// Item cell created under ItemParentObj in onInit and refilled by the UserEquip setter.
    /// </summary>
    private Cell_ItemDefaultInfo ResetEquipCell;

    public UISprite EquipTypeIconSprite;

    public UILabel EquipUpgradeLabel;


    static Popup_EquipOptionReset()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipOptionReset";
    }

    private Equip _UserEquip;
    public Equip UserEquip
    {
        get { return _UserEquip; }
        set
        {
            _UserEquip = value;
            if (UserEquip != null)
            {
                ResetEquipCell.UserObj = UserEquip;
                EquipNameLabel.text = UserEquip.ItemName;

                int NowOptionCount = 0;

                int NowOptionValueIdx = 0;
                // Only percent options are listed: each label scans forward from the shared index
                // to the next IsPercent option. With options [flat, percent, percent] and two
                // labels, label 0 shows option 1 and label 1 shows option 2; labels left without a
                // match stay hidden.
                for (int i = 0; i < NowOptionLabels.Length; ++i)
                {
                    NowOptionLabels[i].cachedGameObject.SetActive(false);
                    for (; NowOptionValueIdx < UserEquip.OptionList.Count; ++NowOptionValueIdx)
                    {
                        if (UserEquip.OptionList[NowOptionValueIdx].IsPercent)
                        {
                            NowOptionLabels[i].cachedGameObject.SetActive(true);
                            NowOptionLabels[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", UserEquip.OptionList[NowOptionValueIdx].OptionName, UserEquip.OptionList[NowOptionValueIdx].OptionValueComment).ToString();
                            ++NowOptionValueIdx;
                            // NowOptionCount ends as the number of labels filled, so it can never
                            // exceed the label count.
                            ++NowOptionCount;
                            break;
                        }
                    }
                }
                int ResetOptionCount = 0;

                // The comparison side is a new Equip built from the item number alone, not a copy
                // of the user's equip.
                Equip ResetEquip = new Equip(UserEquip.ItemNo);
                ResetEquip.setInfoEquip();

                int ResetOptionValueIdx = 0;
                for (int i = 0; i < ResetOptionLabels.Length; ++i)
                {
                    ResetOptionLabels[i].cachedGameObject.SetActive(false);
                    for (; ResetOptionValueIdx < ResetEquip.OptionList.Count; ++ResetOptionValueIdx)
                    {
                        if (ResetEquip.OptionList[ResetOptionValueIdx].IsPercent)
                        {
                            ResetOptionLabels[i].cachedGameObject.SetActive(true);
                            ResetOptionLabels[i].text = CommonNew.StrBuilder.AppendFormat("{0} {1}", ResetEquip.OptionList[ResetOptionValueIdx].OptionName, ResetEquip.OptionList[ResetOptionValueIdx].OptionValueComment).ToString();
                            ++ResetOptionValueIdx;
                            ++ResetOptionCount;
                            break;
                        }
                    }
                }

                // The price grows with the square of rarity plus a term for each reset already
                // done: with A=100, B=50, rarity 3 and 2 resets it is 100*9 + 50*3*2 = 1200 cash.
                int NewPrice = EquipResetPriceA * (UserEquip.ItemRarity * UserEquip.ItemRarity) + EquipResetPriceB * UserEquip.ItemRarity * (UserEquip.EquipResetCount);
                Price.setPrice((float)NewPrice, Item.ENUM_ITEM_BUY_TYPE.CASH);

                // The remaining count is the client-data maximum minus the resets already used.
                RemainResetCountLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipOptionResetRemainCount"), MaxResetCount - UserEquip.EquipResetCount).ToString();

                // The comment string takes the reset side's filled count first, then the current
                // side's.
                ResetOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipOptionResetComment"), ResetOptionCount, NowOptionCount).ToString();

                // Lays out ItemParentObj's children, which after onInit include both the equip
                // cell and the name label.
                NGUIManager.WidgetsSort(ItemParentObj, 30.0f, UIWidget.Pivot.Center);


                if (UserEquip.Upgrade > 0)
                {
                    EquipUpgradeLabel.cachedGameObject.SetActive(true);
                    EquipUpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("Upgrade"), UserEquip.Upgrade).ToString();
                }
                else
                    EquipUpgradeLabel.cachedGameObject.SetActive(false);

                // The type icon uses only the first enabled creature type, and only when
                // IsEqualType accepts the type list.
                if (Creature.IsEqualType(UserEquip.EquipEnableCreatureType))
                {
                    EquipTypeIconSprite.cachedGameObject.SetActive(true);
                    EquipTypeIconSprite.spriteName = Creature.getTypeSpriteNameWithType(UserEquip.EquipEnableCreatureType[0]);
                }
                else
                    EquipTypeIconSprite.cachedGameObject.SetActive(false);


            }
        }
    }

    int MaxResetCount = 0;
    int EquipResetPriceA = 0;
    int EquipResetPriceB = 0;

    protected override void onInit()
    {
        base.onInit();

        GameObject CellItemDefalut = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        ResetEquipCell = NGUITools.AddChild(ItemParentObj, CellItemDefalut).GetComponent<Cell_ItemDefaultInfo>();
        ResetEquipCell.cachedTransform.localPosition = Vector3.zero;


        //탭 뒤에 숨지 않기 위해 변경.
        EquipNameLabel.cachedTransform.parent = null;
        EquipNameLabel.cachedTransform.SetParent(ItemParentObj.transform);

        EventDelegate ED = new EventDelegate();
        ED.Set(this, "onClickReset");
        ResetButton.onClick.Add(ED);

        // int.Parse throws on a value that is not a plain integer, which aborts the rest of
        // onInit.
        MaxResetCount = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipMaxResetCount"));
        EquipResetPriceA = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipResetPriceA"));
        EquipResetPriceB = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipResetPriceB"));
    }

    void onClickReset()
    {
        // This blocks at the limit, which is the point where the shown remaining count is zero or
        // less.
        if (UserEquip.EquipResetCount >= MaxResetCount)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipOptionResetCountLeak"));
            return;
        }

        // The check uses the price and currency currently shown by Price, so the UserEquip setter
        // must have run first.
        if (AccountManager.Instance.checkForResource(Price._type, Price._price, true))
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("equip_tag", UserEquip.EquipTag.ToString());
            NetworkManager.Instance.requestApi("game_equip/equip_option_reset.php", param, ResponseReset);
        }
    }

    void ResponseReset(JSONNode data)
    {
        List<CommonObj> ResultObjList = new List<CommonObj>();
        ResultObjList.Add(UserEquip);

        Popup_SummonResult Result = PopupInstance<Popup_SummonResult>.Show();
        Result.setRewardResetOptionItem(ResultObjList);
        // Closing the result popup calls UpdateEquipOption to redraw the equip in its updated
        // state.
        Result.exitCallback = UpdateEquipOption;
    }


    void UpdateEquipOption()
    {
        // Assigning the equip to itself re-runs the setter, which refreshes the labels, price and
        // remaining count.
        UserEquip = UserEquip;
    }
}
