/*
 * Holds battle test switches, such as no damage, no logging and stronger allies, plus player and
 * enemy character number lists and control IDs, on one object that survives scene loads.
 */
using UnityEngine;

public class BattleTester : MonoSingleInstance<BattleTester>
{
	public bool IsTester = false;
	public bool IsNoDamage = false;
	public bool IsNoLog = false;

	public bool bStrongAllience = false;

	public bool Is5Star = false;

	[SerializeField]
	int[] player_CharacterNumArrays;
	public int[] Player_CharacterNumArrays{
		get{ return player_CharacterNumArrays; }
		set{ player_CharacterNumArrays = value;}
	}
	[SerializeField]
	int[] enemy_CharacterNumArrays;
	public int[] Enemy_CharacterNumArrays{
		get{ return enemy_CharacterNumArrays; }
		set{ enemy_CharacterNumArrays = value;}
	}

	public int[] CtrlID;
	public bool EnemyCantSkill;


	public bool isAlphaTest = true;
	protected override void Awake()
	{
		base.Awake();
		// Assigned after base.Awake, so this object is the shared instance whatever the base call
		// did.
		MonoSingleInstance<BattleTester>._Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// Checked every frame; nothing here turns logging back on, so it stays off after IsNoLog
		// is first seen true.
		if(IsNoLog)
		{
			Debug.logger.logEnabled = false;
		}
	}
}
