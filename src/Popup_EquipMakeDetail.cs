/*
 * Shows an equipment recipe (a Combine) before crafting: the result item cell, its option lines, a
 * random-option note and up to six material cells. onInit must run before UserEquipMake is set,
 * since the setter writes into the result cell and material cells that onInit creates. Pressing
 * the make button checks materials and bag space (skipped while tutorial 5 runs), then sends the
 * craft request. The response opens the crafting effect popup and refreshes the material cells.
 * The tutorial flag passed to setMaterialCount is stored so updatePopup can redraw in the same
 * mode.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class Popup_EquipMakeDetail : PopupInstance<Popup_EquipMakeDetail>
{
    public UILabel EquipNameLabel;
    public UILabel[] EquipOptionLabel;
    public UILabel[] EquipOptionValueLabel;
    public UILabel EquipRandOptionCommentLabel;
    public UISprite MaterialBgSprite;
    public UIGrid MaterialSlotGrid;

    private Cell_ItemDefaultInfo ResultEquipMake;
    public UIButton EquipMakeBtn;

    private bool _IsTutorial = false;

    private List<Cell_EquipMakeMaterial> MaterialCellList;

    static Popup_EquipMakeDetail()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Equip/Popup_EquipMakeDetail";
    }

    public override bool IsEnablePopup
    {
        // The popup may open only when TutorialManager reports content 5 as available.
        get { return SingleInstance<TutorialManager>.Instance.IsAbleContent(5, true);}
    }

    private Combine _UserEquipMake;
    public Combine UserEquipMake
    {
        get { return _UserEquipMake; }
        set
        {
            _UserEquipMake = value;
            if (UserEquipMake != null)
            {
                ResultEquipMake.UserObj = UserEquipMake.CombineTarget;

                // Material cells are drawn in tutorial mode while tutorial 5 is running.
                setMaterialCount(SingleInstance<TutorialManager>.Instance.IsRunningTutorial(5));

                EquipNameLabel.text = UserEquipMake.CombineTarget.ItemName;
                Equip TargetEquip = UserEquipMake.CombineTarget;

                // When the target has no main option, row 0 is left out and option k goes to row
                // k+1; with 3 rows and 2 options, row 0 is hidden, row 1 shows option 0 and row 2
                // shows option 1.
                int BasicOptionCount = TargetEquip.IsMainOption ? 0 : 1;

                for (int i = 0; i < EquipOptionLabel.Length; ++i)
                {
                    int OptionIndex = i - BasicOptionCount;
                    // Rows past the end of OptionList, and row 0 when the options are shifted, are
                    // hidden instead of filled.
                    if (OptionIndex >= 0 && TargetEquip.OptionList.Count > OptionIndex && i >= BasicOptionCount)
                    {
                        EquipOptionLabel[i].text = TargetEquip.OptionList[OptionIndex].OptionName;
                        EquipOptionValueLabel[i].text = TargetEquip.OptionList[OptionIndex].OptionValueComment;
                    }
                    else
                    {
                        EquipOptionLabel[i].cachedGameObject.SetActive(false);
                        EquipOptionValueLabel[i].cachedGameObject.SetActive(false);
                    }
                }

                // Accessories pass the full option count to their comment string; other types pass
                // one less, so 4 options give 3.
                if (TargetEquip.EquipType == Equip.ENUM_EQUIP_TYPE.ACC)
                    EquipRandOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionAccComment"), TargetEquip.OptionList.Count).ToString();
                else
                    EquipRandOptionCommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("EquipMakeRandOptionComment"),
                                                                                         TargetEquip.OptionList.Count - 1).ToString();

                // The grid is laid out again because material cells were just activated or hidden.
                MaterialSlotGrid.Reposition();
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        MaterialCellList = new List<Cell_EquipMakeMaterial>();

        GameObject CellItemDefalut = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        // The result cell is created once here and reused for every recipe the setter assigns.
        ResultEquipMake = NGUITools.AddChild(cachedGameObject, CellItemDefalut).GetComponent<Cell_ItemDefaultInfo>();
        ResultEquipMake.cachedTransform.localPosition = new Vector3(-487.0f, 167.0f, 0.0f);

        GameObject MaterialCell = Resources.Load("Prefabs/UI/Popup/Popup_Equip/Cell_EquipMakeMaterial") as GameObject;
        // There are exactly six material slots, so setMaterialCount never shows a material past
        // the sixth.
        for (int i = 0; i < 6; ++i)
        {
            Cell_EquipMakeMaterial NewCell = NGUITools.AddChild(MaterialSlotGrid.cachedGameObject, MaterialCell).GetComponent<Cell_EquipMakeMaterial>();
            MaterialCellList.Add(NewCell);
        }

        EventDelegate ED = new EventDelegate();
        // NGUI's EventDelegate binds onClickEquipMake by its name string, so renaming that method
        // silently breaks the button.
        ED.Set(this, "onClickEquipMake");
        EquipMakeBtn.onClick.Add(ED);
    }

    protected override void onStart()
    {
        base.onStart();
        MaterialSlotGrid.Reposition();
    }
    protected override void UIUpdate()
    {
        base.UIUpdate();
        popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("EquipMakeTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT,
                                  true, new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH });

        HideUI();

        setBackGround();

        SingleInstance<TutorialManager>.Instance.CheckTutorial(string.Empty, TutorialManager.TutorialStartTrigger.Doing, true);
    }
    void onClickEquipMake()
    {
        // While tutorial 5 runs, both checks are skipped and the request is sent straight away.
        if (!SingleInstance<TutorialManager>.Instance.IsRunningTutorial(5))
        {
            // 재료 부족체크.
            if (!UserEquipMake.IsMake(true))
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("EquipMakeMakeError"));

                return;
            }
            // 인벤 풀체크.
            if (!AccountManager.Instance.Player.Bag.IsEquipSpace)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("MessageEquipFull"));

                return;
            }
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        // The server is told which recipe to craft only by its combine number.
        param.Add("combine_no", UserEquipMake.CombineNo.ToString());

        NetworkManager.Instance.requestApi("game_equip/equip_make.php", param, responseEquipMake);
    }
    void responseEquipMake(JSONNode data)
    {
        PopupInstance<Popup_EquipMakeEffect>.Show();
        // After crafting, the cells are redrawn in normal mode, which also resets the stored
        // tutorial flag to false.
        setMaterialCount(false);
    }
    void setMaterialCount(bool IsTutorial)
    {
        _IsTutorial = IsTutorial;
        if (UserEquipMake != null)
        {
            // Cells are matched to materials by index, and a cell with no material is hidden;
            // nothing is drawn while no recipe is set.
            for (int i = 0; i < MaterialCellList.Count; ++i)
            {
                if (UserEquipMake.Materials.Count > i)
                {
                    MaterialCellList[i].cachedGameObject.SetActive(true);
                    MaterialCellList[i].IsTutorial = IsTutorial;
                    MaterialCellList[i].UserItem = UserEquipMake.Materials[i];
                }
                else
                    MaterialCellList[i].cachedGameObject.SetActive(false);
            }
        }
    }
    protected override void updatePopup()
    {
        base.updatePopup();

        setMaterialCount(_IsTutorial);
    }
}
