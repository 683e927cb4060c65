/*
 * Arena lobby popup built on the squad-setting base. It lays out a seven-slot ARENA_SEVEN_KNIGHT
 * team, lists the player's creatures sorted by battle point, and shows the entry price and
 * remaining entries. Entering checks the date flag, an optional cash confirmation, both team sizes
 * and resources, then posts the team to the arena-in API. A successful reply clears saved battle
 * data, resets ARENA_BATTLE positions and opens the battle popup, after a price animation when a
 * price was paid. Arena data is requested when absent, and UpdateArena redraws the price and
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

public class Popup_Arena : Popup_SquadSetting<Popup_Arena>
{
	static Popup_Arena()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		
		_PopupName = "Prefabs/UI/Popup/Popup_Arena/Popup_Arena";
	}

	public UIButton DraftBtn;
	public UIButton ArenaInBtn;
	public UIButton DraftRewardBtn;
	public UIButton ArenaTipBtn;
	/// <summary>
	/// Set only through InvalidateContents. While false, the enter button is greyed and
	/// onClickArena shows a date error instead of entering.
	/// </summary>
	bool bCanUse = false;

	public override bool IsEnablePopup { 
		get { 
			return MonoSingleInstance<AccountManager>.Instance.Player.IsOpenContent( "ARENA_BATTLE", true );
		} }

	public UILabel NowArenaInCountLabel;
	public GameObject PriceParentObj;
	public GameObject CreatureListBgObj;
	
	private Transform PriceParentTrans;

	public GameObject SevenKnightBg;
	
	private GameObject JoinCountObj;
	
	/// <summary>
	/// Slot count of the arena team. Entry also requires the ARENA_SEVEN_KNIGHT team to hold at
	/// least this many creatures.
	/// </summary>
	private static int MaxTeamCount = 7;
	public UltimateScroll CreatureListScroll;

	private CommonPrice ArenaInPrice;
	 
	protected override void onInit()
	{
		base.onInit ();

		SelectTeamType = ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT;

		SelectSortType = UserBag.ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH;
		
		PriceParentTrans = PriceParentObj.transform;
		
		setCreatureSortFilterArea( CreatureListBgObj, new Vector3( -12f, 297f, 0f ) );
		
		GameObject CellObj = Resources.Load( "Prefabs/UI/Popup/Common/Cell_CreatureThum" ) as GameObject;

		List<Cell_CreatureThum> ClanList = InitCreatureTeam<Cell_CreatureThum>( SelectTeamType, CellObj, SevenKnightBg, Vector3.zero, Vector3.zero, MaxTeamCount ) ;

		// Slots 0-2 form a top row starting at x = -116, and slots 3-6 a lower row starting at x =
		// -174, each step 116 to the right. For example, slot 2 sits at (116,100), slot 3 at
		// (-174,-60) and slot 6 at (174,-60).
		Vector3 StartPos = new Vector3( -116f, 100f, 0f );
		Vector3 NextAddPos = new Vector3( 116f, 0f, 0f );
		
		for( int i = 0; i < ClanList.Count; ++i )
		{
			EventDelegate Event = new EventDelegate();
			Event.Set( this, "onClickSquad" );
			// The clicked cell itself is passed as onClickSquad's argument.
			Event.parameters[0].obj = ClanList[i];
			
			ClanList[i].button.IsPlayButtonEffect = false;
			ClanList[i].button.onClick.Add( Event );

			if( i == 3 )
			{
				StartPos = new Vector3( -174f, -60f, 0f );
			}

			ClanList[i].cachedTransform.localPosition =  StartPos;
			StartPos += NextAddPos;
		}

		EventDelegate DraftEvent = new EventDelegate();
		DraftEvent.Set( this, "onClickDraft" );
		DraftBtn.onClick.Add(DraftEvent);
		
		EventDelegate ArenaEvent = new EventDelegate();
		ArenaEvent.Set( this, "onClickArena" );
		ArenaInBtn.onClick.Add(ArenaEvent);

		EventDelegate DraftRewardEvent = new EventDelegate();
		DraftRewardEvent.Set( this, "onClickDraftReward" );
		DraftRewardBtn.onClick.Add(DraftRewardEvent);
		
		EventDelegate ArenaTipEvent = new EventDelegate();
		ArenaTipEvent.Set( this, "onClickTip" );
		ArenaTipBtn.onClick.Add(ArenaTipEvent);

		// The count label's parent is the group that is re-sorted after each count update.
		JoinCountObj = NowArenaInCountLabel.cachedTransform.parent.gameObject;
		
		// This price widget under the enter button supplies the type and amount used by the entry
		// checks and the price animation.
		ArenaInPrice = ArenaInBtn.GetComponentInChildren<CommonPrice>();
	}

	protected override void onStart()
	{
		base.onStart ();

		ArenaInBtn.setEffectSound( new UIButton.EffectSoundStruct( "Sound_Effect_StageInfo", "stage_in" ) );
	}

	public GameObject limitObj;
	public UISprite spriteEnter;

	public void InvalidateContents(bool _bCanUse)
	{
		bCanUse = _bCanUse;

		limitObj.SetActive( ! bCanUse );

		if( bCanUse )
		{
			spriteEnter.spriteName = "enter_arena_btn1";
		}
		else
		{
			spriteEnter.spriteName = "enter_arena_btn1_g";
		}
	}

	protected override void UIUpdate()
	{
		base.UIUpdate ();
		
		popupScript.AddGlobalNavi( SingleInstance<StringManager>.Instance.getString( "ArenaTitle" ), GlobalNavigation.ENUM_NAVI_TYPE.TEXT, true,
		                         Item.ENUM_ITEM_BUY_TYPE.GOLD,
		                         Item.ENUM_ITEM_BUY_TYPE.CASH,
		                         Item.ENUM_ITEM_BUY_TYPE.STAMINA,
		                         Item.ENUM_ITEM_BUY_TYPE.GARNET
		                         );		
		
		onClickCreatureSortTab();
		// Without arena data, the init API is requested with no callback; otherwise the price and
		// count are redrawn right away.
		if( MonoSingleInstance<AccountManager>.Instance.Player.ArenaData == null )
		{
			SingleInstance<NetworkManager>.Instance.requestApi( "game_battle_arena/battle_arena_init.php", null, null ); 
		}
		else
		{
			UpdateArena();
		}

		HideUI();

		SingleInstance<TutorialManager>.Instance.CheckTutorial( "", TutorialManager.TutorialStartTrigger.Doing );
	}

	/// <summary>
	/// Reruns the full UIUpdate, including the creature list refresh and the arena data check.
	/// </summary>
	public override void SceneUpdate ()
	{
		base.SceneUpdate ();
		UIUpdate ();
	}

	private void onClickCreatureSortTab()
	{
		SetTeamList( CreatureListScroll, null, MonoSingleInstance<AccountManager>.Instance.Player.Bag.CreatureList, SelectSortType, SelectTeamType, true );
	}

	private void onClickDraft()
	{
		PopupInstance<Popup_ArenaDraft>.Show ();
	}
	
	private void onClickArena()
	{
		if( bCanUse == false ) {
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString("ArenaPopupDateError"), null );
			return;
		}
		
		// Only a positive cash price asks for confirmation; other currencies or a zero price go
		// straight to CallbackArena.
		if( ArenaInPrice._type == Item.ENUM_ITEM_BUY_TYPE.CASH && ArenaInPrice._price > 0 )
		{
			PopupInstance<Popup_Confirm>.Show().setPopupConfirmPrice( string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString( "RumbleBattleDailyEndMessage" ), SingleInstance<StringManager>.Instance.getString( "Confirm" ), CallbackArena, ArenaInPrice._type, ArenaInPrice._price );
		}
		else
		{
			CallbackArena();
		}
	}

	private void CallbackArena()
	{
		// The draft team must also be full, holding at least Popup_ArenaDraft.DraftMaxTeamCount
		// creatures.
		if( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT).Count < MaxTeamCount )
		{
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "ArenaKnightCountError" ), null );
			return;
		}
		
		if( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_DRAFT).Count < Popup_ArenaDraft.DraftMaxTeamCount )
		{
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "ArenaDraftCountError" ), null );
			return;
		}

		// The request is sent only when checkForResource passes for the displayed price type and
		// amount.
		if( MonoSingleInstance<AccountManager>.Instance.checkForResource( ArenaInPrice._type, ArenaInPrice._price, true ) )
		{
			Dictionary<string,string> Lists = new Dictionary<string, string>();
		
			// creature_team_json is added only when IsPreventTeamChangeCheck is false and
			// IsCompareTeam returns false; team_creatures is always sent.
			if( IsPreventTeamChangeCheck == false && IsCompareTeam( SelectTeamType ) == false ) {
				Lists.Add( "creature_team_json", getTeamJsonArray( SelectTeamType ).ToString() );
			}

			Lists.Add( "team_creatures", getTeam( ENUM_TEAM_OPTION_TYPE.TEAM, SelectTeamType ).ToString() );

			SingleInstance<NetworkManager>.Instance.requestApi( "game_battle_arena/battle_arena_in.php", Lists, this.responseArena ); 
		}
	}

	private void responseArena( JSONNode data )
	{
		JSONNode ErrorCheck = data["error"];
		// Any error node in the reply is shown as the same no-opponent message, whatever its
		// content.
		if( ErrorCheck == null )
		{
			// Set after a successful entry so the next entry skips resending the team layout until
			// TeamChangeCallback clears the flag.
			IsPreventTeamChangeCheck = true;
			if( ArenaInPrice._price > 0 )
			{
				PopupInstance<Popup_PriceAnimation>.Show().StartAnimation( ArenaInBtn.cachedTransform.position, data, BattleStart, new Popup_PriceAnimation.PriceData( ArenaInPrice._price, ArenaInPrice._type ) );
			}
			else
			{
				BattleStart( data );
			}
		}
		else
		{
			PopupInstance<Popup_Message>.Show().setMessage( SingleInstance<StringManager>.Instance.getString( "ArenaNoUserMessage" ), null );
		}
	}

	private void BattleStart( JSONNode data )
	{
		// Clears saved battle data for the seven-knight team and gives every ARENA_BATTLE member
		// team position 0 before the battle popup receives the server reply.
		List<Creature> CreatureList = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT);
		for( int i = 0; i < CreatureList.Count; ++i )
		{
			CreatureList[i].ClearSaveBattleDatas();
		}
		
		List<Creature> BattleTeam = MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.ARENA_BATTLE);
		
		for( int i = 0; i < BattleTeam.Count; ++i )
		{
			BattleTeam[i].setCreatureTeamPos( ENUM_TEAM_TYPE.ARENA_BATTLE, 0 );
		}

		Popup_ArenaBattle BattlePopup = PopupInstance<Popup_ArenaBattle>.Show( );
		
		BattlePopup.setJsonData( data );
	}

	private void onClickDraftReward()
	{
		SingleInstance<NetworkManager>.Instance.requestApi( "game_battle_arena/battle_arena_draft_history.php", null, this.ResponseDraftReward ); 
	}

	private void ResponseDraftReward( JSONNode data )
	{
		// The reply body is not read here; the popup shows the draft history held on the player.
		PopupInstance<Popup_ArenaDraftResult>.Show().setDraftResult( MonoSingleInstance<AccountManager>.Instance.Player.ArenaDraftHistory );
	}

	private void onClickTip()
	{
		PopupInstance<Popup_ArenaTip>.Show();
	}

	protected override void updatePopup ()
	{
		base.updatePopup ();
		UpdateArena();
	}

	void UpdateArena()
	{
		if( MonoSingleInstance<AccountManager>.Instance.Player.ArenaData != null )
		{
			Arena.ArenaStmina StaminaData = MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.ArenaStaminaData;
			// The entry price depends on the player's level. A positive price moves the price
			// group to x = 54.5 and shows the widget; otherwise the group moves to x = 30 and the
			// widget is hidden.
			int Price = StaminaData.Price( MonoSingleInstance<AccountManager>.Instance.Player.Level.Value );

			if( Price > 0 )
			{
				PriceParentTrans.localPosition = new Vector3( 54.5f, 0f, 0f );
				ArenaInPrice.cachedGameObject.SetActive( true );
				
				ArenaInPrice.setPrice( Price, StaminaData.StaminaType );
			}
			else
			{
				PriceParentTrans.localPosition = new Vector3( 30.0f, 0f, 0f );
				ArenaInPrice.cachedGameObject.SetActive( false );
			}
			
			NGUIManager.WidgetsSort( PriceParentObj, 25f, UIWidget.Pivot.Center );

			Color CountColor = Color.white;
			// Negative remaining counts show as 0, and 0 is drawn in red. For example, RemainCount
			// 0 with MaxInCount 5 gives "[ff0000]0[-]/5".
			int NowRemainCount = Mathf.Max( 0, MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.RemainCount );
			if( NowRemainCount == 0 )
			{
				CountColor = Color.red;
			}
			
			NowArenaInCountLabel.text = CommonNew.StrBuilder.AppendFormat( "[{0}]{1}[-]/{2}", NGUIText.EncodeColor24( CountColor ), NowRemainCount, MonoSingleInstance<AccountManager>.Instance.Player.ArenaData.MaxInCount ).ToString();
			NGUIManager.WidgetsSort( JoinCountObj, 10f, UIWidget.Pivot.Left );
		}
	}

	protected override bool TeamChangeCallback( Creature creature, ENUM_TEAM_TYPE TeamType, bool IsOneCreature )
	{
		// Only a change that the base reports as needing a sort clears the flag, which forces the
		// team layout to be sent with the next entry.
		bool isSort = base.TeamChangeCallback( creature, TeamType, IsOneCreature );
		
		if( isSort )
		{
			IsPreventTeamChangeCheck = false;
		}
		
		return isSort;
	}
}
