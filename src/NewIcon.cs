/*
 * Base for every new marker: it owns the marker sprite on the same object, and subclasses supply
 * only UpdateNewIcon. Each refresh first checks a per-marker delay time, and while that lies in
 * the future the sprite is hidden and the subclass rule is skipped. Markers with a Key join a
 * static list so setNewListDelay can snooze one by key. The delay is stored per user through
 * ClientDataManager and reloaded in onInit.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class NewIcon : UpdatePopup
{
    protected UISprite NewIconSprite;

    public string Key;
    private static List<NewIcon> NewList = new List<NewIcon>();

    /// <summary>
    /// Zero until set, so a marker with no stored delay is checked on every refresh.
    /// </summary>
    double DelayTime { get; set; }

    bool IsCheckNewIcon
    {
        get
        {
            return DelayTime < SingleInstance<GameManager>.Instance.NowTime;
        }
    }

    static string DelayKey(string Key)
    {
        // Prefixes the key with the user number so different accounts keep separate delays.
        return CommonNew.StrBuilder1.AppendFormat("{0}{1}", MonoSingleInstance<AccountManager>.Instance.UserNo, Key).ToString();
    }

    protected override void onInit()
    {
        base.onInit();
        //setting 하면 status에 update해 줌
        setStatusUpdate();
        NewIconSprite = GetComponent<UISprite>();

        if (string.IsNullOrEmpty(Key) == false)
        {
            NewList.Add(this);
            string ClientData = SingleInstance<ClientDataManager>.Instance.getUserClientData(DelayKey(Key));
            if (string.IsNullOrEmpty(ClientData) == false)
            {
                // A stored value that isn't a number makes double.Parse throw here.
                DelayTime = double.Parse(ClientData);
            }
        }
    }

    protected override void onStart()
    {
        base.onStart();
        updatePopup();
    }

    protected override void onExit()
    {
        base.onExit();
        NewList.Remove(this);
    }

    protected override void updatePopup()
    {
        base.updatePopup();

        if (IsCheckNewIcon == false)
        {
            IsNew = false;
            return;
        }

        UpdateNewIcon();
    }

    protected bool IsNew
    {
        set
        {
            // Requires onInit to have found a UISprite on this object; every subclass rule writes
            // its result here.
            NewIconSprite.enabled = value;
        }
    }

    public static void setNewListDelay(string FindKey, int delay)
    {
        NewIcon Find = NewList.Find( delegate(NewIcon target) { return target.Key == FindKey; } );
        if (Find != null && Find.IsCheckNewIcon == true)
        {
            // Example: NowTime 1000 and delay 60 give 1060, so the marker stays hidden until
            // NowTime passes 1060. Only the first registered marker with this key is delayed, and
            // a marker that is already delayed is left as is.
            double Value = SingleInstance<GameManager>.Instance.NowTime + delay;
            Find.DelayTime = Value;
            Find.updatePopup();
            SingleInstance<ClientDataManager>.Instance.setUserClientData(DelayKey(FindKey), Value.ToString());
        }
    }

    protected abstract void UpdateNewIcon();
}
