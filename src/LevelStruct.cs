/*
 * Holds the current and previous level and experience, plus the current level's experience cap,
 * each kept as EncData and converted through EncryptManager on every read and write.
 */
using UnityEngine;

/// <summary>
/// As a struct it is copied on assignment, so setting a property on a copy leaves the original
/// unchanged.
/// </summary>
public struct LevelStruct
{
    //현재 레벨
    private EncData _NowLevel;

    //현재 경험치
    private EncData _NowExp;

    //현재 레벨의 최대 경험치
    private EncData _MaxExp;

    //이전 레벨
    private EncData _BeforeLevel;

    //이전 경험치
    private EncData _BeforeExp;

    public int NowLevel
    {
        get { return EncryptManager.RevertEncInt(ref _NowLevel); }
        set { _NowLevel = EncryptManager.ConvertEncInt(value); }
    }

    public int NowExp
    {
        get { return EncryptManager.RevertEncInt(ref _NowExp); }
        set { _NowExp = EncryptManager.ConvertEncInt(value); }
    }

    public int MaxExp
    {
        get { return EncryptManager.RevertEncInt(ref _MaxExp); }
        set { _MaxExp = EncryptManager.ConvertEncInt(value); }
    }

    public int BeforeLevel
    {
        get { return EncryptManager.RevertEncInt(ref _BeforeLevel); }
        set { _BeforeLevel = EncryptManager.ConvertEncInt(value); }
    }

    public int BeforeExp
    {
        get { return EncryptManager.RevertEncInt(ref _BeforeExp); }
        set { _BeforeExp = EncryptManager.ConvertEncInt(value); }
    }
}
