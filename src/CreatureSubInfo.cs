/*
 * Holds a creature's attack AI type and range read from a JSON node. A default struct has a null
 * node, so its getters fall back to MILLE and 100.
 */
using System;
using SimpleJSON;
using static BattleInfos;

public struct CreatureSubInfo
{
    private JSONNode jSONNode;
    private ENUM_ATTACK_TYPE aiType;
    private int range;

    

    public CreatureSubInfo(JSONNode jSONNode)
    {
        this.jSONNode = jSONNode;
        // Enum.Parse throws if "ai" is not the name of an ENUM_ATTACK_TYPE member.
        aiType = (ENUM_ATTACK_TYPE)Enum.Parse(typeof(ENUM_ATTACK_TYPE), jSONNode["ai"].Value);
        range = jSONNode["range"].AsInt;
    }

    public ENUM_ATTACK_TYPE AiType { get {
            if (jSONNode == null)
                return ENUM_ATTACK_TYPE.MILLE;
            return aiType;
        } 
    }
    public int Range {
        get {
            if (jSONNode == null)
                return 100;
            return range;
        }
    }
}
