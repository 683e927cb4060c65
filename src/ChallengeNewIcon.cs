/*
 * Turns the new marker on for the chosen challenge mode when the player has zero arena entries or
 * zero daily gate-defence tries.
 */
using UnityEngine;
using Strings;

public class ChallengeNewIcon : NewIcon
{
    public enum ChallengeMode
    {
        ARENA,
        GATE_DEFENCE,
        END,
    }

    /// <summary>
    /// The default END matches no case, so the marker is left as it was.
    /// </summary>
    public ChallengeMode challengeMode = ChallengeMode.END;
    
    protected override void UpdateNewIcon()
    {
        // Cases only ever turn the marker on; a nonzero count leaves the previous state in place.
        switch( challengeMode )
        {
            case ChallengeMode.ARENA:
                if (MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.UserArenaCount == 0)
                {
                    IsNew = true;
                }
                break;
            case ChallengeMode.GATE_DEFENCE:
                if (MonoSingleInstance<AccountManager>.Instance.Player.GateDailyTryCount == 0)
                {
                    IsNew = true;
                }
                break;
        }
    }
}
