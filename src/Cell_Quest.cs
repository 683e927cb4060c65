/*
 * Fills one quest row from a Quest assigned through UserQuest. The setter writes the title, picks
 * the status mark or the reward button, builds a colored comment with progress text, and hands the
 * reward to a child item cell. onInit must run first, because it finds MarkLabel under MarkBg and
 * creates that reward cell from a prefab. The two status strings are static, so all rows share one
 * lookup, and setEvent swaps the reward button's click handler.
 */
using UnityEngine;

public class Cell_Quest : Common_Init
{
    public UILabel TitleLabel;
    public UILabel CommentLabel;

    public UISprite MarkBg;
    public UIButton RewardBtn;

    public UILabel QuestCountLabel;

    public UISprite FocusSprite;

    private Cell_ItemDefaultInfo RewardItem;

    private UILabel MarkLabel;

    int EventValue = 1;

    Quest _UserQuest;
    public Quest UserQuest
    {
        get
        {
            return _UserQuest;
        }

        set
        {
            _UserQuest = value;

            // A null quest updates nothing, so every label and widget keeps what the previous
            // assignment set.
            if (_UserQuest != null)
            {
                TitleLabel.text = UserQuest.QuestTitle;

                // Statuses not listed here leave the mark and the reward button in their previous
                // state.
                switch (UserQuest.QuestStatus)
                {
                    case Quest.ENUM_QUEST_STATUS.ING:
                        MarkBg.cachedGameObject.SetActive(true);
						RewardBtn.cachedGameObject.SetActive(false);
                        MarkBg.spriteName = "mark1";

                        // The string is fetched on first use and kept in the static field for
                        // every later row.
                        if (string.IsNullOrEmpty(QuestIngString))
                        {
                            QuestIngString = SingleInstance<StringManager>.Instance.getString("QuestIng");
                        }
                        MarkLabel.text = QuestIngString;

                        break;
                    case Quest.ENUM_QUEST_STATUS.COMPLETE:
                        MarkBg.cachedGameObject.SetActive(false);
                        RewardBtn.cachedGameObject.SetActive(true);
                        break;
                    case Quest.ENUM_QUEST_STATUS.END:
                        MarkBg.cachedGameObject.SetActive(true);
						RewardBtn.cachedGameObject.SetActive(false);
                        MarkBg.spriteName = "mark2";
                        if (string.IsNullOrEmpty(QuestCompleteString))
                        {
                            QuestCompleteString = SingleInstance<StringManager>.Instance.getString("QuestComplete");
                        }
                        MarkLabel.text = QuestCompleteString;
                        break;
                }

				System.Text.StringBuilder str = CommonNew.StrBuilder;
				str.AppendFormat("[{0}]{1}[-] ",NGUIText.EncodeColor24(new Color(1f,0.7529412f,0f)), UserQuest.QuestComment);

                if (UserQuest.QuestDetailType == Quest.ENUM_QUEST_DETAIL_TYPE.REPEAT)
                {
                    // For repeat quests the count is QuestUserCount - QuestCount + 1. With 5 and 3
                    // it is 3 and is appended through the QuestCompleteCount format; with equal
                    // counts it is 1 and nothing is added.
                    int CompleteCount = (UserQuest.QuestUserCount - UserQuest.QuestCount) + 1;

                    if (CompleteCount > 1)
                    {
                        str.AppendFormat(SingleInstance<StringManager>.Instance.getString("QuestCompleteCount"), CompleteCount);
                    }
                }
                else if( UserQuest.QuestNeedCount > 1)
                {
                    // Non-repeat quests that need more than one step show progress as (user/goal),
                    // with the user count in red, for example (2/5).
                    str.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(Color.red), UserQuest.QuestUserCount, UserQuest.QuestCount);
                }

                CommentLabel.text = str.ToString();

				RewardItem.UserObj = UserQuest.QuestReward;
            }
        }
    }
    
    static string QuestIngString;
    static string QuestCompleteString;

	protected override void onInit()
	{
		base.onInit();

		MarkLabel = MarkBg.GetComponentInChildren<UILabel>();

        //아이템 보상
        GameObject res = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
        // The reward cell is parented to this row and placed 500 units left of its origin.
        RewardItem = NGUITools.AddChild(cachedGameObject, res).GetComponent<Cell_ItemDefaultInfo>();
        RewardItem.cachedTransform.localPosition = new Vector3(-500, 0, 0);
        RewardItem.setItemInfo(true);
	}

	public void setEvent(EventDelegate del)
	{
		// Clearing first keeps exactly one handler on the button, even when the row is reused.
		RewardBtn.onClick.Clear();
		RewardBtn.onClick.Add(del);
	}
}
