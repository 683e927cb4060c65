/*
 * Routes button clicks to actions by string key; the actions open popups, the world map scene, the
 * official community page or a notice web view. onInit records the instance in the static
 * SceneTarget and, on the first call in the process, fills a static key-to-action table that every
 * instance shares. onClickBtn looks up its data string in that table and runs the matching action.
 * Because the table stays null until onInit has run on some instance, onClickBtn relies on that
 * call coming first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SocketIO;


public class SceneObj : UpdatePopup
{
    /// <summary>
    /// Shared by all instances and built only once; its keys are the strings that callers pass to
    /// onClickBtn.
    /// </summary>
    static Dictionary<string, Action> InstancePopupList = null;

    public static float SceneTime;
    
    public SceneObj()
    {

    }

    /// <summary>
    /// Null until the first onInit, then overwritten by each instance that initializes, so it holds
    /// the most recently initialized scene.
    /// </summary>
    private static SceneObj _SceneTarget = null;
    public static SceneObj SceneTarget
    {
        get { return _SceneTarget; }
    }

    protected override void onInit()
    {
        base.onInit();

        _SceneTarget = this;
        // The null check keeps the table from being filled twice, since Dictionary.Add throws on a
        // key that is already present.
        if (InstancePopupList == null)
        {
            InstancePopupList = new Dictionary<string, Action>();

            InstancePopupList.Add("Popup_Chat", delegate ()
            {
                ChatManager.Show();
            });

            InstancePopupList.Add("Popup_BattleMode", delegate () { PopupInstance<Popup_BattleMode>.Show(); });

            InstancePopupList.Add("Popup_ShopMode", delegate () { PopupInstance<Popup_ShopMode>.Show(); });

            InstancePopupList.Add("Popup_Equip", delegate ()
            {
                // The stored key combines the text ItemGuide with the current player's No, so each
                // player on the device keeps a separate value.
                string itemGuideName = CommonNew.StrBuilder.AppendFormat("ItemGuide{0}", MonoSingleInstance<AccountManager>.Instance.Player.No).ToString();
                int itemGuideDate = 0;
                var serverNow = SingleInstance<GameManager>.Instance.NowDate;
                var nowDay = serverNow.Day;

                var getData = SingleInstance<ClientDataManager>.Instance.getUserClientData(itemGuideName);
                // A missing or empty value leaves the date at 0; a stored value that is not a
                // plain integer makes int.Parse throw before the popup is shown.
                if (string.IsNullOrEmpty(getData) == false)
                    itemGuideDate = int.Parse(getData);

                PopupInstance<Popup_Equip>.Show();
            });

            InstancePopupList.Add("Popup_Squad", delegate () {
                // Show returns the popup instance, so the tab setup is chained onto the same
                // object.
                PopupInstance<Popup_Squad>.Show().setViewTab(true);
                // Registers the squad popup's new-icon key with the given delay value after the
                // popup is shown.
                NewIcon.setNewListDelay("SquadPopupNewIcon", 21600);
            });

            InstancePopupList.Add("Popup_GiantInfo", delegate () { PopupInstance<Popup_GiantSelect>.Show(); });

            InstancePopupList.Add("Popup_AttendReward", delegate ()
            {
                PopupInstance<Popup_AttendReward>.Show().setAttend(false);
            });

            InstancePopupList.Add("Popup_PremiumShop", delegate ()
            {
                PopupInstance<Popup_SpecialShop>.Show();

            });

            InstancePopupList.Add("Popup_DailyReward", delegate ()
            {
                PopupInstance<Popup_DailyReward>.Show();

            });

            InstancePopupList.Add("Popup_Coupon", delegate ()
            {
                PopupInstance<Popup_Coupon>.Show();

            });

            // This key switches to the world map scene with the given arguments instead of opening
            // a popup.
            InstancePopupList.Add("WorldMapScene", delegate ()
            {
                Scene.ShowScene("WorldMapScene", false, false, -1);
            });

            InstancePopupList.Add("Popup_Cafe", delegate () { PLServiceManager.Lobi.OpenOfficialCommunity(); });

            InstancePopupList.Add("Popup_Notice", delegate () {
                // The URL is read on every click, so the web view uses whatever value the client
                // data holds at that moment.
                var notice = SingleInstance<ClientDataManager>.Instance.getFlexibleClientData("ServiceNoticeUrl");
                PLServiceManager.WebView.startWebView(notice, null, PLWebViewPlugin.PLWebViewType.TITLE_BAR_01);
            });

            InstancePopupList.Add("Popup_GuildDonate", delegate ()
            {
                PopupInstance<Popup_GuildDonation>.Show();
            });

            InstancePopupList.Add("Popup_GuildInfo", delegate () { PopupInstance<Popup_GuildShow>.Show(); });

            InstancePopupList.Add("Popup_GuildShop", delegate () { PopupInstance<Popup_GuildShop>.Show(); });

            InstancePopupList.Add("Popup_GuildExchangeShop", delegate () { PopupInstance<Popup_GuildExChangeShop>.Show(); });

            InstancePopupList.Add("Popup_GuildGreatBattle", delegate () { PopupInstance<Popup_GuildGreatBattle>.Show(); });

            InstancePopupList.Add("Popup_GuildGreatBattleSquad", delegate () { PopupInstance<Popup_GuildGreatBattleSquad>.Show(); });

            InstancePopupList.Add("Popup_GuildAttendReward", delegate ()
            {
                PopupInstance<Popup_GuildAttendReward>.Show().setAttend(false);
            });

            InstancePopupList.Add("Popup_Summon", delegate () { PopupInstance<Popup_Summon>.Show(); });

            InstancePopupList.Add("Popup_Quest", delegate () { PopupInstance<Popup_Quest>.Show(); });

            InstancePopupList.Add("Popup_SpecialQuest", delegate () { PopupInstance<Popup_SpecialQuest>.Show(); });


            
        }
    }

    protected override void onStart()
    {
        base.onStart();

        CallLoadSceneTime();
    }

    protected override void onEnter()
    {
        base.onEnter();
    }

    /// <summary>
    /// Puts a touch-effect prefab instance under the main camera, or under the first camera found
    /// when none is tagged main, and zeroes its local position so it sits at the camera's origin.
    /// </summary>
    void setTouchEffect()
    {
        GameObject main_camera = null;
        if (UnityEngine.Camera.main != null)
        {
            main_camera = UnityEngine.Camera.main.gameObject;
        }
        else
        {
            var findCamera = FindObjectOfType(typeof(UnityEngine.Camera)) as UnityEngine.Camera;
            main_camera = findCamera.gameObject;
        }

        if (main_camera != null)
        {
            var touchEffectPrefab = Resources.Load("Prefabs/Common/TouchEffect") as GameObject;

            touchEffectPrefab = NGUITools.AddChild(main_camera, touchEffectPrefab);
            touchEffectPrefab.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Virtual so that derived scenes can add their own keys; a key not in the table is silently
    /// ignored.
    /// </summary>
    public virtual void onClickBtn(string data)
    {
        if (InstancePopupList.ContainsKey(data))
        {
            InstancePopupList[data]();
        }
    }

    // ●●● 로딩 씬 호출 시
    static List<string> SceneStack = new List<string>();
    public static void CallLoadSceneTime()
    {
       
    }
}
