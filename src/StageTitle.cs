/*
 * Fills a stage title label according to the battle mode and shifts the label left when it sits
 * too far right.
 */
using UnityEngine;
using System.Text;

public class StageTitle : Common_Cached
{
	public UILabel stageTitle;
	
	public void SetStateTitle()
	{
		stageTitle.text = string.Empty;
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
		case BattleStageMode.ADVENTURE:
			StringBuilder single =  CommonNew.StrBuilder;
			if (SingleInstance<PlayGameManager>.Instance.TargetStage != null)
			{
				// For example, main 3 and stage 7 give "3-7 " followed by the stage name. Modes
				// other than adventure and giant battle keep the empty text.
				single.AppendFormat("{0}-{1} {2}", SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo, SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo, SingleInstance<PlayGameManager>.Instance.TargetStage.StageName);
				stageTitle.text=single.ToString();
			}
			break;
		case BattleStageMode.GIANT_BATTLE:
			stageTitle.text = SingleInstance<StringManager>.Instance.getString("GiantBattle");
			break;
		}
	}
	
	public void CheckPosition()
	{
		
		// For example, a local x of 40 exceeds 30, so MoveLocalPos is called with -83 on x.
		if( cachedTransform.localPosition.x>30f )
			MoveLocalPos(-83, 0f,0f );
	}
}
