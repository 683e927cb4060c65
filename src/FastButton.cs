/*
 * Toggles battle speed between X1 and X2 on click and stores the choice in client data under
 * "BattleSpeed". UpdateFastStatus loads that value back, or forces X1 in creature demo mode.
 * FastControl sets GameManager.BattleSpeed and swaps the button sprite. It also starts a coroutine
 * that waits until neither skill-time pause nor game pause is active, then asks BattleDataManager
 * to update all time scales. A second coroutine, started on enable, keeps buttonOnEffect running
 * only while the speed is X2 and the battle runs with a positive time scale.
 */
using UnityEngine;
using System.Collections;

public class FastButton : Common_Cached
{
    /// <summary>
    /// Set through IsPreventClick; while it is true, OnClick ignores every click.
    /// </summary>
    private bool isPreventClick = false;

    private BattleSpeedKind speedStatus;
    public UIButton thisButton;
    public ButtonOnEffect buttonOnEffect = null;

    /// <summary>
    /// Whether buttonOnEffect is currently started, so checkButtonOnEffect starts or stops it only
    /// when this changes.
    /// </summary>
    private bool isButtonStatus;

    private SceneControl sceneColtrol;
    public StageTitle stitle;

    void Start()
    {
        sceneColtrol = SingleInstance<BattleDataManager>.Instance.getSceneControl();
    }

    #region String Data
    private string strValue1 = "v2_btn_1x";
    private string strValue2 = "v2_btn_2x";
    #endregion

    private void setFastImg(BattleSpeedKind kind)
    {
        switch (kind)
        {
            case BattleSpeedKind.X1:
                {
                    thisButton.normalSprite = strValue1;
                }
                break;
            case BattleSpeedKind.X2:
                {
                    thisButton.normalSprite = strValue2;
                }
                break;
        }
    }

    /// <summary>
    /// Clicks are ignored while the game is paused or outside battle. Any current speed other than
    /// X1 or X2 leaves toSpeed at X1 and the effect untouched. The new speed is saved.
    /// </summary>
    private void OnClick()
    {
        if (isPreventClick)
            return;

        if(SingleInstance<BattleStageManager>.Instance.isPlayGamePause || 
            SingleInstance<BattleDataManager>.Instance.isBattleStatus == false )
        {
            return;
        }

        BattleSpeedKind toSpeed = BattleSpeedKind.X1;

        switch (SingleInstance<GameManager>.Instance.BattleSpeed)
        {
            case BattleSpeedKind.X1:
                toSpeed = BattleSpeedKind.X2;
                if (buttonOnEffect != null)
                    buttonOnEffect.StartEffect(50);
                isButtonStatus = true;
                break;
            case BattleSpeedKind.X2:
                toSpeed = BattleSpeedKind.X1;
                if (buttonOnEffect != null)
                    buttonOnEffect.StopEffect();
                isButtonStatus = false;
                break;
        }

        FastControl(toSpeed, true);
    }

    #region String Data
    private string strValue3 = "BattleSpeed";
    #endregion

    /// <summary>
    /// The stored text is parsed as an enum name, and empty or missing data falls back to X1.
    /// Enum.Parse throws on text that names no member.
    /// </summary>
    public void UpdateFastStatus()
    {
        BattleSpeedKind toSpeed;
        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DEMO_CREATURE:
                toSpeed = BattleSpeedKind.X1;
                break;
            default:
                string curSpeed = SingleInstance<ClientDataManager>.Instance.getUserClientData(strValue3);
                
                BattleSpeedKind dbSpeed = BattleSpeedKind.X1;
                if (string.IsNullOrEmpty(curSpeed) == false)
                    dbSpeed = (BattleSpeedKind)System.Enum.Parse(typeof(BattleSpeedKind), curSpeed);
                
                SingleInstance<GameManager>.Instance.BattleSpeed = dbSpeed;
                toSpeed = SingleInstance<GameManager>.Instance.BattleSpeed;
                break;
        }

        FastControl(toSpeed, false);
    }

    #region Strings
    /// <summary>
    /// Format that turns the speed enum into its name for saving, which UpdateFastStatus later
    /// parses back.
    /// </summary>
    private string strValue4 = "{0}";
    #endregion

    public void FastControl(BattleSpeedKind toSpeed, bool isSaveDB = false, bool isUpdateImage = true)
    {
        // On an inactive button nothing happens, not even the speed change, since coroutines
        // cannot start there.
        if (cachedGameObject.activeSelf == false)
            return;

        SingleInstance<GameManager>.Instance.BattleSpeed = toSpeed;

        // Restarting the coroutine by name keeps only one pending time-scale update, even under
        // rapid clicks.
        StopCoroutine("UpdateAllTimeScaleRator");
        StartCoroutine("UpdateAllTimeScaleRator");

        if (isUpdateImage)
        {
            setFastImg(toSpeed);
        }

        if (isSaveDB)
        {
            SingleInstance<ClientDataManager>.Instance.setUserClientData(strValue3, CommonNew.StrBuilder.AppendFormat(strValue4, SingleInstance<GameManager>.Instance.BattleSpeed).ToString());
        }
    }

    private IEnumerator UpdateAllTimeScaleRator()
    {
        while(true)
        {
            if(SingleInstance<BattleDataManager>.Instance.IsSkillTimePauseStopIng == false &&
                SingleInstance<BattleStageManager>.Instance.isPlayGamePause == false)
            {
                SingleInstance<BattleDataManager>.Instance.UpdateAllTimeSale();
                break;
            }

            yield return null;
        }
    }

    public void IsPreventClick(bool isPrevent)
    {
        isPreventClick = isPrevent;
    }

    private void OnEnable()
    {
        StopCoroutine("checkButtonOnEffect");
        StartCoroutine("checkButtonOnEffect");
    }

    private IEnumerator checkButtonOnEffect()
    {
        while(true)
        {
            if(buttonOnEffect != null)
            {
                bool isOnStatus = false;
                switch (SingleInstance<GameManager>.Instance.BattleSpeed)
                {
                    case BattleSpeedKind.X2:
                        isOnStatus = true;
                        break;
                }

                // The effect is stopped while the battle is off or time is frozen, and started
                // again once play resumes at X2.
                if (SingleInstance<BattleDataManager>.Instance.isBattleStatus == false || Time.timeScale <= 0)
                {
                    if (isOnStatus == true && isButtonStatus == true)
                    {
                        isButtonStatus = false;
                        buttonOnEffect.StopEffect();
                    }
                }
                else if (isOnStatus == true && isButtonStatus == false)
                {
                    isButtonStatus = true;
                    buttonOnEffect.StartEffect(50);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Hiding the button makes the stage title check its position.
    /// </summary>
    public void OnDisable()
    {
        stitle.CheckPosition();
    }
}
