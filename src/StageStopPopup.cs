/*
 * Pause popup for a battle stage. It mirrors the sound and vibration settings from SoundManager,
 * resumes the battle when closed, and leaves the stage through a confirm dialog whose callback
 * depends on the stage mode. Arena and rumble-style exits reset team placements first, and an
 * arena exit may go through a server request that ends in a result popup.
 */
using UnityEngine;

public class StageStopPopup : PopupInstance<StageStopPopup>
{ 
	bool isOn = false;

	public UIButton					ResumeBtn;
	public UIButton					ExitBtn;
	public BtnCheck					BgmCheck;
	public BtnCheck					EffectCheck;
	public BtnCheck					VibrateCheck;

	System.Action ExitLoseGameCall;
	
	/// <summary>
	/// Sets PopupInstance's static options for this popup type before any Show: background on,
	/// background exit off, touch blocking on, and the prefab path to load.
	/// </summary>
	static StageStopPopup()
	{
		_IsBg = true;
		_IsBgExit = false;
		_IsPreventTouch = true;
		_PopupName = "Prefabs/PlayGame/StageStopPopup";
	}

	protected override void onInit()
	{
		base.onInit();

		// The buttons are bound by method name through EventDelegate, so renaming onClickResume or
		// onClickGameEnd also requires changing these strings.
		var resumeEvt = new EventDelegate();
		resumeEvt.Set(this, "onClickResume");
		ResumeBtn.onClick.Add(resumeEvt);

		var exitEvt = new EventDelegate();
		exitEvt.Set(this, "onClickGameEnd");
		ExitBtn.onClick.Add(exitEvt);

		this.BgmCheck.ClickCallback = this.onClickBgm;
		this.EffectCheck.ClickCallback = this.onClickEffect;
		this.VibrateCheck.ClickCallback = this.onClickVibrate;
	}

	protected override void UIUpdate ()
	{
		base.UIUpdate ();

		// Refreshes each toggle from SoundManager so the popup opens showing the current settings.
		// The click handlers below copy toggle state back the other way.
		this.BgmCheck.IsEnable = SoundManager.Instance.IsBgSound;
		this.EffectCheck.IsEnable = SoundManager.Instance.IsEffectSound;
		this.VibrateCheck.IsEnable = SoundManager.Instance.IsVibrate;
	}

	void onClickBgm()
	{
		SoundManager.Instance.IsBgSound = this.BgmCheck.IsEnable;
	}
	
	void onClickEffect()
	{
		SoundManager.Instance.IsEffectSound = this.EffectCheck.IsEnable;
	}

	void onClickVibrate()
	{
		SoundManager.Instance.IsVibrate = this.VibrateCheck.IsEnable;
	}
	
	void onClickResume()
	{
		// Un-pauses the battle before closing the popup. The overridden onClickExit also comes
		// through here.
		SingleInstance<BattleDataManager>.Instance.SetAllStop( false );
		
		base.onClickExit();
	}

	void onClickGameEnd()
	{
		onClick_Out();
	}
	
	void RecoverObjects()
	{
	}
	
	void onClick_Out()
	{
		switch (SingleInstance<BattleStageManager>.Instance.stageMode)
		{
			case BattleStageMode.ARENA_BATTLE:
				// The callback is kept in ExitLoseGameCall and handed to the confirm dialog, so
				// teams are reset only after the player confirms.
				ExitLoseGameCall = ArenaExitGame;
				var _arenaPopup = PopupInstance<Popup_Confirm>.Show();
				_arenaPopup.setPopupConfirm( string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"), SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall );
				break ;
			case BattleStageMode.RUMBLE_BATTLE:
				ExitLoseGameCall = RumbleBattleExitGame;
				var _rbPopup = PopupInstance<Popup_Confirm>.Show();
				_rbPopup.setPopupConfirm( string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"), SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall );
				break ;
				
			case BattleStageMode.GUILD_GREAT_BATTLE:
				// Guild great battle reuses the rumble exit, which resets the RUMBLE_BATTLE team
				// slots.
				ExitLoseGameCall = RumbleBattleExitGame;
				var _ggbPopup = PopupInstance<Popup_Confirm>.Show();
				_ggbPopup.setPopupConfirm( string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"), SingleInstance<StringManager>.Instance.getString("Confirm"), ExitLoseGameCall );
				break ;
			default :
			{
				// Any other mode exits straight after confirmation, with no team reset.
				var popup = PopupInstance<Popup_Confirm>.Show();
				popup.setPopupConfirm( string.Empty, Color.white, SingleInstance<StringManager>.Instance.getString("RumbleBattleBattleExit"), SingleInstance<StringManager>.Instance.getString("Confirm"), ExitGame );
			}
			break ;
		}
	}
	
	void ArenaExitGame()
	{
		// Clears saved battle data on the ARENA_SEVEN_KNIGHT creatures and moves each ARENA_BATTLE
		// creature to team slot 0 before leaving.
		var select = AccountManager.Instance.Player.Bag.SelectCreatureList( ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT );
		int cnt = 0;
		for( ; cnt < select.Count; cnt++)
		{
			select[cnt].ClearSaveBattleDatas();
		}
		
		var select2 = AccountManager.Instance.Player.Bag.SelectCreatureList( ENUM_TEAM_TYPE.ARENA_BATTLE );
		for( int i = 0; i < select2.Count; i++)
		{
			select2[i].setCreatureTeamPos( ENUM_TEAM_TYPE.ARENA_BATTLE, 0 );
		}
		
		// After round 1, the server is told the arena run has ended, and the result popup opens
		// from the response. In round 1 or lower, the game exits directly.
		if( AccountManager.Instance.Player.ArenaData.UserArenaRound > 1 )
		{
			SingleInstance<NetworkManager>.Instance.requestApi( "game_battle_arena/battle_arena_end.php", null, ResponseArenaExit );
		}
		else
		{
			ExitGame();
		}
	}
	
	void ResponseArenaExit( SimpleJSON.JSONNode data )
	{
		var popup = PopupInstance<Popup_ArenaBattleResult>.Show();
		popup.setBattleHistory( AccountManager.Instance.Player.ArenaBattleHistory );
	}
	
	void RumbleBattleExitGame()
	{
		var selectDefence = AccountManager.Instance.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
		for (int idx = 0 ; idx < selectDefence.Count ; ++idx)
		{
			Creature creature = selectDefence[idx];
			creature.setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);
		}
		ExitGame();
	}
	
	void ExitGame()
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit( false );
	}
	
	/// <summary>
	/// Routes the popup's close handler through onClickResume, so closing by this path also clears
	/// the battle stop.
	/// </summary>
	protected override void onClickExit()
	{
		this.onClickResume();
	}
}
