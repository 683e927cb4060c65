/*
 * Shows one guild member row. Assigning TargetData fills in the rank, level, nickname, four stat
 * texts and a creature portrait, then rebuilds the highlight. Tapping the row highlights it and
 * clears the previous highlight through the static selectedCell. It also records the selection in
 * the data and, when IsMemberDetailInfoShow is set, opens the member popup for the player and this
 * member. onInit creates the portrait child and wires the button, so it must run before data is
 * assigned.
 */
using UnityEngine;
using SimpleJSON;

public class Cell_GuildMemberData : Common_Init
{
	public static Cell_GuildMemberData selectedCell;

	[SerializeField]
	private UILabel RankLabel;
	[SerializeField]
	private UILabel LevelLabel;
	[SerializeField]
	private UISprite LevelMark;
	[SerializeField]
	private UILabel NickLabel;
	[SerializeField]
	private UILabel Data1Label;
	[SerializeField]
	private UILabel Data2Label;
	[SerializeField]
	private UILabel Data3Label;
	[SerializeField]
	private UILabel Data4Label;
	[SerializeField]
	private UIButton CellButton;
	[SerializeField]
	private UISprite BgSprite;
	[SerializeField]
	private UIWidget Wiget;

	public UIDragScrollView DragScrollView;
	private Cell_ItemDefaultInfo UserDefaultInfo;
	public GuildMemberData TargetData
	{
		get { return GuildMemberData; }
		set
		{
			GuildMemberData = value;

			// Members without a guild creature get a Creature built from a fixed value, so the
			// portrait is never given null.
			Creature _userInfo = GuildMemberData.GuildUser.UserGuildData.GuildCreature;

			UserDefaultInfo.UserObj = (null != _userInfo) ? _userInfo : new Creature(100000);

			RankLabel.text = GuildMemberData.RankNo.ToString();

			// The level label and mark are set through the game manager, using the level value and
			// an offset of -3.
			SingleInstance<GameManager>.Instance.setUserLevelLabel(LevelLabel, LevelMark, GuildMemberData.GuildUser.Level.Value, -3);
			NickLabel.text = GuildMemberData.GuildUser.NickName;

			Data1Label.text = GuildMemberData.GuildUser.UserGuildData.GuildAccrueDominateRateText;
			Data2Label.text = GuildMemberData.GuildUser.UserGuildData.GuildAccrueJoinBattleCountText;
			Data3Label.text = GuildMemberData.GuildUser.UserGuildData.GuildAccrueBattleWinRateText;
			Data4Label.text = GuildMemberData.GuildUser.UserGuildData.GuildRecentAttendText;

			UpdateSelectedBgStatus();
		}
	}
	private GuildMemberData GuildMemberData;
	public bool IsMemberDetailInfoShow;
	#region Init

	protected override void onInit()
	{
		base.onInit();

		// Defaults to true; setting it false makes a tap only select the row.
		IsMemberDetailInfoShow = true;

		// The portrait is created only once. Its x offset is width*0.24 - width*0.5; for a
		// 600-wide widget that is 144 - 300 = -156. It is scaled to 70%.
		if (null == UserDefaultInfo)
		{
			var _itemDefaultPrefab = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
			UserDefaultInfo = NGUITools.AddChild(cachedGameObject, _itemDefaultPrefab).GetComponent<Cell_ItemDefaultInfo>();
			UserDefaultInfo.cachedTransform.localPosition = new Vector3(Wiget.width * 0.24f - Wiget.width * 0.5f, 0, 0);
			UserDefaultInfo.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 1);
		}

		//CellButton Listener 등록
		EventDelegate _cellButton = new EventDelegate();
		_cellButton.Set(this, "OnClickButton");
		_cellButton.parameters[0].value = CellButton;
		CellButton.onClick.Add(_cellButton);
	}

	protected override void onStart()
	{
		base.onStart();

	}

	#endregion

	#region EventListener

	void OnClickButton(UIButton targetButton)
	{
		if (null != GuildMemberData)
		{
			if (null != selectedCell)
			{
				//Defualt Bg
				selectedCell.SelectedBgStatus(false);
			}

			SelectedBgStatus(true);
			selectedCell = this;

			// This value is what UpdateSelectedBgStatus checks to turn the highlight back on
			// later.
			GuildMemberData.DataNoOrderSelected = GuildMemberData.DataNo;

			if (IsMemberDetailInfoShow)
			{
				PopupInstance<Popup_GuildMember>.Show()
					.SetMemberData(MonoSingleInstance<AccountManager>.Instance.Player, GuildMemberData);
			}
		}
	}

	#endregion

	#region Common

	public void UpdateSelectedBgStatus()
	{
		SelectedBgStatus(false);

		// Same rule as the join list: highlight only when DataNoOrderSelected equals DataNo, and
		// never for null data.
		if (null != GuildMemberData && GuildMemberData.DataNoOrderSelected == GuildMemberData.DataNo)
		{
			SelectedBgStatus(true);
		}
	}

	public void SelectedBgStatus(bool isOn)
	{
		BgSprite.cachedGameObject.SetActive(isOn);
	}

	#endregion
}
