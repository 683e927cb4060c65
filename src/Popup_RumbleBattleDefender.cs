/*
 * Lets the player edit their rumble-battle defender squad of five slots and commit it with a pick
 * button. Each refresh, UIUpdate records the CharTag in each slot, with -1 for an empty slot, as a
 * snapshot. Every squad change then compares the live slots against that snapshot, and the pick
 * button is lit and enabled only when at least one slot differs. Picking closes through the base
 * exit and keeps the edits, while the exit override rolls them back first.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_RumbleBattleDefender : Popup_SquadSetting<Popup_RumbleBattleDefender>
{
	// Inspector 변수

	public GameObject CreatureListBgObj;			// 크리쳐 목록 배경
	public UILabel TeamBattlePoint;					// 전투력
	public GameObject TeamBattlePointParent;
	public GameObject DraftBg;						// 드래프트 백그라운드
	public UltimateScroll CreatureListScroll;		// 크리쳐 목록 스크롤

	public UIButton DefenderPickBtn;

	// 일반 변수
	public List<int> originalSquadCreatureUniNo;

	static Popup_RumbleBattleDefender ()
	{
		PopupInstance<Popup_RumbleBattleDefender>._IsBg = false;
		PopupInstance<Popup_RumbleBattleDefender>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleDefender>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleDefender>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleDefender";
	}

	protected override void onInit ()
	{
		base.onInit ();

		originalSquadCreatureUniNo = new List<int> ();

		// 설정
		SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

		// 크리쳐 소팅 영역
		setCreatureSortFilterArea (CreatureListBgObj, new Vector3 (-12f, 297f, 0f));

		GameObject obj = Resources.Load ("Prefabs/UI/Popup/Common/Cell_CreatureThum") as GameObject;
		// Builds five draft cells at x -232, -116, 0, 116 and 232. Each cell's click passes the
		// cell itself to onClickSquad.
		List<Cell_CreatureThum> DraftList = InitCreatureTeam<Cell_CreatureThum> (SelectTeamType, obj, DraftBg, new Vector3 (-232f, -50f, 0f), new Vector3 (116f, 0, 0), 5);
		for (int i = 0; i < DraftList.Count; i++) 
		{
			EventDelegate cd = new EventDelegate (this, "onClickSquad");
			cd.parameters [0].obj = DraftList [i];
			DraftList [i].button.onClick.Add (cd);
			DraftList [i].button.IsPlayButtonEffect = false;
		}

		// 픽버튼
		EventDelegate ip = new EventDelegate (this, "onClickPick");
		DefenderPickBtn.onClick.Add (ip);
	}

	protected override void onStart ()
	{
		base.onStart ();

		DefenderPickBtn.setEffectSound (new UIButton.EffectSoundStruct ("Sound_Effect_StageInfo", "stage_in"));
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

		#region 원래의 드래프트 컬렉션을 생성

		originalSquadCreatureUniNo.Clear ();

		List<Cell_CreatureRarity> draftList = getJoinCreatureInfoList (SelectTeamType);
		List<Creature> squadList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList (SelectTeamType);

		for (int i = 0; i < draftList.Count; i++) 
		{
			// Team positions are 1-based, so list index i looks up the creature at position i + 1.
			Creature squadCreature = squadList.Find (target => target.getCreatureTeamPos (SelectTeamType) == i + 1);

			if (squadCreature == null) 
			{
				originalSquadCreatureUniNo.Add (-1);
				continue;
			}
			
			originalSquadCreatureUniNo.Add (squadCreature.CharTag);
		}

		#endregion

		// 조건에 맞는 픽버튼 활성 / 비활성

		checkSquadButton ();

		// 크리쳐 정렬 리스트

		onClickCreatureSortTab ();

		// UI

		HideUI ();
	}

	/// <summary>
	/// 크리쳐 소팅 목록을 콜백받음
	/// </summary>
	void onClickCreatureSortTab () 
	{
		SetTeamList (CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType);
	}

	/// <summary>
	/// 배틀파워 텍스트 설정
	/// </summary>
	/// <param name="Point">배틀파워</param>
	protected override void setBattlePointLabel (int Point, ENUM_TEAM_TYPE TeamType)
	{
		// Only the defender team's points update this label. The "#,#" format adds group
		// separators and prints nothing for zero.
		if (TeamType != SelectTeamType) return;

		// 레이블 텍스트
		TeamBattlePoint.text = Point.ToString ("#,#");

		// 레이블 재설정
		NGUIManager.WidgetsSort (TeamBattlePointParent, 5f, UIWidget.Pivot.Center, null); 
	}

	/// <summary>
	/// 픽버튼 클릭 콜백
	/// </summary>
	void onClickPick ()
	{
		// Calls the base exit directly and bypasses this class's onClickExit, so its Rollback does
		// not run and the edited squad is kept.
		base.onClickExit ();
	}

	// TOOLBAR ================================================================

	protected override void onClickExit ()
	{
		// Rollback runs before the base exit; this is the only difference between leaving and
		// picking.
		Rollback ();

		base.onClickExit ();
	}

	// POPUP ==================================================================

	protected override void UpdateSquad ()
	{
		base.UpdateSquad ();

		// 조건에 맞는 픽버튼 활성 / 비활성

		checkSquadButton ();
	}

	#region 버튼 상태

	/// <summary>
	/// 새로생성한 컬렉션과 원래의 드래프트 컬렉션의 상태 체크
	/// </summary>
	void checkSquadButton () 
	{
		List<Cell_CreatureRarity> draftList = getJoinCreatureInfoList (SelectTeamType);

		bool isChange = false;

		for (int i = 0; i < draftList.Count; i++) 
		{
			int uniNo = -1;

			if (draftList [i].UserCreature != null) 
				uniNo = draftList[i].UserCreature.CharTag;

			// Assumes the snapshot still has one entry per draft cell. The first slot whose tag
			// differs, with an empty slot counting as -1, marks the squad as changed.
			if (uniNo != originalSquadCreatureUniNo [i]) 
			{
				isChange = true;
				break;
			}
		}

		if (isChange)
			DefenderPickBtn.BtnSprite.spriteName = "scale_enter_btn_bg";
		else
			DefenderPickBtn.BtnSprite.spriteName = "scale_enter_btn_bg2";

		DefenderPickBtn.normalSprite = DefenderPickBtn.BtnSprite.spriteName;
		// Only a changed squad gets the enabled sprite and a clickable button, so an unchanged
		// squad cannot be picked.
		DefenderPickBtn.isEnabled = isChange;
	}

	#endregion
}
