/*
 * Main advent dungeon popup. It opens only when the "ADVENT_DUNGEON" content is open. On enter it
 * starts a loop that refreshes the dungeon level, the friend boss help count and the remaining
 * time once a second. The dungeon data is fetched lazily from SpecialDungeonMgr and also supplies
 * the coin price, the event start and end dates, and the boss creature. Buttons open the friend
 * help list, tip and coin shop popups.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using CommonClass;


public class Popup_AdventDungeon : PopupInstance<Popup_AdventDungeon>, IUseCreature, IUseAdventData, IUsePrcieValue, IUseEventInterval
{
    static Popup_AdventDungeon()
    {
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_AdventDungeon/Popup_AdventDungeon";
    }
    AdventDungeonData m_AdventDungeonData;

    public UILabel HelpNum;
    public UILabel remainTimeText;
    CommonStruct.remainTime remainTime = new CommonStruct.remainTime();
    public AdventDungeonData MyAdventDungeonData
    {
        get
        {
            if (m_AdventDungeonData == null)
            {
                m_AdventDungeonData = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon();
            }
            return m_AdventDungeonData;
        }
    }
    Creature _AdventCreature;
    /// <summary>
    /// Besides returning the result, this shows a coming-soon message when the content is closed,
    /// so every read of the property can raise a message.
    /// </summary>
    public override bool IsEnablePopup
    {
        get
        {
            bool contentOpened = SingleInstance<ClientDataManager>.Instance.IsContentOpen("ADVENT_DUNGEON");
            if (!contentOpened)
            {
                PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("Notice_ComingSoon"));
            }
            return contentOpened;
        }
    }
     

    public string GetEndDate()
    {
        return MyAdventDungeonData.EndTime;
    }

    public string GetStartDate()
    {
        return MyAdventDungeonData.StartTime;
    }

    public int getPriceValue()
    {
        return MyAdventDungeonData.Coin;
    }

    /// <summary>
    /// The creature is built once from BossIdNum and then cached. A later change of boss id in the
    /// data does not replace it.
    /// </summary>
    public Creature GetUsingCreature()
    {
        if (_AdventCreature == null)
        {
            _AdventCreature = new Creature(MyAdventDungeonData.BossIdNum);
        }

        return _AdventCreature;
    }

    public void OnClickHelp()
    {
        PopupInstance<Popup_FriendAdventList>.Show();
    }

    public void OnClickTip()
    {
        PopupInstance<Popup_AdventTip>.Show();
    }

    public UILabel _lbDungeonLV;
    int nowLevel;
    private int GetDungeonLv()
    {
        return MyAdventDungeonData.DungeonLevel;
    }

    /// <summary>
    /// Compares against the last level written so the label is set only when the level changes. For
    /// example, a level of 3 read twice in a row writes "3" once.
    /// </summary>
    private void SetLvtoLabel()
    {
        if (nowLevel == GetDungeonLv())
        {
            return;
        }
        nowLevel = GetDungeonLv();
        _lbDungeonLV.text = GetDungeonLv().ToString();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
        HideUI();
    }

    public void OnClickCoinShop()
    {
        PopupInstance<Popup_AdventCoinShop>.Show();
    }

    protected override void onEnter()
    {
        base.onEnter();
        // StartCoroutine runs the loop's first pass at once, before SetRemainTime below. The label
        // is written again right after, once the end time is set.
        StartCoroutine(UpdateInfos());

        remainTime.SetRemainTime(MyAdventDungeonData.EndTime);
        remainTimeText.text = remainTime.GetRemainTimeString() ;

    }

    IEnumerator UpdateInfos()
    {
        while (true)
        {
            SetLvtoLabel();
            // The help count label is hidden when there are no friend bosses.
            bool OnOff = (MyAdventDungeonData.FriendBossCount > 0);
            HelpNum.cachedGameObject.SetActive(OnOff);
            if (OnOff)
            {
                HelpNum.text = MyAdventDungeonData.FriendBossCount.ToString();
            }
            // Mirrors the friend boss count into the lobby contents, but only when an
            // "advent_dungeon" entry exists there.
            if (MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents["advent_dungeon"] != null)
            {
                MonoSingleInstance<AccountManager>.Instance.Player.myLobbyContents["advent_dungeon"]["friend_boss_count"].AsInt = MyAdventDungeonData.FriendBossCount;
            }

            remainTimeText.text = remainTime.GetRemainTimeString();
            // The loop has no exit. It runs until Unity stops the coroutine, for example when the
            // popup's object is disabled or destroyed.
            yield return new WaitForSeconds(1f);
        }
    }
}
