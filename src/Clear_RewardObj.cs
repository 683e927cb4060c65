/*
 * Shows a dungeon level's reward list in a scroll view, and leaves the view unchanged when the
 * level has no reward list.
 */
using UnityEngine;

public class Clear_RewardObj : MonoBehaviour
{
    public UltimateScrollForPrefab m_Usc;
    public SpecialDungeon.DungeonLevel m_Dlevel;

    public void SetDLevel( SpecialDungeon.DungeonLevel dlevel)
    {
        if (dlevel.rewardList != null)
        {
            m_Usc.InvalidateList(dlevel.rewardList);
        }
    }
}
