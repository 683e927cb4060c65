using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;

// Readies and ends a battle; holds what the battle classes read and what carries to the next one.
public class PlayGameManager : SingleInstance<PlayGameManager>
{
	public enum ENUM_PLAY_GAME_POSITION { FRONT = 1, LEFT, RIGHT }

	// Popup_SceneLoading index of the gate defense loading cell.
	const int GateDefenseLoadingIndex = 100;

	public Stage TargetStage;
	public JSONNode jsonNode;
	public List<Buff> buffList;
	public BattleStageMode battleMode;
	public StageRepeat StageRepeatData;
	public Creature demoAbility;
	public int userFocusItemNo;
	public bool isPlayGameOn;
	public bool IsEnableGateAutoSkill;

	// Carried from one gate defense gate to the next; reset when a new play starts.
	public int gateDefenseBattleStartNo;
	public int useRevivePotionCount;
	public int useHealPotionCount;
	public float saveCharacterSoulGageCount;
	public SummonGiantTimerInfo saveGiantTimerInfo;

	// Developer test mode (WorldMapObj.onClickTest).
	public int[] TestNo = { 4, 5, 3006 };
	public int TestLevel = 30;
	public int TestRarity = 0;
	public int[] TestAiOn = { };
	public int[] TestMonsterNo = { 1001, 1002 };
	public int TestMonsterLevel = 30;
	public int TestMonsterRarity = 0;
	public int[] TestMonsterAiOn = { };

	public PlayGameManager()
	{
		initDatas();
	}

	// isNewPlay false (the next gate) keeps the carried data; isSceneLoading shows Popup_SceneLoading.
	public void ReadyPlayGame(BattleStageMode mode, JSONNode data = null, List<Buff> buffList = null, bool isNewPlay = true, bool isSceneLoading = true)
	{
		DestroyBattleManagers();
		this.jsonNode = data;
		SingleInstance<BattleStageManager>.Instance.ReadyBattleData(mode, data, buffList);
		StartPlayGame(mode, buffList, isNewPlay, isSceneLoading);
	}

	public void ReadyBattleDataForUser(BattleStageMode mode, User targetUser, List<Buff> buffList = null)
	{
		DestroyBattleManagers();
		SingleInstance<BattleStageManager>.Instance.ReadyBattleDataForUser(mode, targetUser, buffList);
		StartPlayGame(mode, buffList, true, true);
	}

	void StartPlayGame(BattleStageMode mode, List<Buff> buffList, bool isNewPlay, bool isSceneLoading)
	{
		this.battleMode = mode;
		this.buffList = buffList;
		if (isNewPlay)
		{
			ResetCarryDatas();
			this.gateDefenseBattleStartNo = MonoSingleInstance<AccountManager>.Instance.Player.GateNo;
		}
		this.isPlayGameOn = true;

		// A battle started from the battle scene replaces it; otherwise it is pushed, so exit pops back.
		bool isPush = Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) != 0;
		Scene.ShowScene(Scene.BattleSceneName, isPush, isSceneLoading, mode == BattleStageMode.GATE_DEFENSE ? GateDefenseLoadingIndex : -1);
	}

	// isLobby true goes to the lobby, else back to the scene the battle was entered from.
	public void SetPlayGameExit(bool isLobby = false)
	{
		if (isLobby)
		{
			SetPlayGameExitLobby();
			return;
		}

		this.StageRepeatData = null;
		DestroyBattleManagers();
		Scene.PopScene();
	}

	public void SetPlayGameExitLobby()
	{
		this.StageRepeatData = null;
		DestroyBattleManagers();
		Scene.ClearAllScene();
		Scene.ShowScene("LobbyScene", false, false, -1);
	}

	public void DestroyBattleManagers()
	{
		this.isPlayGameOn = false;
		Time.timeScale = 1f;

		SingleInstance<BattleStageManager>.Instance.Destroy();
		SingleInstance<BattleDataManager>.Instance.Destroy();
		SingleInstance<CreateCharacterManager>.Instance.Destroy();
		SingleInstance<ActiveActionManager>.Instance.Destroy();
		SingleInstance<BattleSceneManager>.Instance.Destroy();
	}

	public void initDatas()
	{
		this.TargetStage = null;
		this.jsonNode = null;
		this.buffList = null;
		this.battleMode = BattleStageMode.ADVENTURE;
		this.StageRepeatData = null;
		this.demoAbility = null;
		this.userFocusItemNo = 0;
		this.isPlayGameOn = false;
		this.IsEnableGateAutoSkill = false;
		this.gateDefenseBattleStartNo = 0;
		ResetCarryDatas();
	}

	void ResetCarryDatas()
	{
		this.useRevivePotionCount = 0;
		this.useHealPotionCount = 0;
		this.saveCharacterSoulGageCount = 0f;
		// A default SummonGiantTimerInfo does not read back 0 (its fields are encoded), so the cool is set.
		this.saveGiantTimerInfo = default(SummonGiantTimerInfo);
		this.saveGiantTimerInfo.giantStartSkillCool = 0f;
	}

	public bool IsPvpMode(BattleStageMode mode)
	{
		switch (mode)
		{
			case BattleStageMode.ARENA_BATTLE:
			case BattleStageMode.RUMBLE_BATTLE:
			case BattleStageMode.GUILD_GREAT_BATTLE:
				return true;
		}
		return false;
	}

	public StageAutoPause GetAutoBtn()
	{
		return SingleInstance<BattleDataManager>.Instance.getSceneControl().StageAuto;
	}

	// Loads a creature's spine bundles (body and throw effect) ahead of use.
	public void setCommonCreaturePreloadBundle(int charNo, CreatureCostume costume = null, bool isCompressed = true)
	{
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(SingleInstance<SpineManager>.Instance.getSpinePath(charNo, costume), "ChaSkeletonData", isCompressed);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(SingleInstance<SpineManager>.Instance.getThrowSpinePath(charNo, costume), "EffectSkeletonData", isCompressed);
	}

	// After login, preloads the creatures of the player's selected team.
	public void SetPreloadUserResource()
	{
		User player = MonoSingleInstance<AccountManager>.Instance.Player;
		List<Creature> team = player.Bag.SelectCreatureList(player.SelectPveTeamType);
		for (int i = 0; i < team.Count; i++)
		{
			setCommonCreaturePreloadBundle(team[i].mInfo.CharNo, team[i].Costume);
		}
	}

	public void LogDatas(string logType, BattleStageMode mode, Stage stage, int waveNo)
	{
		Debug.Log(CommonNew.StrBuilder.AppendFormat("[PlayGame] {0} mode:{1} stage:{2}-{3} wave:{4}", logType, mode,
			stage != null ? stage.MainNo : 0, stage != null ? stage.StageNo : 0, waveNo).ToString());
	}
}
