/*
 * Counts special quests that are available and have reached their completion count, shows that
 * count in a label, and lights the marker when it is above zero. A separate sprite shows whether
 * any valid special quest is flagged new, independent of the count.
 */
using UnityEngine;
using Strings;

public class SpecialQuestNewIcon : NewIcon
{
    public UILabel ClearCountLabel;
    public LabelWithBgSprite ClearCountLabelObj;
    public UISprite newIconSprite;


    protected override void UpdateNewIcon()
    {
        updateIcon();
    }

    /// <summary>
    /// Public, so callers can refresh it without the base delay check.
    /// </summary>
    public void updateIcon()
    {
        bool bNew = false;
        var specialQuestList = SingleInstance<ClientDataManager>.Instance.ValidInfoSpecialQuestList;
        int count = 0;
        User UserData = MonoSingleInstance<AccountManager>.Instance.Player;
        System.DateTime NowDateTime = System.DateTime.Now;

        for (int inner = 0; inner < specialQuestList.Count; inner++)
        {
            int nowSequence = UserData.getSpecialQuestProcessCount(specialQuestList[inner].no, specialQuestList[inner].completeCount);

            // Available means inside the start and end dates for an unlimited quest (repeatCount
            // -1), or repeated fewer times than repeatCount regardless of dates. For example,
            // repeatCount 3 with 2 repeats is available.
            bool isAvailable = (specialQuestList[inner].startDate < NowDateTime && NowDateTime < specialQuestList[inner].endDate && specialQuestList[inner].repeatCount == -1)
                                || UserData.getSpecialQuestRepeatCount( specialQuestList[inner].no ) < specialQuestList[inner].repeatCount;

            if (isAvailable)
            {
                if (nowSequence >= specialQuestList[inner].completeCount)
                {
                    count++;
                }
            }

            if (bNew == false && specialQuestList[inner].IsNew == true) { bNew = true; }
        }

        if (ClearCountLabel != null) { ClearCountLabel.enabled = count > 0; }
        if (ClearCountLabelObj != null) { ClearCountLabelObj.SetText(count.ToString()); }

        IsNew = count > 0;

        if (newIconSprite != null) { newIconSprite.cachedGameObject.SetActive(bNew); }
    }
}
