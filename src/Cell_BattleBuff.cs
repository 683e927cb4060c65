/*
 * A buff selection cell. setBuffData stores the buff and shows its name. If the player's bag buff
 * list holds the same item number with an amount above zero, the price widget shows a free-use
 * count; otherwise it shows the price for the given level. Selection state is simply whether
 * BuffSelectBg is active, so IsSelect reads and writes that object's active flag.
 */
using UnityEngine;
using static CommonNew;

public class Cell_BattleBuff : Cell_ItemDefaultInfo
{
	public UIButton Button;
    public CommonPrice	Price;
    public UISprite		BuffSelectBg;
    public UILabel		BuffNameLabel;

	private Buff	_UserBuff;
	public Buff			UserBuff { get { return _UserBuff; } }
	public bool			IsSelect
    {
        get
        {
            return BuffSelectBg.cachedGameObject.activeSelf;
        }
        set
        {
            BuffSelectBg.cachedGameObject.SetActive(value);
        }
    }

    public void setBuffData(Buff buff, int Level)
	{
		_UserBuff = buff;
		// UserObj is inherited and receives the same buff object.
		UserObj = UserBuff;
        if (UserBuff != null)
        {
			BuffNameLabel.text = UserBuff.ItemName;
            Buff findbuff = MonoSingleInstance<AccountManager>.Instance.Player.Bag.BuffList.Find(target => target.ItemNo == UserBuff.ItemNo) as Buff;
            if (findbuff != null && findbuff.ItemAmount > 0)
            {
                Price.setFreeLabel(StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("StageEnterFreeBuff"), findbuff.ItemAmount).ToString());
            }
            else
            {
				Price.setPrice(UserBuff.BuffPriceStageData(Level), UserBuff.ItemBuyType,false);
            }
        }
    }


    protected override void onInit()
    {
        base.onInit();

		IsDefaultBox = true;

        ButtonActive(true);
        setViewGrade(false);
    }
}
