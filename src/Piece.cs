/*
 * Describes a collectible piece read from a data row: how many are needed and what object
 * completing it produces. The piece_type text selects CREATURE or ITEM and falls back to CREATURE
 * when it is unrecognized. That choice decides whether the target number is turned into a Creature
 * or into an item made by GameManager.
 */
using System.Data;

public class Piece {
    public enum ENUM_PIECE_TYPE {CREATURE, ITEM}

    private CommonObj _CompleteTarget;
    public CommonObj CompleteTarget { get { return _CompleteTarget; } }

    private int _NeedCount;
    public int NeedCount { get { return _NeedCount; } }

    private ENUM_PIECE_TYPE _Type;
    public ENUM_PIECE_TYPE Type { get { return _Type; } }

    private int _No;
    public int No { get { return _No; } }

    int _activated;
    public int Activated { get { return _activated; } }

    protected Piece() { }

    public Piece(DataRow row) {
        _No = (int)row["piece_no"];
        _NeedCount = (int)row["piece_need_count"];
        int Target = (int)row["piece_complete_no"];
        string tempStr = (string)row["piece_type"];
        _Type = ENUM_PIECE_TYPE.CREATURE;
        // The check is case-sensitive: "ITEM" parses, while "Item" falls back to CREATURE.
        if (System.Enum.IsDefined(typeof(ENUM_PIECE_TYPE), tempStr)) {
            _Type = (ENUM_PIECE_TYPE)System.Enum.Parse(typeof(ENUM_PIECE_TYPE), tempStr);
        }

        switch (_Type) {
            case ENUM_PIECE_TYPE.CREATURE:
                _CompleteTarget = new Creature(Target);
                break;
            case ENUM_PIECE_TYPE.ITEM:
                _CompleteTarget = SingleInstance<GameManager>.Instance.makeItem(Target);
                break;
        }
        _activated = (int)row["activated"];
    }
}
