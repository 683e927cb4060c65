/*
 * Builds a mail entry from a JSON array plus the list of possible senders, then renders its
 * message text. UpdateMailMessage takes the template from system locale text or from client
 * mail-message data and parses its placeholders. It fills each placeholder from the sender, the
 * attached object or the ParamJson values in order, then formats the result. Once Message holds
 * text, later calls leave it unchanged.
 */
using SimpleJSON;
using System.Collections.Generic;

public class Mail {
    CommonObj _MailItem;
    public int MailNo { get; set; }

    User SendUser;
    public bool IsSystem { get; private set; }

    string _Message;
    JSONNode ParamJson;
    int MailMessageNo;

    public string MailDetail { get; set; }

    public CommonObj MailItem {
        get {
            return _MailItem;
        }
        set {
            _MailItem = value;
        }
    }
    public string Message { get { return _Message; } }

    /// <summary>
    /// Index 0 of data is not read; indices 1 to 6 hold the mail number, sender number, attachment,
    /// message number, parameters and system flag.
    /// </summary>
    public Mail(JSONNode data, List<User> SendUserList) : this() {
        MailNo = data[1].AsInt;
        // Find returns null when no user matches, and the "u" placeholder then renders as empty.
        SendUser = SendUserList.Find(target => target.No == data[2].AsInt);
        MailItem = SingleInstance<GameManager>.Instance.MakeObj(data[3]);
        MailMessageNo = data[4].AsInt;
        ParamJson = data[5];
        IsSystem = data[6].AsInt == 1;
        UpdateMailMessage();
    }

    protected Mail() {
        MailItem = null;
    }

    public void UpdateMailMessage() {

        string TempString = IsSystem ? MonoSingleInstance<LocaleManager>.Instance.getText("SystemMail", MailMessageNo.ToString()) : SingleInstance<ClientDataManager>.Instance.getMailMessage(MailMessageNo);

        // This guard fixes the message after the first build that produced text.
        if (string.IsNullOrEmpty(Message) && !string.IsNullOrEmpty(TempString)) {
            List<StringManager.CommentParse> parse = SingleInstance<StringManager>.Instance.getParseString(ref TempString);
            string[] paramStr = new string[parse.Count];

            // paramCount advances only on the "p" family of keys, so the n-th such placeholder
            // takes ParamJson[n]. Example: for keys u, p, p_i, the key p reads ParamJson[0] and
            // p_i reads ParamJson[1].
            int paramCount = 0;
            for (int i = 0; i < parse.Count; ++i) {
                switch (parse[i].Key) {

                    case "u":
                        paramStr[i] = SendUser == null ? string.Empty : SendUser.NickName;
                        break;
                    case "r":
                        paramStr[i] = MailItem.ObjectName;
                        break;
                    case "p":
                        // A missing parameter renders as an empty string instead of throwing.
                        paramStr[i] = ParamJson.Count <= paramCount ? string.Empty : (string)ParamJson[paramCount];
                        ++paramCount;
                        break;
                    case "p_i":
                        paramStr[i] = ParamJson.Count <= paramCount ? string.Empty : SingleInstance<GameManager>.Instance.makeItem(ParamJson[paramCount].AsInt).ItemName;
                        ++paramCount;
                        break;
                    case "p_a":
                        paramStr[i] = ParamJson.Count <= paramCount ? string.Empty : SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("WorldMapArea{0}", ParamJson[paramCount].AsInt).ToString());
                        ++paramCount;
                        break;
                    case "p_r_l":
                        paramStr[i] = ParamJson.Count <= paramCount ? string.Empty : SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder.AppendFormat("RumbleBattleLeague{0}", ParamJson[paramCount].AsInt).ToString());
                        ++paramCount;
                        break;
                }
            }

            // paramStr[i] matches the i-th parsed placeholder; unknown keys leave null entries,
            // which String.Format renders as empty.
            _Message = (CommonNew.StrBuilder.AppendFormat(TempString, paramStr)).ToString();
        }
    }
}
