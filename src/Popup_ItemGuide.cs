/*
 * Item guide popup with three buttons that each close it. The summon button also opens summoning,
 * the equip-make button opens weapon making in the equipment popup, and the medal button only
 * closes. The tip text shows LevelLimit.
 */
using UnityEngine;

public class Popup_ItemGuide : Popup_GuideIllust<Popup_ItemGuide>
{
    public static int LevelLimit = 10;
    static Popup_ItemGuide()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_ItemGuide";
    }
    public UIButton MedalBtn;
    public UIButton SummonBtn;
    public UIButton EquipMakeBtn;
    public UILabel LevelTipLabel;

    protected override void onInit()
    {
        base.onInit();
        EventDelegate delegates = new EventDelegate();
        delegates.Set(this, "onClickSummon");
        SummonBtn.onClick.Add(delegates);

        EventDelegate delegates2 = new EventDelegate();
        delegates2.Set(this, "onClickMedal");
        MedalBtn.onClick.Add(delegates2);

        EventDelegate delegates3 = new EventDelegate();
        delegates3.Set(this, "onClickEquipMake");
        EquipMakeBtn.onClick.Add(delegates3);

        Comment = StringManager.Instance.getString("ItemGuideExplainMessage");
        // Formats LevelLimit (10 unless changed) into the ItemGuideTip string.
        LevelTipLabel.text = CommonNew.StrBuilder.AppendFormat(StringManager.Instance.getString("ItemGuideTip"), LevelLimit).ToString();
    }

    private void onClickSummon()
    {
        PopupInstance<Popup_Summon>.Show();
        GuideIn();
    }

    private void onClickMedal()
    {
        GuideIn();
    }
    private void onClickEquipMake()
    {
        Popup_Equip equip = PopupInstance<Popup_Equip>.Show();
        // Preselects the weapon-make tab on the equipment popup just shown.
        equip.FirstSelectTab = equip.EquipWeaponMakeTab;
        GuideIn();
    }

    private void GuideIn()
    {
        // Clears exitCallback before closing, so a callback stored by the opener is not kept when
        // the guide hands off to another screen.
        exitCallback = null;
        onClickExit();
    }
}
