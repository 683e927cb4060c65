/*
 * Fills a user summary cell with a nickname, a level shown as "LV n", and a mascot creature that
 * the embedded item cell displays.
 */
using UnityEngine;

public class Cell_UserCheck : MonoBehaviour {

	#region UnityMethod
	#endregion UnityMethod

	#region Public Method
    public UILabel NickLabel;
    public UILabel LevelLabel;
    public Cell_ItemDefaultInfo Cell;

    public void setUserCell(string nick, int level, Creature Mascot)
    {
        NickLabel.text = nick;
        LevelLabel.text = CommonNew.StrBuilder.AppendFormat("LV {0}",level).ToString();
        // Mascot can be null; Popup_UserLink passes null when the player's mascot team is empty.
        Cell.UserObj = Mascot;
    }
	#endregion Public Method

	#region PrivateMethod
	#endregion PrivateMethod
}
