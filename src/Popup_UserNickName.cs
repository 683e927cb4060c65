/*
 * Runs the mandatory nickname step of account creation. The popup cannot be closed,
 * `GameManager.CheckInput` filters keystrokes, and submitted text is cut to `GameNickNameLimit`.
 * Confirming a non-empty name that passes `IsCheckInput` opens a confirmation popup, and accepting
 * it hands the name to `Popup_CountrySelect`. `responseNickName` handles a server reply. On
 * success it makes the player a guest, stores the returned guest key and logs in with it; on error
 * it clears the player and shows a message chosen by the error code.
 */
using UnityEngine;
using SimpleJSON;

public class Popup_UserNickName : PopupInstance<Popup_UserNickName> {
    UIInput NickInput;
    public Cell_PlatformLogin cell;
    public UILabel LickDetailLabel;
    /// <summary>
    /// These static settings apply to the popup type as a whole before any instance exists, and
    /// tapping the backdrop does not close it.
    /// </summary>
    static Popup_UserNickName() {
        _IsPreventTouch = true;
        _IsBg = true; 		// Bg랑 Prevent랑 둘중하나 true로두고 해야함
        _IsBgExit = false;		// 이거 true로 두면 벽누르면 나감.
        _PopupName = "Prefabs/UI/Popup/Popup_UserNickName/Popup_UserNickName";
    }

    protected override void onInit() {
        base.onInit();
        //exitbutton 방지, 강제입력 하도록.
        IsEnableExit = false;
        NickInput = GetComponentInChildren<UIInput>();
        // NGUI calls this validator for each typed character, and its return value decides which
        // character, if any, is inserted.
        NickInput.onValidate = SingleInstance<GameManager>.Instance.CheckInput;
        EventDelegate ed = new EventDelegate();
        // The submit handler is bound by method name as a string, so renaming `onSubmitNickName`
        // would silently break this binding without a compile error.
        ed.Set(this, "onSubmitNickName");
        NickInput.onSubmit.Add(ed);

        // Formats the localized hint text with the nickname length limit as its format argument.
        LickDetailLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("UserNickNameDetail"), SingleInstance<GameManager>.Instance.GameNickNameLimit).ToString();
        IsEnableExit = false;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        // Every time `UIUpdate` runs, each direct child of the main UI camera's transform is
        // deactivated.
        Transform t = UICamera.mainCamera.transform;
        int len = t.childCount;
        for (int i = 0; i < len; i++)
        {
            t.GetChild(i).gameObject.SetActive(false);
        }
    }

    void  onSubmitNickName()
    {
        int limit = SingleInstance<GameManager>.Instance.GameNickNameLimit;
        // Example: with a limit of 8, a submitted "abcdefghij" becomes "abcdefgh". Values at or
        // under the limit are left unchanged.
        if (NickInput.value != null && NickInput.value.Length > limit)
        {
            NickInput.value = NickInput.value.Substring(0, limit);
        }
    }

    public void onClickConfirm() {
        // Empty input and input rejected by `IsCheckInput` each get their own localized error
        // message, so only valid input reaches the confirmation step.
        if (!string.IsNullOrEmpty(NickInput.value)) {
            if (SingleInstance<GameManager>.Instance.IsCheckInput(NickInput.value))
            {
                // The name is shown in green, given as 0–255 components scaled to Unity's 0–1
                // colour range. `requestNickName` runs only if the player accepts.
                PopupInstance<Popup_Confirm>.Show().setPopupConfirm(NickInput.label.text, new Color(146 / 255f, 215 / 255f, 24 / 255f), SingleInstance<StringManager>.Instance.getString("UserNickNameConfirmMessage"), SingleInstance<StringManager>.Instance.getString("Confirm"), requestNickName);
            }
            else
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UsernickNameNickError2"));
            }
        }
        else {
            PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UsernickNameNickError1"));
        }
    }

    public void onClickPlatform() {
        cell.PlatformSwitch(ResponseLoginFail);
    }

    void ResponseLoginFail() {

    }

    void requestNickName() {
         // The value is read again here because this runs at callback time, after the confirmation
         // popup was shown.
         if (!string.IsNullOrEmpty(NickInput.value)) {
            var countrySelect = PopupInstance<Popup_CountrySelect>.Show();
            countrySelect.setNick(NickInput.label.text);
         }
    }

    //유저정보 생성.
    void responseNickName(JSONNode data) {
        // A reply without an "error" key counts as success, since SimpleJSON makes a missing key
        // compare equal to null.
        if (data["error"] == null)
        {
            SingleInstance<GameManager>.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.GUEST;
            JSONNode keyData = data["guest_platform_key"];
            // Login is requested only when the reply carries a guest key, but the new-user event
            // is tracked either way.
            if (keyData != null)
            { 
			    SingleInstance<ClientDataManager>.Instance.setUserClientData(Cell_PlatformLogin.GuestKey, keyData.Value);
                MonoSingleInstance<AccountManager>.Instance.RequestLogin(keyData.Value, SingleInstance<GameManager>.Instance.LoginType, null);
            }

            MonoSingleInstance<Analytics>.Instance.trackEvent(TrackingEventType.Creature_New_User);
        }
        else
        {
            MonoSingleInstance<AccountManager>.Instance.ClearPlayer();
            // Error codes not listed here show no message, even though the player data has already
            // been cleared.
            switch ( data["error"].Value ) {
                case "nick_count":
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameCountError"));
                    break;
                case "nick_pattern":
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNamePatternError"));
                    break;
                case "duplicate_nick":
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameDuplicateError"));
                    break;
                case "ban_nick":
                    PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("UserNickNameBanError"));
                    break;
            }
        }
    }
}
