/*
 * Lights the squad marker when any creature in the bag passes one of four
 * CreatureInfoNewIcon.IsResult checks, reusing that class's rules rather than repeating them.
 */
using UnityEngine;
using Strings;
using System.Collections.Generic;

public class SquadNewIcon : NewIcon 
{
    protected override void UpdateNewIcon()
    {
        bool bNewSquad = false;

        List<Creature> creatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
        // Stops at the first creature that qualifies, and an empty bag leaves the marker off. For
        // each creature, the || chain also stops at the first passing check.
        for (int i = 0; i < creatureList.Count; i++)
        {
            if (CreatureInfoNewIcon.IsResult(creatureList[i], CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.REBIRTH) == true // 환생
                || CreatureInfoNewIcon.IsResult(creatureList[i], CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ACC_HIGHER) == true // 좋은장비
                || CreatureInfoNewIcon.IsResult(creatureList[i], CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_ARMOR_HIGHER) == true // 좋은장비
                || CreatureInfoNewIcon.IsResult(creatureList[i], CreatureInfoNewIcon.ENUM_CREATUREINFO_TYPE.EQUIP_WEAPON_HIGHER) == true) // 좋은장비
            {
                bNewSquad = true;
                break;
            }
        }

        IsNew = bNewSquad;
    }
}
