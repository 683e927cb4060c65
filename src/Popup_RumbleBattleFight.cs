/*
 * Runs the pre-fight screen of a rumble battle, where the opponent's defender squad is revealed
 * one slot at a time beside the player's temporary battle team. Setting TargetUser loads the
 * opponent's defenders and clears their slot numbers. UIUpdate then resets the reveal counter
 * ViewIndex, slides both flags together and, through chained iTween callbacks, fades in the match
 * lines before the first reveal. Each UpdateSquad call reveals the next opposing creature and
 * moves the highlighted line; once every line has passed, it enables the fight button. Fighting
 * posts the chosen creature tags to the server, and leaving clears the temporary team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static CommonNew;
using SimpleJSON;

/// <summary>
/// 럼블 배틀 전투 씬 팝업
/// </summary>
public class Popup_RumbleBattleFight : Popup_SquadSetting<Popup_RumbleBattleFight>
{
	public GameObject CreatureListBgObj;						// 크리쳐 목록 배경
	public UILabel TeamBattlePoint;								// 전투력
	public UIButton AutoBatchBtn;								// 자동배치 버튼
	public UIButton BeforeBatchBtn;								// 이전라운드배치 버튼
	public UIGrid LineGrid;										// 라인 그리드
	public UIButton BattleBtn;									// 전투 버튼
	private UILabel BattleBtnLabel;
	public UltimateScroll CreatureListScroll;					// 크리쳐 목록 스크롤

	public Transform MyTeamFlagTrans;							// 유저 팀 깃발
	private GameObject MyTeamFlagTransObj;
	public Transform TargetTeamFlagTrans;						// 적 팀 깃발
	private GameObject TargetTeamFlagTransObj;
	public UIPanel ParticlePanel;
	private ParticleControl EletricParticle;

	public GameObject MyTeamBg;									// 내팀 백그라운드
	public GameObject TargetTeamBg;								// 적팀 백그라운드
	public UILabel TargetNickLabel;								// 타겟 닉네임 레이블

	/// <summary>
	/// Invoked from ResponseExit after the temporary battle team is cleared. It therefore runs on a
	/// confirmed exit and on season end, but not after a successful fight request.
	/// </summary>
	public System.Action FightExitCallback;

	public GameObject MyBattlePointObj;							// 내 배틀파워 오브젝트
	public UILabel TargetBattlePointLabel;						// 적 배틀파워 레이블
	private GameObject TargetBattlePointObj;					// 적 배틀파워 오브젝트

	private List<Cell_RumbleBattleCreatureThum> TargetDraftList;// 적 유저의 드래프트 컬렉션
	private List<Cell_RumbleBattleCreatureThum> UserDraftList;	// 로컬 유저 드래프트 컬렉션

	private UISprite[] LineAlphas;								// 라인 알파 배열 (총 5개)

	private User _TargetUser;									// 타겟 (대전 상대)
	/// <summary>
	/// Besides storing the opponent, the setter caches their defender creatures and sets each one's
	/// defender position to 0, so UpdateSquad can assign positions one by one. A null value only
	/// clears the field and leaves the cached list and nickname unchanged.
	/// </summary>
	public User TargetUser 
	{
		get { return _TargetUser; }
		set 
		{ 
			_TargetUser = value;

			if (TargetUser != null) 
			{
				TargetCreatureList = TargetUser.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);

				// 로컬 유저 대전을 위해 크리쳐의 임시 팀을 0으로 초기화한다.

				for (int i = 0; i < TargetCreatureList.Count; i++) 
				{
					TargetCreatureList [i].setCreatureTeamPos (ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER, 0);
				}

				TargetNickLabel.text = TargetUser.NickName;
			}
		}
	}

	private List<Creature> TargetCreatureList;					// 로컬 유저 임시 대전입장용으로 사용

	/// <summary>
	/// Counts reveals. UIUpdate sets it to 0, and each UpdateSquad call reveals the opponent slot
	/// at this index and then increments it, so after n calls it equals n.
	/// </summary>
	private int ViewIndex;										// 전투씬 표시할 목록

	static Popup_RumbleBattleFight ()
	{
		PopupInstance<Popup_RumbleBattleFight>._IsBg = false;
		PopupInstance<Popup_RumbleBattleFight>._IsBgExit = false;
		PopupInstance<Popup_RumbleBattleFight>._IsPreventTouch = true;
		PopupInstance<Popup_RumbleBattleFight>._PopupName = "Prefabs/UI/Popup/Popup_RumbleBattle/Popup_RumbleBattleFight";
	}

	protected override void onInit ()
	{
		base.onInit ();

		MyTeamFlagTransObj = MyTeamFlagTrans.gameObject;
		TargetTeamFlagTransObj = TargetTeamFlagTrans.gameObject;

		// The label's parent object is the group that UpdateSquad re-lays out with WidgetsSort.
		TargetBattlePointObj = TargetBattlePointLabel.cachedTransform.parent.gameObject;
		TargetDraftList = new List<Cell_RumbleBattleCreatureThum> ();

		// 설정
		SelectTeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE;
		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;

		// The number of sprites under the grid sets how many match lines UpdateSquad walks.
		// UserDraftList must have at least that many cells, because UpdateSquad indexes it with
		// the same i.
		LineAlphas = LineGrid.GetComponentsInChildren<UISprite> ();

		// 크리쳐 소팅 영역
		setCreatureSortFilterArea (CreatureListBgObj, new Vector3 (-12f, 268, 0));

		// 자동 배치 버튼

		EventDelegate ep = new EventDelegate (this, "onClickAutoBatch");
		AutoBatchBtn.onClick.Add (ep);

		// 이전 배치 버튼

		EventDelegate ipe = new EventDelegate (this, "onClickBeforeBatch");
		BeforeBatchBtn.onClick.Add (ipe);

		// 드래프트 컬렉션 생성 - 로컬 유저

		GameObject DraftCreatureObj = Resources.Load ("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleCreatureThum") as GameObject;
		UserDraftList = InitCreatureTeam<Cell_RumbleBattleCreatureThum> (SelectTeamType, DraftCreatureObj, MyTeamBg, new Vector3 (-200,  26, 0f), new Vector3 (100, 0, 0), 5);

		// 버튼 이벤트 추가 - 로컬 유저 

		for (int i = 0; i < UserDraftList.Count; i++) 
		{
			EventDelegate cd = new EventDelegate (this, "onClickSquad");
			cd.parameters [0].obj = UserDraftList [i];

			// 럼블 배틀에서는 UI에 그려지는 스쿼드의 상태표시가 의미 없음

			UserDraftList [i].IsSelecting = false;
			UserDraftList [i].IsUserCreatureBox = true;
			UserDraftList [i].button.onClick.Add (cd);

			UserDraftList [i].cachedTransform.localScale = new Vector3 (0.85f, 0.85f, 0.85f);
		}

		// 드래프트 컬렉션 생성 - 적 유저

		GameObject TargetDraftCreatureObj = Resources.Load ("Prefabs/UI/Popup/Popup_RumbleBattle/Cell_RumbleBattleCreatureThum") as GameObject;
		Vector3 Position = new Vector3 (-200,  0, 0f);

		// Five opponent cells are placed by hand at x -200, -100, 0, 100 and 200, matching the
		// player's row. Their clicks reach onClickSquad, which ignores creatures the local player
		// does not own.
		for (int i = 0; i < 5; i++) 
		{
			Cell_RumbleBattleCreatureThum child = NGUITools.AddChild (TargetTeamBg, TargetDraftCreatureObj).GetComponent<Cell_RumbleBattleCreatureThum> ();

			child.IsSelecting = false;
			child.IsUserCreatureBox = false;
			child.TeamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER;
			child.IsLastCell = (i + 1) == 5;																// 마지막 셀 예외 처리 - 특더 더미데이터 연결 사용으로 인해 팀을 변경할 수 없음

			TargetDraftList.Add (child);

			// 버튼 이벤트 추가

			EventDelegate cd = new EventDelegate (this, "onClickSquad");
			cd.parameters [0].obj = child;
			child.button.onClick.Add (cd);

			child.cachedTransform.localPosition = Position;
			child.cachedTransform.localScale = new Vector3 (0.85f, 0.85f, 0.85f);

			Position += new Vector3 (100, 0, 0);
		}

		// 전투 버튼

		BattleBtnLabel = BattleBtn.GetComponentInChildren<UILabel> ();

		EventDelegate fb = new EventDelegate (this, "onClickFight");
		BattleBtn.onClick.Add (fb);

		// 이펙트
		GameObject particle = Resources.Load ("Prefabs/Particle/UserBattleElectricEffect") as GameObject;
		EletricParticle = NGUITools.AddChild (ParticlePanel.cachedGameObject, particle).GetComponent<ParticleControl> ();
		EletricParticle.cachedTransform.localPosition = new Vector3 (288, 0, 0);
	}

	protected override void onStart ()
	{
		base.onStart ();

		IsPreventHide = true;
		BattleBtn.setEffectSound (new UIButton.EffectSoundStruct ("Sound_Common", "effect_battle_in_1"));
		BattleBtn.PushEffectSound (new UIButton.EffectSoundStruct ("Sound_Common", "effect_battle_in_2"));
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		// 일반 변수

		ViewIndex = 0;

		// 팀 초기화

		for (int i = 0; i < TargetDraftList.Count; i++) 
			TargetDraftList [i].UserCreature = null;

		TargetBattlePointLabel.text = null;

		EletricParticle.Stop ();
		EletricParticle.SetSortingOrder (ParticlePanel.sortingOrder, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);

		// UI

		popupScript.AddGlobalNavi(SingleInstance<StringManager>.Instance.getString("RumbleBattleTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, false, false, false, Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA);

		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_UserBattle", "scroll");

		// 크리쳐 탭을 그려줌

		onClickCreatureSortTab ();

		// 상대 유저 팀 깃발 이동

		TargetTeamFlagTrans.localPosition = new Vector3 (TargetTeamFlagTrans.localPosition.x, -584.0f, TargetTeamFlagTrans.localPosition.z);

		Hashtable FlagAniInfo = new Hashtable ();
		FlagAniInfo.Add ("looptype", iTween.LoopType.none);
		FlagAniInfo.Add ("islocal", true);
		FlagAniInfo.Add ("easetype", iTween.EaseType.easeInExpo);
		FlagAniInfo.Add ("delay", 0.0f);
		FlagAniInfo.Add ("time", 0.5f);
		FlagAniInfo.Add ("position", new Vector3 (TargetTeamFlagTrans.localPosition.x, -384, TargetTeamFlagTrans.localPosition.z));

		iTween.MoveTo (TargetTeamFlagTransObj, FlagAniInfo);

		// 로컬 유저 팀 깃발 이동

		MyTeamFlagTrans.localPosition = new Vector3 (MyTeamFlagTrans.localPosition.x, 584.0f, MyTeamFlagTrans.localPosition.z);

		Hashtable MyFlagAniInfo = new Hashtable ();
		MyFlagAniInfo.Add ("looptype", iTween.LoopType.none);
		MyFlagAniInfo.Add ("islocal", true);
		MyFlagAniInfo.Add ("easetype", iTween.EaseType.easeInExpo);
		MyFlagAniInfo.Add ("delay", 0.0f);
		MyFlagAniInfo.Add ("time", 0.5f);
		MyFlagAniInfo.Add ("position", new Vector3 (MyTeamFlagTrans.localPosition.x, 374, MyTeamFlagTrans.localPosition.z));

		MyFlagAniInfo.Add ("oncompletetarget", gameObject);
		MyFlagAniInfo.Add ("oncomplete", "onFinishMoveEvent");

		iTween.MoveTo (MyTeamFlagTransObj, MyFlagAniInfo);

		// 초기화

		for (int i = 0; i < LineAlphas.Length; i++) 
			LineAlphas [i].alpha = 0;

		// The fight button component is turned off and shows the waiting label until UpdateSquad
		// steps ViewIndex past the last line. Popup_Prevent blocks input until onFinishAlphaEvent
		// hides it.
		BattleBtn.normalSprite = "scale_enter_btn_bg2";
		BattleBtn.BtnSprite.spriteName = BattleBtn.normalSprite;
		BattleBtnLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleWait");
		BattleBtn.enabled = false;

		PopupInstance<Popup_Prevent>.Show ();

		HideUI ();
	}

	/// <summary>
	/// 깃발을 충돌시킴
	/// </summary>
	void onFinishMoveEvent () 
	{
		// Plays the collision effect, then tweens a value from 0 to 1.4 over 0.5 s. That value
		// drives the line alphas, and when the tween finishes it triggers the first reveal.
		SingleInstance<SoundManager>.Instance.playEffect ("Sound_Effect_UserBattle", "bomb");

		EletricParticle.Play ();

		Hashtable MyFlagAniInfo = new Hashtable ();
		MyFlagAniInfo.Add ("looptype", iTween.LoopType.none);
		MyFlagAniInfo.Add ("islocal", true);
		MyFlagAniInfo.Add ("easetype", iTween.EaseType.easeInQuart);
		MyFlagAniInfo.Add ("delay", 0.0f);
		MyFlagAniInfo.Add ("time", 0.5f);
		MyFlagAniInfo.Add ("from", 0.0f);
		MyFlagAniInfo.Add ("to", 1.4f);

		MyFlagAniInfo.Add ("onupdatetarget", gameObject);
		MyFlagAniInfo.Add ("onupdate", "onUpdateAlphaEvent");

		MyFlagAniInfo.Add ("oncompletetarget", gameObject);
		MyFlagAniInfo.Add ("oncomplete", "onFinishAlphaEvent");

		iTween.ValueTo (MyTeamFlagTransObj, MyFlagAniInfo);
	}

	void onUpdateAlphaEvent (float value)
	{
		for (int i = 0; i < LineAlphas.Length; i++) 
		{
			// Each line trails the previous one by 0.1 so they light up in order. At value 0.3 the
			// alphas are 0.3, 0.2, 0.1, 0 and -0.1; at the final 1.4 the fifth line reaches 1.0.
			LineAlphas [i].alpha = value - (0.1f * i);
		}
	}

	void onFinishAlphaEvent ()
	{
		UpdateSquad ();

		PopupInstance<Popup_Prevent>.Hide ();
	}

	/// <summary>
	/// 크리쳐 소팅 목록을 콜백받음
	/// </summary>
	void onClickCreatureSortTab () 
	{
		SetTeamList (CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType);
	}

	/// <summary>
	/// 팀비교가 필요한가?
	/// </summary>
	/// <returns>팀비교를 하여 팀을 바로 설정함.</returns>
	/// <param name="TeamType">팀 타입</param>
	protected override bool IsCompareTeam (ENUM_TEAM_TYPE TeamType)
	{
		return true;
	}

	/// <summary>
	/// 메인드래프트에 크리쳐를 설정함
	/// </summary>
	/// <param name="obj">크리쳐가 클릭된 드래프트</param>
	protected override void onClickSquad (Cell_Creature obj)
	{
		// 지정한 크리쳐가 없다면 RETURN

		if (obj.UserCreature == null) 
			return;

		// Empty cells and creatures not owned by the local player, which includes every opponent
		// cell, do nothing. Only a creature at battle-team position 0 reaches the base handler. A
		// creature already placed shows an error instead, so a placement cannot be undone by
		// clicking it.
		Creature creature = obj.UserCreature;

		// 소유자가 아니라면 RETURN

		if (creature.TargetUser != MonoSingleInstance<AccountManager>.Instance.Player)
			return;

		// 임시 전투 팀에 있는가?

		if (creature.getCreatureTeamPos(SelectTeamType) == 0) 
			base.onClickSquad (obj);
		else PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString("RumbleBattleTeamErrorMessage"), null);
	}

	#region 배틀 팀

	/// <summary>
	/// 전투씬 배틀 상황을 그림
	/// </summary>
	protected override void UpdateSquad ()
	{
		base.UpdateSquad ();

		// 화살표 등록과 연출
			
		if (TargetDraftList.Count > ViewIndex && TargetCreatureList.Count > ViewIndex) 
		{
			// Gives the next opposing creature its 1-based defender position and starts that
			// cell's reveal animation. Nothing is revealed once ViewIndex reaches the length of
			// either list.
			TargetCreatureList [ViewIndex].setCreatureTeamPos (ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER, ViewIndex + 1);
			TargetDraftList [ViewIndex].StartAnimation (TargetCreatureList [ViewIndex]);

			List<Creature> TargetTeamList = TargetUser.Bag.SelectCreatureList (ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);

			for (int i = 0; i < ViewIndex; i++) 
				TargetDraftList [i].UserCreature = TargetDraftList [i].UserCreature;
		}

		for (int i = 0; i < LineAlphas.Length; i++) 
		{
			// The line at the current ViewIndex and the player's cell in the same slot are
			// highlighted, and every other line gets its off sprite.
			if (i == ViewIndex) 
			{
				UserDraftList [i].IsSelecting = true;

				LineAlphas [i].spriteName = StrBuilder.AppendFormat ("match_0{0}_on", i + 1).ToString ();
			} 
			else 
			{
				UserDraftList [i].IsSelecting = false;

				LineAlphas [i].spriteName = StrBuilder.AppendFormat ("match_0{0}_off", i + 1).ToString ();
			}
		}

		ViewIndex++;

		// With five lines the button unlocks on the sixth call, when ViewIndex goes from 5 to 6
		// and exceeds the length.
		if (ViewIndex > LineAlphas.Length) 
		{
			BattleBtn.normalSprite = "scale_enter_btn_bg";
			BattleBtn.BtnSprite.spriteName = BattleBtn.normalSprite;
			BattleBtn.enabled = true;
			BattleBtnLabel.text = SingleInstance<StringManager>.Instance.getString("RumbleBattleFight");
		}

		// 배틀 파워

		TargetBattlePointLabel.text = UserBag.getBattlePointCreatureList (TargetCreatureList, ViewIndex).ToString ("#,#");

		// Both battle-point groups are re-laid out left-aligned with spacing 3 after their text
		// changes.
		NGUIManager.WidgetsSort(MyBattlePointObj, 3f, UIWidget.Pivot.Left, null); 
		NGUIManager.WidgetsSort(TargetBattlePointObj, 3f, UIWidget.Pivot.Left, null); 
	}

	#endregion

	#region 팀 설정

	/// <summary>
	/// 배틀파워 텍스트 설정 - 팀 대전에서만 발생함으로 추가 팀 존재여부 불필요
	/// </summary>
	/// <param name="Point">배틀파워</param>
	protected override void setBattlePointLabel (int Point, ENUM_TEAM_TYPE TeamType)
	{
		// Only the battle team's points update this label. "#,#" adds group separators and shows
		// nothing for zero.
		if (TeamType != SelectTeamType) return;

		// 레이블 텍스트
		TeamBattlePoint.text = Point.ToString ("#,#");
	}

	#endregion

	#region 특수 버튼 - 자동 배치, 이전 라운드 배치

	/// <summary>
	/// 유저가 가진 크리쳐중 최강의 조합으로 스쿼드를 설정함
	/// </summary>
	void onClickAutoBatch () 
	{
		List<Creature> UserCreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList;

		// 최강의 조합을 하기위해 리스트 정렬 (파워를 기준으로 높은순)

		UserCreatureList.Sort (delegate(Creature x, Creature y) 
		{
			return y.Power.CompareTo (x.Power);
		}
		);

		// 설정되지않은 크리처를 목록으로 뽑음

		int Maxrange = TargetCreatureList.Count - ViewIndex + 1; // 최대 반환 갯수 (남은 팀 갯수 만큼)
		// Candidates are capped at TargetCreatureList.Count - ViewIndex + 1. With five opponents
		// that is 5 at ViewIndex 1, right after the first reveal, and 3 at ViewIndex 3. Walking
		// down from the highest power, a creature is taken only if no draft cell and no earlier
		// candidate share its CharNo, so two creatures with one CharNo never both enter.
		List<Creature> CreatureTargetList = new List<Creature> ();

		for (int i = 0; Maxrange > CreatureTargetList.Count && i < UserCreatureList.Count; i++) 
		{
			// 목록 검색
			if (UserDraftList.Find (target => target.UserCreature != null && target.UserCreature.mInfo.CharNo == UserCreatureList [i].mInfo.CharNo) == null 
				&& CreatureTargetList.Find (target => target.mInfo.CharNo == UserCreatureList [i].mInfo.CharNo) == null) 
			{
				// 팀원이 아닌 인원을 타입 별로 집어 넣음

				CreatureTargetList.Add (UserCreatureList [i]);
			}
		}

		// 팀원이 아닌 인원을 정렬한다. 타입 순 차순대로 정렬

		CreatureTargetList.Sort (delegate(Creature x, Creature y) 
		{
			// Role rank: TANKER 0, MILLE_DEALER or RANGE_DEALER 1, SUPPORTER_BUFFER or
			// SUPPORTER_DEBUFFER 2; any other type keeps 0 and sorts with tankers. Equal ranks
			// fall back to higher power first, so a 900 tanker precedes an 800 tanker, and both
			// precede any dealer. setCreatureSquad then receives the candidates in this order.
			int xTypeIndex = 0;
			int yTypeIndex = 0;

			switch (x.mInfo.CharType) 
			{
			case ENUM_CREATURE_TYPE.TANKER: 
				xTypeIndex = 0; 
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER: 
			case ENUM_CREATURE_TYPE.RANGE_DEALER: 
				xTypeIndex = 1; 
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER: 
			case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER: 
				xTypeIndex = 2; 
				break;
			}

			switch (y.mInfo.CharType) 
			{
			case ENUM_CREATURE_TYPE.TANKER: 
				yTypeIndex = 0; 
				break;
			case ENUM_CREATURE_TYPE.MILLE_DEALER: 
			case ENUM_CREATURE_TYPE.RANGE_DEALER: 
				yTypeIndex = 1; 
				break;
			case ENUM_CREATURE_TYPE.SUPPORTER_BUFFER: 
			case ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER: 
				yTypeIndex = 2; 
				break;
			}

			// 타입에 관련한 차순 대입

			if (xTypeIndex == yTypeIndex) return y.Power.CompareTo (x.Power);
			else return xTypeIndex.CompareTo (yTypeIndex);
		}
		);

		// 팀에 넣어줌

		for (int i = 0; i < CreatureTargetList.Count; i++) 
			setCreatureSquad (CreatureTargetList [i]);
	}

	void onClickBeforeBatch () 
	{
		// Previous-round placement is allowed only while ViewIndex is at most 1, which is right
		// after the first reveal; each further reveal pushes it past 1.
		if (ViewIndex > 1) 
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString("RumbleBattleBeforeBatchError2"), null);
			return;
		}

		// ResponseFight refills this list after a successful fight request. When it is empty there
		// is nothing to restore.
		if (MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Count == 0) 
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString("RumbleBattleBeforeBatchError1"), null);
			return;
		}

		List<Creature> list = MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList;

		for (int i = 0; i < list.Count; i++) 
		{
			setCreatureSquad (list [i]);
		}
	}

	#endregion

	#region 포탈 버튼

	/// <summary>
	/// 나가기 이벤트
	/// </summary>
	protected override void onClickExit ()
	{
		// Only asks for confirmation. ResponseExit, passed as the confirm callback, does the
		// clearing and closing.
		PopupInstance<Popup_Confirm>.Show ().setPopupConfirm (String.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"), SingleInstance<StringManager>.Instance.getString("Confirm"), ResponseExit);
	}

	/// <summary>
	/// 종료시 전투 팀을 데이터에서 초기화 시킨다.
	/// </summary>
	void ResponseExit () 
	{
		// Sets every creature in the player's temporary battle team back to position 0. It then
		// notifies FightExitCallback and closes.
		List<Creature> SelectTeamList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList (ENUM_TEAM_TYPE.RUMBLE_BATTLE);

		for (int i = 0; i < SelectTeamList.Count; i++)
			SelectTeamList [i].setCreatureTeamPos (ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);

		if (FightExitCallback != null)
			FightExitCallback ();

		base.onClickExit ();
	}

	#endregion

	#region 배틀 시작

	/// <summary>
	/// 전투 시작
	/// </summary>
	void onClickFight () 
	{
		// Requires every opponent slot to have been revealed. With five opponents, ViewIndex 6
		// passes because 6 - 1 = 5, while ViewIndex 5 is rejected because 5 - 1 = 4.
		if (ViewIndex - 1 < TargetCreatureList.Count) 
		{
			PopupInstance<Popup_Message>.Show ().setMessage (SingleInstance<StringManager>.Instance.getString("RumbleBattleFightError"), null);
			return;
		}

		// 팀 설정

		JSONArray json = new JSONArray();
		// Sends the CharTag of each creature in the temporary battle team as a JSON array under
		// battle_creatures.
		List<Creature> SelectTeamList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList (ENUM_TEAM_TYPE.RUMBLE_BATTLE);

		for (int i = 0; i < SelectTeamList.Count; i++) 
			json.Add(new JSONData(SelectTeamList[i].CharTag));

		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add("battle_creatures", json.ToString());

		SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_battle.php", dic, ResponseFight);
	}

	void ResponseFight(SimpleJSON.JSONNode data)
	{
		SimpleJSON.JSONNode op = data["error"];
		// A response without an error node counts as success. Battle data is readied against the
		// stored opponent, and the draft cells' creatures become the next round's previous
		// placement, in slot order and including null for any empty cell. The popup then closes
		// without the exit confirmation.
		if (op == null)
		{
			SingleInstance<PlayGameManager>.Instance.ReadyBattleDataForUser(BattleStageMode.RUMBLE_BATTLE, _TargetUser);

			MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Clear();

			for(int i = 0; i < UserDraftList.Count; i++)
			{
				MonoSingleInstance<AccountManager>.Instance.Player.RoyalRumbleData.BeforeBattleCreatureList.Add(UserDraftList[i].UserCreature);
			}

			base.onClickExit();
			return;
		}

		// Only season_end is handled: closing its message runs ResponseExit through
		// ResponseSeasonEnd. Any other error code leaves the popup open with nothing shown.
		switch(op.Value)
		{
		case "season_end":
			Popup_Message pm = PopupInstance<Popup_Message>.Show();
			pm.setMessage(SingleInstance<StringManager>.Instance.getString("RumbleBattleSeasonEndMessage"), null);
			pm.exitCallback = ResponseSeasonEnd;
			break;
		}
	}

	void ResponseSeasonEnd () 
	{
		ResponseExit ();
	}

	#endregion
}
