/*
 * Shows one reward row of a level-based special package. setData looks up the reward for a level
 * key, fills the item view and the enable-level label, then picks one of three button looks from
 * the purchase, claim and player-level state. Clicking the button hands the row's level string to
 * buttonCallback, which the owning list must assign before a click can happen.
 */
using UnityEngine;

public class Cell_LevelSpecialPackage : Common_Init
{
    /// <summary>
    /// Enable lets the player claim; Disable and Complete both switch the button off but differ in
    /// sprite, colors and title text.
    /// </summary>
    private enum ButtonStatus
    {
        Enable,
        Disable,
        Complete
    }

    [SerializeField]
    private Cell_ItemDefaultInfo itemInfo;

    [SerializeField]
    private UILabel infoLabel;

    [SerializeField]
    private UIButton button;

    /// <summary>
    /// Must be assigned before the button can be clicked, because OnClickReceive invokes it
    /// directly with the row's level string.
    /// </summary>
    public System.Action<string> buttonCallback;

    public CommonObj commonObj { get; private set; }

    public string enableLevel { get; private set; }

    private SpecialPackage _specialPackage;

    protected override void onInit()
    {
        base.onInit();

        // NGUI's EventDelegate binds by method name here, so renaming OnClickReceive would detach
        // the click handler.
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickReceive");
        button.onClick.Add(eventDelegate);
    }

    protected override void onStart()
    {
        base.onStart();

        itemInfo.setItemInfo(true);
    }

    public void setData(SpecialPackage package, string level)
    {
        _specialPackage = package;
        // level serves both as the dictionary key and, below, as an integer via int.Parse, so it
        // must be numeric text such as "30".
        commonObj = package.levelPackageObjsDic[level];
        enableLevel = level;

        itemInfo.UserObj = commonObj;

        infoLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("LevelSpecialPackageEnableLevel"), level).ToString();

        button.titlelabel.text = SingleInstance<StringManager>.Instance.getString("MailReceive");

        // Decision order: if the first buy key was never purchased, the result is Disable whatever
        // the level. Otherwise an already-claimed level is Complete, a player level at or above
        // the row's level is Enable, and anything lower is Disable. Example: bought, unclaimed,
        // row "30", player level 25 gives Disable; at level 30 it gives Enable.
        ButtonStatus status = ButtonStatus.Enable;

        // 패키지 구매를 하지 않으면 완료, 활성화 불가능
        if (MonoSingleInstance<AccountManager>.Instance.Player.getBannerPackageBuyCount(package.BuyKeyList[0]) <= 0)
        {
            status = ButtonStatus.Disable;
        }
        else
        {
            // Claimed state is tested before level, so a claimed row keeps its Complete look even
            // though the level condition also holds.
            if (MonoSingleInstance<AccountManager>.Instance.Player.IsAlreadyReceiveLevelPremiumPackageItem(package.BannerNo, int.Parse(level)))
            {
                status = ButtonStatus.Complete;
            }
            else if (MonoSingleInstance<AccountManager>.Instance.Player.Level.Value >= int.Parse(level))
            {
                status = ButtonStatus.Enable;
            }
            else
            {
                status = ButtonStatus.Disable;
            }
        }

        setButtonStatus(status);
    }

    void OnClickReceive()
    {
        buttonCallback(enableLevel);
    }

    /// <summary>
    /// Only Complete swaps the sprite and turns on the title gradient; Enable and Disable share a
    /// sprite and differ by tint, text color and isEnabled.
    /// </summary>
    private void setButtonStatus(ButtonStatus status)
    {
        switch(status)
        {
            case ButtonStatus.Enable:
                {
                    button.isEnabled = true;
                    button.BtnSprite.spriteName = "scale_btn2";
                    button.BtnSprite.color = Color.white;
                    // Gradient is cleared explicitly because setData may run again on the same
                    // cell after it was set to Complete.
                    button.titlelabel.applyGradient = false;
                    button.titlelabel.color = new Color(0.23921569f, 0.14509805f, 0.06666667f);
                    button.titlelabel.text = SingleInstance<StringManager>.Instance.getString("MailReceive");
                }
                break;
            case ButtonStatus.Disable:
                {
                    button.isEnabled = false;
                    button.BtnSprite.spriteName = "scale_btn2";
                    button.BtnSprite.color = Color.black;
                    button.titlelabel.applyGradient = false;
                    button.titlelabel.color = Color.white;
                    button.titlelabel.text = SingleInstance<StringManager>.Instance.getString("MailReceive");
                }
                break;
            case ButtonStatus.Complete:
                {
                    button.isEnabled = false;
                    button.BtnSprite.spriteName = "continue_bg";
                    button.BtnSprite.color = Color.white;
                    button.titlelabel.color = Color.white;
                    button.titlelabel.applyGradient = true;
                    button.titlelabel.gradientTop = new Color(0.98039216f, 0.76862746f, 0.35686275f);
                    button.titlelabel.gradientBottom = new Color(0.74509805f, 0.4392157f, 0.1882353f);
                    button.titlelabel.text = SingleInstance<StringManager>.Instance.getString("ReceiveComplte");
                }
                break;
        }
    }
}
