/*
 * Two gate-defence UI pieces. A cell shows a boss creature's thumbnail, name and two skill icons
 * once a creature is assigned. An auto-skill button reflects the player's GateAutoSkill state,
 * offers to buy it for cash while it is off, and while it is on refreshes a countdown label every
 * half second until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cell_GateBossInfo : Common_Init
{
    public Cell_StageMonster StageThum; // STAGE
    public UILabel BossNameLabel; // 보스 이름
    public UISprite BossSkill1;
    public UISprite BossSkill2;

    Creature _UserCreature;

    /// <summary>
    /// Setting a creature fills the thumbnail, name and icons. Setting null only stores it and
    /// leaves the previous display in place.
    /// </summary>
    public Creature UserCreature
    {
        get
        {
            return _UserCreature;
        }
        set
        {
            _UserCreature = value;

            if (UserCreature != null)
            {
                StageThum.UserCreature = UserCreature;
                BossNameLabel.text = UserCreature.mInfo.CharName;
                // The atlas is loaded from an asset bundle, with the skill's atlas name passed as
                // both arguments.
                BossSkill1.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(UserCreature.mSkill1.SkillAtlas, UserCreature.mSkill1.SkillAtlas);
                BossSkill1.spriteName = UserCreature.mSkill1.Image;
                // The second icon comes from the first entry of mActionList, so that list must not
                // be empty.
                BossSkill2.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(UserCreature.mActionList[0].SkillAtlas, UserCreature.mActionList[0].SkillAtlas);
                BossSkill2.spriteName = UserCreature.mActionList[0].Image;
            }
        }
    }

}

public class Cell_GateDefenceAutoSkill : MonoBehaviour
{
    public UISprite AutoSprite; // 오토스프라이트
    public UISprite LockSprite; // 자물쇠 스프라이트
    public UILabel AutoTimeLabel; // 오토시간

    UIButton AutoButton;
    int AutoPrice;

    void Awake()
    {
        // The UIButton must sit on the same GameObject; the price is parsed once, and int.Parse
        // throws on a non-numeric value.
        AutoButton = this.gameObject.GetComponent<UIButton>();
        AutoPrice = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("GateDefenceAutoSkillPrice"));
    }

    void OnEnable()
    {
        UpdateUI();
    }

    /// <summary>
    /// The lock shows while auto skill is off. The chosen sprite name is copied to the button's
    /// normalSprite so its idle look matches. The timer label stays hidden until CheckRoutine shows
    /// it.
    /// </summary>
    void UpdateUI()
    {
        LockSprite.cachedGameObject.SetActive(!MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable);
        AutoSprite.spriteName = MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable == false ? "v1_auto_btn_off" : "v1_auto_btn_on";
        AutoButton.normalSprite = AutoSprite.spriteName;
        AutoTimeLabel.cachedGameObject.SetActive(false);
        if (MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable)
            StartCoroutine("CheckRoutine");
    }

    public void onClickAutoSkill()
    {
        // While off, it offers a cash purchase at AutoPrice; while on, it shows the end time
        // formatted as year-month-day and 24-hour time.
        if (MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable == false)
        {
            PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice(SingleInstance<StringManager>.Instance.getString("GateDefenceAutoSkillSpecialMessage"), Color.white, SingleInstance<StringManager>.Instance.getString("GateDefenceAutoSkillMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), RequestAutoSkill, Item.ENUM_ITEM_BUY_TYPE.CASH, (float)AutoPrice);
        }
        else
        {
            PopupInstance<Popup_Message>.Show().setMessage(string.Format(SingleInstance<StringManager>.Instance.getString("GateDefenceAutoSkillAlreadyMessage"), MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.EndDateTime.ToString("yyyy-MM-dd HH:mm:ss")), null);
        }
    }

    void RequestAutoSkill()
    {
        // The server call happens only if checkForResource accepts the cash price; the request
        // sends no parameters.
        if (MonoSingleInstance<AccountManager>.Instance.checkForResource(Item.ENUM_ITEM_BUY_TYPE.CASH, AutoPrice) == true)
        {
            SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_auto_skill.php", null, ResponseAutoSkill);
        }
    }

    void ResponseAutoSkill(SimpleJSON.JSONNode data)
    {
        UpdateUI();
    }

    /// <summary>
    /// The label is written before the expiry check, so the last remaining time is shown once more;
    /// after the skill turns off, the loop exits and UpdateUI restores the off state.
    /// </summary>
    IEnumerator CheckRoutine()
    {
        while (true)
        {
            AutoTimeLabel.cachedGameObject.SetActive(true);
            AutoTimeLabel.text = SingleInstance<GameManager>.Instance.getTimeString(MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.RemainTime);

            if (MonoSingleInstance<AccountManager>.Instance.Player.GateAutoSkill.IsEnable == false)
                break;

            yield return new WaitForSeconds(0.5f);
        }
        UpdateUI();
    }
}
