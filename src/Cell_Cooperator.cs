/*
 * Fills a list cell with one cooperating user: SetCell casts the row data to User_Cooper, writes
 * the name and level, shows the friend mark, puts the mascot into a thumbnail and prices the
 * friend or normal giant-piece reward. A click passes the stored user to the active
 * Popup_GiantBattle, which keeps it as the selected helper.
 */
using UnityEngine;

public class Cell_Cooperator : Cell_Base 
{
	private Cell_CreatureThum m_CreatureThum;

	public GameObject m_goMark_isFriend;

	public CommonPrice commonPrice;
	public GameObject f_goLvLabel;
	public UILabel m_labelNickName;
	public UILabel m_labelLevel;

	User_Cooper m_UserData;

	public Cell_CreatureThum CreatureThum
	{
		get {
			// Looks on this object first, then on its children, and caches the first hit; while
			// nothing is found, each read searches again.
			if (m_CreatureThum == null)
			{
				m_CreatureThum = GetComponent <Cell_CreatureThum> ();
			}
			if (m_CreatureThum == null)
			{
				m_CreatureThum = GetComponentInChildren <Cell_CreatureThum> ();
			}
			return m_CreatureThum;
		}
		set
		{
			m_CreatureThum = value;
		}
	}

	public override void SetCell (object data)
	{
		m_UserData = data as User_Cooper;

		m_labelNickName.text = string.Format("{0} (Lv. {1})",m_UserData.m_user.NickName, m_UserData.m_user.Level.Value);
		if (m_UserData.m_user.MascotCreature != null)
		{
			SingleInstance<GameManager>.Instance.setCreatureLevelLabel(m_labelLevel, m_UserData.m_user.MascotCreature);
		}

		m_goMark_isFriend.SetActive(m_UserData.b_IsFriend);
		CreatureThum.UserCreature = m_UserData.m_user.MascotCreature;
		if (m_UserData.b_IsFriend)
			commonPrice.setPrice (User_Cooper.m_iReward_Friend, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		else
			commonPrice.setPrice (User_Cooper.m_iReward_Normal, Item.ENUM_ITEM_BUY_TYPE.GIANT_PIECE);
		//무조건 감춘다 !
		f_goLvLabel.SetActive (false);
	}

	public void OnClick()
	{
		PopupInstance<Popup_GiantBattle>.ActivePopup ().SelectCoOperUser (m_UserData);
	}
}
