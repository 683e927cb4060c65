/*
 * A variant of the default item cell that also writes the object's short name. For item-type
 * objects it also writes the amount with an "x" in front, for example an amount of 5 becomes "x5".
 * The grade view is turned off whenever the cell is entered.
 */
using System;
using UnityEngine;

/// <summary>
/// 아이템 획득 정보에 사용
/// </summary>
public class Cell_ItemGet : Cell_ItemDefaultInfo
{
    public UILabel ItemNameLabel;

    public override CommonObj UserObj
    {
        get
        {
            return base.UserObj;
        }

        set
        {
            base.UserObj = value;

            // The base setter runs first. After that, a null object leaves both labels unchanged,
            // and non-item types change only the name label.
            if (UserObj != null)
            {
                ItemNameLabel.text = UserObj.ObjectShortName;

                switch (UserObj.Type)
                {
                    case CommonObj.ENUM_COMMON_TYPE.ITEM:
                    ItemCountLabel.text = CommonNew.StrBuilder.AppendFormat("x{0}", UserObj.ObjectAmount).ToString();
                        break;
                }
            }
        }
    }

    #region Base Method

    protected override void onEnter()
    {
        base.onEnter();
        setViewGrade(false);
    }

    #endregion // Base Method

}
