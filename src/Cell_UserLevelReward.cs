/*
 * An item cell that also writes its object's short name into RewardInfoLabel each time UserObj is
 * set.
 */
using UnityEngine;

public class Cell_UserLevelReward : Cell_ItemDefaultInfo {
	
	#region PublicMethod

    public UILabel RewardInfoLabel;

    public override CommonObj UserObj
    {
        get
        {
            return base.UserObj;
        }
        set
        {
            base.UserObj = value;
            // A null object leaves the previous label text in place rather than clearing it.
            if (UserObj != null)
            {
                RewardInfoLabel.text = UserObj.ObjectShortName;
            }
        }
    }
	#endregion PublicMethod
}
