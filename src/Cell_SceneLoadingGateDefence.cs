/*
 * Shows the player's current gate-defence stage with its rewards and, when data exists for the
 * stage one number lower, that stage as well with an arrow between the two panels. When there is
 * no lower-stage data, the before panel and the arrow are hidden and the current panel is moved to
 * x = 0. Both panels fill their reward slots in order and deactivate any slots left over.
 */
using UnityEngine;

public class Cell_SceneLoadingGateDefence : Common_Init
{
    #region ++++++Inspespector Object: Connect Object

    public UILabel GateDefenceLabel;

    public GameObject BeforeGateObj;
    public UILabel BeforeGateLabel;
    public Cell_ItemDefaultInfo[] BeforeRewardArr;

    public GameObject NowGateObj;
    public UILabel NowGateLabel;
    public Cell_ItemDefaultInfo[] NowRewardArr;

    public UISprite GateArrowSprite;

    #endregion

    protected override void onStart()
    {
        base.onStart();

        //이전 데이터를 찾아본다.
        GateDefence.InfoGateDefence BeforeGateDefenceData = SingleInstance<ClientDataManager>.Instance.getGateDefenceData(MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1);
        // A null lookup for GateNo - 1 means there is no earlier stage to compare against.
        if (BeforeGateDefenceData == null)
        {
            //이전 데이터가 없을 경우, 입력된 정보로 출력해준다.
            BeforeGateObj.SetActive(false);

            Transform LocalTransform = NowGateObj.transform;
            Vector3 LocalPosition = LocalTransform.localPosition;
            // Zeroes x and z while keeping y, so the lone current panel moves to the horizontal
            // centre of its parent.
            LocalTransform.localPosition = new Vector3(0, LocalPosition.y, 0);

            GateArrowSprite.cachedGameObject.SetActive(false);
        }
        else
        {
            GateArrowSprite.cachedGameObject.SetActive(true);

            GateDefence BeforeGateDefence = new GateDefence(BeforeGateDefenceData);

            BeforeGateLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SceneLoadingGateDefenceBefore"), MonoSingleInstance<AccountManager>.Instance.Player.GateNo - 1).ToString();
            // Slot i shows reward i. Slots past RewardList.Count are deactivated; for example, 3
            // slots and 2 rewards hide the third slot.
            for (int i = 0; i < BeforeRewardArr.Length; ++i)
            {
                if (BeforeGateDefence.RewardList.Count > i)
                {
                    BeforeRewardArr[i].UserObj = BeforeGateDefence.RewardList[i];
                }
                else
                {
                    BeforeRewardArr[i].cachedGameObject.SetActive(false);
                }
            }
        }

        //현재 데이터를 출력해준다.
        GateDefence NowGateDefence = new  GateDefence( SingleInstance<ClientDataManager>.Instance.getGateDefenceData(MonoSingleInstance<AccountManager>.Instance.Player.GateNo));

        // The current stage's label and rewards are filled whether or not the earlier stage
        // exists.
        NowGateLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SceneLoadingGateDefenceNow"), MonoSingleInstance<AccountManager>.Instance.Player.GateNo).ToString();
        for (int i = 0; i < NowRewardArr.Length; ++i)
        {
            if (NowGateDefence.RewardList.Count > i)
            {
                NowRewardArr[i].UserObj = NowGateDefence.RewardList[i];
            }
            else
            {
                NowRewardArr[i].cachedGameObject.SetActive(false);
            }
        }

        // The headline label is formatted with the current GateNo.
        GateDefenceLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("SceneLoadingGateDefence"), MonoSingleInstance<AccountManager>.Instance.Player.GateNo).ToString();
    }   
}
