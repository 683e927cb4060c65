/*
 * Keeps the state of one battle in a singleton. ReadyBattleData resets the wave and stage numbers
 * and fills readyMonsterList with MonsterInfo entries, which come from a target user's defender
 * team, from fixed demo or test numbers, or from a server JSON reply parsed by responseBattleData.
 * During play, setInfoMonsters and GetSelectedMonster hand out each wave's creatures, while
 * removeReadyMonster and isWaveMonsterAllDead track progress. SetWaveFinishStatus freezes the
 * field at the end of a wave, and setNextBattleMoving marches everyone to the next one. At the
 * end, each mode's Request...FinishNetwork method stores a caller callback, builds parameters
 * through SendParamsInfo and posts them; the matching handler stores the reply on PlayGameManager
 * and then invokes that callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using static CommonNew;
using SimpleJSON;

using UnityEngine;

/// <summary>
/// Singleton. Methods below reach the same fields both through this and through
/// SingleInstance&lt;BattleStageManager&gt;.Instance.
/// </summary>
public class BattleStageManager : SingleInstance<BattleStageManager>
{
    /// <summary>
    /// Parameterless callback passed to a Request...FinishNetwork method. It runs after the server
    /// reply has been stored in PlayGameManager.jsonNode.
    /// </summary>
    public delegate void BattleResponseDelegate();

    /// <summary>
    /// Caller callback for the pending finish request. Each Request... method overwrites it, so
    /// every reply that arrives calls whichever callback was stored last.
    /// </summary>
    private BattleResponseDelegate outResponseFinish = null;
    /// <summary>
    /// Handler passed to NetworkManager.requestApi. Each request method sets it to the private
    /// response method that matches its kind of result.
    /// </summary>
    private Action<JSONNode> innerResponseFinish = null;
    /// <summary>
    /// Buffs given to ReadyBattleData. Each call replaces them, and they are null when that call
    /// passes none.
    /// </summary>
    public List<Buff> userBuffList = null;

    /// <summary>
    /// Team slot that fights for the player. ReadyBattleData takes it from the player's PVE
    /// selection, then overrides it for guild, rumble and arena. responseBattleData also uses it to
    /// pick the pvp target's enemy creatures, and CharacterReadyAbility uses it to build the ally
    /// list.
    /// </summary>
    public ENUM_TEAM_TYPE teamType = ENUM_TEAM_TYPE.PVE_1;

	/// <summary>
	/// Decides how enemies are built, which branch runs in the post-processing and wave-moving
	/// code, and which advent-dungeon rules apply.
	/// </summary>
	public BattleStageMode stageMode = BattleStageMode.ADVENTURE;
    /// <summary>
    /// SetWaveFinishStatus stops this timer when it is set. Destroy clears it.
    /// </summary>
    public BattleTimer battleTimer = null;
    /// <summary>
    /// Reward boxes from the latest stage-end reply. responseBattleStageNetwork empties the list
    /// and then appends drop boxes, first-clear, clear and drop items, in that order.
    /// </summary>
    public List<StageRewardBox> stageRewardItems = new List<StageRewardBox>();
    public StageRewardBox StageClearReward = null;
    public StageRewardBox StageAllStarReward = null;
    public StageRewardBox StageRareMonsterReward = null;

	public ClearReward ClearRewards = new ClearReward();
	public ClearReward DropRewards = new ClearReward();
	public ClearReward FirstClearReward = new ClearReward();
    public ClearReward AccClearReward = new ClearReward();

	/// <summary>
	/// Filled by responseGiantBattleNetwork with every object in the player's bag at the time the
	/// reply arrives.
	/// </summary>
	public List<CommonObj> CommonRewardItems = new List<CommonObj>();

    /// <summary>
    /// Highest monIncomeStage among the ready entries. For example, entries in waves 1, 1, 2 and 3
    /// give 3. It is 0 when nothing was added.
    /// </summary>
    public int TotalWaveCount
    {
        get { return totalWaveCount; }
    }
    /// <summary>
    /// AddMonsterInfo raises this by one per call, and ClecrMonsterInfo resets it.
    /// GetSelectedMonster compares it with DeadMonsterCount.
    /// </summary>
    public int TotalMonsterCount
    {
        get { return totalMonsterCount; }
        set { totalMonsterCount = value; }
    }
    /// <summary>
    /// Reset by ClecrMonsterInfo. Once it is at or above TotalMonsterCount, GetSelectedMonster
    /// returns null.
    /// </summary>
    public int DeadMonsterCount
    {
        get { return deadMonsterCount; }
        set { deadMonsterCount = value; }
    }
    public Stage Stage
    {
        get { return this.targetStage; }
        set { this.targetStage = value; }
    }
    public int BigStageNo
    {
        get { return bigStageNo; }
        set { bigStageNo = value; }
    }
    public int SubStageNo
    {
        get { return subStageNo; }
        set { subStageNo = value; }
    }
	/// <summary>
	/// Current wave, starting at 1. setNextBattleMoving raises it, and isWaveMonsterAllDead and
	/// readyMovoNextSubStagePos read it.
	/// </summary>
	public int BattleWaveNo
    {
		get { return battleWaveNo; }
		set { battleWaveNo = value; }
	}

    public int iClearPoint = 0;

    /// <summary>
    /// Static, so it is shared by every instance. It holds the loaded touch-block prefab until
    /// touch prevention is switched off, which sets it back to null.
    /// </summary>
    private static GameObject touchPreventObj = null;

    /// <summary>
    /// Info for every monster registered through AddMonsterInfo. Its length follows
    /// TotalMonsterCount.
    /// </summary>
    private List<MonsterInfo> monsterInfoList = new List<MonsterInfo>();
    /// <summary>
    /// Per-wave queues that setInfoMonsters fills and GetSelectedMonster drains from the front.
    /// Normal monsters are kept apart from bosses.
    /// </summary>
    private List<CreatureBasic> normalMonsterList = new List<CreatureBasic>();
    private List<CreatureBasic> bossMonsterList = new List<CreatureBasic>();

    /// <summary>
    /// Every enemy planned for the battle across all waves, kept in the order built; each entry's
    /// monIncomeStage gives its wave. ReadyBattleData clears it, and removeReadyMonster shortens
    /// it.
    /// </summary>
    public List<MonsterInfo> readyMonsterList = new List<MonsterInfo>();
    /// <summary>
    /// The tags of these entries are sent as clear_monsters. ReadyBattleData clears the list.
    /// </summary>
    public List<MonsterInfo> clearMonsterList = new List<MonsterInfo>();
    /// <summary>
    /// Ally list rebuilt by PreloadAllCharacterDatas through CharacterReadyAbility.
    /// </summary>
    public List<Creature> readyBattleCharacterAbility = new List<Creature>();
    /// <summary>
    /// Set to the first PVE_1 creature of the battle_friend user found in a server reply.
    /// </summary>
    public Creature friendAbility = null;
    public Creature demoAbility = null;

    /// <summary>
    /// Stage and wave numbers start at 1. ReadyBattleData resets them and copies the main and stage
    /// numbers from PlayGameManager.TargetStage when one is set.
    /// </summary>
    private int bigStageNo = 1;
    private int subStageNo = 1;
    private int battleWaveNo = 1;

    private int totalMonsterCount = 0;
    private int deadMonsterCount = 0;
    private int totalWaveCount = 0;

    public bool isFriendOn = false;    
    /// <summary>
    /// Mirrors the last argument passed to setPreventTouchOn.
    /// </summary>
    public bool isTouchPreventStatus = false;
    public bool isPlayGamePause = false;
    private Stage targetStage = null;

	/// <summary>
	/// Opponent whose defender team becomes the enemies. ReadyBattleDataForUser sets it, or
	/// responseBattleData sets it from pvp_target. The guild, rumble and arena branches of
	/// ReadyBattleData dereference it, so it must be set before those modes start.
	/// </summary>
	public User userPvpPlayer = null;

	#region Ready Battle Map Stage Data Queue
	/// <summary>
	/// Runs the base teardown first, then empties the reward, monster and ready lists and drops the
	/// timer, touch prefab, friend and demo references. Counters, stage numbers, teamType and
	/// userPvpPlayer keep their values.
	/// </summary>
	public override void Destroy ()
	{
		base.Destroy ();

		this.StageClearReward = null;
		this.StageAllStarReward = null;
		this.StageRareMonsterReward = null;
		this.stageRewardItems.Clear ();
        this.CommonRewardItems.Clear();

		this.monsterInfoList.Clear ();
		this.normalMonsterList.Clear ();
		this.bossMonsterList.Clear ();
		this.readyMonsterList.Clear ();
		this.clearMonsterList.Clear ();

		this.battleTimer = null;
		touchPreventObj = null;
		this.friendAbility = null;
		this.demoAbility = null;
	}

	/// <summary>
	/// Sets the opponent before ReadyBattleData runs, because that method's guild, rumble and arena
	/// branches read userPvpPlayer immediately. Null is passed for data and buffs, so
	/// responseBattleData is skipped and userBuffList becomes null.
	/// </summary>
	public void ReadyBattleDataForUser (BattleStageMode battleMode, User TargetUser, List<Buff> buffList = null)
	{
		SingleInstance<BattleStageManager>.Instance.userPvpPlayer = TargetUser;
		ReadyBattleData (battleMode, null, null);
	}

    /// <summary>
    /// Resets the ready lists, the wave total and the stage and wave numbers, then fills
    /// readyMonsterList according to mode. Guild, rumble and arena turn the opponent's defender
    /// creatures into wave 1. Demo adds three fixed entries, and test adds the non-zero
    /// TestMonsterNo values. Every other mode gets its enemies only from data, which is parsed last
    /// and appended after any entries the mode built.
    /// </summary>
    public void ReadyBattleData(BattleStageMode battleMode, JSONNode data, List<Buff> buffList = null)
    {
        this.readyMonsterList.Clear();
        this.clearMonsterList.Clear();
        this.totalWaveCount = 0;

        this.BigStageNo = 1;
        this.SubStageNo = 1;
        this.battleWaveNo = 1;
        this.userBuffList = buffList;

        // Without a target stage, both numbers stay at 1.
        if(SingleInstance<PlayGameManager>.Instance.TargetStage != null)
        {
            this.BigStageNo = SingleInstance<PlayGameManager>.Instance.TargetStage.MainNo;
            this.SubStageNo = SingleInstance<PlayGameManager>.Instance.TargetStage.StageNo;
        }

        this.stageMode = battleMode;
		// Default team slot. The guild, rumble and arena cases below replace it with their own
		// slot.
		this.teamType = MonoSingleInstance<AccountManager>.Instance.Player.SelectPveTeamType;

        switch(stageMode){
			case BattleStageMode.GUILD_GREAT_BATTLE:
			{
				this.teamType = ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE;
				// The player fights with the guild battle slot set above. The enemies come from
				// the opponent's guild defender slot.
				List<Creature> guildAbility = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER);
				for( int i=0; i<guildAbility.Count; ++i ){
					MonsterInfo monInfo;
					monInfo = new MonsterInfo();
					Creature tempC = guildAbility[i];
					monInfo.monTag = tempC.CharTag;
					monInfo.monItem = string.Empty;
					monInfo.monNo = tempC.mInfo.CharNo;
					monInfo.monType = ENUM_MONSTER_TYPE.GUILD_NANTOO_BATTLE;
					monInfo.monPower = tempC.Power;
					// Every entry built from an opponent uses start HP -1, no item, multipliers of
					// 1 and wave 1, so the whole defender team appears in the first wave.
					monInfo.monStartHp = -1;
					monInfo.monAttPowerful = 1f;
					monInfo.monDefPowerful = 1f;
					monInfo.monHpPowerful = 1f;
					monInfo.monIncomeStage = 1;
					
					this.setReadyMonsterAdd( monInfo );
				}
			}
			break;
			case BattleStageMode.RUMBLE_BATTLE:
			{
				this.teamType = ENUM_TEAM_TYPE.RUMBLE_BATTLE;

                // Same layout as the guild case: the player uses the rumble slot and the enemies
                // come from the opponent's rumble defender slot.
                List<Creature> RumbleAbility = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER);
                for (int i = 0; i < RumbleAbility.Count; ++i)
                {
                    MonsterInfo monInfo;
                    monInfo = new MonsterInfo();
                    Creature tempC = RumbleAbility[i];
                    monInfo.monTag = tempC.CharTag;
                    monInfo.monItem = string.Empty;
                    monInfo.monNo = tempC.mInfo.CharNo;
                    monInfo.monType = ENUM_MONSTER_TYPE.RUMBLE_BATTLE;
                    monInfo.monPower = tempC.Power;
                    monInfo.monStartHp = -1;
                    monInfo.monAttPowerful = 1f;
                    monInfo.monDefPowerful = 1f;
                    monInfo.monHpPowerful = 1f;
                    monInfo.monIncomeStage = 1;

                    this.setReadyMonsterAdd(monInfo);
                }
			}
			break;
			case BattleStageMode.ARENA_BATTLE:
			{
				this.teamType = ENUM_TEAM_TYPE.ARENA_BATTLE;
				// Unlike guild and rumble, arena reads the opponent's creatures from the same slot
				// the player uses, which is the teamType set just above.
				List<Creature> ArenaAbility = SingleInstance<BattleStageManager>.Instance.userPvpPlayer.Bag.SelectCreatureList(this.teamType);
				for( int i=0; i<ArenaAbility.Count; ++i ){
					MonsterInfo monInfo;
					monInfo = new MonsterInfo();
					Creature tempC = ArenaAbility[i];
					monInfo.monTag = tempC.CharTag;
					monInfo.monItem = string.Empty;
					monInfo.monNo = tempC.mInfo.CharNo;
					monInfo.monType = ENUM_MONSTER_TYPE.ARENA_BATTLE;
					monInfo.monPower = tempC.Power;
					monInfo.monStartHp = -1;
					monInfo.monAttPowerful = 1f;
					monInfo.monDefPowerful = 1f;
					monInfo.monHpPowerful = 1f;
					monInfo.monIncomeStage = 1;
					
					this.setReadyMonsterAdd( monInfo );
				}
			}
			break;
            case BattleStageMode.DEMO_CREATURE:
            {
                // Turns auto control off for the demo battle, as the test case below does too.
                SingleInstance<GameManager>.Instance.IsAutoStatus = false;
                // Three entries, all in wave 1: number 1001 at power 110, then 1001 and 1002 at
                // power 1. Each has an HP multiplier of 100, and none sets monStartHp.
                MonsterInfo monInfo = new MonsterInfo();
                monInfo.monTag = 0;
                monInfo.monItem = null;
                monInfo.monNo = 1001;
                monInfo.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo.monPower = 110;
                monInfo.monAttPowerful = 1f;
                monInfo.monDefPowerful = 1f;
                monInfo.monHpPowerful = 100f;
                monInfo.monIncomeStage = 1;

                MonsterInfo monInfo1 = new MonsterInfo();
                monInfo1.monTag = 0;
                monInfo1.monItem = null;
                monInfo1.monNo = 1001;
                monInfo1.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo1.monPower = 1;
                monInfo1.monAttPowerful = 1f;
                monInfo1.monDefPowerful = 1f;
                monInfo1.monHpPowerful = 100f;
                monInfo1.monIncomeStage = 1;

                MonsterInfo monInfo2 = new MonsterInfo();
                monInfo2.monTag = 0;
                monInfo2.monItem = null;
                monInfo2.monNo = 1002;
                monInfo2.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                monInfo2.monPower = 1;
                monInfo2.monAttPowerful = 1f;
                monInfo2.monDefPowerful = 1f;
                monInfo2.monHpPowerful = 100f;
                monInfo2.monIncomeStage = 1;

                this.setReadyMonsterAdd(monInfo);
                this.setReadyMonsterAdd(monInfo1);
                this.setReadyMonsterAdd(monInfo2);
                break;
            }
			case BattleStageMode.TEST_MODE:
			{
                SingleInstance<GameManager>.Instance.IsAutoStatus = false;
                for (int i = 0; i < SingleInstance<PlayGameManager>.Instance.TestMonsterNo.Length; ++i)
                {
                    int testNo = SingleInstance<PlayGameManager>.Instance.TestMonsterNo[i];
                    
                    // Zero slots are skipped. An array holding only zeros leaves readyMonsterList
                    // empty and TotalWaveCount at 0, and every other number lands in wave 1 at
                    // power 1.
                    if (testNo == 0)
                        continue;

                    MonsterInfo monInfo = new MonsterInfo();
                    monInfo.monNo = testNo;
                    monInfo.monType = ENUM_MONSTER_TYPE.DEMO_MONSTER;
                    monInfo.monPower = 1;
                    monInfo.monAttPowerful = 1f;
                    monInfo.monDefPowerful = 1f;
                    monInfo.monHpPowerful = 1f;
                    monInfo.monIncomeStage = 1;
                    monInfo.monTag = 0;
                    monInfo.monItem = null;

                    this.setReadyMonsterAdd(monInfo);
                }
			}
			break;
        }

        // Server data is appended after any mode-built entries. When data is null, modes that
        // build nothing above start with no enemies.
        if (data != null)
            responseBattleData(data);
    }

    /// <summary>
    /// Every ready enemy is added through here. It sets the giant flag from the monster number,
    /// appends the entry and updates the wave total.
    /// </summary>
    private void setReadyMonsterAdd(MonsterInfo monInfo)
    {
        //giant 몬스터인지 체크해주기
        monInfo.isGiant = CheckGiantNo(monInfo.monNo);
        
        this.readyMonsterList.Add(monInfo);
        // totalWaveCount only grows; it becomes the highest wave number seen and is reset by
        // ReadyBattleData at the start of each battle.
        if (this.totalWaveCount <= monInfo.monIncomeStage)
        {
            this.totalWaveCount = monInfo.monIncomeStage;
        }
    }

    /// <summary>
    /// Returns true for 901 through 999 and for exactly 2000. For example, 950 and 2000 give true,
    /// while 900, 1000 and 1001 give false.
    /// </summary>
    public bool CheckGiantNo(int no)
    {
        bool ret = false;
        //900이상이고 1000미만은 기간틱 번호와 겹치기때문에 그영역은 예외체크, 레이드 보스는 중복 아니라서 추가 체크
        if ((no > 900 && no < 1000) || no == 2000)
        {
            ret = true;
        }
        return ret;
    }

	/// <summary>
	/// Turns a server reply into ready enemies. A stage node yields waves from stage.stages, where
	/// each wave is an array of seven-field monster arrays. Otherwise a pvp_target node builds the
	/// opponent and places its team in wave 1. A battle_friend node then sets friendAbility, and
	/// gate defense and advent dungeon modes append repeat entries at the end.
	/// </summary>
	public void responseBattleData(JSONNode data)
	{
		if (data ["stage"] != null)
		{
            bool isBoss = false;
            // In advent dungeons the stage node can carry the boss's remaining HP and its stat
            // weights. The presence of the weights marks this battle as a boss battle.
            if (stageMode == BattleStageMode.AdventDungeon)
            {
                var boss = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss;
                
                // The remaining HP is stored on the dungeon boss even when no weights arrive.
                if (data["stage"]["boss_remain_hp"] != null)
                    SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.battleRemainHp = data["stage"]["boss_remain_hp"].AsInt;

                if (data["stage"]["boss_status_weight"] != null)
                {
                    isBoss = true;
                    boss.fRateUpAtk = data["stage"]["boss_status_weight"]["atk"].AsFloat;
                    boss.fRateUpDef = data["stage"]["boss_status_weight"]["def"].AsFloat;
                    boss.fRateUpHp = data["stage"]["boss_status_weight"]["hp"].AsFloat;
                }
            }

        	// stages is indexed by wave: wave index 0 becomes monIncomeStage 1, index 1 becomes 2,
        	// and so on.
        	JSONNode wave_list_Json = data["stage"]["stages"];
			JSONNode weight_Json = data["stage"]["weight"]; 
			for (int waveIncomeCount = 0; waveIncomeCount < wave_list_Json.Count; waveIncomeCount++) 
			{
				JSONNode monsterArrayInfo = wave_list_Json [waveIncomeCount];
				for (int monsterInfoNumber = 0; monsterInfoNumber < monsterArrayInfo.Count; monsterInfoNumber++) 
				{
					var info = new MonsterInfo ();

                    info.monSpecialType = MonsterInfo.E_MonSpecailType.Normal;
					// Fields are read by position: tag, item, number, type, power, start HP,
					// costume.
					info.monTag = monsterArrayInfo [monsterInfoNumber] [0].AsInt;
					info.monItem = monsterArrayInfo [monsterInfoNumber] [1];
					info.monNo = monsterArrayInfo [monsterInfoNumber] [2].AsInt;
					info.monType = (ENUM_MONSTER_TYPE)monsterArrayInfo [monsterInfoNumber] [3].AsInt;
					info.monPower = monsterArrayInfo [monsterInfoNumber] [4].AsInt;
					info.monStartHp = monsterArrayInfo [monsterInfoNumber] [5].AsInt;
					info.CostumeNo = monsterArrayInfo [monsterInfoNumber] [6].AsInt;
					// Weight rows are indexed by the monster type value, and each row holds the
					// attack, defense and HP multipliers. For example, type 3 reads weight[3][0],
					// [1] and [2]. Without a weight node, all three multipliers are 1.
					if (weight_Json != null) {
						info.monAttPowerful = weight_Json [(int)info.monType] [0].AsFloat;
						info.monDefPowerful = weight_Json [(int)info.monType] [1].AsFloat;
						info.monHpPowerful = weight_Json [(int)info.monType] [2].AsFloat;
					} else {
						info.monAttPowerful = 1f;
						info.monDefPowerful = 1f;
						info.monHpPowerful = 1f;
					}

                    switch (stageMode)
                    {
                        case BattleStageMode.AdventDungeon:
                            // In a boss battle every monster starts as a minion. The last monster
                            // of each wave is then made the boss, and the boss's weights and
                            // remaining HP replace the values read above.
                            if(isBoss)
                                info.monSpecialType = MonsterInfo.E_MonSpecailType.Minion;
                            
                            if(isBoss && monsterInfoNumber == monsterArrayInfo.Count - 1)
                            {
                                var boss = SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss;
                                info.monAttPowerful = boss.fRateUpAtk;
                                info.monDefPowerful = boss.fRateUpDef;
                                info.monHpPowerful = boss.fRateUpHp;
                                info.monStartHp = boss.battleRemainHp;
                                info.monSpecialType = MonsterInfo.E_MonSpecailType.Boss;
                            }
                            break;
                    }


					info.monIncomeStage = waveIncomeCount+1;
                    
                    this.setReadyMonsterAdd(info);
				}
			}
		}
		else if (data ["pvp_target"] != null)
		{
			//other player battle data
			User pvp_User = new User();
			// The opponent is rebuilt from pvp_target and replaces userPvpPlayer. Its creatures
			// are taken from this.teamType, the player's own slot.
			pvp_User.setJsonData (data ["pvp_target"]);
			SingleInstance<BattleStageManager>.Instance.userPvpPlayer = pvp_User;

			List<Creature> arenaAbility = pvp_User.Bag.SelectCreatureList(this.teamType);
			// Runs once, so every opponent creature goes into wave 1.
			for (int waveIncomeCount = 0; waveIncomeCount < 1; waveIncomeCount++) 
			{
				for( int i=0; i<arenaAbility.Count; ++i ){
					MonsterInfo monInfo;
					monInfo = new MonsterInfo();
					Creature tempC = arenaAbility[i];
					monInfo.monTag = tempC.CharTag;
					monInfo.monItem = string.Empty;
					monInfo.monNo = tempC.mInfo.CharNo;
					monInfo.monType = ENUM_MONSTER_TYPE.ARENA_BATTLE;
					monInfo.monPower = tempC.Power;
					monInfo.monStartHp = -1;
					monInfo.monAttPowerful = 1f;
					monInfo.monDefPowerful = 1f;
					monInfo.monHpPowerful = 1f;
					monInfo.monIncomeStage = waveIncomeCount+1;
					this.setReadyMonsterAdd( monInfo );
				}
			}
		}

		// Runs whether the stage branch or the pvp branch ran. It takes the first creature of the
		// friend's PVE_1 team, so that team must not be empty.
		if (data ["battle_friend"] != null)
		{
			User pvp_User = new User();
			pvp_User.setJsonData (data ["battle_friend"]);
			SingleInstance<BattleStageManager>.Instance.friendAbility = pvp_User.Bag.SelectCreatureList(ENUM_TEAM_TYPE.PVE_1)[0];
		}

		// Post-processing over the full ready list, branching on the singleton's stageMode.
		switch( SingleInstance<BattleStageManager>.Instance.stageMode ) {
			case BattleStageMode.GATE_DEFENSE:
			{
				// Gate defense appends four more entries. Each of the first four ready entries
				// gets a tag counting up from one above the last entry's tag and is added again;
				// for example, a last tag of 12 gives 13 to 16. Indexes 0 to 3 require at least
				// four ready entries.
				MonsterInfo lastMon = this.readyMonsterList[this.readyMonsterList.Count - 1];
				int smonSeq = lastMon.monTag + 1;
				for( int o=0; o<1; ++o ){
					for( int i=0; i<4; ++i ){
						MonsterInfo monInfo;
						monInfo = new MonsterInfo();
						monInfo = this.readyMonsterList[i];
						monInfo.monTag = smonSeq++;

						this.setReadyMonsterAdd( monInfo );
					}
				}
			}
			break;
            case BattleStageMode.AdventDungeon:
                {
                    // Re-adds every minion entry with tags counting up from one above the last
                    // tag. tempCount is taken first so entries appended during the loop are not
                    // visited. For example, three minions with a last tag of 20 are added as 21,
                    // 22 and 23.
                    MonsterInfo lastMon = this.readyMonsterList[this.readyMonsterList.Count - 1];
                    int smonSeq = lastMon.monTag + 1;
                    for(int infolistcount = 0; infolistcount < 1; ++infolistcount)
                    {
                        var tempCount = this.readyMonsterList.Count;
                        for (int i = 0; i < tempCount; ++i)
                        {
                            MonsterInfo monInfo;
                            monInfo = new MonsterInfo();
                            monInfo = this.readyMonsterList[i];

                            if (monInfo.monSpecialType != MonsterInfo.E_MonSpecailType.Minion)
                                continue;

                            monInfo.monTag = smonSeq++;

                            this.setReadyMonsterAdd(monInfo);
                        }
                    }
                } 
                break;
		}
	}

    /// <summary>
    /// Switching on loads the touch-block prefab if none is cached and adds it as a popup.
    /// Switching off finds the PopupScript in the prefab's parents, removes that popup and drops
    /// the cached prefab, so the next switch-on loads it again.
    /// </summary>
    public void setPreventTouchOn(bool isOn)
    {
        if (touchPreventObj == null) 
		{
			touchPreventObj = Resources.Load ("Prefabs/PlayGame/BattleTouchObj") as GameObject;
		}

		this.isTouchPreventStatus = isOn;
		if (this.isTouchPreventStatus) {
            SingleInstance<PopupManager>.Instance.addPopup(touchPreventObj, true, true);
		}
		else {
			PopupScript ps = NGUITools.FindInParents<PopupScript>(touchPreventObj);
			SingleInstance<PopupManager>.Instance.removePopup(ps);
			touchPreventObj = null;
		}
    }
    /// <summary>
    /// Always returns 1. The guard keeps the result at 1 or more.
    /// </summary>
    public int getSpawnBasicDelay()
    {


        int nextDelay = 1;

        if (nextDelay <= 0)  nextDelay = 1;

        return nextDelay;

    }
	#endregion Ready Battle Map Stage Data Queue

	#region CharacterController

	/// <summary>
	/// Registers one monster and raises TotalMonsterCount with it.
	/// </summary>
	public void AddMonsterInfo( MonsterInfo info )
	{
		this.TotalMonsterCount += 1;
		this.monsterInfoList.Add( info );
	}
	/// <summary>
	/// Returns the live list, not a copy, so a caller's changes show up here.
	/// </summary>
	public List<MonsterInfo> GetMonsterInfos(  )
	{
		return this.monsterInfoList;
	}

	/// <summary>
	/// Resets the registry, both counters and both per-wave queues. Call it before registering a
	/// new set of monsters.
	/// </summary>
	public void ClecrMonsterInfo( )
	{
		monsterInfoList.Clear ();
		TotalMonsterCount = 0;
		DeadMonsterCount = 0;
		this.normalMonsterList.Clear ();
		this.bossMonsterList.Clear ();
	}


    /// <summary>
    /// Rebuilds both queues for one wave from CreateCharacterManager. Null entries are skipped and
    /// creatures are split on MonsterScript.isBoss. List order is kept, and GetSelectedMonster
    /// hands creatures out in that order.
    /// </summary>
    public void setInfoMonsters(int waveCount)
    {
        normalMonsterList.Clear();
        bossMonsterList.Clear();
        List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListMonster(waveCount);
        for (int i = 0; i < creatures.Count; ++i)
        {
            CreatureBasic cb = creatures[i];
            if (cb != null)
            {
                MonsterScript ms = cb.creatureMonsterScript;
                // The weak reference is read straight back while cb still holds the creature, so
                // man is the same object as cb.
                WeakReference wr = new WeakReference(cb);

                CreatureBasic man = wr.Target as CreatureBasic;

                if (ms.isBoss)
                    this.bossMonsterList.Add(man);
                else
                    normalMonsterList.Add(man);
            }
        }

    }

    /// <summary>
    /// Returns null once dead monsters reach the total; otherwise returns a two-slot array. While
    /// normal monsters remain, slot 0 gets the front one and slot 1 stays null. Bosses are released
    /// only after the normal queue is empty, and up to two of them are handed out in one call. Any
    /// returned creature is marked spawned.
    /// </summary>
    public CreatureBasic[] GetSelectedMonster()
    {
        if (deadMonsterCount >= totalMonsterCount)
        {
            return null;
        }
        CreatureBasic[] ret = new CreatureBasic[2];
        ret[0] = null;
        ret[1] = null;
        bool isBossSpawn = false;

        // Bosses wait for the normal queue to empty. For example, 3 normals and 1 boss give the
        // normals over three calls and the boss on the fourth.
        if (bossMonsterList.Count > 0 && normalMonsterList.Count == 0)
            isBossSpawn = true;

        if (isBossSpawn == false)
        {
            if (normalMonsterList.Count > 0)
            {
                ret[0] = normalMonsterList[0];
                normalMonsterList.Remove(ret[0]);
            }
        }
        else
        {
            CreatureBasic bossCreature = null;
            CreatureBasic bossCreatureGiant = null;

            int bossCount = 0;
            // Picks the first two non-null bosses in queue order. Entries placed here by
            // setInfoMonsters already passed the isBoss test.
            foreach (CreatureBasic creature in bossMonsterList)
            {
                if (creature == null)
                    continue;
                MonsterScript ms = creature.creatureMonsterScript;
                if (ms.isBoss && bossCreature == null)
                {
                    bossCreature = creature;
                    bossCount++;
                    continue;
                }
                else if (ms.isBoss && bossCreatureGiant == null)
                {
                    {
                        bossCreatureGiant = creature;
                        bossCount++;
                        continue;
                    }
                }
            }
            // Removes the chosen bosses, so the next call moves on to the ones behind them.
            if (bossCreature != null) bossMonsterList.Remove(bossCreature);
            if (bossCreatureGiant != null) bossMonsterList.Remove(bossCreatureGiant);

            // A bossCount of 2 fills both slots and 1 fills slot 0. With 0, which happens when the
            // queue holds only nulls, both slots come back null.
            if (bossCount == 2)
            {
                ret[0] = bossCreature;
                ret[1] = bossCreatureGiant;
                bossCreature.creatureMonsterScript.isSpawned = true;
                if (bossCreatureGiant != null)
                    bossCreatureGiant.creatureMonsterScript.isSpawned = true;
            }
            else if (bossCount == 1)
            {
                ret[0] = bossCreature;
                bossCreature.creatureMonsterScript.isSpawned = true;
            }
        }
        // Covers the normal-monster path, which does not set isSpawned above.
        if(ret[0] != null)
            ret[0].creatureMonsterScript.isSpawned = true;

        return ret;
    }


    /// <summary>
    /// Builds one value for the stage_datas JSON. clear_monsters gives an array of cleared monster
    /// tags. clear_time gives seconds and zeroes the scene's duration timer. clear_grade gives star
    /// codes.
    /// </summary>
    private JSONNode CheckParamsInfo(string infoType, bool lastComma = true)
	{
		string adder = string.Empty;
		switch( infoType ) {
			case "clear_monsters":
				JSONArray monArray = new JSONArray();
				for( int i=0; i<SingleInstance<BattleStageManager>.Instance.clearMonsterList.Count; ++i )
				{
					MonsterInfo monInfo = SingleInstance<BattleStageManager>.Instance.clearMonsterList[i];
					JSONData data = new JSONData(monInfo.monTag);
					monArray.Add(string.Empty, data);
				}
                return monArray;
			// Adventure uses the seconds field of the battle timer's clear time. Other modes
			// truncate the duration timer, so 83.9 becomes 83. The duration timer is zeroed either
			// way, so asking again outside adventure returns 0.
			case "clear_time":
                int clearTime = 0;
				switch (SingleInstance<BattleStageManager>.Instance.stageMode) 
				{
					case BattleStageMode.ADVENTURE:
						BattleTimer.TimeLeftRight nowtime = SingleInstance<BattleDataManager>.Instance.getSceneControl().battleTimer.GetClearTime();
                       
						clearTime = nowtime.sec;

						break;
                    default:
                        clearTime = (int)SingleInstance<BattleDataManager>.Instance.getSceneControl().battleDurationTimer;
                        break;
				}
                SingleInstance<BattleDataManager>.Instance.getSceneControl().battleDurationTimer = 0f;
				return new JSONData(clearTime);
			case "clear_grade":
                {
                    JSONArray jsonAry = new JSONArray();

                    // Stars 1 and 2 each add a code when BattleDataManager reports them. The third
                    // code is always added, so the array holds one to three entries.
                    if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(1))
                    {
                        JSONData data = new JSONData("n_d");
                        jsonAry.Add(data);
                    }
                    if (SingleInstance<BattleDataManager>.Instance.GetStageStarInfo(2))
                    {
                        JSONData data = new JSONData("t_a");
                        jsonAry.Add(data);
                    }
                    {
                        JSONData data = new JSONData("s_c");
                        jsonAry.Add(data);
                    }
                    return jsonAry;
                }
            default: 
				break;
		}

        return JSONNode.Parse (adder);
	}
	
	/// <summary>
	/// Adds the mode's result fields to the caller's dictionary. clear_time is always computed,
	/// which zeroes the duration timer, but stage_datas is sent only for adventure and giant
	/// battles. Arena and rumble send is_win as 1 for a win, 2 for a draw and 0 otherwise; guild
	/// sends 1 only for a win. Keys are added with Dictionary.Add, so none of them may already be
	/// present.
	/// </summary>
	private void SendParamsInfo( BattleStageMode mode, ref Dictionary<string, string> parameters )
	{
		JSONClass json = new JSONClass();
		json.Add("clear_time", CheckParamsInfo("clear_time", true) );

		switch (mode) {
			case BattleStageMode.ADVENTURE:

				json.Add("clear_monsters", CheckParamsInfo("clear_monsters", true) );
				json.Add("clear_grade", CheckParamsInfo("clear_grade", true) );
				parameters.Add("stage_datas", json.ToString() );
				break;
			case BattleStageMode.ARENA_BATTLE:
            case BattleStageMode.RUMBLE_BATTLE:

                int nResult = 0;
                switch (SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus)
                {
                    case BattleDataManager.ENUM_BATTLE_RESULT.WIN:
                        nResult = 1;
                        break;
                    case BattleDataManager.ENUM_BATTLE_RESULT.DRAW:
                        nResult = 2;
                        break;
                    default:
                        break;
                }
               parameters.Add( "is_win", StrBuilder.AppendFormat ("{0}", nResult).ToString () );
                break;
            case BattleStageMode.GUILD_GREAT_BATTLE:
                int battleResultForNantoo = 0;
                switch (SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus)
                {
                    case BattleDataManager.ENUM_BATTLE_RESULT.WIN:
                        battleResultForNantoo = 1;
                        break;
                }
                parameters.Add("is_win", StrBuilder.AppendFormat("{0}", battleResultForNantoo).ToString());
                break;
                
			// Sends the HP of the last giant found in getKindCreatures(false). It stops at the
			// first giant with negative HP and sends 0, and it also sends 0 when there is no
			// giant.
			case BattleStageMode.GIANT_BATTLE:
				int giantHp = 0;
				for( int i=0; i<SingleInstance<CreateCharacterManager>.Instance.getKindCreatures (false).Count; ++i ){
					CreatureBasic creature = SingleInstance<CreateCharacterManager>.Instance.getKindCreatures(false) [ i ];
					if( creature != null && creature.isGiantCreature ) {
						giantHp = creature.battleOrigin.hp;
						if( creature.battleOrigin.hp < 0 )
						{
							giantHp = 0;
							break;
						}
					}
				}
				parameters.Add( "giant_now_hp", giantHp.ToString() );
				parameters.Add("stage_datas", json.ToString() );
				break;
			// Gate data comes from the player's current GateNo. is_next is 1 only for a win on a
			// gate that is not the last; is_win is 1 for any win.
			case BattleStageMode.GATE_DEFENSE:
				GateDefence MyGdInfo = new GateDefence( SingleInstance<ClientDataManager>.Instance.getGateDefenceData( MonoSingleInstance<AccountManager>.Instance.Player.GateNo ));
					parameters.Add( "is_next", MyGdInfo.IsLast || SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus != BattleDataManager.ENUM_BATTLE_RESULT.WIN ? "0" : "1" );
				parameters.Add( "is_win", SingleInstance<BattleDataManager>.Instance.IsBattleResultStatus != BattleDataManager.ENUM_BATTLE_RESULT.WIN ? "0" : "1" );
				break;
            // Day dungeon adds nothing to the dictionary.
            case BattleStageMode.DAY_DUNGEON_BATTLE:
                break;
                
		}
	}
	#endregion CharacterController

	#region SetWaveFinishStatus

	/// <summary>
	/// Stores the caller callback, points the inner handler at responseBattleStageNetwork, builds
	/// adventure parameters whatever stageMode is, and posts them. The callback runs later from the
	/// response handler, not from this method.
	/// </summary>
	public void RequestStageFinishNetwork( BattleResponseDelegate responseNetworkFinish )
	{
		this.outResponseFinish = responseNetworkFinish;
		this.innerResponseFinish = new Action< JSONNode >(responseBattleStageNetwork);
		
		Dictionary<string, string> stageParameter = new Dictionary<string, string>();
        this.SendParamsInfo(BattleStageMode.ADVENTURE, ref stageParameter);
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle/battle_stage_end.php", stageParameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
    /// <summary>
    /// Same pattern for giant battles, plus the cooperating user's number from GiantBattleData.
    /// </summary>
    public void RequestGiantBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish)
    {
        this.outResponseFinish = responseNetworkFinish;
        this.innerResponseFinish = new Action<JSONNode>(responseGiantBattleNetwork);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        this.SendParamsInfo(BattleStageMode.GIANT_BATTLE, ref parameter);
        parameter.Add("coop_user_no", SingleInstance<GiantBattleData>.Instance.Cooper_No.ToString());
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_giant/battle_giant_end.php", parameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }
		
	/// <summary>
	/// Arena result. It uses the arena branch of SendParamsInfo, which also serves rumble.
	/// </summary>
	public void RequestPvpResultNetwork( BattleResponseDelegate responseNetworkFinish )
	{
		this.outResponseFinish = responseNetworkFinish;
		this.innerResponseFinish = new Action< JSONNode >(responsePvpResult);
		
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		this.SendParamsInfo( BattleStageMode.ARENA_BATTLE, ref parameter );
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_arena/battle_arena_result.php", parameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	
    /// <summary>
    /// Rumble result. Its handler also resets the player's rumble creatures before calling back.
    /// </summary>
    public void RequestRumbleBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish)
    {
        this.outResponseFinish = responseNetworkFinish;
        this.innerResponseFinish = new Action<JSONNode>(responseRumbleBattleResult);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        this.SendParamsInfo(BattleStageMode.RUMBLE_BATTLE, ref parameter);
        SingleInstance<NetworkManager>.Instance.requestApi("game_royal_rumble/royal_rumble_result.php", parameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }
	/// <summary>
	/// Guild battle result. Only the win flag is sent.
	/// </summary>
	public void RequestGuildGreatBattleFinishNetwork(BattleResponseDelegate responseNetworkFinish)
    {
        this.outResponseFinish = responseNetworkFinish;
        this.innerResponseFinish = new Action<JSONNode>(responseGuildGreatBattleResult);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        this.SendParamsInfo(BattleStageMode.GUILD_GREAT_BATTLE, ref parameter);
        SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_nantoo_battle_result.php", parameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
    }

	/// <summary>
	/// Gate defense result. Its handler calls back only when the reply has no error node.
	/// </summary>
	public void RequestGateDefenseFinishNetwork( BattleResponseDelegate responseNetworkFinish )
	{
		this.outResponseFinish = responseNetworkFinish;
		this.innerResponseFinish = new Action< JSONNode >(responseGateDefenseResult);
		
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		this.SendParamsInfo( BattleStageMode.GATE_DEFENSE, ref parameter );
        SingleInstance<NetworkManager>.Instance.requestApi("game_battle_gate_defence/gate_defence_result.php", parameter, this.innerResponseFinish, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true);
	}
	
	/// <summary>
	/// Resets positions, stores the reply, then calls the pending callback.
	/// </summary>
	private void responseRumbleBattleResult(JSONNode data)
	{
        var myInfo = MonoSingleInstance<AccountManager>.Instance;
        // After a rumble result, the player's rumble creatures are reset to position 0.
        var RumbleAbility = myInfo.Player.Bag.SelectCreatureList(ENUM_TEAM_TYPE.RUMBLE_BATTLE);
        for (int i = 0; i < RumbleAbility.Count; ++i)
        {
            RumbleAbility[i].setCreatureTeamPos(ENUM_TEAM_TYPE.RUMBLE_BATTLE, 0);
        }

		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
		this.outResponseFinish ();
	}

	/// <summary>
	/// Stores the reply for PlayGameManager readers and invokes the pending callback, which a
	/// request method must have set first.
	/// </summary>
	private void responseGuildGreatBattleResult(JSONNode data)
	{
		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
		this.outResponseFinish ();
	}
	
	
	/// <summary>
	/// Same as the guild handler: store the reply, then call back.
	/// </summary>
	private void responsePvpResult (JSONNode data)
    {
		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
		this.outResponseFinish ();
	}

	/// <summary>
	/// Stores the reply and calls the pending callback.
	/// </summary>
	private void responseTowerResult ( JSONNode data )
	{
		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
		this.outResponseFinish ();
	}

	/// <summary>
	/// Stores the reply, clears the previous rewards and rebuilds them. A StageReward node sets the
	/// rare-monster, clear and all-star boxes and adds each StageDropReward entry. A battle_reward
	/// node adds first_clear and clear items only when it has an items node, and always tries the
	/// drop items. The callback runs last.
	/// </summary>
	private void responseBattleStageNetwork( JSONNode data )
	{
        SingleInstance<PlayGameManager>.Instance.jsonNode = data;

        this.stageRewardItems.Clear();
        this.StageClearReward = null;
        this.StageAllStarReward = null;
        this.StageRareMonsterReward = null;
		
		var RewardData = data ["StageReward"];
		if (RewardData != null) {

            #region 마지막스테이지의 보상들
			var RareMonsterRewardDate = RewardData["RareMonsterReward"];
			var AllStarRewardData = RewardData ["AllStarReward"];
			var StageClearData = RewardData ["StageClearReward"];
 			var StageDropData = RewardData ["StageDropReward"];

            if(RareMonsterRewardDate != null)
			    StageRareMonsterReward = new StageRewardBox( RareMonsterRewardDate );
			if (StageClearData != null)
				StageClearReward = new StageRewardBox (StageClearData);
			if (AllStarRewardData != null)
				StageAllStarReward = new StageRewardBox (AllStarRewardData);

			for( int i=0; i<StageDropData.Count; ++i ){
				stageRewardItems.Add( new StageRewardBox( StageDropData[ i ] ) );
			}
            #endregion
		}

		var reward_Data = data ["battle_reward"];
		if (reward_Data != null) {

            #region 각스테이지별의 보상들
            var rewardBoxList = reward_Data["items"];
            if (rewardBoxList != null)
            {
                var FirstClear_Json = reward_Data["first_clear"];
                AddRewardItemsToList(FirstClear_Json, stageRewardItems);
                var Clear_Json = reward_Data["clear"];
                AddRewardItemsToList(Clear_Json, stageRewardItems);
            }
            #endregion
			
            #region 드랍아이템들 보상들
            var drop_Json = reward_Data["drop"];
            AddRewardItemsToList(drop_Json, stageRewardItems);
            #endregion
		}

		outResponseFinish ();
	}

    /// <summary>
    /// A null node adds nothing. Otherwise one StageRewardBox is appended per child, in order.
    /// </summary>
    public void AddRewardItemsToList(JSONNode _node, IList list)
    {
        if (_node == null)
            return;

        for (int i = 0; i < _node.Count; ++i)
        {
            list.Add(new StageRewardBox(_node[i]));
        }
    }

	/// <summary>
	/// Copies every object in the bag into CommonRewardItems and stores reward_bonus.giant_piece as
	/// the added reward before calling back.
	/// </summary>
	private void responseGiantBattleNetwork( JSONNode data )
	{
		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
        this.CommonRewardItems.Clear();
        for (int i = 0; i < MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs.Count; ++i)
        {
            CommonRewardItems.Add(MonoSingleInstance<AccountManager>.Instance.Player.Bag.GetEachObjs[i]);
        }

        SingleInstance<GiantBattleData>.Instance.m_iAddedReward = data["reward_bonus"]["giant_piece"].AsInt;
 		outResponseFinish ();
	}


	/// <summary>
	/// Stores the reply and calls the pending callback.
	/// </summary>
	private void responseInfiniteBossResult( JSONNode data )
	{
		SingleInstance<PlayGameManager>.Instance.jsonNode = data;
		outResponseFinish ();
	}



	/// <summary>
	/// An error node shows a message popup whose exit runs the error path below, and the caller
	/// callback is not invoked. Otherwise the reply is stored and the callback runs.
	/// </summary>
	private void responseGateDefenseResult( JSONNode data )
	{
		if( data[ "error" ] != null ) {
			Popup_Message popup = PopupInstance<Popup_Message>.Show();
			popup.setMessage(SingleInstance<StringManager>.Instance.getString ("GateDefenceDailyRessetErrorMessage"), null);
			popup.exitCallback = responseGateDefenseResultError;
		}
		else {
			SingleInstance<PlayGameManager>.Instance.jsonNode = data;
			outResponseFinish ();
		}
	}

	/// <summary>
	/// Exits play, passing false to SetPlayGameExit.
	/// </summary>
	private void responseGateDefenseResultError()
	{
		SingleInstance<PlayGameManager>.Instance.SetPlayGameExit (false);
	}
	#endregion SetWaveFinishStatus



	/// <summary>
	/// Removes the first ready entry with the given tag and stops. Nothing changes when no tag
	/// matches.
	/// </summary>
	public void removeReadyMonster( int tag )
	{
		for (int i = 0; i<SingleInstance<BattleStageManager>.Instance.readyMonsterList.Count; ++i) {
			MonsterInfo monInfo = SingleInstance<BattleStageManager>.Instance.readyMonsterList [i];
            // In an advent dungeon, removing the boss empties the whole ready list, its respawning
            // minions' entries with it, and the loop then breaks below.
            if (this.stageMode == BattleStageMode.AdventDungeon && monInfo.monSpecialType == MonsterInfo.E_MonSpecailType.Boss && tag == monInfo.monTag)
            {
                SingleInstance<BattleStageManager>.Instance.readyMonsterList.Clear();
            }
			if( tag == monInfo.monTag ) {
				
				SingleInstance<BattleStageManager>.Instance.readyMonsterList.Remove( monInfo );
				break;
			}
		}
	}
	
    /// <summary>
    /// Returns true when every monster of the current wave is dead, or when the wave list is null
    /// or empty. In an advent dungeon it also returns true as soon as the boss creature exists and
    /// is dead, whatever state the minions are in.
    /// </summary>
    public bool isWaveMonsterAllDead()
	{
		bool ret = true;
		int wave = SingleInstance<BattleStageManager>.Instance.BattleWaveNo;

		List<CreatureBasic> monList = SingleInstance<CreateCharacterManager>.Instance.getListMonster( wave );

        if (stageMode == BattleStageMode.AdventDungeon)
        {
            if (SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss != null
                && SingleInstance<SpecialDungeonMgr>.Instance.GetAdventDungeon().BattleBoss.mCbBoss.IsDead)
                return ret;
        }

		if (monList != null) {
			for( int i=0; i<monList.Count; ++i ){
				if( monList[ i ].IsDead == false ) {
					ret = false;
					break;
				}
			}
		}

		return ret;
    }

    private void SetAlianceCreaturesStop()
    {	//사단 동료의 경우 무브, 타겟을 제로로 준다.
        // Stops auto control and movement for characters 1 through GetCharacterCreatureCount(0),
        // and for the giant from GetGiantCreature(true) when it is active.
        int max = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
        for (int i = 0; i < max; ++i)
        {
            CreatureBasic cha = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
            cha.AutoControl(false);
            cha.SetMove(DIRECTION.NONE);
        }
        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        if (giant != null && giant.cachedGameObject.activeSelf)
        {
            giant.AutoControl(false);
            giant.SetMove(DIRECTION.NONE);
        }
    }
    /// <summary>
    /// Ends giant mode for each of the two giants from GetGiantCreature(true) and (false) whose
    /// duration has run out, then turns off the auto target camera.
    /// </summary>
    private void CheckGiantTimeOverStatus()
    {
        BattleDataManager instance = SingleInstance<BattleDataManager>.Instance;
        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);
        CreatureBasic giantMerc = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(false);
        if (giant != null && giant.isGiantModeOn && giant.summonGiantTimerInfo.giantDurationTime <= 0f)
        {
            instance.getSceneControl().GiantBattleOff(giant, true);
        }
        if (giantMerc != null && giantMerc.isGiantModeOn && giantMerc.summonGiantTimerInfo.giantDurationTime <= 0f)
        {
            instance.getSceneControl().GiantBattleOff(giantMerc, true);
        }

        instance.getSceneControl().setAutoTargetCamera(false, null);
    }
	/// <summary>
	/// Freezes the field at the end of a wave and does nothing unless play is on. It checks giant
	/// timeouts while monsters live, clears freeze and stun, stops creatures and the battle timer,
	/// frees the camera margin and halts allies. Unless the tutorial is at scenario 0, step 8, it
	/// also turns off the ally battle status. Finally it resets the time scale if a skill button is
	/// still pressed.
	/// </summary>
	public void SetWaveFinishStatus()
	{
		if (SingleInstance<PlayGameManager>.Instance.isPlayGameOn == false)
			return;

		SingleInstance<BattleDataManager>.Instance.getSceneControl().SetChackBattleDurationTimer( false );

		List<CreatureBasic> monstersList = SingleInstance<CreateCharacterManager>.Instance.getListMonster ( 0 );
		
		// Stays true only if every monster in getListMonster(0) is dead. Giant timeouts are
		// checked only while at least one monster lives.
		bool isGiantModeOn = true;

		for (int i = 0; i < monstersList.Count; ++i) {
			CreatureBasic creature = monstersList[ i ];
			if( creature.IsDead == false ) {
				isGiantModeOn = false;
				break;
			}
		}
        if (!isGiantModeOn)
            CheckGiantTimeOverStatus();

		List<CreatureBasic> AllList = new List<CreatureBasic>( SingleInstance<CreateCharacterManager>.Instance.getListAllCreather ().Values );
		for (int i = 0; i < AllList.Count; ++i) 
		{
			CreatureBasic Creature = AllList [i];
			// Only active, living creatures lose freeze and stun. Those without the idle-action
			// flag are also set to no movement.
			if (Creature != null && Creature.cachedGameObject.activeSelf == true && Creature.IsDead == false ) {
				if( Creature.isExistEtcOption( ENUM_ETC_OPTION.DEBUFF_FREEZ ) )
					Creature.setRemoveEtcOption( ENUM_ETC_OPTION.DEBUFF_FREEZ );

				if( Creature.isExistEtcOption( ENUM_ETC_OPTION.DEBUFF_STUN ) )
					Creature.setRemoveEtcOption( ENUM_ETC_OPTION.DEBUFF_STUN );
				if( !Creature.IsCreatureFlagContain( CreaturePlayFlag.Flag_Sum_FlagIsAbleIdleAction ) )
					Creature.SetMove( DIRECTION.NONE );
			}
		}

		if (battleTimer != null) {
			battleTimer.setStop();
		}

		SingleInstance<BattleStageManager>.Instance.getSceneControl ().followCamera.isFollowMarginFree = true;

		this.SetAlianceCreaturesStop ();

		// Rolls back the ally battle status by default; only the tutorial step noted below keeps
		// it.
		bool isEffectRollback = true;
		switch (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo) {
			//튜토리얼일때는 이펙트 돌리지않는다. 수동으로 돌려주어야한다.
		case 0:
			switch (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo) {
			case 8:
				isEffectRollback = false;
				break;
			}
			break;
		}
		if (isEffectRollback) {
			SingleInstance<BattleDataManager>.Instance.getSceneControl ().setAlianceBattleStatus ( false, 0 );
			SingleInstance<BattleDataManager>.Instance.isBattleStatus = false;
		}

		// Skipped when there is no interface player.
		if(SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer != null)
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.SetButtonPushStatus(false);

            for(int i = 0; i < SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceCreatureList.Count; i++)
            {
                InterfaceBasic ib = SingleInstance<BattleDataManager>.Instance.getSceneControl().InterfacePlayer.interfaceCreatureList[i];
                // One pressed skill button is enough to reset the time scale, so the loop stops at
                // the first one found.
                if(ib.skillButton.state == UIButtonColor.State.Pressed)
                {
                    SingleInstance<BattleDataManager>.Instance.AllGameTimeScale = 1f;
                    break;
                }
            }
        }
	}
	
	
	#region Move next battle



    /// <summary>
    /// Shifts a character 100 units left of the wave's basic spawn point for each slot after the
    /// first. Slot 1 gets the spawn x, and slot 3 gets x - 200. Slots are numbered from 1.
    /// </summary>
    public Vector3 readyMovoNextSubStagePos(int chaPosNo)
    {
        chaPosNo--;
        float range  = 100.0f;

        var pos = SingleInstance<BattleDataManager>.Instance.getBasicSpawnPos(BattleWaveNo, true);
        pos.x = pos.x + (-range) * chaPosNo;

        return pos;
    }

	#endregion Move next battle

    /// <summary>
    /// Shortcut to BattleDataManager's scene control.
    /// </summary>
    public SceneControl getSceneControl()
    {
        return SingleInstance<BattleDataManager>.Instance.getSceneControl();
    }
	/// <summary>
	/// Clears the actions of each non-null character in list 0, then removes all thrown objects.
	/// </summary>
	public void ClearCreaturesActions( DIRECTION moveDirect = DIRECTION.NONE )
	{
		List<CreatureBasic> creatures = SingleInstance<CreateCharacterManager>.Instance.getListCharacter ( 0 );
		for (int i = 0; i < creatures.Count; ++i) {
			CreatureBasic creature = creatures[ i ];
			if( creature != null ) {
				creature.ClearCreatureAction( false );
			}
		}
        SingleInstance<BattleDataManager>.Instance.getSceneControl().ClearAllThrowObjs();
	}

	/// <summary>
	/// Advances to the next wave. It clears actions, hides the UI, moves the wave area, raises
	/// BattleWaveNo, hides the limit area and resets moveMaxCount before calling MonsterReady with
	/// the new wave. Each creature sent with NEXT_BATTLE adds one to moveMaxCount, so the count
	/// matches those movers.
	/// </summary>
	public void setNextBattleMoving ()
	{
        var smallMinimi = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(true);
        if (smallMinimi != null)
            smallMinimi.SetFollowRecover();

		ClearCreaturesActions (DIRECTION.NONE);
		SingleInstance<BattleDataManager>.Instance.getSceneControl ().SetUiShowControl (false, true);


        if (getSceneControl().waveArea != null && getSceneControl().waveArea.cachedGameObject.activeSelf == true)
        {
            getSceneControl().waveArea.setMoveNextArea();
        }

		// Must be raised before MonsterReady and readyMovoNextSubStagePos, which both read the new
		// wave number.
		BattleWaveNo++;
		getSceneControl ().LimitAreaCached.cachedGameObject.SetActive ( false );
		getSceneControl ().moveMaxCount = 0;
		getSceneControl ().characterEnter.MonsterReady (SingleInstance<BattleStageManager>.Instance.BattleWaveNo );

		bool isBossSpawn = false;
		bool isMoveOff = false;
		// A boss anywhere in monster list 0 shows the boss banner instead of the next-wave banner.
		List<CreatureBasic> monstersList = SingleInstance<CreateCharacterManager>.Instance.getListMonster ( 0 );
		for (int i = 0; i < monstersList.Count; ++i) {
			CreatureBasic creature = monstersList[ i ];
			
			if( creature.creatureMonsterScript.monType == ENUM_MONSTER_TYPE.BOSS ) 
            {
				isBossSpawn = true;
				break;
			}
		}


        CreatureBasic giant = SingleInstance<CreateCharacterManager>.Instance.GetGiantCreature(true);

        // Dereferenced without a check, so the giant from GetGiantCreature(true) must exist here.
        if (giant.isGiantModeOn)
        {
            giant.basicPosition(BasicMovingType.NEXT_BATTLE, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(1), true);
            getSceneControl().moveMaxCount += 1;
        }

        switch (stageMode)
        {
            // Living monsters walk to slots 1200 units right of the ally slots and are counted.
            // For example, monster slot 2 goes to spawn x - 100 + 1200. Living characters move 70
            // units left of their slots with MOVING and are not counted.
            case BattleStageMode.AdventDungeon:

                int max = SingleInstance<CreateCharacterManager>.Instance.GetMonsterCreatureCount(0);
                for (int i = 0; i < max; ++i)
                {
                    CreatureBasic cha = SingleInstance<CreateCharacterManager>.Instance.GetMonsterCreature(i + 1, 0);

                    if (cha == null || cha.IsDead)
                        continue;

                    cha.basicPosition(BasicMovingType.NEXT_BATTLE, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(i+1) + new Vector3(1200.0f, 0, 0), true);
                    getSceneControl().moveMaxCount += 1;
                }

                max = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                for (int i = 0; i < max; ++i)
                {
                    CreatureBasic cha = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                    if (cha == null || cha.IsDead)
                        continue;
                    cha.basicPosition(BasicMovingType.MOVING, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(i + 1) - new Vector3(70, 0, 0), true);
                }
                break;

            // Other modes send each living character to its slot and count it.
            default:
                int max2 = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreatureCount(0);
                for (int i = 0; i < max2; ++i)
                {
                    CreatureBasic cha = SingleInstance<CreateCharacterManager>.Instance.GetCharacterCreature(i + 1, 0);
                    if (cha == null || cha.IsDead)
                        continue;
                    cha.basicPosition(BasicMovingType.NEXT_BATTLE, SingleInstance<BattleStageManager>.Instance.readyMovoNextSubStagePos(i + 1), true);
                    getSceneControl().moveMaxCount += 1;
                }
                break;
        }

		if (isBossSpawn) 
        {
            SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_BOSS);
        } 
        else 
        {

            SingleInstance<BattleDataManager>.Instance.getSceneControl().StartBattleTextEventInfo(BattleTextEvent.BATTLE_NEXT_IN);
		}
    }

	#region Battle data

	/// <summary>
	/// When sorting, moves entries from addList to basicList in three passes: type 0, minion,
	/// giant, exp-bonus and limit-break first, then range and melee dealers, then buffers and
	/// debuffers. Entries matching no pass stay in addList. Without sorting, all entries are
	/// appended in order and addList is left as it was.
	/// </summary>
	private void MergeAbilityListInfo( List<Creature> basicList, List<Creature> addList, bool isSorting = true)
	{
		if (isSorting) {
			for (int i = 0; i < addList.Count; ++i) {
				Creature ability = addList [i];
				if ((int) ability.mInfo.CharType == 0 ||
				    ability.mInfo.CharType == ENUM_CREATURE_TYPE.MINION ||
				    ability.mInfo.CharType == ENUM_CREATURE_TYPE.GIANT||
                    ability.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS || 
                    ability.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK
                    ) {
					basicList.Add (ability);
					// RemoveAt shifts the next element into this index, so --i makes the loop test
					// it next.
					addList.RemoveAt (i);
					--i;
				}
			}
			for (int i = 0; i < addList.Count; ++i) {
				Creature ability = addList [i];
				if ( ability.mInfo.CharType == ENUM_CREATURE_TYPE.RANGE_DEALER ||
				    ability.mInfo.CharType == ENUM_CREATURE_TYPE.MILLE_DEALER ||
                    ability.mInfo.CharType == ENUM_CREATURE_TYPE.EXP_BONUS ||
                    ability.mInfo.CharType == ENUM_CREATURE_TYPE.LIMIT_BREAK
                    ) {
					basicList.Add (ability);
					addList.RemoveAt (i);
					--i;
				}
			}
			for (int i = 0; i < addList.Count; ++i) {
				Creature ability = addList [i	];
				if (ability.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_BUFFER ||
				    ability.mInfo.CharType == ENUM_CREATURE_TYPE.SUPPORTER_DEBUFFER) {
					basicList.Add (ability);
					addList.RemoveAt (i);
					--i;
				}
			}
		}else {
			for( int i=0; i<addList.Count; ++i ){
				basicList.Add( addList[ i ] );
			}
		}
	}

	/// <summary>
	/// Shallow copy, so the merge can remove entries from it without changing the source list.
	/// </summary>
	private List<Creature> AddBattleReadyAbility( List<Creature> targetList )
	{
		List<Creature> ret = new List<Creature>();
		for (int k = 0; k<targetList.Count; ++k) {
			ret.Add( targetList[k] );
		}
		return ret;
	}

    /// <summary>
    /// Builds the ally list. Before step 11 of scenario 0, it uses three fixed level-30 creatures.
    /// Otherwise it goes by mode: demo uses PlayGameManager's demo creature and test uses PVE_1.
    /// Giant merges PVE_1 then PVE_2 and adds the selected user's mascot when there is one. Guild
    /// keeps the team's order unsorted, and every other mode sorts the current teamType.
    /// </summary>
    public List<Creature> CharacterReadyAbility()
    {
        List<Creature> abList = new List<Creature>();

		if (MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioNo == 0
			&& MonoSingleInstance<ScenarioManager>.Instance.executeScenario.scenarioStepNo < (uint)11 ) {

			//튜토리얼은 기본 캐릭을 강제지정한다.

			Creature nathalie = new Creature( 4 );
			// The level is set before updateStatus so the stats are recomputed at level 30.
			nathalie.mLevel.NowLevel = 30;
			nathalie.updateStatus ();

			Creature roa = new Creature( 5 );
			roa.mLevel.NowLevel = 30;
			roa.updateStatus ();

			Creature natixy = new Creature( 3006 );
			natixy.CharUserRarity = 4;
			natixy.mLevel.NowLevel = 30;
			natixy.updateStatus ();

			List<Creature> tutoList = new List<Creature>();
			tutoList.Add( nathalie );
			tutoList.Add( roa );
			tutoList.Add( natixy );
			
			// Tutorial creatures go through the same type-sorted merge.
			MergeAbilityListInfo( abList, AddBattleReadyAbility( tutoList ), true );

		} else {
			switch (this.stageMode) {
			
                case BattleStageMode.DEMO_CREATURE:
                {
                    List<Creature> demoList = new List<Creature>();
                    demoList.Add(SingleInstance<PlayGameManager>.Instance.demoAbility);

					MergeAbilityListInfo( abList, AddBattleReadyAbility( demoList ), true );
                } break;
			case BattleStageMode.TEST_MODE:
				MergeAbilityListInfo( abList, AddBattleReadyAbility( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList ( ENUM_TEAM_TYPE.PVE_1 ) ), true );
				break;
			case BattleStageMode.GIANT_BATTLE:
				MergeAbilityListInfo( abList, AddBattleReadyAbility( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList ( ENUM_TEAM_TYPE.PVE_1 ) ), true );
				MergeAbilityListInfo( abList, AddBattleReadyAbility( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList ( ENUM_TEAM_TYPE.PVE_2 ) ), true );
				//주인없는 페어리 처리
				if (SingleInstance<GiantBattleData>.Instance.MascotFrom_SelectUser != null)
					abList.Add( SingleInstance<GiantBattleData>.Instance.MascotFrom_SelectUser );
				break;
			case BattleStageMode.GUILD_GREAT_BATTLE:
				// Guild battle keeps the team list's own order instead of sorting by type.
				MergeAbilityListInfo( abList, AddBattleReadyAbility( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList ( SingleInstance<BattleStageManager>.Instance.teamType ) ), false );
				break;
				default:
				MergeAbilityListInfo( abList, AddBattleReadyAbility( MonoSingleInstance<AccountManager>.Instance.Player.Bag.SelectCreatureList ( SingleInstance<BattleStageManager>.Instance.teamType ) ), true );
				break;
			}
		}
		return abList;
    }

	/// <summary>
	/// 사전에 배틀에 필요한 사운드, 스파인 파일등을 꺼내 놓는다.
	/// </summary>
	public void PreloadPlayGameDatas()
	{
		// Resets the battle scene's clear flag before loading.
		SingleInstance<BattleSceneManager>.Instance.bIsCleared = false;

		#region spine data
		// Suffix is the selected giant's number minus 900, so 903 gives 3. It goes into the eye
		// effect's key and skeleton file name.
		int giantNo = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant.UserCreature.mInfo.CharNo - 900;
            string key  = StrBuilder.AppendFormat("GiantSummonEffect_GiantFace_{0}", giantNo).ToString();
            string key2 = StrBuilder.AppendFormat("GiantSummonEffect_SteinEye_{0}", giantNo).ToString();
            string path = StrBuilder.AppendFormat("giant_summon_effect4_{0}.skel", giantNo).ToString();

            SingleInstance<SpineManager>.Instance.SaveSpineData(key2, "SteinEye", "EffectAtlas", path);
            SingleInstance<SpineManager>.Instance.SaveSpineData("GiantSummonEffect_SteinPupill", "SteinPupill", "EffectAtlas", "giant_summon_stein_pupill.skel");

		// Character preload runs after the giant effect data has been saved.
		PreloadAllCharacterDatas ();

		#endregion
	}	

	/// <summary>
	/// Rebuilds the ally list, then preloads bundles for each ally and each ready enemy. It relies
	/// on ReadyBattleData having filled readyMonsterList first.
	/// </summary>
	private void PreloadAllCharacterDatas()
	{
		float temp_time = Time.realtimeSinceStartup;
		this.readyBattleCharacterAbility.Clear ();
		this.readyBattleCharacterAbility = CharacterReadyAbility();
		
		for( int i=0; i<readyBattleCharacterAbility.Count; ++i ){
			readySpineData( readyBattleCharacterAbility[ i ] );
		}

		for( int i=0; i<readyMonsterList.Count; ++i ){
			readySpineDataEnemy( readyMonsterList[ i ] );
		}
	}
	
	/// <summary>
	/// Loads the creature's common bundle with its costume. In arena battles it also loads the
	/// costume's cut-in atlas.
	/// </summary>
	private void readySpineData( Creature targetAbility ){
		int abilityMibNo = targetAbility.mInfo.CharNo;
		
		SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(abilityMibNo, targetAbility.Costume, false);

		if( SingleInstance<BattleStageManager>.Instance.stageMode != BattleStageMode.ARENA_BATTLE )
		{
		}else {

            string textureName = targetAbility.Costume.CutInAtlas;
			MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(textureName, textureName, true);
		}
	}


	/// <summary>
	/// Loads the enemy's common bundle without a costume. Boss types also get the battle
	/// illustration atlas named after their number, so 2000 gives IllustBattle_2000_Atlas.
	/// </summary>
	private void readySpineDataEnemy( MonsterInfo info ){
		int abilityMibNo = info.monNo;
		
		SingleInstance<PlayGameManager>.Instance.setCommonCreaturePreloadBundle(info.monNo, null, false);

		//boss UI data load
		if( info.monType == ENUM_MONSTER_TYPE.BOSS ) {
			string textureName = StrBuilder.AppendFormat ("IllustBattle_{0}_Atlas", abilityMibNo).ToString ();
			MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(textureName, textureName, true);
		}
		
	}

    /// <summary>
    /// Loads the shared reward-box and gameplay atlases, the battle text spine, the common effect
    /// skeleton, gameplay and background sound bundles, and a fixed set of extra effect skeletons.
    /// </summary>
    public void PreLoadCommonDatas()
    {
		float temp_time = Time.realtimeSinceStartup;
		//Stage part
		//Stage reward box.
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_GamePlay_RewardBox_Atlas", "UI_GamePlay_RewardBox_Atlas", true);
		//Gameplay UI
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>("UI_GamePlay_V1_Atlas", "UI_GamePlay_V1_Atlas", true);

		//Spine AnimationControl data.
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject <GameObject> ( "BattleTextEvent_Spine",	"BattleTextEvent_Spine", true);

        //Effect
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("CommonEffect_1", "EffectSkeletonData", true);

		//Sound part
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject  <AudioClip>		( "Sound_GamePlay_Character_Common", null, true );
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject  <AudioClip>		( "Sound_GamePlay_Basic", null, true );
		
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject  <AudioClip>		( "Sound_BackGround_PlayGame_Basic", null, true );
		
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_6", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_7", "EtcSkeletonData", true);
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_9", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_11", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_15", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_16", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_17", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_19", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_26", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_27", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_28", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_29", "EtcSkeletonData", true);
		MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_38", "EtcSkeletonData", true);
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_42", "EtcSkeletonData", true);
        MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>("EtcEffect_Common", "EtcSkeletonData", true);
    }
	#endregion Battle data

	#region TimeOVer

	/// <summary>
	/// Runs when time is over. It blocks interface touch, stops skill readiness and turns off auto
	/// control for each active creature. Every creature is made immune to damage, whether active or
	/// not, and InterfacePlayer must be set.
	/// </summary>
	public void TimeOverBattleStatus()
	{
		SingleInstance<BattleDataManager>.Instance.getSceneControl ().InterfacePlayer.isPreventTouch = true;
		SingleInstance<BattleDataManager>.Instance.isSkillReadyStopIng = true;

		List<CreatureBasic> creatures = new List<CreatureBasic>(SingleInstance<CreateCharacterManager>.Instance.getListAllCreather().Values);
		for (int i = 0; i < creatures.Count; ++i) {
			CreatureBasic creature = creatures[ i ];
			// Creatures whose cachedGameObject is null keep their control but are still made
			// immune below.
			if( creature.cachedGameObject != null &&
                creature.cachedGameObject.activeSelf == true )
            {
				creature.AutoControl (false);
			}
			creature.IsImmuneDamageStatus = true;
		}
	}
	#endregion TimeOVer
}
