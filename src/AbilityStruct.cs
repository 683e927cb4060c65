using SimpleJSON;

// A creature's stats: base values, equipment and buff additions all use this shape.
public class AbilityStruct
{
	// Extra damage rate of one action against each class.
	public struct AddDamageToClass
	{
		public float addDamageToTalker, addDamageToDealer, addDamageToSupport;
	}

	public BattleInfos.EnumCharacterKind nKind;
	public int nHp, nStartHp, nAtt, nDef;
	public float fCriRate, fBlockRate, fResistRate, fPvpAtt, fPvpDef;
	public int nCoolDown, nDropRate, nSouldCharge;
	public float nMoveForce, fMaxSpeed, fFlyHeight;
	public int nBasicRange, nAttMaxCount;

	public float actionDurationToTouch, actionDurationToAction1, actionDurationToAction2, actionDurationToAction3, actionDurationToAction4, actionDurationToSkill1;
	public float damageToTouch, damageToAction1, damageToAction2, damageToAction3, damageToAction4, damageToSkill1;
	public float coolDownToTouch, coolDownToAction1, coolDownToAction2, coolDownToAction3, coolDownToAction4, coolDownToSkill1;
	public int multiAttackToTouch, multiAttackToAction1, multiAttackToAction2, multiAttackToAction3, multiAttackToAction4, multiAttackToSkill;
	public bool isWaveAction1, isWaveAction2, isWaveAction3, isWaveAction4;
	public int soulToSkill1;
	public AddDamageToClass addDamageToClassAttack, addDamageToClassAction1, addDamageToClassAction2, addDamageToClassAction3, addDamageToClassAction4, addDamageToClassSkill;

	// The creature_info_json block: per-action data (etc options, cooldown and damage steps) read by key.
	public JSONNode statusInfoJson;

	public void SetJsonData(JSONNode data)
	{
		statusInfoJson = data;
	}

	public object Clone()
	{
		return MemberwiseClone();
	}
}
