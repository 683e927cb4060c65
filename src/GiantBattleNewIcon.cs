/*
 * Lights the marker when daily giant battle tries are zero with content 11 available, or arena
 * entries are zero with content 6 available.
 */
using UnityEngine;
using Strings;

public class GiantBattleNewIcon : NewIcon
{
	protected override void UpdateNewIcon()
	{
		IsNew = MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.IsNewGiant;

        // Counts how many of the two conditions hold; any count above zero shows the marker.
        int nNot = 0;

        if (MonoSingleInstance<AccountManager>.Instance.Player.BattleGiantData.GiantDailyTryCount == 0 &&
            SingleInstance<TutorialManager>.Instance.IsAbleContent(11, false))
        {
            nNot++;
        }
        if (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount == 0 &&
            SingleInstance<TutorialManager>.Instance.IsAbleContent(6, false))
        {
            nNot++;
        }
        IsNew = nNot != 0;
	}
}
