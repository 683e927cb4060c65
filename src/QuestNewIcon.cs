/*
 * Lights the quest marker when any quest in the chosen group is complete. ALL scans every quest
 * and shows the total clear count in a label. The other kinds look only at the matching quest type
 * in AccountManager.QuestList and stop at the first complete one. While the base delay hides the
 * marker, this method is not called, so the count labels keep whatever they last showed.
 */
using UnityEngine;
using Strings;
using System.Collections.Generic;

public class QuestNewIcon : NewIcon
{
    public enum ENUM_QUEST_NEW_TYPE
    {
        ALL,
        REPEAT,
        NORMAL,
        WEEKLY,
        BEGINER
    }

    /// <summary>
    /// Set per marker; decides which quest group is scanned.
    /// </summary>
    public ENUM_QUEST_NEW_TYPE CheckType;

    /// <summary>
    /// Both label fields are optional; null ones are skipped.
    /// </summary>
    public UILabel ClearCountLabel;
    public LabelWithBgSprite ClearCountLabelObj;


    protected override void UpdateNewIcon()
    {
        bool isNew = false;
        switch (CheckType)
        {
            case ENUM_QUEST_NEW_TYPE.ALL:
                // 갯수를 계산한다
                List<Quest> completeList = MonoSingleInstance<AccountManager>.Instance.QuestAllList.FindAll(
               delegate(Quest userMisson)
               {
                   return (userMisson.QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE);
               });

                // FindAll returns an empty list rather than null when nothing matches, so the
                // Count test decides the branch. Example: two complete quests with clear counts 1
                // and 3 show 4 and light the marker.
                if (completeList != null && completeList.Count > 0)
                {
                    int count = 0;
                    for (int i = 0; i < completeList.Count; i++)
                    {
                        count = count + completeList[i].QuestClearCount;
                    }
                    if (ClearCountLabel != null) { ClearCountLabel.enabled = true; }
                    if (ClearCountLabelObj != null) { ClearCountLabelObj.SetText(count.ToString()); }
                    isNew = true;
                }
                else
                {
                    // Only the label is hidden; the text in ClearCountLabelObj stays from the
                    // previous count.
                    if (ClearCountLabel != null) { ClearCountLabel.enabled = false; }
                }
                break;
            case ENUM_QUEST_NEW_TYPE.REPEAT:
                Quest.ENUM_QUEST_TYPE kk1 = Quest.ENUM_QUEST_TYPE.REPEAT;
                // A quest type absent from the dictionary leaves the marker off instead of
                // throwing on the indexer.
                if (MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(kk1) == true)
                {
                    List<Quest> ConQuestList1 = MonoSingleInstance<AccountManager>.Instance.QuestList[kk1];
                    for (int i = 0; i < ConQuestList1.Count; i++)
                    {
                        if (ConQuestList1[i].QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE)
                        {
                            isNew = true;
                            break;
                        }
                    }
                }
                break;
            case ENUM_QUEST_NEW_TYPE.NORMAL:
                Quest.ENUM_QUEST_TYPE kk2 = Quest.ENUM_QUEST_TYPE.NORMAL;
                // Same scan as REPEAT, for normal quests.
                if (MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(kk2) == true)
                {
                    List<Quest> ConQuestList2 = MonoSingleInstance<AccountManager>.Instance.QuestList[kk2];
                    for (int i = 0; i < ConQuestList2.Count; i++)
                    {
                        if (ConQuestList2[i].QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE)
                        {
                            isNew = true;
                            break;
                        }
                    }
                }
                break;
            case ENUM_QUEST_NEW_TYPE.WEEKLY:
                Quest.ENUM_QUEST_TYPE kk3 = Quest.ENUM_QUEST_TYPE.WEEKLY;
                // Same scan, for weekly quests.
                if (MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(kk3) == true)
                {
                    List<Quest> ConQuestList3 = MonoSingleInstance<AccountManager>.Instance.QuestList[kk3];
                    for (int i = 0; i < ConQuestList3.Count; i++)
                    {
                        if (ConQuestList3[i].QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE)
                        {
                            isNew = true;
                            break;
                        }
                    }
                }
                break;
            case ENUM_QUEST_NEW_TYPE.BEGINER:
                Quest.ENUM_QUEST_TYPE kk4 = Quest.ENUM_QUEST_TYPE.BEGINER;
                // Same scan, for beginner quests.
                if (MonoSingleInstance<AccountManager>.Instance.QuestList.ContainsKey(kk4) == true)
                {
                    List<Quest> completeList4 = MonoSingleInstance<AccountManager>.Instance.QuestList[kk4];
                    for (int i = 0; i < completeList4.Count; i++)
                    {
                        if (completeList4[i].QuestStatus == Quest.ENUM_QUEST_STATUS.COMPLETE)
                        {
                            isNew = true;
                            break;
                        }
                    }
                }
                break;
        }


        // Every path assigns a value, so a stale marker is cleared when nothing is complete.
        IsNew = isNew;
    }
}
