/*
 * Decides whether a summon entry shows as new. It is new only while the tutorial gate for content
 * 1 is open and a matching summon is currently free. A set TargetSummon takes priority over Type
 * and IsAll.
 */
using System;
using UnityEngine;

public class SummonNewIcon : NewIcon
{
    public Summon.ENUM_SUMMON_TYPE Type;
    [SerializeField]
    private bool IsAll;

    private Summon _TargetSummon;
    public Summon TargetSummon
    {
        get { return _TargetSummon; } 
        // Setting a summon copies its SummonType into Type and refreshes at once. Setting null
        // keeps the old Type and does not refresh.
        set 
        {
            _TargetSummon = value;
            if (TargetSummon != null)
            {
                Type = TargetSummon.SummonType;
                UpdateNewIcon();
            }
        }
    }

    protected override void UpdateNewIcon()
    {
        bool Value = false;

        if (SingleInstance<TutorialManager>.Instance.IsAbleContent(1) == true)
        {
            // With no target, IsAll looks for any free summon in the account's list, and otherwise
            // only for a free one of Type. Find returns null when nothing matches, which leaves
            // Value false.
            if (TargetSummon == null)
            {
                if (IsAll == true)
                {
                    Summon Target = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
                    {
                        return target.IsFreeSummon == true;
                    });
                    Value = Target != null;
                }
                else
                {
                    Summon Target = MonoSingleInstance<AccountManager>.Instance.SummonData.SummonList.Find(delegate(Summon target)
                    {
                        return target.SummonType == Type && target.IsFreeSummon == true;
                    });
                    Value = Target != null;
                }            
            }
            else if (TargetSummon.IsFreeSummon == true)
            {
                Value = true;
            }
        }

        IsNew = Value;
    }
}
