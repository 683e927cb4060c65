/*
 * Shows a button that stops automatic stage repetition; it stays visible only in day dungeon or
 * adventure modes while repeat data exists. Start fills in the repeat count label and the button
 * text. OnClick halts the battle and asks for confirmation. Confirming hides the button and clears
 * StageRepeatData, and either way of closing the popup resumes the battle through
 * RecoverBattleSpeed.
 */
using UnityEngine;

public class StageAutoRepeatButton : Common_Cached
{
    public UILabel StageRepeatCountLabel;

    UILabel StageRepeatLabel;

    void Start()
    {
        // The button text comes from a child object named "Label".
        StageRepeatLabel = StageRepeatLabel = cachedTransform.Find("Label").GetComponent<UILabel>();

        switch (SingleInstance<BattleStageManager>.Instance.stageMode)
        {
            case BattleStageMode.DAY_DUNGEON_BATTLE:
            case BattleStageMode.ADVENTURE:
                if (SingleInstance<PlayGameManager>.Instance.StageRepeatData == null)
                {
                    cachedGameObject.SetActive(false);
                }
                break;
            default:
                cachedGameObject.SetActive(false);
                break;
        }

		// The count stays white up to the maximum and turns red only above it, so 5/5 is white and
		// 6/5 is red.
		Color colorText = MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount <= SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount ? Color.white : Color.red;
		StageRepeatCountLabel.text = CommonNew.StrBuilder.AppendFormat("([{0}]{1}[-]/{2})", NGUIText.EncodeColor24(colorText),
																												   	MonoSingleInstance<AccountManager>.Instance.Player.StageRepeatCount,
																											 	    SingleInstance<ClientDataManager>.Instance.StageRepeatMaxCount).ToString();
		StageRepeatLabel.text = SingleInstance<StringManager>.Instance.getString("PlayGameAutoStop");
    }

    public void OnClick()
    {
        if(SingleInstance<BattleDataManager>.Instance.getSceneControl().StagePause.isAbleClick() == false)
        {
            return;
        }

        // The battle is halted first, and both popup callbacks undo this through
        // RecoverBattleSpeed.
        SingleInstance<BattleDataManager>.Instance.SetAllStop(true);

        Popup_Message messagePopUp = PopupInstance<Popup_Message>.Show();

        // 확인을면 스테이지 반복을 종료하고
        // 닫히면 상관없이 배틀속도를 원래대로 되돌린다
        messagePopUp.setPopupConfirm(SingleInstance<StringManager>.Instance.getString("PlayStageRepeatMessage"),
                                    onClickCallback,
                                    RecoverBattleSpeed); 
    }
    void onClickCallback()
    {
        RecoverBattleSpeed();

        cachedGameObject.SetActive(false);

        SingleInstance<PlayGameManager>.Instance.StageRepeatData = null;
    }

    void RecoverBattleSpeed()
    {
        SingleInstance<BattleDataManager>.Instance.SetAllStop(false);
    }
}
