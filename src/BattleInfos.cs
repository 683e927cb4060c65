/*
 * Holds the shared battle vocabulary: enums for creature kinds, actions, action phases and attack
 * kinds, plus plain structs describing attacks, forces and target distances. The global using
 * static lets every file in the project name these nested types without a BattleInfos prefix,
 * while the MonoBehaviour itself does nothing at runtime.
 */
global using static BattleInfos;
using UnityEngine;
using System.Collections.Generic;

public class BattleInfos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public enum EnumCharacterKind
    {
        /// <summary>
        /// Being 0, kindNone is what an unset EnumCharacterKind field holds.
        /// </summary>
        kindNone = 0,
        kindCharacter = 1,
        kindMonster = 2,
        kindSummonAliance = 3,
        kindSummonEnemy = 4
    };

    public enum EnumAction
    {
        NoneAction = 0,
        toTouch = 1,
        Action1 = 2,
        Action2 = 3,
        Action3 = 4,
        Action4 = 5,
        ToSkillTarget = 6,
        ToSkill_1 = 7,
        MinimiPowerThrow = 8,
        MinimiPassive = 9,
        ToDash_Front = 10,
        ToDash_Back = 11,
        ToSkillReady_1 = 12,
        ToSkillWarning_1 = 13,

        /// <summary>
        /// Explicit numbers tie each action to a fixed integer, so reordering members leaves casts
        /// and stored ints unchanged.
        /// </summary>
        actShock = 14,
        actDown = 15,
        actGroggy = 16,
        actDead = 17,
        actWin = 18,
        actJump = 19
    }

    public enum EnumActionStatus
    {
        toStart = 0,
        toDone = 1,
        toFinish = 2,
        toReady1 = 3,
        toReady2 = 4,
        toReady3 = 5,
        toReady4 = 6,
        toReady5 = 7,
        /// <summary>
        /// toNone is 8, not 0, so an unset EnumActionStatus reads as toStart.
        /// </summary>
        toNone = 8
    }

    public struct NoteActionInfo
    {
        public EnumAction action;
        public int trigeredDoneCount;
        public int customThrowDoneCount;
    }

    // distance is the whole-unit view of targetDistance.
    public struct DistanceCreature
    {
        public CreatureBasic targetCreature;
        public float targetDistance;
        public Vector3 targetLocalPos;
        /// <summary>
        /// The getter truncates toward zero: 3.9 gives 3 and -1.5 gives -1; the setter stores the
        /// int back as a whole float.
        /// </summary>
        public int distance { get { return (int)targetDistance; } set { targetDistance = value; } }
    }

    public struct AttackInfos
    {
        public CreatureBasic attackerCreature;
        public NoteActionInfo noteAction;
        public int damage;
        public int damageAbleCount;
        public int trigeredDoneCount;
        public AttackEffectType attType;
        public ATTACK_FORCE_KIND attForceType;
        public float addForceToX;
        public float addForceToY;
        public float dotAttackRate;
        public float dotDuration;
        public int waveDuration;
        public bool isDownAttack;
        public bool isShockAttack;
        public bool isBlockResist;
        public bool isPassDamage;
        public bool isProvoke;
        /// <summary>
        /// Copying this struct copies only the list references, so copies share one list; unset
        /// lists are null.
        /// </summary>
        public List<EtcOption> etcOptionList;
        public List<CreatureBasic> forceTargetList;
    }

    public struct AddForceVelocity
    {
        public float onTime;
        public float pastTime;
        public float MaxForce;
        public float MaxSpeed;
        public bool isReducing;
        public bool isPreventAutoStop;
    }

    /// <summary>
    /// An unset field of these enums takes the first member: NONE, MILLE or NONE.
    /// </summary>
    public enum ATTACK_FORCE_KIND { NONE, BASIC }

    public enum ENUM_ATTACK_TYPE { MILLE, RANGE }

    public enum AttackEffectType { NONE, MILLE, RANGE, DOT, WAVE, REFLECT_DAMAGE }
}
