/*
 * Collects a country and a nickname and registers a new guest account with them. onStart fills a
 * fixed set of dropdown labels from the "CountryList" client data, parsed as a JSON array of
 * country codes, and preselects the first code. Picking a label maps its index back to a code.
 * Confirm sends the nick and the code to the registration API. The response either stores the
 * guest key and logs in, or shows a nickname error. getCountryName writes selectCountry as a side
 * effect, so the code it was last called with is the one sent.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_CountrySelect : PopupInstance<Popup_CountrySelect>
{
    [SerializeField]
    GameObject popupListObj;
    [SerializeField]
    UILabel selectLabel;
    [SerializeField]
    UIGrid listGrid;
    [SerializeField]
    UISprite listBg;

    List<UILabel> listLabel;


    string selectCountry = string.Empty;
    string inputNick = string.Empty;

    /// <summary>
    /// Popup settings are static: the background is shown, tapping it does not close the popup,
    /// touches behind the popup are blocked, and the prefab loads from this path.
    /// </summary>
    static Popup_CountrySelect()
    {
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_CountrySelect";
    }

    protected override void onStart()
    {
        base.onStart();

        listLabel = new List<UILabel>();
        // Labels come from the list background's children in hierarchy order, and a label's index
        // is later used as its country index.
        var tmpArr = listBg.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < tmpArr.Length; i++)
        {
            listLabel.Add(tmpArr[i]);
        }

        var countryList = JSON.Parse(ClientDataManager.Instance.getFlexibleClientData("CountryList"));

        // The list sits just below the select box at y = -(box height / 2) - (list height / 2);
        // for example, a 60-high box and a 300-high list give -30 - 150 = -180.
        listBg.cachedTransform.localPosition = new Vector3(listBg.cachedTransform.localPosition.x, -selectLabel.GetComponentInParent<UISprite>().height * 0.5f - listBg.height * 0.5f, listBg.cachedTransform.localPosition.z);

        for (int i = 0; i < listLabel.Count; i++)
        {
            // Labels beyond the country count are hidden, and countries beyond the label count are
            // never shown.
            if (i < countryList.Count)
            {
                listLabel[i].cachedGameObject.SetActive(true);

                var countryName = getCountryName(countryList[i].Value);
                listLabel[i].text = countryName;
            }
            else
            {
                listLabel[i].cachedGameObject.SetActive(false);
            }
        }

        popupListObj.SetActive(false);

        // The getCountryName calls in the loop overwrote selectCountry with each code in turn, so
        // the first code is set again here before its name is shown.
        selectCountry = countryList[0].Value;
        selectLabel.text = getCountryName(selectCountry);
    }

    public void onClickSelect()
    {
        popupListObj.SetActive(true);
    }

    public void onClickButton(UILabel label)
    {
        // label must be one of listLabel. Its index picks the country, and getCountryName stores
        // that country's code in selectCountry.
        selectLabel.text = getCountryNameIndex(listLabel.IndexOf(label));

        popupListObj.SetActive(false);
    }

    string getCountryNameIndex(int index)
    {
        // The client data is parsed again on every pick.
        var countryList = JSON.Parse(ClientDataManager.Instance.getFlexibleClientData("CountryList"));
        var countryName = getCountryName(countryList[index].Value);
        return countryName;
    }

    string getCountryName(string code)
    {
        selectCountry = code;
        string countryName = string.Empty;
        switch (code)
        {
            case "jp": countryName = StringManager.Instance.getString("japan"); break;
            case "tw": countryName = StringManager.Instance.getString("taiwan"); break;
            case "cn": countryName = StringManager.Instance.getString("china"); break;
            case "kr": countryName = StringManager.Instance.getString("korea"); break;
            case "mo": countryName = StringManager.Instance.getString("macau"); break;
            case "hk": countryName = StringManager.Instance.getString("hongkong"); break;
            case "mx": countryName = StringManager.Instance.getString("mexico"); break;
            case "au": countryName = StringManager.Instance.getString("australia"); break;
            case "br": countryName = StringManager.Instance.getString("brazil"); break;
            case "ru": countryName = StringManager.Instance.getString("russia"); break;
            // Unknown codes display the United States name, while selectCountry keeps the raw
            // code.
            default: countryName = StringManager.Instance.getString("unitedstates"); break;
        }

        return countryName;
    }

    public void setNick(string nick)
    {
        inputNick = nick;
    }

    public void onClickCancel()
    {
        onClickExit();
    }

    public void onClickConfirm()
    {
        // A missing country or nickname makes confirm return without any message.
        if (string.IsNullOrEmpty(selectCountry))
        {
            return;
        }

        if (string.IsNullOrEmpty(inputNick))
        {
            return;
        }

        var sendData = new Dictionary<string, string>();
        sendData.Add("user_nick", inputNick);
        sendData.Add("user_country", selectCountry);

        NetworkManager.Instance.requestApi("game_user/user_register.php", sendData, this.responseNickName, Popup_Loading.LoadingType.Basic);
    }

    public void onClickQuitList()
    {
        popupListObj.SetActive(false);
    }

    private void responseNickName(JSONNode data)
    {
        // A response with no error key is a success. The login type becomes guest, and any
        // returned guest key is saved to client data and used to log in.
        if (data["error"] == null)
        {
            GameManager.Instance.LoginType = GameManager.ENUM_LOGIN_PLATFORM.GUEST;
            
            JSONNode guestKeyNode = data["guest_platform_key"];
            if(guestKeyNode != null)
            {
                ClientDataManager.Instance.setUserClientData(Cell_PlatformLogin.GuestKey, guestKeyNode.Value);
                AccountManager.Instance.RequestLogin(guestKeyNode.Value, GameManager.Instance.LoginType, null);
            }

            Analytics.Instance.trackEvent(TrackingEventType.Creature_New_User);
           
            return;
        }
        
        // Any error clears the player, but only the four nickname codes below show a message;
        // other codes show nothing.
        AccountManager.Instance.ClearPlayer();

        string error = data["error"].Value;

        switch (error)
        {
            case "nick_count":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("UserNickNameCountError"));
                }
                break;
            case "nick_pattern":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("UserNickNamePatternError"));
                }
                break;
            case "duplicate_nick":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("UserNickNameDuplicateError"));
                }
                break;
            case "ban_nick":
                {
                    Popup_Message.Show().setMessage(StringManager.Instance.getString("UserNickNameBanError"));
                }
                break;
        }
    }
}
