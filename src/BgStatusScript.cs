/*
 * Fills a creature status panel: assigning _UserChar rewrites every stat label from the creature's
 * base, added and buff ability values. Six stats go through StringToLabel, which prints the
 * base-plus-added sum plainly and the buff as a colored addition. The PvP, drop and soul stats go
 * through StringBuffedValue, which prints only added plus buff as one colored percentage. The
 * battle point is written last, and then its parent's widgets are re-sorted.
 */
using UnityEngine;

public class BgStatusScript : Common_Cached
{
    public UILabel StatusAttLabel;
    public UILabel StatusCriLabel;
    public UILabel StatusDefLabel;
    public UILabel StatusHpLabel;
    public UILabel StatusBlockLabel;
    public UILabel StatusPvpDefLabel;
    public UILabel StatusPvpAtkLabel;
    public UILabel StatusCoolTime;
    public UILabel StatusDropRate;
    public UILabel StatusSoulChargeRate;

    public UILabel StatusBattlePoint;
    public UIWidget StatusBattlePointParent;

    public UIWidget.Pivot BattlePointPivot = UIWidget.Pivot.Center;

	Creature UserChar;
    /// <summary>
    /// The setter redraws at once, so the value must be non-null, because MakeStatus dereferences
    /// it without a check.
    /// </summary>
    public Creature _UserChar { get { return UserChar; } set { UserChar = value; MakeStatus(); } }
	void MakeStatus()
	{
		StringToLabel (UserChar.mAbility.nAtt, UserChar.mAddAbility.nAtt, UserChar.mBuffAbility.nAtt, StatusAttLabel);
		StringToLabel (UserChar.mAbility.fCriRate, UserChar.mAddAbility.fCriRate, UserChar.mBuffAbility.fCriRate, StatusCriLabel, true, true);
		StringToLabel (UserChar.mAbility.nDef, UserChar.mAddAbility.nDef, UserChar.mBuffAbility.nDef, StatusDefLabel);
		StringToLabel (UserChar.mAbility.nHp, UserChar.mAddAbility.nHp, UserChar.mBuffAbility.nHp, StatusHpLabel);
		StringToLabel (UserChar.mAbility.fBlockRate, UserChar.mAddAbility.fBlockRate, UserChar.mBuffAbility.fBlockRate, StatusBlockLabel, true, true);
		StringToLabel (UserChar.mAbility.nCoolDown, UserChar.mAddAbility.nCoolDown, UserChar.mBuffAbility.nCoolDown, StatusCoolTime, true, true);

		StringBuffedValue (UserChar.mAddAbility.fPvpAtt, UserChar.mBuffAbility.fPvpAtt, StatusPvpAtkLabel); 
		StringBuffedValue (UserChar.mAddAbility.fPvpDef, UserChar.mBuffAbility.fPvpDef, StatusPvpDefLabel); 
		StringBuffedValue (UserChar.mAddAbility.nDropRate, UserChar.mBuffAbility.nDropRate, StatusDropRate); 
		StringBuffedValue (UserChar.mAddAbility.nSouldCharge, UserChar.mBuffAbility.nSouldCharge, StatusSoulChargeRate); 

        // With add and buff both zero, Power is always printed plainly, even when it is zero.
        StringToLabel(UserChar.Power, 0, 0, StatusBattlePoint);
        NGUIManager.WidgetsSort(StatusBattlePointParent.cachedGameObject, 10f, BattlePointPivot, null);
    }
	/// <summary>
	/// The sum fValue + fAddValue is written plainly when it is positive, or when
	/// bUseWhiteValueShow is set and there is no buff. A positive buff follows in the color code,
	/// with a plus sign unless the sum is exactly zero. Example: 100, 20, 15 gives
	/// "120[34ABAEFF]+15[-]"; 0, 0, 3 gives "[34ABAEFF]3[-]"; 0, 0, 0 gives "0".
	/// </summary>
	void StringToLabel(float fValue, float fAddValue, float fBuffValue, UILabel _label, bool bUseWhiteValueShow = true, bool bIsPercent = false)
	{
		string _BuffText = "";
		string _BuffTextAlone = "";
		string _BuffTextColor = "34ABAEFF";
		if (bIsPercent) {
			_BuffText = "[{0}]+{1}%[-]";
			_BuffTextAlone = "[{0}]{1}%[-]";
		} else {
			_BuffText = "[{0}]+{1}[-]";
			_BuffTextAlone = "[{0}]{1}[-]";
		}

        var string_builder = CommonNew.StrBuilder;

        if ( ( fValue + fAddValue > 0 ) || ( bUseWhiteValueShow && fBuffValue <= 0 ) )
        {
            string_builder.Append(fValue + fAddValue);

            if (bIsPercent) {
                string_builder.Append("%");
            }
		}


        if ( fBuffValue > 0 )
        {
            if (fValue + fAddValue == 0)
            {
                string_builder.AppendFormat(_BuffTextAlone, _BuffTextColor, fBuffValue);
            }
            else
            {
                string_builder.AppendFormat ( _BuffText, _BuffTextColor, fBuffValue );
            }
		}

        _label.text = string_builder.ToString();
	}
	/// <summary>
	/// The base ability is ignored, so added 10 and buff 5 render as "[34ABAEFF]15%[-]".
	/// </summary>
	void StringBuffedValue(float fAddValue, float fBuffValue, UILabel _label)
	{
        var string_builder = CommonNew.StrBuilder;
        string_builder.AppendFormat ( "[{0}]{1}%[-]", "34ABAEFF", fBuffValue + fAddValue );

        _label.text = string_builder.ToString();
	}

    /// <summary>
    /// Does not use the creature: it shows a popup with a localized title and message and sets the
    /// popup's pivot to Left.
    /// </summary>
    public void OnClickStatStIP()
    {
        string str = SingleInstance<StringManager> .Instance.getString("Msg_StatsTip");
        string title = SingleInstance<StringManager>.Instance.getString("Msg_StatsTip_Title");
        Popup_Message popup = PopupInstance<Popup_Message>.Show();
        popup.setMessage(str, title);
        popup.SetPivot(UIWidget.Pivot.Left);
    }

}
