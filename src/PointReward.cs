/*
 * Exposes the selected event's point dungeon data and the battle's clear point as the price. Hides
 * its own GameObject on enable when no points were earned.
 */
using UnityEngine;
public class PointReward : Common_Cached, IEventPoint
{
    public UILabel lbPoint;

    private SpecialDungeon.DungeonLevel selectlevel;

    public PoinDungeonData PointDungeon
    {
        get
        {
            return SingleInstance<SpecialDungeonMgr>.Instance.m_SelectEventData.m_PointDungeonData;
        }
    }

    public int Price
    {
        get
        {
            return SingleInstance<BattleStageManager>.Instance.iClearPoint;
        }
    }

    public void OnEnable()
    {
        // A clear point of 0 hides the whole object each time it is enabled.
        if (SingleInstance<BattleStageManager>.Instance.iClearPoint == 0)
        {
            cachedGameObject.SetActive(false);
        }
    }
}
