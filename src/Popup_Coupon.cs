/*
 * Lets the player type a coupon code and redeem it on the server. onInit wires the confirm and
 * cancel buttons, and UIUpdate hooks the input's change handler and empties the field. The server
 * response either calls the player's ItemMailGetShow or shows a message chosen by error code and
 * closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using static CommonNew;

public class Popup_Coupon : PopupInstance<Popup_Coupon>
{
    public UIButton ConfirmBtn;
    public UIButton CancelBtn;

    public UIInput CouponInput;

    static Popup_Coupon()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Coupon/Popup_Coupon";
    }

    protected override void onInit()
    {
        base.onInit();

        var eDel = new EventDelegate();
        eDel.Set(this, "onClickConfirm");
        ConfirmBtn.onClick.Add(eDel);

        eDel = new EventDelegate();
        eDel.Set(this, "onClickExit");
        CancelBtn.onClick.Add(eDel);
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        var eDel = new EventDelegate();
        eDel.Set(this, "onChangeValue");
        CouponInput.onChange.Add(eDel);

        CouponInput.value = null;
    }

    private void onChangeValue()
    {
        // Only the last character is checked, so a typed hyphen is dropped at once: "ABCD-"
        // becomes "ABCD". A hyphen in the middle of pasted text stays.
        if (CouponInput.value.Length > 0)
        {
            if (CouponInput.value[CouponInput.value.Length - 1] == '-')
            {
                CouponInput.value = CouponInput.value.Remove(CouponInput.value.Length - 1);
            }
        }
    }

    private void onClickConfirm()
    {
        Dictionary<string, string> sendData = new Dictionary<string, string>();

        // The code is sent as typed, with no trimming or length check on this side; the server
        // reports coupon_length_error instead.
        sendData.Add("coupon_key", CouponInput.value);

        NetworkManager.Instance.requestApi("game_coupon/coupon_use.php", sendData, this.ResponseCoupon);
    }

    private void ResponseCoupon(JSONNode data)
    {
        // On success the popup is not closed here.
        if (data["error"] == null)
        {
            AccountManager.Instance.Player.ItemMailGetShow();
            return;
        }

        string error = data["error"].Value;
        switch (error)
        {
            case "coupon_key_error":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponKeyError"));
                }
                break;
            case "coupon_no_enable":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponNoEnable"));
                }
                break;
            case "coupon_expire":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponExpire"));
                }
                break;
            case "coupon_already_used":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponAlreadyUsed"));
                }
                break;
            case "coupon_used_max":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponUsedMax"));
                }
                break;
            case "coupon_day_interval":
                {
                    // The response's enable_date fills the message's format placeholder.
                    string enableDate = data["enable_date"].Value;
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(StringManager.Instance.getString("CouponDayInterval"), enableDate).ToString());
                }
                break;
            case "coupon_length_error":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponLimitLength"));
                }
                break;
            case "coupon_day_register":
                {
                    string enableDate = data["enable_date"].Value;
                    Popup_Message.Show().setMessage(StrBuilder.AppendFormat(StringManager.Instance.getString("CouponDayRegister"), enableDate).ToString());
                }
                break;
            // Unknown error codes fall back to the not-enabled message.
            default:
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("CouponNoEnable"));
                }
                break;
        }

        // Every error path closes the popup after showing its message.
        onClickExit();
    }
}
