/*
 * Holds a unit's battle stats: attack, defense, critical, block, HP, cooldowns and soul count.
 * Most of them are stored as EncData, converted through EncryptManager on every set and reverted
 * on every get. A few floats (hpAmount, moveForce, moveSpeed, resist) stay plain fields. The
 * private EncData fields carry SerializeField, so Unity saves and shows them, while other code
 * uses only the int and float properties. RecordBattleInfo keeps per-battle critical and block
 * counts the same way.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattleDataStruct
{		
	/// <summary>
	/// Backing store for att; read and write it only through the property, since the raw EncData is
	/// not the plain number.
	/// </summary>
	[SerializeField]
	private EncData _att;
	[SerializeField]
	private EncData _def;
	[SerializeField]
	private EncData _cri;
	[SerializeField]
	private EncData _block;

	/// <summary>
	/// hpTotal and hp are converted, but hpAmount next to them is an unconverted float.
	/// </summary>
	[SerializeField]
	private EncData _hpTotal;
	[SerializeField]
	private EncData _hp;
	public float hpAmount;

	public float moveForce;
	public float moveSpeed;

	/// <summary>
	/// Cooldown backing fields go through the float helpers of EncryptManager, unlike the int stats
	/// above.
	/// </summary>
	[SerializeField]
	private EncData _coolDownSkill;
	[SerializeField]
	private EncData _coolDownAction1;
	[SerializeField]
	private EncData _coolDownAction2;
	[SerializeField]
	private EncData _coolDownAction3;
	[SerializeField]
	private EncData _coolDownAction4;
	public float resist;

	[SerializeField]
	private EncData _soulCount;


	/// <summary>
	/// Created in the constructor, so the list is non-null and empty on a new instance.
	/// </summary>
	public List<Passive>  mPassiveList;

	public BattleDataStruct()
	{
		// Assigning through the properties runs ConvertEncInt on each backing field, so a new
		// instance holds converted zeros rather than a default EncData.
		att = 0;
		def = 0;
		cri = 0;
		block = 0;

		hpTotal = 0;
        hp = 0;
        hpAmount = 0f;

		moveForce = 0f;
		// The int literal widens to 0f, the same as moveForce.
		moveSpeed = 0;

		coolDownSkill = 0f;
		coolDownAction1 = 0f;
		coolDownAction2 = 0f;
		coolDownAction3 = 0f;
		coolDownAction4 = 0f;
		resist = 0f;

		soulCount = 0;

		mPassiveList = new List<Passive>();

	}



	/// <summary>
	/// Attack
	/// </summary>
	public int att
	{
		get {
			// The field is passed by ref, so the revert call is able to update the stored EncData
			// while it returns the value.
			return EncryptManager.RevertEncInt(ref _att);
		}
		set {
			_att = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// Defense
	/// </summary>
	public int def
	{
		get {
			return EncryptManager.RevertEncInt(ref _def);
		}
		set {
			_def = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// critical 
	/// </summary>
	public int cri
	{
		get {
			return EncryptManager.RevertEncInt(ref _cri);
		}
		set {
			_cri = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// block
	/// </summary>
	public int block
	{
		get {
			return EncryptManager.RevertEncInt(ref _block);
		}
		set {
			_block = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// HP total
	/// </summary>
	public int hpTotal
	{
		get {
			return EncryptManager.RevertEncInt(ref _hpTotal);
		}
		set {
			_hpTotal = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// HP
	/// </summary>
	public int hp
	{
		get {
			return EncryptManager.RevertEncInt(ref _hp);
		}
		set {
			_hp = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// cool down Skill
	/// </summary>
	public float coolDownSkill
	{
		get {
			return EncryptManager.RevertEncFloat(ref _coolDownSkill);
		}
		set {
			_coolDownSkill = EncryptManager.ConvertEncFloat(value);
		}
	}

	/// <summary>
	/// cool down action1 
	/// </summary>
	public float coolDownAction1
	{
		get {
			return EncryptManager.RevertEncFloat(ref _coolDownAction1);
		}
		set {
			_coolDownAction1 = EncryptManager.ConvertEncFloat(value);
		}
	}

	/// <summary>
	/// cool down action2 
	/// </summary>
	public float coolDownAction2
	{
		get {
			return EncryptManager.RevertEncFloat(ref _coolDownAction2);
		}
		set {
			_coolDownAction2 = EncryptManager.ConvertEncFloat(value);
		}
	}

	/// <summary>
	/// cool down action3 
	/// </summary>
	public float coolDownAction3
	{
		get {
			return EncryptManager.RevertEncFloat(ref _coolDownAction3);
		}
		set {
			_coolDownAction3 = EncryptManager.ConvertEncFloat(value);
		}
	}

	/// <summary>
	/// cool down action4 
	/// </summary>
	public float coolDownAction4
	{
		get {
			return EncryptManager.RevertEncFloat(ref _coolDownAction4);
		}
		set {
			_coolDownAction4 = EncryptManager.ConvertEncFloat(value);
		}
	}
		
	public int soulCount
	{
		get {
			return EncryptManager.RevertEncInt(ref _soulCount);
		}
		set {
			_soulCount = EncryptManager.ConvertEncInt(value);
		}
	}

}

/// <summary>
/// Without Serializable or SerializeField, Unity does not save these counters, so they exist only
/// in memory.
/// </summary>
public class RecordBattleInfo
{
	private EncData _dataCriticalCount;
	private EncData _dataBlockCount;

	public RecordBattleInfo()
	{
		// Zeroed through the setters for the same reason as the BattleDataStruct constructor.
		dataCriticalCount = 0;
		dataBlockCount = 0;
	}

	/// <summary>
	/// Critical count
	/// </summary>
	public int dataCriticalCount 
	{
		get {
			return EncryptManager.RevertEncInt(ref _dataCriticalCount);
		}
		set {
			_dataCriticalCount = EncryptManager.ConvertEncInt(value);
		}
	}

	/// <summary>
	/// Block count
	/// </summary>
	public int dataBlockCount
	{
		get {
			return EncryptManager.RevertEncInt(ref _dataBlockCount);
		}
		set {
			_dataBlockCount = EncryptManager.ConvertEncInt(value);
		}
	}
}
