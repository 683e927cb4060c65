using System;
using SimpleJSON;

// Team slots in the order of TeamStruct; the server's team array is indexed by these numbers.
public enum ENUM_TEAM_TYPE
{
	NONE = -1,
	PVE_1, PVE_2, PVE_3,
	// The kept teams by the numbers that the game sends for them (Popup_EditMascot: 6, Popup_GuildGreatBattleSquad: 7), then the
	// teams of one battle.
	ARENA_SEVEN_KNIGHT, ARENA_DRAFT, RUMBLE_BATTLE_DEFENDER, MASCOT, GUILD_NANTOO_DEFENDER,
	ARENA_BATTLE, RUMBLE_BATTLE, GUILD_NANTOO_BATTLE,
}

public enum BattleStageMode
{
	ADVENTURE, DAY_DUNGEON_BATTLE, ARENA_BATTLE, GIANT_BATTLE, GATE_DEFENSE,
	RUMBLE_BATTLE, GUILD_GREAT_BATTLE, AdventDungeon, DEMO_CREATURE, TEST_MODE,
}

public enum BattleStageStatus { None, Success, Fail }

public enum BattleSpeedKind { X1, X2 }

public enum BattleTextEvent { BATTLE_START, BATTLE_NEXT_IN, BATTLE_NEXT_OUT, BATTLE_BOSS }

public enum BattleDataKind { ATT_DAMAGE, DAMAGED_HP, RECOVER_HP, CRITICAL_COUNT, BLOCK_COUNT, EVADE_COUNT }

public enum UnableStatus { Move, Anchor, ReciveBuff, ReciveDebuff }

public enum BasicMovingType { NONE, MOVING, NEXT_BATTLE, WIN_BATTLE }

// The value is the sign of the walk: SetMove stores it as the move direction.
public enum DIRECTION { LEFT = -1, NONE = 0, RIGHT = 1 }

// NONE, which the actions set when they finish, and STOP, which the dash flag tests, both mean that no dash runs.
public enum DASH_KIND { NONE, FRONT, BACK, STOP = NONE }

public enum EnumSwitchGiant { HpView, SoulView, ButtonView, TimerView }

public enum EnumSwitchDragon { LeftDragon, RightDragon }

// The server sends the number; it also indexes the stage's monster weight rows (0 is a plain monster).
public enum ENUM_MONSTER_TYPE { RARE = 1, BOSS, DEMO_MONSTER, ARENA_BATTLE, RUMBLE_BATTLE, GUILD_NANTOO_BATTLE }

public enum ENUM_WAVE_POINT { START, MIDDLE, END }

public enum ENUM_EFFECT_KIND { SKILL }

[Flags]
public enum CreaturePlayFlag
{
	Flag_None = 0,
	Flag_IsDead = 1 << 0,
	Flag_IsActioning = 1 << 1,
	Flag_Dash = 1 << 2,
	Flag_IsDashDelay = 1 << 3,
	Flag_IsAutoControl = 1 << 4,
	Flag_IsCheckDownStatus = 1 << 5,
	Flag_IsExtrardinaryStatus = 1 << 6,
	Flag_IsImmuneDamage = 1 << 7,
	Flag_IsImmuneDamageFreez = 1 << 8,
	Flag_IsImmuneDamageStatus = 1 << 9,
	Flag_IsPreventMove = 1 << 10,
	Flag_IsSilentStatus = 1 << 11,
	Flag_IsSkillReady = 1 << 12,
	Flag_PreventAllControl = 1 << 13,
	Flag_PreventSlide = 1 << 14,

	// Masks tested with IsCreatureFlagContain: any one member flag blocks.
	Flag_Sum_IsAbleUpdateData = Flag_IsDead | Flag_IsImmuneDamageFreez,
	Flag_Sum_FlagIsAbleIdleAction = Flag_IsDead | Flag_IsCheckDownStatus | Flag_IsExtrardinaryStatus | Flag_IsImmuneDamageFreez | Flag_IsActioning | Flag_Dash | Flag_IsSkillReady,
	Flag_Sum_ActionPreventStatus = Flag_Sum_FlagIsAbleIdleAction | Flag_PreventAllControl,
	Flag_Sum_DashPreventStatus = Flag_Sum_ActionPreventStatus | Flag_IsDashDelay | Flag_IsPreventMove,
	Flag_Sum_Flip_PreventStatus = Flag_IsDead | Flag_IsCheckDownStatus | Flag_IsExtrardinaryStatus | Flag_IsImmuneDamageFreez | Flag_IsActioning | Flag_Dash | Flag_PreventAllControl,
	Flag_Sum_PreventMove = Flag_Sum_ActionPreventStatus | Flag_IsPreventMove,
	Flag_Sum_Skill_Disable1 = Flag_IsDead | Flag_IsCheckDownStatus | Flag_IsExtrardinaryStatus | Flag_IsImmuneDamageFreez | Flag_IsSilentStatus | Flag_IsSkillReady | Flag_PreventAllControl,
	Flag_Sum_Skill_Disable2 = Flag_IsDead | Flag_IsCheckDownStatus | Flag_IsExtrardinaryStatus | Flag_IsImmuneDamageFreez | Flag_IsSilentStatus | Flag_PreventAllControl,
	Flag_Sum_Skill_Disable_SkillAi = Flag_IsDead | Flag_IsSilentStatus | Flag_IsExtrardinaryStatus | Flag_IsImmuneDamageFreez,
}

[Flags]
public enum CreatureActiveStatusFlag
{
	Flag_None = 0,
	Flag_IsAbleStatusTouch = 1 << 0,
	Flag_IsAbleStatusAction = 1 << 1,
	Flag_IsAbleStatusSkill = 1 << 2,
	Flag_Sum_Touch_Action = Flag_IsAbleStatusTouch | Flag_IsAbleStatusAction,
	Flag_Sum_Touch_Action_Skill = Flag_Sum_Touch_Action | Flag_IsAbleStatusSkill,
}

public struct CoolDownStruct
{
	public float cooldownTouch, cooldownAction1, cooldownAction2, cooldownAction3, cooldownAction4, cooldownSkill1;
	public float coolAmountTouch, coolAmountAction1, coolAmountAction2, coolAmountAction3, coolAmountAction4, coolAmountSkill1;
}

// Play length in seconds per action (the creature's animation_duration); 0 keeps the clip's own length.
public struct DurationStruct
{
	public float Touch, Action1, Action2, Action3, Action4, Skill1;
}

// Spine animation names per action.
public struct ActionStruct
{
	public string origin_attack, origin_skill, origin_action, origin_damage, origin_dash;
	public string act_dead1, act_groggy1, act_groggy2, act_damage, act_down2, act_down3;
	public string act_idle, act_idle_battle, act_win, act_run_battle, act_run, act_run_back;
	public string act_skill_target, act_skill1, act_attack1, act_action1, act_action2, act_action3, act_action4;
	public string act_dash_front, act_dash_back, act_skill_ready1, act_skill_warning1;
}

public class AttackRateStruct
{
	public float touch, action1, action2, action3, action4, skill1;
}

// Hit counts per action, read from the animations' actDone events; touch has one count per attack clip.
public class AttackDoneCountStruct
{
	private int[] touch;
	public int touchTotal, action1, action2, action3, action4, skill1;

	public AttackDoneCountStruct(int attMaxCount)
	{
		touch = new int[attMaxCount];
	}

	public int getTouch(int index) { return touch[index]; }
	public void setTouch(int index, int count) { touch[index] = count; }
}

public class BattleDataInfo
{
	public int attDamage, damagedHp, recoverHp, criticalCount, blockCount, evadeCount;
}

public class DamageInfo
{
	public enum DAMAGE_KIND { NONE, NORMAL, CRITICAL, BLOCK, EVADE, HEAL, DOT, SOULGAGE, TANKER_GUARD_DAMAGE }

	public int damage;
	public DAMAGE_KIND kind;
}

public struct MonsterInfo
{
	public enum E_MonSpecailType { Normal, Minion, Boss }

	public int monTag;
	public JSONNode monItem;
	public int monNo;
	public ENUM_MONSTER_TYPE monType;
	public int monPower;
	public int monStartHp;
	public int CostumeNo;
	public float monAttPowerful, monDefPowerful, monHpPowerful;
	public int monIncomeStage;
	public bool isGiant;
	public E_MonSpecailType monSpecialType;
}

public struct ThrowInfos
{
	public ThrowObject.THROW_KIND throwKind;
	public float ThrowSizeX, ThrowSizeY, ThrowCenterX, ThrowCenterY, ThrowExRadious, ThrowSizeCircle;
	public float finishAlphaDuration;
	public bool isArrowAngle, isPhysicObj, isPhysicFixAngle, isDontGroundTrigerAble, isPreventDetectRemove;
}

public class GiantMinimiThrowInfos
{
	public CreatureBasic executeCreature;
	public CreatureBasic targetCreature;
	public CreaturePassive targtPassive;
}

public delegate void GiantMinimiDelegate(GiantMinimiThrowInfos info);

// What the advent dungeon enter popup hands to the battle scene.
public struct AdventSceneData
{
	public int BossId;
	public AdventTower mSelectTower;
	public JSONNode _GardianJson;
	public Popup_AdventDungeonEnter.E_EnterType _enterType;
}
