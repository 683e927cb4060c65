/*
 * Stage failure guide that offers one or two follow-up actions depending on Type. Setting Type
 * fills the comment and labels, shows the second button only for BATTLE, and moves the first
 * button to fit. The click handlers switch on the same Type to open the matching popup and then
 * close. Type is set on the instance returned by Show, since the setter writes to the inspector
 * labels.
 */
using UnityEngine;

public class Popup_StageFailGuide : Popup_GuideIllust<Popup_StageFailGuide>
{
    static Popup_StageFailGuide()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Guide/Popup_StageFailGuide";
    }

    public UILabel MessageLabel1;
    public UILabel MessageLabel2;
    public UILabel BtnLabel1;
    public UILabel BtnLabel2;

    public UIButton Btn1;
    public UIButton Btn2;

    public UISprite BtnBg1;
    public UISprite BtnBg2;

    public enum ENUM_STAGE_FAIL_TYPE
    {
        SUMMON,
        USER_BATTLE,
        BATTLE,
    }
    /// <summary>
    /// Stays at SUMMON, the first enum value, until Type is assigned.
    /// </summary>
    private ENUM_STAGE_FAIL_TYPE _Type;
    public ENUM_STAGE_FAIL_TYPE Type
    {
        get
        {
            return _Type;
        }
        set
        {
            _Type = value;
            switch (Type)
            {
                case ENUM_STAGE_FAIL_TYPE.SUMMON:
                    Comment = StringManager.Instance.getString("StageFailGuideSummonExplain");
                    MessageLabel1.text = StringManager.Instance.getString("StageFailGuideSummonMessage");
                    BtnLabel1.text = StringManager.Instance.getString("StageFailGuideSummonBtn");

                    // Single-action types hide the second button; MessageLabel2 and BtnLabel2 keep
                    // whatever text they had before.
                    BtnBg2.cachedGameObject.SetActive(false);
                    break;
                case ENUM_STAGE_FAIL_TYPE.BATTLE:
                    Comment = StringManager.Instance.getString("StageFailGuideBattleExpalin");
                    MessageLabel1.text = StringManager.Instance.getString("StageFailGuideGiantBattleMessage");
                    MessageLabel2.text = StringManager.Instance.getString("StageFailGuideBossFightMessage");
                    BtnLabel1.text = StringManager.Instance.getString("StageFailGuideGiantBattleBtn");
                    BtnLabel2.text = StringManager.Instance.getString("StageFailGuideBossFightBtn");

                    BtnBg2.cachedGameObject.SetActive(true);
                    break;
                case ENUM_STAGE_FAIL_TYPE.USER_BATTLE:
                    Comment = StringManager.Instance.getString("StageFailGuideUserBattleExplain");
                    MessageLabel1.text = StringManager.Instance.getString("StageFailGuideUserBattleMessage");
                    BtnLabel1.text = StringManager.Instance.getString("StageFailGuideUserBattleBtn");

                    BtnBg2.cachedGameObject.SetActive(false);
                    break;
            }

            // With two buttons the first sits higher, at y 105, so both fit; with one button it
            // moves to y 27.5.
            if (BtnBg2.cachedGameObject.activeSelf)
            {
                BtnBg1.cachedTransform.localPosition = new Vector3(BtnBg1.cachedTransform.localPosition.x, 105f, BtnBg1.cachedTransform.localPosition.z);
            }
            else
            {
                BtnBg1.cachedTransform.localPosition = new Vector3(BtnBg1.cachedTransform.localPosition.x, 27.5f, BtnBg1.cachedTransform.localPosition.z);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();
        EventDelegate delegates1 = new EventDelegate();
        delegates1.Set(this, "onClickBtn1");
        Btn1.onClick.Add(delegates1);

        EventDelegate delegates2 = new EventDelegate();
        delegates2.Set(this, "onClickBtn2");
        Btn2.onClick.Add(delegates2);
    }
    private void onClickBtn1()
    {
        // The guide closes after whichever popup this opens.
        switch (Type)
        {
            case ENUM_STAGE_FAIL_TYPE.SUMMON:
                PopupInstance<Popup_Summon>.Show();
                break;
            case ENUM_STAGE_FAIL_TYPE.BATTLE:
                PopupInstance<Popup_GiantBattle>.Show();
                break;
            case ENUM_STAGE_FAIL_TYPE.USER_BATTLE:
                PopupInstance<Popup_BattleMode>.Show();
                break;
        }
        onClickExit();
    }
    private void onClickBtn2()
    {
        // Only BATTLE shows the second button, so only it opens a popup here; for other types this
        // only closes the guide.
        switch (Type)
        {
            case ENUM_STAGE_FAIL_TYPE.BATTLE:
                PopupInstance<Popup_GateDefence>.Show();
                break;
        }
        onClickExit();
    }
}
