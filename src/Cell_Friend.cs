/*
 * Drives one row of a friend list. CellType shows one of four button groups and shifts the
 * user-info layout, and UserFriend fills the labels, the medal state and the mascot from a User.
 * onInit must run before either setter, because it caches UserInfoTrans and creates mascotCell,
 * which both setters use. Set CellType before UserFriend, because the medal branch reads CellType.
 * ButtonList gathers the buttons of all four groups, including hidden ones, so one list can cover
 * every type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Cell_Friend : Common_Init {

	public enum ENUM_FRIEND_CELL_TYPE
	{
		/// <summary>
		/// SEARCH sits outside the 0-based sequence, and the setter shows the same group for it as
		/// for RECOMMAND.
		/// </summary>
		SEARCH = -1,
		FRIEND = 0,
		REQUEST,
		REQUESTED,
		RECOMMAND,
	}

	public GameObject FriendObj;
	public GameObject RecommandObj;
	public GameObject RequestObj;

	public GameObject AcceptObj;

	public UILabel LabelNickName;
	public UILabel LabelLastConnect;
	public UILabel LabelFriendly;

	public GameObject MedalMark;
	public GameObject MedalBtn;

	public GameObject UserInfoObj;
	public UILabel LevelLabel;

	private Transform UserInfoTrans;

	private List<UIButton> _ButtonList;

	private User _UserFriend;

	private ENUM_FRIEND_CELL_TYPE _CellType;

	private Cell_CreatureUpgradeMaterial mascotCell;

	public ENUM_FRIEND_CELL_TYPE CellType
	{
		get{return _CellType;}
		set
		{
			_CellType = value;
			// A value outside the listed cases leaves the group visibility as it was.
			switch(CellType)
			{
				case ENUM_FRIEND_CELL_TYPE.FRIEND:
				FriendObj.SetActive(true);
				RecommandObj.SetActive(false);
				RequestObj.SetActive(false);
				AcceptObj.SetActive(false);
				break;

				case ENUM_FRIEND_CELL_TYPE.SEARCH:
				case ENUM_FRIEND_CELL_TYPE.RECOMMAND:
				FriendObj.SetActive(false);
				RecommandObj.SetActive(true);
				RequestObj.SetActive(false);
				AcceptObj.SetActive(false);
				break;

				case ENUM_FRIEND_CELL_TYPE.REQUEST:
				FriendObj.SetActive(false);
				RecommandObj.SetActive(false);
				RequestObj.SetActive(true);
				AcceptObj.SetActive(false);
				break;

				case ENUM_FRIEND_CELL_TYPE.REQUESTED:
				FriendObj.SetActive(false);
				RecommandObj.SetActive(false);
				RequestObj.SetActive(false);
				AcceptObj.SetActive(true);
				break;
			}

			// FRIEND puts the info block at y 45 and the last-connect label at y -10 and shows the
			// friendliness label. Every other type uses y 30 and y -30 and hides it.
			if (CellType == ENUM_FRIEND_CELL_TYPE.FRIEND)
			{
				UserInfoTrans.localPosition = new Vector3(UserInfoTrans.localPosition.x, 45f, 0f);
				LabelLastConnect.cachedTransform.localPosition = new Vector3(LabelLastConnect.cachedTransform.localPosition.x, -10f, 0f);

				LabelFriendly.cachedGameObject.SetActive(true);
			}
			else
			{
				UserInfoTrans.localPosition = new Vector3(UserInfoTrans.localPosition.x, 30f, 0f);

				LabelLastConnect.cachedTransform.localPosition = new Vector3(LabelLastConnect.cachedTransform.localPosition.x, -30f, 0f);

				LabelFriendly.cachedGameObject.SetActive(false);
			}
		}
	}

	public User UserFriend
	{
		get{return _UserFriend;}
		set
		{
			_UserFriend = value;
			// A null user only clears the field, so the labels keep the previous user's text.
			if (_UserFriend != null)
			{
				LevelLabel.gradientBottom = Color.white;
				LevelLabel.text = CommonNew.StrBuilder.AppendFormat( "Lv {0}", UserFriend.Level.Value).ToString();
				LevelLabel.cachedTransform.localPosition = new Vector3(0f, 0f, 0f);

				// The nickname starts 20 units right of the level label's width, so a level label
				// 40 wide puts the nickname at x 60.
				LabelNickName.cachedTransform.localPosition = new Vector3(20f + LevelLabel.width, 0f, 0f);
				LabelNickName.text = UserFriend.NickName;

				// This is the number of seconds since the last connection, truncated to int. For
				// example, 90000 seconds is 1 day and 1 hour, so Days > 0 and only the day string
				// is shown, with 1.
				int LastConnect = (int)(SingleInstance<GameManager>.Instance.NowTime - UserFriend.LastConnect);
				System.TimeSpan Span = System.TimeSpan.FromSeconds((double)LastConnect);

				if (Span.Days > 0)
				{
					StringBuilder sb = CommonNew.StrBuilder;

					sb.Append(SingleInstance<StringManager>.Instance.getString ("FriendLastConnect"));
					sb.Append(" : ");
					sb.AppendFormat(SingleInstance<StringManager>.Instance.getString ("Day"), Span.Days);
					LabelLastConnect.text = sb.ToString();
				}
				else
				{
					StringBuilder sb = CommonNew.StrBuilder;

					sb.Append(SingleInstance<StringManager>.Instance.getString ("FriendLastConnect"));
					sb.Append(" : ");

					// Under a day, the largest nonzero unit is shown: 3700 seconds gives Hours 1,
					// and 150 seconds gives Minutes 2. Under 60 seconds, the fixed OneMinute
					// string is used.
					if (Span.Hours > 0)
					{
						sb.AppendFormat(SingleInstance<StringManager>.Instance.getString ("Hour"), Span.Hours);
					}
					else if (Span.Minutes > 0)
					{
						sb.AppendFormat(SingleInstance<StringManager>.Instance.getString ("Minute"), Span.Minutes);
					}
					else
					{
						sb.Append(SingleInstance<StringManager>.Instance.getString ("OneMinute"));
					}
					LabelLastConnect.text = sb.ToString();
				}

				LabelFriendly.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString ("FriendFriendly"),UserFriend.Friendly).ToString();

				// The medal state is set only for FRIEND cells. A positive MedalPresentTime shows
				// the mark in place of the send button.
				if (CellType == ENUM_FRIEND_CELL_TYPE.FRIEND)
				{
					if (UserFriend.MedalPresentTime > 0)
					{
						MedalMark.SetActive(true);
						MedalBtn.SetActive(false);
					}
					else
					{
						MedalMark.SetActive(false);
						MedalBtn.SetActive(true);
					}
				}

				// The embedded mascot cell shows the creature from the friend's bag.
				mascotCell.UserCreature = _UserFriend.Bag.MascotCreature;
			}
		}
	}

	public List<UIButton> ButtonList
	{
		get { return _ButtonList; }
	}

	protected override void onInit()
	{
		base.onInit();

		UserInfoTrans = UserInfoObj.transform;
		_ButtonList = new List<UIButton>();
		
		// Passing true includes inactive children, so buttons in hidden groups are collected as
		// well. The list order is friend, recommend, accept, then request.
		UIButton[] friendButtons = FriendObj.GetComponentsInChildren<UIButton>(true);
		
		for(int i=0; i<friendButtons.Length; ++i)
		{
			_ButtonList.Add(friendButtons[i]);
		}
		
		UIButton[] recommendButtons = RecommandObj.GetComponentsInChildren<UIButton>(true);
		
		for(int i=0; i<recommendButtons.Length; ++i)
		{
			_ButtonList.Add(recommendButtons[i]);
		}
		
		UIButton[] acceptedButtons = AcceptObj.GetComponentsInChildren<UIButton>(true);
		
		for(int i=0; i<acceptedButtons.Length; ++i)
		{
			_ButtonList.Add(acceptedButtons[i]);
		}
		
		UIButton[] requestButtons = RequestObj.GetComponentsInChildren<UIButton>(true);
		
		for(int i=0; i<requestButtons.Length; ++i)
		{
			_ButtonList.Add(requestButtons[i]);
		}

		// The mascot cell is loaded from Resources and added as a child at x -435. Its button is
		// disabled, so it is display only.
		GameObject mascotPrefab = Resources.Load("Prefabs/UI/Popup/Popup_CreatureUpgrade/Cell_CreatureUpgradeMaterial") as GameObject;
		mascotCell = NGUITools.AddChild(cachedGameObject, mascotPrefab).GetComponent<Cell_CreatureUpgradeMaterial>();
		mascotCell.cachedTransform.localPosition = new Vector3(-435f, 0f, 0f);
		mascotCell.button.enabled = false;
	}
}
