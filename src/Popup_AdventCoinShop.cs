/*
 * Runs the advent coin gacha. A button click checks bag space and the coin balance, then plays one
 * of the spine's indexed animations with the gacha button hidden. When an animation other than
 * "stop" completes, the server request is sent. The reply stores the new coin count, shows the won
 * items with a "Pull" button for another draw, and plays a shine effect. The networking flag
 * blocks a second request until a reply has been handled. The looping "stop" animation restarts
 * itself on completion, so it never sends a request.
 */
using CommonClass;
using System;
using UnityEngine;

/// <summary>
/// 어벤쳐 가챠
/// </summary>
public class Popup_AdventCoinShop : PopupInstance<Popup_AdventCoinShop>, IUsePrcieValue
{
    static Popup_AdventCoinShop()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventCoinShop";
    }
    /// <summary>
    /// 스파인 애니
    /// </summary>
    public SkeletonAnimation m_skAnim;

    AdventDungeonData _MyAventDungeonData;
    public AdventDungeonData MyAventDungeonData
    {
        get
        {
            if (_MyAventDungeonData == null)
            {
                _MyAventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
            }
            return _MyAventDungeonData;
        }
    }
    public UILabel lbCostCoin;
    CommonClass.StateControlGameObject stateCtrl;

    protected override void onStart()
    {
        base.onStart();

        // Subscribing before the looped "stop" starts means each finished loop also reaches the
        // completion callback, which just sets "stop" again.
        m_skAnim.state.Complete += CallbackAni_FinGatcha;

        m_skAnim.state.SetAnimation(0, "stop", true);
        // The cost label is filled once here from the dungeon data.
        lbCostCoin.text = MyAventDungeonData.iCoinShopCost.ToString();
        stateCtrl = new StateControlGameObject(cachedGameObject);
    }

    /// <summary>
    /// Set when a request is sent and cleared only when NetworkFinish handles the reply.
    /// </summary>
    bool networking;
    private void NetworkFinish(SimpleJSON.JSONNode obj)
    {
        MyAventDungeonData.SetCoin(obj["advent_dungeon"]["user_advent_coin"].AsInt);
        MonoSingleInstance<AccountManager>.Instance.Player.ItemGetShow(null);
        // "Pull" runs ClickGatchaInMail for another draw straight from the item popup. The other
        // callback shows the gacha button again.
        PopupInstance<Popup_ItemGet>.ActivePopup().SetCallbackBtn(SingleInstance<StringManager>.Instance.getString("Pull"),
            new Action(ClickGatchaInMail), new Action(OnBtn));
        ShineEffect _Shine_Effect = PopupInstance<ShineEffect>.Show();
        _Shine_Effect.SetShineEffect(0f, 0.4f, null, null, 0.7f);
        this.networking = false;
    }
    void OnBtn()
    {
        stateCtrl.EnDisableThisKey("BtnGatcha", true);
    }
    void CallbackAni_FinGatcha(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Chosen by name: any animation whose name lacks "stop" counts as a finished draw.
        string aniName = state.GetAniName(trackIndex);
        if (!aniName.Contains("stop"))
        {
            GatchaItemFromServer();
        }
        else
        {
            m_skAnim.state.SetAnimation(0, "stop", true);
        }
    }
    public void OnClickGatch()
    {
        if (CheckBag() == false)
        {
            return;
        }
        if (MyAventDungeonData.Coin < MyAventDungeonData.iCoinShopCost)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("NoMoreAdventCoin"));
            return;
        }

        // Random.Range with ints excludes the upper bound, so the animation index is 0 to 5.
        // Hiding the button stops another draw from starting while this one plays.
        m_skAnim.state.SetAnimation_AniIndex(0, (UnityEngine.Random.Range(0, 6)), false);
        stateCtrl.EnDisableThisKey("BtnGatcha", false);
    }

    /// <summary>
    /// Checks creatures before equipment and shows the slot-full popup for the first full bag. A
    /// count equal to the max already counts as full.
    /// </summary>
    private bool CheckBag()
    {
        // 꽉찻다면 '펫이 꽉찻습니다.'
        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax)
        {
            PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.CREATURE);
            return false;
        }

        if (MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipAllList.Count >= MonoSingleInstance<AccountManager>.Instance.Player.Bag.EquipMax)
        {
            PopupInstance<Popup_SlotFull>.Show().setFullType(Popup_SlotFull.ENUM_SLOT_FULL_TYPE.EQUIP);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike OnClickGatch, this skips the animation and asks the server at once. It also checks
    /// coins before bag space.
    /// </summary>
    public void ClickGatchaInMail()
    {
        if (MyAventDungeonData.Coin < MyAventDungeonData.iCoinShopCost)
        {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("NoMoreAdventCoin"));
            return;
        }
        // 꽉찻다면 '펫이 꽉찻습니다.'
        if (CheckBag() == false) { return; }

        GatchaItemFromServer();
    }

    private void GatchaItemFromServer()
    {
        if (this.networking == true)
        {
            return;
        }
        this.networking = true;

        var dic = new System.Collections.Generic.Dictionary<string, string>();
        dic.Add("dungeon_id", MyAventDungeonData.DungeonId.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_special_dungeon/advent_dungeon_coin_shop.php", dic,
           new Action<SimpleJSON.JSONNode>(NetworkFinish), Popup_Loading.LoadingType.Basic);
    }

    public int getPriceValue()
    {
        return MyAventDungeonData.Coin;
    }
}
