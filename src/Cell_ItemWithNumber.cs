/*
 * Shows one stamp reward cell. SetCell takes a CStampReward, passes its object to the item-info
 * cell and then assigns Number. The Number setter writes the label and shows clearSprite once the
 * player's clear count for the selected event, at the parent dungeon's level, reaches that number.
 * The dungeon lookup is cached on first use.
 */
using UnityEngine;

public class Cell_ItemWithNumber : Cell_Base {

	ILevelDungeon	_iLevelStamp;
	internal ILevelDungeon ILevelStamp
	{
		get {
			// The parents are searched only until a result is found; a null result is not stored,
			// so the search repeats on the next read.
			if(_iLevelStamp == null)
			{
				_iLevelStamp = CommonFunc.GetComponentInParent<ILevelDungeon>(this);
			}
			return _iLevelStamp;
		}
		set { this._iLevelStamp = value; }
	} 

	public UISprite clearSprite;
	CStampReward csr;
	public Cell_ItemDefaultInfo m_ItemInfoCell;
	public UILabel number;

	public override void SetCell (object data)
	{
		csr = data as CStampReward;
		m_ItemInfoCell.UserObj = csr.commonObj;
		m_ItemInfoCell.ColliderActive(true);
		m_ItemInfoCell.setItemInfo(true);
		// Assigned last because the Number setter performs the clear check.
		Number = csr.iNum;
	}
	int iNumber;
	public int Number
	{
		set { 
			iNumber = value;
			number.text = iNumber.ToString ();

			EventData ed = SingleInstance<SpecialDungeonMgr>.Instance.m_SelectEventData;

			EventClearData eed = MonoSingleInstance<AccountManager>.Instance.Player.GetClearData (ed.iId);
			int count = 0;
			// The clear count is keyed by the dungeon level as a string. With no clear data the
			// count stays 0, so clearSprite shows only for a Number of 0 or less.
			if(eed != null)
				count = (int)eed.clearData.GetClearCount (ILevelStamp.GetDungeonLevel ().level.ToString ());
			clearSprite.cachedGameObject.SetActive ( count >= iNumber );
		}
		get { return iNumber; }
	}
}
