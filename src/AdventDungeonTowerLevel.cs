/*
 * Declares an empty level type that adds nothing to SpecialDungeon.DungeonLevel.
 */
using UnityEngine;
public class AdventDungeonTowerLevel : SpecialDungeon.DungeonLevel {
}
