/*
 * Shows a horizontal, animated list of battle mode cells built from BattleMode.BattleModeList,
 * with one cell per list entry. ShowProcess first refreshes giant battle data, and the popup only
 * appears when that update calls back. setBattleModeList builds the scroll once and wires every
 * cell to onClickBattleMode, which opens the popup for the tapped cell's mode type. Later calls
 * only rewind and refresh the cells. Tutorial checks run after entering and after the slide-in
 * animation finishes, and the background sprite's alpha follows the base class's background fade.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class Popup_BattleMode : Popup_ScrollHorizonAnimation<Popup_BattleMode> {
	private UltimateScroll BattleModeScroll;
	private List<Cell_BattleMode> BattleModeCellList;

	// Bg
	public UISprite BgSprite;

	/// <summary>
	/// Blocks touches behind the popup and uses no dimmed background, so there is nothing to tap to
	/// close it, and names the prefab to load.
	/// </summary>
	static Popup_BattleMode () {
		_IsPreventTouch = true;
		_IsBg = false;
		_IsBgExit = false;
		_PopupName = "Prefabs/UI/Popup/Popup_BattleMode/Popup_BattleMode";
	}

	public Popup_BattleMode () {
	}

	protected override void	onInit () {
		base.onInit ();
		BattleModeScroll = GetComponentInChildren<UltimateScroll> ();

		// Registers the giant battle new-icon key with a delay value of 10800 every time the popup
		// initialises.
		NewIcon.setNewListDelay( "GiantBattlePopupNewIcon", 10800 ); 
	}

	protected override void	onEnter () {
		// When an already initialised popup is entered again without a UI update, the cells are
		// rebound here so they reflect the current BattleModeList.
		if ( IsInit && IsUIUpdate == false ) {
			setBattleModeList ();
		}
		
		base.onEnter ();

		if ( IsInit )
			SingleInstance<TutorialManager>.Instance.CheckTutorial( string.Empty, TutorialManager.TutorialStartTrigger.Doing );
	}

	public override bool IsEnablePopup {
		get {
			// Reading the property returns the tutorial manager's check of whether the rumble
			// battle content number is usable.
			return SingleInstance<TutorialManager>.Instance.IsAbleContent( Cell_BattleMode.IsEnableBattleContentNo(BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE), true );
		}
	}

	/// <summary>
	/// Does not call the base, so the popup stays hidden until the giant battle data update
	/// completes and one of the two callbacks calls ShowPopup.
	/// </summary>
	protected override void ShowProcess () {
		//giant battle 상태값 필요해서 개장 팝업에서 바로 올림
		Popup_GiantBattle.UpdateGiantBattleData ( ResponseGiantBattle,ShowPopup );
	}

	protected override void PlayPopupSound () {
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_Common", "effect_popup_in" );
	}

	protected override void UIUpdate () {
		base.UIUpdate();
		popupScript.AddGlobalNavi ( SingleInstance<StringManager>.Instance.getString("UserBattleModeTitle"), GlobalNavigation.ENUM_NAVI_TYPE.TEXT ,true, new Item.ENUM_ITEM_BUY_TYPE[] { Item.ENUM_ITEM_BUY_TYPE.GOLD, Item.ENUM_ITEM_BUY_TYPE.CASH, Item.ENUM_ITEM_BUY_TYPE.STAMINA } );
		
		setBattleModeList();
		// Cells slide in, using the scroll's cell width as the animation offset.
		StartAnimation<Cell_BattleMode>(BattleModeCellList, BattleModeScroll.CellWidth);

		// Alpha starts at 0 so the fade driven through onUpdateBgAlpha begins from invisible.
		BgSprite.alpha = 0;
		StartBgAnimation ();
	}

	protected override void onFinishMoveEvent () {
		base.onFinishMoveEvent ();

		SingleInstance<TutorialManager>.Instance.CheckTutorial( string.Empty, TutorialManager.TutorialStartTrigger.Doing );
	}

	protected override void onUpdateBgAlpha ( float value ) {
		base.onUpdateBgAlpha ( value );

		BgSprite.alpha = value;
	}

	protected override void onFinishBgAlpha () {
		base.onFinishBgAlpha ();
	}

	private void setBattleModeCell(int CellIndex, int index) {
		// Passed to the scroll as its binding callback, which maps a reused cell slot (CellIndex)
		// to a data index.
		BattleModeCellList[CellIndex].UserBattleMode = BattleMode.BattleModeList[index];
	}

	private int getBattleModeCount () {
		return BattleMode.BattleModeList.Count;
	}

	private void setBattleModeList () {
		// The scroll and click wiring are set up only once, because a second pass would add
		// duplicate click handlers to the same cells.
		if ( !BattleModeScroll.IsInit ) {
			GameObject BattleModeCellObj = Resources.Load("Prefabs/UI/Popup/Popup_BattleMode/Cell_battleMode") as GameObject;
			BattleModeCellList = BattleModeScroll.setUltimateScroll<Cell_BattleMode>( BattleModeCellObj, getBattleModeCount, setBattleModeCell);
			for ( int i = 0; i < BattleModeCellList.Count; i ++ ) {
				Cell_BattleMode cell = BattleModeCellList[i];
				// Each cell gets its own depth of -10 per index, so cell 0 sits at z 0 and cell 2
				// at z -20.
				cell.cachedTransform.localPosition = new Vector3( cell.cachedTransform.localPosition.x, cell.cachedTransform.localPosition.y, -10 * i );
				EventDelegate continueDel			= new EventDelegate();
				// The handler is bound by method name, so renaming onClickBattleMode silently
				// breaks every cell's click.
				continueDel.Set( this, "onClickBattleMode" );
				// The cell itself is the parameter, which lets one shared handler know which mode
				// was tapped.
				continueDel.parameters[ 0 ].value	= cell;
				cell.Button.onClick.Add( continueDel );
			}
		}
		// Every call rewinds to the first cell and asks all cells to re-read their data.
		BattleModeScroll.ResetPosition(0);
		BattleModeScroll.CallNotiAllCell();
	}

	private void onClickBattleMode ( Cell_BattleMode cell ) {
		// Only the arena popup receives the mode's IsAbleContentDay value, and a mode type not
		// listed here does nothing when tapped.
		switch(cell.UserBattleMode.ModeType) {
		case BattleMode.ENUM_BATTLE_MODE_TYPE.ARENA_BATTLE 		: // 아레나= PVP
			PopupInstance<Popup_Arena>.Show ().InvalidateContents ( cell.UserBattleMode.IsAbleContentDay );
			break;
		case BattleMode.ENUM_BATTLE_MODE_TYPE.RUMBLE_BATTLE 	: // 럼블
			PopupInstance<Popup_RumbleBattle>.Show ();
			break;
		case BattleMode.ENUM_BATTLE_MODE_TYPE.GIANT_BATTLE		: // 자이언 = 정복 
			PopupInstance<Popup_GiantBattle>.Show ();
			break;
		case BattleMode.ENUM_BATTLE_MODE_TYPE.GATE_DEFENCE		: // 큰절 = 수호
			PopupInstance<Popup_GateDefence>.Show ();
			break;
		}
	}

	// 스펙별 네트워크 처리 콜백함수들
	private void ResponseGiantBattle ( JSONNode data ) {
		// The response data is ignored, and the callback only reveals the popup.
		ShowPopup();
	}
}
