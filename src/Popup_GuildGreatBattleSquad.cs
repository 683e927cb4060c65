/*
 * Lets the player pick a five-creature defending squad for a guild battle and submit it to the
 * server. ShowProcess fetches the member list and the sign-up end time before the popup appears,
 * and UIUpdate then builds the member list, the creature bag and the current squad.
 * squadCreatureList holds the working selection and squadCreatureOriginalList the squad read from
 * the bag. Comparing the two decides when the join button is enabled, what onClickExit rolls back
 * and what requestJoinBattle excludes. Team positions are written onto creatures as soon as a slot
 * changes, which is why exit has to restore them. Chained iTween value tweens slide two containers
 * to switch between the members view and the squad view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using static CommonNew;
using SimpleJSON;
using UnityEngine;

public class Popup_GuildGreatBattleSquad : PopupInstance<Popup_GuildGreatBattleSquad>
{
	/// <summary>
	/// Sets the class-wide popup settings and the prefab path once for every instance of this
	/// popup.
	/// </summary>
	static Popup_GuildGreatBattleSquad()
	{
		PopupInstance<Popup_GuildGreatBattleSquad>._IsPreventTouch = true;
		PopupInstance<Popup_GuildGreatBattleSquad>._IsBg = true;
		PopupInstance<Popup_GuildGreatBattleSquad>._IsBgExit = false;
		PopupInstance<Popup_GuildGreatBattleSquad>._PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Popup_GuildGreatBattleSquad";
	}

	/// <summary>
	/// Runs once per popup instance. The lists must exist before setBattlePower runs at the end,
	/// which sums the still-empty squad and shows 0.
	/// </summary>
	protected override void onInit()
	{
		base.onInit();

		squadCreatureList = new List<Creature>();
		squadCreatureOriginalList = new List<Creature>();

		var eventData = new EventDelegate();
		eventData.Set(this, "onClickSquadButton");
		squadButton.onClick.Add(eventData);

		eventData = new EventDelegate();
		eventData.Set(this, "onClickJoinButton");
		joinButton.onClick.Add(eventData);

		eventData = new EventDelegate();
		eventData.Set(this, "onClickBackButton");
		backButton.onClick.Add(eventData);
		// Stays disabled until the squad view has finished sliding in (onCompleteShowSquadView),
		// so a back tween can't start during the forward one.
		backButton.isEnabled = false;

		regJoinButtonLabel = joinButton.GetComponentInChildren<UILabel>();

		tabList = new TabList();
		tabList.AddTab(tabButton1);
		tabList.AddTab(tabButton2);
		// The value from tabList.onClickEvent is cast straight to ENUM_TAB_TYPE, so tab order must
		// match RARITY = 0 and LEVEL = 1.
		tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(tabButton1);
			
		eventData = new EventDelegate();
		eventData.Set(this, "onClickTab");
		eventData.parameters[0].value = tabButton1;
		tabButton1.onClick.Add(eventData);

		eventData = new EventDelegate();
		eventData.Set(this, "onClickTab");
		eventData.parameters[0].value = tabButton2;
		tabButton2.onClick.Add(eventData);

		joinBtnSprite = joinButton.GetComponent<UISprite>();

		squadCellList = new List<Cell_GuildGreatBattleSquad>();
		// Five slots; the literal 5 here matches the count == 5 checks that enable the join
		// button.
		for (int i = 0; i < 5; i++)
		{
			var noneCell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleSquad") as GameObject;
			var cell = NGUITools.AddChild(mySquadUIGrid.cachedGameObject, noneCell);
			var script = cell.GetComponent<Cell_GuildGreatBattleSquad>();
			script.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
			// Only the fifth cell (i == 4) is flagged as last.
			script.IsLastCell = i == (5 - 1);
			script.setSquad(null);
			script.number = i + 1;
			eventData = new EventDelegate();
			eventData.Set(this, "onClickDelSquad");
			// Each slot's button passes its own cell to onClickDelSquad, which empties that slot.
			eventData.parameters[0].value = script;
			script.addButton.onClick.Add(eventData);
			squadCellList.Add(script);
		}
		mySquadUIGrid.repositionNow = true;
		// isFirst marks the slot that the next creature picked from the bag fills.
		squadCellList[0].isFirst = true;

		setBattlePower();        
    }

	List<Cell_GuildGreatBattleBasic> membersCellList;
	List<Cell_CreatureInfo> CreatureInfoCellList;
	List<Creature> bagCreatureList;
	List<Cell_GuildGreatBattleSquad> squadCellList;
	List<Creature> squadCreatureList;

	[SerializeField] UIWidget containerSquad;
	[SerializeField] UIWidget containerMembers;

	[SerializeField] UltimateScroll ulScrollView1;
	[SerializeField] UltimateScroll ulScrollView2;
	[SerializeField] UIButton squadButton;
	[SerializeField] UIButton joinButton;
	[SerializeField] UIButton backButton;
	[SerializeField] UIButton tabButton1;
	[SerializeField] UIButton tabButton2;
	[SerializeField] UILabel creatureCountLabel;
	[SerializeField] UIGrid mySquadUIGrid;
	[SerializeField] UILabel battlePowerTitleLabel;
	[SerializeField] UILabel battlePowerLabel;
	[SerializeField] UILabel joinMemberLabel;
	[SerializeField] UILabel restTimeLabel;
    
	UILabel regJoinButtonLabel;
	TabList tabList;
	ENUM_TAB_TYPE tabType = ENUM_TAB_TYPE.RARITY;

	enum ENUM_TAB_TYPE
	{
		RARITY = 0,
		LEVEL
	}
	List<Creature> squadCreatureOriginalList;
	List<User> guildMembersList;
	UISprite joinBtnSprite;  

	/// <summary>
	/// Seconds left until the sign-up end time, set in ShowProcess and counted down once per second
	/// by countRemainTime.
	/// </summary>
	int remainSeconds;

	/// <summary>
	/// The popup is only shown on success. An "already_guild_drop" error shows a message whose
	/// callback leaves the guild scene, and any other error shows nothing. The end time must match
	/// the exact format given. It is measured against GameManager.NowDate, and negative spans are
	/// clamped to 0. Example: 90.4 s remaining gives 90, because Convert.ToInt32 rounds.
	/// </summary>
	protected override void ShowProcess()
	{
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_request_list.php", null, (json) => 
		{
			if (json["error"] != null)
			{
				if (json["error"].Value.CompareTo("already_guild_drop") == 0)
				{
					Action resetAction = () => SingleInstance<GuildManager>.Instance.ExitGuildScene();

					PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleError_GuildDrop"),
					resetAction, null, null);
				}
			}
			else
			{
				setGuildGreatBattleData(json);
				var endTime = json["guild_request_end_time"];
				var dt = DateTime.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				var fakeTime = SingleInstance<GameManager>.Instance.NowDate;
				var timeSpanValue = dt - fakeTime;
				remainSeconds = timeSpanValue.TotalSeconds < 0 ? 0 : Convert.ToInt32(timeSpanValue.TotalSeconds);
				ShowPopup();
			}
		}, Popup_Loading.LoadingType.Basic);
	}

	/// <summary>
	/// initUI runs first because it empties every slot and clears isFirst. setMySquad then refills
	/// the slots, and setUIData starts the countdown.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("Guild"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
			Item.ENUM_ITEM_BUY_TYPE.GOLD, 
			Item.ENUM_ITEM_BUY_TYPE.CASH,
			Item.ENUM_ITEM_BUY_TYPE.GUILD_COIN);

		initUI();
		setGuildMembers();
		setBagItems();
		setMySquad();
		setUIData();

		HideUI();
	}

	/// <summary>
	/// Rolls back team positions edited in this session. Creatures added since the popup opened go
	/// back to position 0. Original members, including any removed with onClickDelSquad, get
	/// positions 1..n again in their original order.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();
		for (int i = 0; i < squadCreatureList.Count; i++)
		{
			if (!squadCreatureOriginalList.Contains(squadCreatureList[i]))
			{
				squadCreatureList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, 0);
			}
		}
		for (int i = 0; i < squadCreatureOriginalList.Count; i++)
		{
			squadCreatureOriginalList[i].setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, i + 1);
		}
	}

	/// <summary>
	/// If the response has no "guild_defence_list", the member list is left as it was. Otherwise
	/// the same list instance is cleared and refilled, so the scroll view's count callback reads
	/// the new data.
	/// </summary>
	void setGuildGreatBattleData(JSONNode json)
	{
		var data = json["guild_defence_list"];
		if (data == null)
		{
			return;
		}

		if (guildMembersList == null)
		{
			guildMembersList = new List<User>();
		}
		else
		{
			guildMembersList.Clear();
		}
		for (int i = 0; i < data.Count; ++i)
		{
			var user = new User();
			user.setJsonData(data[i]);
			guildMembersList.Add(user);
		}
	}

	/// <summary>
	/// The member count is shown over a fixed 30 inside an NGUI colour tag. Pass countTime = false
	/// when a countdown is already running, since a second coroutine would also decrement
	/// remainSeconds.
	/// </summary>
	void setUIData(bool countTime = true)
	{
		setBattlePower();
		joinMemberLabel.text = StrBuilder.AppendFormat("[FCFB75]{0}[-]/30", guildMembersList.Count).ToString();

		if (countTime)
		{
			StartCoroutine("countRemainTime");
		}
	}

	/// <summary>
	/// Formats hours, minutes and seconds, e.g. 3725 → 01:02:05 (3725/3600 = 1, 3725/60 % 60 = 2,
	/// 3725 % 60 = 5). If remainSeconds is already 0, the loop is skipped and the end message
	/// appears at once; confirming it closes the popup through onClickExit.
	/// </summary>
	IEnumerator countRemainTime()
	{
		restTimeLabel.text = StrBuilder.AppendFormat("{0:00}:{1:00}:{2:00}", 
			remainSeconds / 3600, remainSeconds / 60 % 60, remainSeconds % 60).ToString(); 

		while (remainSeconds > 0)
		{
			yield return new WaitForSeconds(1.0f);

			--remainSeconds;

			if (remainSeconds < 0)
			{
				remainSeconds = 0;
			}

			restTimeLabel.text = StrBuilder.AppendFormat("{0:00}:{1:00}:{2:00}", 
				remainSeconds / 3600, remainSeconds / 60 % 60, remainSeconds % 60).ToString(); 
		}

		PopupInstance<Popup_Message>.Show().setPopupCancel(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleSquadJoinEnd"), () =>
		{
			onClickExit();
		}, null, null);
	}

	/// <summary>
	/// x = 400 is the on-screen spot and x = 1000 the off-screen spot; the tween handlers move
	/// between these same two values. isFirst is cleared on every slot here and set again by
	/// setMySquad.
	/// </summary>
	void initUI()
	{
		var containerMembersTransform = containerMembers.cachedTransform;
		var pos1 = containerMembersTransform.localPosition;
		pos1.x = 400;
		containerMembersTransform.localPosition = pos1;
		var containerSquadTransform = containerSquad.cachedTransform;
		var pos2 = containerSquadTransform.localPosition;
		pos2.x = 1000;
		containerSquadTransform.localPosition = pos2;

		squadButton.isEnabled = true;
		setJoinButtonEnable(false);
		for (int i = 0; i < squadCellList.Count; i++)
		{
			squadCellList[i].setSquad(null);
			squadCellList[i].switchMode(false);
			squadCellList[i].isFirst = false;
		}
		checkChain();
	}

	/// <summary>
	/// Besides toggling the button, tints its label and sprite so the disabled state is visible.
	/// </summary>
	void setJoinButtonEnable(bool enable)
	{
		if (enable)
		{
			joinButton.isEnabled = true;
			regJoinButtonLabel.color = new Color(1.0f, 0.9529412f, 0.7921569f);
			joinBtnSprite.color = Color.white;
		}
		else
		{
			joinButton.isEnabled = false;
			regJoinButtonLabel.color = new Color(0.6509804f, 0.6509804f, 0.6509804f);
			joinBtnSprite.color = Color.black;
		}
	}

	/// <summary>
	/// Sums Power over the working squad and formats it with group separators from the current
	/// culture. The title is then kept 10 units left of the number's left edge as its width
	/// changes, e.g. number at x = 300 with width 80 puts the title at x = 210.
	/// </summary>
	void setBattlePower()
	{
		int power = 0;
		for (int i = 0; i < squadCreatureList.Count; i++)
		{
			power += squadCreatureList[i].Power;
		}

		battlePowerLabel.text = power.ToString("N0");
		var localPos = battlePowerTitleLabel.cachedTransform.localPosition;
		localPos.x = battlePowerLabel.cachedTransform.localPosition.x - battlePowerLabel.width - 10;
		battlePowerTitleLabel.cachedTransform.localPosition = localPos;
	}

	/// <summary>
	/// True only if some working creature is missing from the original list. Removals with no
	/// addition, or a mere reorder, return false.
	/// </summary>
	bool checkDiffSquad()
	{
		bool result = false;
		for (int i = 0; i < squadCreatureList.Count; i++)
		{
			if (!squadCreatureOriginalList.Contains(squadCreatureList[i]))
			{
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// Removes the creature from the working list and resets its position to 0 right away. It then
	/// moves the isFirst marker so that only the first empty slot holds it. Example: slots 1–3
	/// filled and slot 4 marked; removing slot 2 marks slot 2 and unmarks slot 4. Since the working
	/// list never exceeds five, the join button always ends disabled after a removal.
	/// </summary>
	void onClickDelSquad(Cell_GuildGreatBattleSquad cell)
	{
		squadCreatureList.Remove(cell.ability);
		cell.ability.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, 0);

		cell.setSquad(null);
		setBagItems(false);

		bool isContinue = false;
		for (int i = 0; i < squadCellList.Count; i++)
		{
			if (!squadCellList[i].Equip)
			{
				if (!isContinue)
				{
					isContinue = true;
					if (!squadCellList[i].isFirst)
						squadCellList[i].isFirst = true;
				}
				else
				{
					if (squadCellList[i].isFirst)
						squadCellList[i].isFirst = false;
				}
			}
		}

		checkChain();
		setJoinButtonEnable(squadCreatureList.Count == 5);
		setBattlePower();
		setBagItems(false);
	}    

	/// <summary>
	/// Sorts bagCreatureList in place by the chosen key, then redraws the bag with the scroll reset
	/// to the top.
	/// </summary>
	void onClickTab(UIButton btn)
	{
		tabType = (ENUM_TAB_TYPE)tabList.onClickEvent(btn);

		switch (tabType)
		{
			case ENUM_TAB_TYPE.RARITY:
				UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, bagCreatureList, false);
				break;

			case ENUM_TAB_TYPE.LEVEL:
				UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH, bagCreatureList, false);
				break;
		}

		setBagItems();
	}

	/// <summary>
	/// Loads the bag's current defender squad into both lists and into the slots in order; it
	/// assumes the squad fits in the five slots. Right after loading, the two lists match, so
	/// checkDiffSquad is false and join stays disabled. Only an empty squad gets slot 1 marked
	/// here.
	/// </summary>
	void setMySquad()
	{
		setJoinButtonEnable(false);

		squadCreatureList.Clear();
		squadCreatureOriginalList.Clear();

		var bag = MonoSingleInstance<AccountManager>.Instance.Player.Bag;
		var squad = bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
		if (squad == null || squad.Count == 0)
		{
			squadCellList[0].isFirst = true;
		}
		else
		{
			for (int i = 0; i < squad.Count; i++)
			{
				squadCreatureList.Add(squad[i]);
				squadCreatureOriginalList.Add(squad[i]);
				squadCellList[i].setSquad(squad[i]);
			}

			if (checkDiffSquad())
				setJoinButtonEnable(squadCreatureList.Count == 5);
			else
				setJoinButtonEnable(false);
		}

		checkChain();
	}

	/// <summary>
	/// Builds the pooled member cells on the first call only, disabling their buttons so rows can't
	/// be clicked. Every call scrolls back to the top and refreshes all cells.
	/// </summary>
	void setGuildMembers()
	{
		if (ulScrollView1.IsInit == false)
		{
			var noneCell = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildGreatBattle/Cell_GuildGreatBattleBasic") as GameObject;
			membersCellList = ulScrollView1.setUltimateScroll<Cell_GuildGreatBattleBasic>(noneCell, getItemMembersListCount, setItemMembersListCell);

			for (int i = 0; i < membersCellList.Count; i++)
			{
				membersCellList[i].cellButton.isEnabled = false;
			}
		}

		ulScrollView1.ResetPosition(0);
		ulScrollView1.CallNotiAllCell();
	}

	int getItemMembersListCount()
	{
		return guildMembersList.Count;
	}

	/// <summary>
	/// CellIndex picks the pooled cell and index picks the member row it currently shows.
	/// </summary>
	void setItemMembersListCell(int CellIndex, int index)
	{
		membersCellList[CellIndex].setData(guildMembersList[index], Cell_GuildGreatBattleBasic.ENUM_GUILDGREATBATTLE_BASICCELL_SIDE.PANEL);
	}   

	/// <summary>
	/// The first call sorts the bag by rarity, fills the count label, and builds the pooled
	/// creature cells at 0.9 scale, each wired to onClickCreature. Edits to the squad pass
	/// IsReposition = false so the scroll position is kept.
	/// </summary>
	void setBagItems(bool IsReposition = true)
	{
		if (ulScrollView2.IsInit == false)
		{
			bagCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;
			UserBag.CreatureSort(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, UserBag.ENUM_CREATURE_SORT_TYPE.RARITY_HIGH, bagCreatureList, false);
			creatureCountLabel.text = StrBuilder.AppendFormat("{0}/{1}", bagCreatureList.Count, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureMax).ToString();

			var reload = Resources.Load("Prefabs/UI/Popup/Popup_Squad/Cell_CreatureInfo") as GameObject;
			CreatureInfoCellList = ulScrollView2.setUltimateScroll<Cell_CreatureInfo>(reload, getItemSquadListCount, setItemSquadListCell); 
			for (int i = 0; i < CreatureInfoCellList.Count; i++)
			{
				var cell = CreatureInfoCellList[i];

				cell.cachedTransform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				var eventData = new EventDelegate();
				eventData.Set(this, "onClickCreature");
				eventData.parameters[0].value = cell;
				cell.button.onClick.Add(eventData);
				cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
			}
		}

		if (IsReposition)
		{
			ulScrollView2.ResetPosition(0);
		}

		ulScrollView2.CallNotiAllCell();
	}

	int getItemSquadListCount()
	{
		return bagCreatureList != null ? bagCreatureList.Count : 0;
	}

	void setItemSquadListCell(int CellIndex, int index)
	{
		if (bagCreatureList != null)
		{
			var cell = CreatureInfoCellList[CellIndex];
			cell.UserCreature = bagCreatureList[index];
		}
	}

	/// <summary>
	/// Rejects a creature that is already in the squad, arrives when the squad is full, or shares a
	/// CharNo with a member, so only one of each kind can join. The scan places the creature in the
	/// marked slot at position i + 1, then marks the next slot not reporting Equip and stops.
	/// Example: slots 1–2 filled and slot 3 marked puts the creature at position 3 and marks slot
	/// 4. An empty slot met before any marked one only receives the marker.
	/// </summary>
	void onClickCreature(Cell_CreatureInfo cell)
	{
		if (squadCreatureList.Contains(cell.UserCreature) || squadCreatureList.Count == squadCellList.Count)
		{
			return;
		}

		for (int i = 0; i < squadCreatureList.Count; i++)
		{
			if (squadCreatureList[i].mInfo.CharNo == cell.UserCreature.mInfo.CharNo)
			{
				return;
			}
		}

		for (int i = 0; i < squadCellList.Count; i++)
		{
			if (squadCellList[i].isFirst)
			{
				cell.UserCreature.setCreatureTeamPos(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER, i + 1);
				cell.TeamType = ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER;
				squadCellList[i].setSquad(cell.UserCreature);
				squadCellList[i].isFirst = false;
				squadCreatureList.Add(cell.UserCreature);
			}
			else
			{
				if (!squadCellList[i].Equip)
				{
					squadCellList[i].isFirst = true;
					break;
				}
			}
		}

		checkChain();
		// Join needs both a changed squad and all five slots filled.
		if (checkDiffSquad())
			setJoinButtonEnable(squadCreatureList.Count == 5);
		else
			setJoinButtonEnable(false);

		setBattlePower();
	}

	/// <summary>
	/// Lets every slot re-run its own checkChain after any slot change.
	/// </summary>
	void checkChain()
	{
		for (int i = 0; i < squadCellList.Count; i++)
		{
			squadCellList[i].checkChain();
		}
	}

	/// <summary>
	/// Starts the switch to the squad view: members slide out, squad slides in, then back is
	/// enabled. iTween reaches the handlers by their string names, so renaming them breaks the
	/// chain. The squad button stays disabled until the reverse chain ends.
	/// </summary>
	void onClickSquadButton()
	{
		squadButton.isEnabled = false;
		var tweenData = new Hashtable();
		tweenData.Add("time", 0.2f);
		tweenData.Add("onupdatetarget", this.cachedGameObject);
		tweenData.Add("onupdate", "onUpdateHideMembersView");
		tweenData.Add("from", 0.0f);
		tweenData.Add("to", 1.0f);
		tweenData.Add("oncompletetarget", this.cachedGameObject);
		tweenData.Add("oncomplete", "onCompleteHideMembersView");
		iTween.ValueTo(this.cachedGameObject, tweenData);
	}

	/// <summary>
	/// Value runs from 0 to 1 over 0.2 s, so 0.5 gives x = 700 on the way from 400 to 1000.
	/// </summary>
	void onUpdateHideMembersView(float value)
	{
		var containerMembersTransform = containerMembers.cachedTransform;
		var pos = containerMembersTransform.localPosition;
		pos.x = 400 + (600 * value);
		containerMembersTransform.localPosition = pos;
	}

	/// <summary>
	/// Slots switch mode as the squad view starts sliding in.
	/// </summary>
	void onCompleteHideMembersView()
	{
		var tweenData = new Hashtable();
		tweenData.Add("time", 0.2f);
		tweenData.Add("onupdatetarget", this.cachedGameObject);
		tweenData.Add("onupdate", "onUpdateShowSquadView");
		tweenData.Add("from", 0.0f);
		tweenData.Add("to", 1.0f);
		tweenData.Add("oncompletetarget", this.cachedGameObject);
		tweenData.Add("oncomplete", "onCompleteShowSquadView");
		iTween.ValueTo(this.cachedGameObject, tweenData);

		for (int i = 0; i < squadCellList.Count; i++)
		{
			squadCellList[i].switchMode(true);
		}
	}

	/// <summary>
	/// Mirrors the hide tween: 1000 down to 400, the spot the members container left.
	/// </summary>
	void onUpdateShowSquadView(float value)
	{
		var containerSquadTransform = containerSquad.cachedTransform;
		var pos = containerSquadTransform.localPosition;
		pos.x = 1000 - (600 * value);
		containerSquadTransform.localPosition = pos;
	}

	void onCompleteShowSquadView()
	{
		backButton.isEnabled = true;        
	}

	/// <summary>
	/// Reverse chain: squad slides out, members slide in, then the squad button comes back.
	/// </summary>
	void onClickBackButton()
	{
		backButton.isEnabled = false;
		var tweenData = new Hashtable();
		tweenData.Add("time", 0.2f);
		tweenData.Add("onupdatetarget", this.cachedGameObject);
		tweenData.Add("onupdate", "onUpdateHideSquadView");
		tweenData.Add("from", 0.0f);
		tweenData.Add("to", 1.0f);
		tweenData.Add("oncompletetarget", this.cachedGameObject);
		tweenData.Add("oncomplete", "onCompleteHideSquadView");
		iTween.ValueTo(this.cachedGameObject, tweenData);

		for (int i = 0; i < squadCellList.Count; i++)
		{
			squadCellList[i].switchMode(false);
		}
	}

	void onUpdateHideSquadView(float value)
	{
		var containerSquadTransform = containerSquad.cachedTransform;
		var pos = containerSquadTransform.localPosition;
		pos.x = 400 + (600 * value);
		containerSquadTransform.localPosition = pos;
	}

	void onCompleteHideSquadView()
	{
		var tweenData = new Hashtable();
		tweenData.Add("time", 0.2f);
		tweenData.Add("onupdatetarget", this.cachedGameObject);
		tweenData.Add("onupdate", "onUpdateShowMembersView");
		tweenData.Add("from", 0.0f);
		tweenData.Add("to", 1.0f);
		tweenData.Add("oncompletetarget", this.cachedGameObject);
		tweenData.Add("oncomplete", "onCompleteShowMembersView");
		iTween.ValueTo(this.cachedGameObject, tweenData);
	}    

	void onUpdateShowMembersView(float value)
	{
		var containerMembersTransform = containerMembers.cachedTransform;
		var pos = containerMembersTransform.localPosition;
		pos.x = 1000 - (600 * value);
		containerMembersTransform.localPosition = pos;
	}

	/// <summary>
	/// With five selected, compares the working squad slot by slot by CharTag with the bag's
	/// current defender list, or treats an empty bag list as different. Any difference enables
	/// join. The local squadCreatureList shadows the field, which is reached through this.
	/// </summary>
	void onCompleteShowMembersView()
	{
		squadButton.isEnabled = true;

		if (squadCreatureList.Count == 5)
		{
			bool flag = false;
			var squadCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
			if (squadCreatureList.Count > 0)
			{
				for (int i = 0; i < this.squadCreatureList.Count; i++)
				{
					if (this.squadCreatureList[i].CharTag != squadCreatureList[i].CharTag)
					{
						flag = true;
						break;
					}
				}
			}
			else
			{
				flag = true;
			}

			if (flag)
				setJoinButtonEnable(true);
		}
	}

	/// <summary>
	/// The request is sent only if the player confirms.
	/// </summary>
	void onClickJoinButton()
	{
		var popup = Popup_Confirm.Show();
		popup.setMessage(SingleInstance<StringManager>.Instance.getString("GuildJoinGreatBattleReConfirm"), null);
		popup.setConfirmCallback(() => requestJoinBattle());
	}

	/// <summary>
	/// includes every slot's CharTag in slot order, so all five slots must be filled; the button is
	/// only enabled then. Excludes originals no longer selected. Example: slots 11–15 with original
	/// 9 dropped send "11,12,13,14,15" and "9". These are wrapped in a one-element JSON array
	/// posted as creature_team_json.
	/// </summary>
	void requestJoinBattle()
	{
		var includeList = new List<string>();
		var excludeList = new List<string>();

		for (int i = 0; i < squadCellList.Count; i++)
		{
			includeList.Add(squadCellList[i].ability.CharTag.ToString());
		}

		for (int i = 0; i < squadCreatureOriginalList.Count; i++)
		{
			if (!squadCreatureList.Contains(squadCreatureOriginalList[i]))
			{
				excludeList.Add(squadCreatureOriginalList[i].CharTag.ToString());
			}
		}

		// set squad json
		var jsonArray = new JSONArray();
		var jsonNode = new JSONClass();
		// The team type is sent as the string form of the literal 7.
		jsonNode.Add("creature_team_type", (7).ToString());
		jsonNode.Add("creature_team", string.Join(",", includeList.ToArray()));
		jsonNode.Add("creature_team_exclude", string.Join(",", excludeList.ToArray()));
		jsonArray.Add(string.Empty, jsonNode);

		var param = new Dictionary<string, string>();
		param.Add("creature_team_json", jsonArray.ToString());

		// Only "request_end" and "guild_closing" show a message; other error codes are ignored. On
		// success, the same rebuild as UIUpdate runs with the response data. setMySquad re-reads
		// the bag, so the saved squad becomes the new original. setUIData(false) keeps the running
		// countdown from being started twice.
		SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_insert.php", param, (obj) =>
		{
			if (obj["error"] != null)
			{
				var errorCode = obj["error"].Value;
				switch (errorCode)
				{
				case "request_end":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildGreatBattleSquadJoinEnd"), null);
					break;
				case "guild_closing":
					PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildClosedContent"), null);
					break;
				}
			}
			else
			{
				PopupInstance<Popup_Message>.Show().setMessage(SingleInstance<StringManager>.Instance.getString("GuildJoinGreatBattle"), null);
				setGuildGreatBattleData(obj);
                initUI();
				setGuildMembers();
				setBagItems(true);
				setMySquad();
				setUIData(false);
			}
		}, Popup_Loading.LoadingType.Basic);
	}
}
