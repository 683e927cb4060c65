/*
 * Holds creature stats and team position slots, keeping Power and every position as EncData. Each
 * int property converts through EncryptManager on every set with ConvertEncInt and on every get
 * with RevertEncInt on the field by ref, so callers never handle the EncData directly.
 * CreatureStatusStruct keeps attack, defence and hp as plain floats beside the converted Power.
 * TeamStruct has eleven slots, one per mode: three PVE, three arena, two rumble, a mascot and two
 * guild Nantoo roles.
 */
using UnityEngine;

public class CreatureStatusStruct
{
    public float fAtt;
    public float fDef;
    public float fHp;

    private EncData _Power;

    public CreatureStatusStruct()
    {
        // Assigning 0 here stores a converted zero instead of leaving _Power at its default value.
        Power = 0;
    }

    public int Power
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _Power);
        }
        set
        {
            _Power = EncryptManager.ConvertEncInt(value);
        }
    }
}

/// <summary>
/// As a struct, a TeamStruct is copied on assignment or return, so setting a position on such a
/// copy leaves the original unchanged.
/// </summary>
public struct TeamStruct
{
    #region private 변수
    private EncData _PVE_1_Pos;
    private EncData _PVE_2_Pos;
    private EncData _PVE_3_Pos;
    private EncData _ARENA_KNIGHT_Pos;
    private EncData _ARENA_DRAFT_Pos;
    private EncData _ARENA_BATTLE_Pos;
    private EncData _RUMBLE_BATTLE_DEFENDER_Pos;
    private EncData _RUMBLE_BATTLE_Pos;
    private EncData _MASCOT_Pos;

    /// <summary>
    /// Guild war Nantoo defender slot; the next field holds the challenger, or attacking, slot.
    /// </summary>
    private EncData _GUILD_NANTOO_DEFENDER_Pos;//길드전 나뚜 수호자(방어)
    private EncData _GUILD_NANTOO_BATTLE_Pos;//길드전 나뚜 도전자(공격)
    #endregion

    /// <summary>
    /// Every position property follows this pattern: the setter replaces the field with
    /// ConvertEncInt's result and the getter reverts it by ref on each read.
    /// </summary>
    public int PVE_1_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _PVE_1_Pos);
        }
        set
        {
            _PVE_1_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int PVE_2_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _PVE_2_Pos);
        }
        set
        {
            _PVE_2_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int PVE_3_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _PVE_3_Pos);
        }
        set
        {
            _PVE_3_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int ARENA_KNIGHT_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _ARENA_KNIGHT_Pos);
        }
        set
        {
            _ARENA_KNIGHT_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int ARENA_DRAFT_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _ARENA_DRAFT_Pos);
        }
        set
        {
            _ARENA_DRAFT_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int ARENA_BATTLE_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _ARENA_BATTLE_Pos);
        }
        set
        {
            _ARENA_BATTLE_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int RUMBLE_BATTLE_DEFENDER_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _RUMBLE_BATTLE_DEFENDER_Pos);
        }
        set
        {
            _RUMBLE_BATTLE_DEFENDER_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int RUMBLE_BATTLE_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _RUMBLE_BATTLE_Pos);
        }
        set
        {
            _RUMBLE_BATTLE_Pos = EncryptManager.ConvertEncInt(value);
        }
    }

    public int MASCOT_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _MASCOT_Pos);
        }
        set
        {
            _MASCOT_Pos = EncryptManager.ConvertEncInt(value);
        }
    }
    /// <summary>
    /// The two guild Nantoo slots use the same conversion as the others.
    /// </summary>
    public int GUILD_NANTOO_DEFENDER_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _GUILD_NANTOO_DEFENDER_Pos);
        }
        set
        {
            _GUILD_NANTOO_DEFENDER_Pos = EncryptManager.ConvertEncInt(value);
        }
    }
    public int GUILD_NANTOO_BATTLE_Pos
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _GUILD_NANTOO_BATTLE_Pos);
        }
        set
        {
            _GUILD_NANTOO_BATTLE_Pos = EncryptManager.ConvertEncInt(value);
        }
    }
}
