/*
 * Tracks the buff and debuff options (EtcOption) held by one battle creature: it decides whether
 * each one may apply, applies and later reverts its stat change, counts its duration, and starts
 * and stops its effect objects. Options live in EtcOptionDic, grouped by option type, and each
 * option is paired with its duration coroutine; etcOptionOrderList keeps them in the order they
 * were added. setInnerEtcOption and setForceBuffDebuff run the same pipeline:
 * checkExceptionModeOption, a chance roll, setAddBuff or setAddDeBuff, then setBuffDebuffTimer to
 * register the option. Removal runs removeEtcOptionByValue, which stops the timer, unregisters the
 * option and undoes its stat change through setRemoveBuff or setRemoveDeBuff. Damage hooks add
 * vamp, blind, slayer, reflect and captivate handling, and the passive methods fire HP-triggered
 * passives through the battle data manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// BuffStart must run once before any other member is used, because it sets creature and
/// battleStatusInfo and seeds unableStatusDic.
/// </summary>
public class BuffControl:CreatureBasicInfo {
	private int etcOptionMaxCount;
	private CreatureBasic creature;
	private BattleStatus battleStatusInfo;
	
	/// <summary>
	/// A counter for each UnableStatus, not a flag, so overlapping sources stack. Two
	/// SetUnableStatus calls need two SetRemoveUnableStatus calls before IsUnableStatus turns
	/// false.
	/// </summary>
	public Dictionary<UnableStatus, int> unableStatusDic = new Dictionary<UnableStatus, int>();
	/// <summary>
	/// A set of option types, with each key mapped to itself. Once a type is recorded,
	/// checkExceptionModeOption rejects every later option of that type.
	/// </summary>
	private Dictionary<ENUM_ETC_OPTION, ENUM_ETC_OPTION> saveOnlyOnceEtcOption = new Dictionary<ENUM_ETC_OPTION, ENUM_ETC_OPTION>();
	/// <summary>
	/// Options in the order they were registered. Removal takes an option out of both this list and
	/// EtcOptionDic, so the two stay in step.
	/// </summary>
	private List<EtcOption> etcOptionOrderList = new List<EtcOption>();
	/// <summary>
	/// At most one running effect object per option type. SetEtcEffectStart fills it and
	/// SetEtcEffectFinish empties it, so stacked options of one type share a single effect.
	/// </summary>
	private Dictionary<ENUM_ETC_OPTION, EtcEffectObject> EtcEffectDic = new Dictionary<ENUM_ETC_OPTION, EtcEffectObject>();
	
	#region 불능화 상황에 대한 처리
	/// <summary>
	/// The dictionary indexer needs the key, so this only works after BuffStart has added every
	/// enum value.
	/// </summary>
	public bool IsUnableStatus(UnableStatus _us)
	{
		return unableStatusDic[_us] >= 1;
	}
	public void SetUnableStatus(UnableStatus _us)
	{
		unableStatusDic[_us] += 1;
	}
	/// <summary>
	/// Clamps at zero, so an extra remove cannot leave a negative count that would swallow a later
	/// SetUnableStatus.
	/// </summary>
	public void SetRemoveUnableStatus(UnableStatus _us)
	{
		unableStatusDic[_us] -= 1;
		if (unableStatusDic[_us] < 0)
		{
			unableStatusDic[_us] = 0;
		}
	}
	public Dictionary<ENUM_ETC_OPTION, ENUM_ETC_OPTION> SaveOnlyOnceEtcOption
	{
		get { return saveOnlyOnceEtcOption; }
	}
	public List<EtcOption> EtcOptionOrderList
	{
		get { return etcOptionOrderList; }
	}
	#endregion
	
	// Use this for initialization
	protected void BuffStart(CreatureBasic data) {
		// Runs as an initializer: it caches the creature and its battle status, and points the
		// skeleton animation back at the owning creature.
		creature = data;
		etcOptionMaxCount = SingleInstance<BattleDataManager>.Instance.EtcOptionMaxCount;

		battleStatusInfo = creature.battleStatus;

		// Adds every UnableStatus value with a count of zero. A second call would throw, because
		// Dictionary.Add rejects duplicate keys.
		foreach (UnableStatus _us in Enum.GetValues(typeof(UnableStatus)))
		{
			unableStatusDic.Add(_us, 0);
		}

		skeletonAnimation.ownerCreature = data;
	}
	
	/// <summary>
	/// Removes every registered option in every type. With isWithInfinityEtc left false, options
	/// whose duration is zero or below are kept.
	/// </summary>
	public void setEtcOptionAllClear(bool isWithInfinityEtc = false)
	{
		// Builds snapshot lists of the values and keys first, because removeEtcOptionByValue
		// changes EtcOptionDic and the inner tables while the loop is running.
		List<Dictionary<EtcOption, IEnumerator>> optionTypeList = new List<Dictionary<EtcOption, IEnumerator>>(EtcOptionDic.Values);
		
		for (int i = 0; i < optionTypeList.Count; i++) {
			List<EtcOption> typeInfoList = new List<EtcOption>(optionTypeList[i].Keys);
			for (int j = 0; j < typeInfoList.Count; j++) {
				EtcOption option = typeInfoList[j];
				removeEtcOptionByValue(option, isWithInfinityEtc);
			}
		}
	}
	
	public void SetStartRutine(IEnumerator rutine)
	{
		StartCoroutine(rutine);
	}
	
	/// <summary>
	/// StopCoroutine only stops a coroutine that was started with this same enumerator instance.
	/// </summary>
	public void SetStopRutine(IEnumerator rutine)
	{
		StopCoroutine(rutine);
	}
	
	///등록된 type에 관한 모든 옵션 삭제
	public void setRemoveEtcOption(ENUM_ETC_OPTION optionType) {
		
		// Removes each option of this type that has a positive duration, then makes one
		// removeEtcOptionAniEffect call on the battle status, whatever the number of options
		// removed.
		removeEtcOptionByType(optionType);
		
		battleStatusInfo.removeEtcOptionAniEffect();
	}
	
	/// <summary>
	/// Removes one option. This is the entry used by the duration timer and by RemoveDebuff.
	/// Permanent options survive unless isWithInfinityEtc is true.
	/// </summary>
	public void setRemoveEtcOption(EtcOption option, bool isWithInfinityEtc = false) {
		
		removeEtcOptionByValue(option, isWithInfinityEtc);
		
		battleStatusInfo.removeEtcOptionAniEffect();
	}
	
	/// <summary>
	/// Looks for this exact option as a key in its type's table, so a different option of the same
	/// type does not count.
	/// </summary>
	public bool isExistEtcOption(EtcOption optionData)
	{
		bool result = false;
		Dictionary<EtcOption, IEnumerator> optionInfoList = null;
		if (EtcOptionDic.TryGetValue(optionData.OptionType, out optionInfoList)) {
			if (optionInfoList.ContainsKey(optionData)) {
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Reads the creature's EtcOptionDic and returns a copy of its keys, so callers may change the
	/// result safely while options change.
	/// </summary>
	public List<ENUM_ETC_OPTION> getEtcOptionTypeList()
	{
		return new List<ENUM_ETC_OPTION>(creature.EtcOptionDic.Keys);
	}
	
	/// <summary>
	/// Returns a snapshot of the options of one type, or null when the type has none.
	/// checkExceptionModeOption relies on that null to skip its stacking rules.
	/// </summary>
	public List<EtcOption> getEtcOptionTypeList(ENUM_ETC_OPTION type)
	{
		Dictionary<EtcOption, IEnumerator> optionInfoList = null;
		creature.EtcOptionDic.TryGetValue(type, out optionInfoList);
		
		if (optionInfoList != null)
		{
			List<EtcOption> optionList = new List<EtcOption>(optionInfoList.Keys);
			return optionList;
		}
		
		return null;
	}
	
	/// <summary>
	/// Adds up OptionValue over every option of the type, and returns 0 when none is held. Example:
	/// two BUFF_VAMP options of 0.1 and 0.2 return 0.3.
	/// </summary>
	public float getEtcOptionTotalValue(ENUM_ETC_OPTION optionType)
	{
		float value = 0;
		
		Dictionary<EtcOption, IEnumerator> optionInfoList = null;
		if (EtcOptionDic.TryGetValue(optionType, out optionInfoList)) {
			List<EtcOption> optionList = new List<EtcOption>(optionInfoList.Keys);
			for (int i = 0; i < optionList.Count; i++) {
				value += optionList[i].OptionValue;
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// Central removal. Permanent options, with a duration of zero or less, are left alone unless
	/// isWithInfinityEtc is true. When an option is removed, the shared state is torn down before
	/// the stat change is reverted.
	/// </summary>
	private void removeEtcOptionByValue(EtcOption optionData, bool isWithInfinityEtc = false) {
		if(!isWithInfinityEtc && optionData.OptionDuration <= 0)//영구적인 옵션인가?
			return;
		
		Dictionary<EtcOption, IEnumerator> optionInfoList = null;
		if (EtcOptionDic.TryGetValue(optionData.OptionType, out optionInfoList)) {
			IEnumerator durationRutine = null;
			if (optionInfoList.TryGetValue(optionData, out durationRutine)) {
				// Stops the option's own countdown. The DOT and heal repeaters are not stored
				// here; they end on their own once isExistEtcOption turns false.
				StopCoroutine(durationRutine);
			}
			optionInfoList.Remove(optionData);
			etcOptionOrderList.Remove(optionData);
			
			// The type-level work (dropping the type key, finishing its effect object,
			// EffectFinish) runs only when the last option of the type is gone. The setRemove*
			// handlers then check EtcOptionDic.ContainsKey to decide whether to clear flags such
			// as IsImmuneDamage.
			if (optionInfoList.Count == 0) {
				EtcOptionDic.Remove(optionData.OptionType);
				SetEtcEffectFinish(optionData.OptionType);
				if (optionData.eExcuteEtc != null)
				{
					optionData.eExcuteEtc.EffectFinish(this as CreatureBasic);
				}
			}
			
			// Reverts the stat change by kind. Because the type key has already been removed when
			// this was the last option, the flag checks below see the final state.
			switch(optionData.OptionKind) {
				case (int)ENUM_ETC_KIND.BUFF :
					setRemoveBuff(optionData);
					break;
				case (int)ENUM_ETC_KIND.DEBUFF :
					setRemoveDeBuff(optionData);
					break;
			}
			if (optionData.eExcuteEtc != null)
			{
				optionData.eExcuteEtc.ExcuteFinish(this as CreatureBasic);
			}
		}
	}
	
	/// <summary>
	/// Scans every type table for matches instead of looking the type up directly. It copies the
	/// collections before looping because removal changes them. It passes no infinity flag, so
	/// permanent options of the type stay.
	/// </summary>
	private void removeEtcOptionByType(ENUM_ETC_OPTION optionType) {
		
		List<Dictionary<EtcOption, IEnumerator>> optionTypeList = new List<Dictionary<EtcOption, IEnumerator>>(EtcOptionDic.Values);
		
		for (int i = 0; i < optionTypeList.Count; i++) {
			List<EtcOption> typeInfoList = new List<EtcOption>(optionTypeList[i].Keys);
			for (int j = 0; j < typeInfoList.Count; j++) {
				EtcOption option = typeInfoList[j];
				if (option.OptionType == optionType) {
					removeEtcOptionByValue(option);
				}
			}
		}
	}
	//-------------------------------------------------------------------------------------------------------
	//광의 해석 포스 강제 부여 2014-12-02

	public bool setForceBuffDebuff(EtcOption etc, ref AttackInfos attInfo, bool isForce = false) {

		// MinimiPassive options skip the inactive or dead check, so they can still be applied to a
		// creature that is hidden or dead. Every other action returns false in that case.
		if (etc.OptionAction == BattleInfos.EnumAction.MinimiPassive)
		{
		}
		else if (!cachedGameObject.activeSelf || creature.IsDead)
		{
			return false;
		}
		// 예외모드에 대한 처리가 여기서 한번 들어가야 함.
		if (!checkExceptionModeOption(etc))
		{
			return false;
		}
		
		// Random.Range(int, int) excludes its upper bound, so the roll is 1 to 100. An OptionRate
		// of 30 succeeds on 30 of the 100 values. Unlike setInnerEtcOption, there is no resist
		// roll here, and a kind that is neither BUFF nor DEBUFF leaves result false and registers
		// nothing.
		bool result = false;
		//해제조건 단일화!
		if (Random.Range(1, 100+1) <= etc.OptionRate) {
			switch(etc.OptionKind) {
				case (int)ENUM_ETC_KIND.BUFF :
				{
					result = true;
					setAddBuff(etc, ref attInfo);
				}
				break;
				case (int)ENUM_ETC_KIND.DEBUFF :
				{
					result = true;
					setAddDeBuff(etc, ref attInfo);
				}
				break;
			}
			
			if (result) {
				setBuffDebuffTimer(etc);
			}
			
		}
		return result;
	}
	
	//-------------------------------------------------------------------------------------------------------
	//2014-12-02
	public void setCheckBuffDebuff(ref AttackInfos attInfo, AttackInfos attInfoValue, bool isBefore, bool isOnlyReflect = false) {
		
		// A hit with no attacker creature fires none of the option hooks.
		CreatureBasic attackerCreature = attInfo.attackerCreature;
		if(attackerCreature == null) {
			return ;
		}
		
		// The before phase runs while attInfo can still be changed (by ref): it attaches the hit's
		// own options and applies attacker-side modifiers. The after phase gets a copy by value
		// and only reacts, through reflect and captivate.
		if (isBefore) {
			if (attInfo.etcOptionList != null && attInfo.etcOptionList.Count > 0) {
				setInnerEtcOption(attInfo.etcOptionList, ref attInfo);
			}
			setDamagedActiveEtcOptions(ref attInfo);
		}
		else {
			setDamagedAfterActiveEtcOptions(attInfoValue, isOnlyReflect);
		}
	}
	
	/// <summary>
	/// The gate for every new option, checked in this order: damage immunity, debuff resistance,
	/// the receive-buff block, same-type stacking limits, the stun/freeze immunity, and the
	/// once-only types. An early return ends the check, while result = false still lets later
	/// checks run, though none of them can turn it back to true.
	/// </summary>
	private bool checkExceptionModeOption(EtcOption option)
	{
		//무적인 애들에게도 발동안됨.
		if (option.OptionKind == (int)ENUM_ETC_KIND.DEBUFF && isExistEtcOption(ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE))
		{
			// A debuff against a creature holding BUFF_IMMUNITY_DAMAGE is rejected unless the
			// option has an executor that reports IsIgnoreImmunity.
			if (option.eExcuteEtc == null || option.eExcuteEtc.IsIgnoreImmunity() == false)
			{
				return false;
			}
		}
		
		bool result = true;
		//디버프 저항상태에선 버프를 받을 수 없음.
		if (option.OptionKind == (int)ENUM_ETC_KIND.DEBUFF)
		{
			// Resistance applies when the creature holds BUFF_RESIST, has the ReciveDebuff unable
			// status, or is a giant creature.
			if (isExistEtcOption(ENUM_ETC_OPTION.BUFF_RESIST) || IsUnableStatus(UnableStatus.ReciveDebuff) || isGiantCreature)
			{
				// When the option has an executor, its IsExeptionAbleEtcOption decides the outcome
				// by itself, and the later stacking and once-only checks are skipped.
				if (option.eExcuteEtc != null)
				{
					result = option.eExcuteEtc.IsExeptionAbleEtcOption(this as CreatureBasic);
					return result;
				}
				// Without an executor, only the listed control and stat debuffs are blocked. Other
				// debuff types, such as the DOT types, go on to the later checks.
				switch(option.OptionType)
				{
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT:		//디버프 공격력감소
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_CRITICAL://디버프 치명감소
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_SILENT:			//디버프(침묵)
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_FREEZ:				//디버프(빙결)
				//기획 요청에 의해 스턴 추가
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_STUN:				
				//기획 요청에 의해 이하 항목 추가
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_BLIND:			//Blind
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_DEF:		//DecDef
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE:			//Provoke
				case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_CAPTIVATE:		//Captivate
					return false;
				}
			}
		}
		// A blocked buff sets result to false rather than returning, so the rest of the checks
		// still run before false is returned.
		if (option.OptionKind == (int)ENUM_ETC_KIND.BUFF && IsUnableStatus(UnableStatus.ReciveBuff))
		{
			result = false;
		}
		
		// Stacking rules look only at options of the same type already on the creature. The first
		// option of a type skips them.
		List<EtcOption> List = getEtcOptionTypeList(option.OptionType);
		if (List != null)
		{
			switch(option.OptionType)
			{
				// BUFF_INCREASE_ATTRIBUTE never stacks: any existing one rejects the new one.
				case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_ATTRIBUTE:
					return false;//무조건 불가능
				default:
					{
						//버프디버프 옵션 툴팁 겹치는거 때문에 수정 6월
						EtcOption FindTag = List.Find(target=>target.OptionDuplicateTag != 0 &&
														target.OptionDuplicateTag == option.OptionDuplicateTag);
						// Rejects the new option when an existing option of the same type has the
						// same nonzero OptionDuplicateTag. A tag of 0 never blocks.
						if (FindTag != null)
						{
							return false;
						}
					}
					break;
			}
			//국민적 합의 5개 제한
			if (List.Count >= 5)
			{
				// Caps options of one type at five. Example: with five DEBUFF_DOT_FIRE options
				// held, a sixth is rejected, whatever its tag.
				return false;
			}
		}
		
		// A creature flagged IsImmuneExtrardinary cannot receive stun or freeze.
		if (creature.IsImmuneExtrardinary)
		{
			switch(option.OptionType)
			{
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_STUN:				//기획 요청에 의해 스턴 추가
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_FREEZ:				//기획 요청에 의해 이하 항목 계속 추가
				result = false;
				break;
			}
		}
		
		//스킬 중 최초 한번만 발동해야되는 옵션이 있다. 
		if (result && saveOnlyOnceEtcOption.ContainsKey(option.OptionType))
		{
			// A type recorded through SetSaveOnlyOnceEtcInfo rejects every later option of that
			// type.
			result = false;
		}
		return result;
	}
	
	/// <summary>
	/// Records a type as fire-once. A repeat call is ignored instead of throwing on a duplicate
	/// key.
	/// </summary>
	public void SetSaveOnlyOnceEtcInfo(ENUM_ETC_OPTION targetType)
	{
		if (saveOnlyOnceEtcOption.ContainsKey(targetType) == false)
		{
			saveOnlyOnceEtcOption.Add(targetType, targetType);
		}
	}
	
	private bool checkInnerEtcOption(EtcOption option)
	{
		return checkExceptionModeOption(option);
	}
	
	/// <summary>
	/// Applies a hit's attached options to this creature. For each one, it records the attacker as
	/// the executor before the gate, so a later provoke check can see whether the attacker is
	/// alive.
	/// </summary>
	private bool setInnerEtcOption(List<EtcOption> etcList, ref AttackInfos attInfo) {
		bool result = false;
		for (int i = 0; i < etcList.Count; i++) {
			EtcOption etcOption = etcList[i];

			//이펙트에러 관련해서 project log van 파일 확인. 
			etcOption.OptionExecuteCreature = attInfo.attackerCreature;
			
			// A rejected option is skipped, but the rest of the list is still tried.
			if (!checkExceptionModeOption(etcList[i]))
			{
				continue;
			}
			
			int optionKind = etcOption.OptionKind;
			// The chance roll is 1 to 100 against OptionRate. Debuffs then need a second roll to
			// beat resistance. Example: with resultResist 30, the second roll succeeds on 31 to
			// 100, which is 70 of 100.
			if (Random.Range(1, 100+1) <= etcOption.OptionRate) {
				bool isApplied = false;
				switch(optionKind) {
					case (int)ENUM_ETC_KIND.BUFF :
					{
						result = true;
						isApplied = true;
						setAddBuff(etcOption, ref attInfo);
					}
					break;
					case (int)ENUM_ETC_KIND.DEBUFF :
					{
						// Only debuffs are resisted. Buffs that pass the chance roll always apply.
						if(Random.Range(1, 100+1) > creature.resultResist)
						{
							result = true;
							isApplied = true;
							setAddDeBuff(etcOption, ref attInfo);
						}
					}
					break;
				}
				
				if (isApplied) {
					setBuffDebuffTimer(etcOption);
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Registers an option under its type, creating that type's table on first use. The enumerator
	/// is built and stored for every option, but it is started only when the duration is positive,
	/// so negative-duration options never expire on their own.
	/// </summary>
	private void addEtcOptionDic(EtcOption optionData) {
		Dictionary<EtcOption, IEnumerator> optionInfoList = null;
		
		if (!EtcOptionDic.TryGetValue(optionData.OptionType, out optionInfoList)) {
			optionInfoList = new Dictionary<EtcOption, IEnumerator>();
			EtcOptionDic.Add(optionData.OptionType, optionInfoList);
		}
		
		IEnumerator rutine = setDurationTimer(optionData);
		if (optionData.OptionDuration > 0) {
			StartCoroutine(rutine);
		}

		// Dictionary.Add throws when this same option is already registered, so an EtcOption
		// object must not be registered twice at once.
		optionInfoList.Add(optionData, rutine);
		
		etcOptionOrderList.Add(optionData);
		
		//effect 적용
		battleStatusInfo.etcViewer.AddOptionViewer(optionData);
	}
	
	/// <summary>
	/// A duration of 0 means an instant option. Its effect has already been applied by setAddBuff
	/// or setAddDeBuff, and it is never registered. Any other duration resets the remaining time
	/// and registers it. A negative duration is kept with no countdown.
	/// </summary>
	public void setBuffDebuffTimer(EtcOption optionData) {
		
		if (optionData.OptionDuration != 0) {
			optionData.OptionRemainDuration = optionData.OptionDuration;
			addEtcOptionDic(optionData);
			SetEtcEffectStart(optionData);
		}
	}

	/// <summary>
	/// Called every frame by the duration timer. A provoke is dropped as soon as the creature that
	/// applied it is dead, even before its time runs out.
	/// </summary>
	private void durationTimerOptionInfo(EtcOption etcInfo)
	{
		switch (etcInfo.OptionType)
		{
		//도발의 특수예외에 대한처리
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE:
			{
				if (etcInfo.OptionExecuteCreature.IsDead)
				{
					setRemoveEtcOption(etcInfo);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Counts down only while creature.IsBattleCheckStatus is true, so paused battle time does not
	/// use up the option. It clamps at zero and removes the option through setRemoveEtcOption,
	/// which also stops this enumerator.
	/// </summary>
	public IEnumerator setDurationTimer(EtcOption etcInfo) {
		while(true)
		{
			if (creature.IsBattleCheckStatus)
			{
				etcInfo.OptionRemainDuration -= Time.deltaTime;
				if (etcInfo.OptionRemainDuration <= 0) {
					etcInfo.OptionRemainDuration = 0;
					setRemoveEtcOption(etcInfo);
					break;
				}
			}
			// Runs each frame whether or not the clock is ticking.
			durationTimerOptionInfo(etcInfo);
			yield return null;
		}
	}
	
	//최하위!!
	bool setDotInvokeSetting(EtcOption etcData, AttackInfos attInfo, int attackerAttack)
	{
		// A DOT tick happens only while its option is still registered. This is how the DOT
		// repeater learns to stop.
		CreatureBasic attackerCreature = attInfo.attackerCreature;
		if (isExistEtcOption(etcData) == false)
		{
			return false;
		}
		
		bool result = false;
		
		AttackEffectType attEffectType;

		// The five DOT types deal damage of effect type DOT, which the reflect, captivate and
		// blind handlers skip. Any other type deals damage of type NONE.
		switch(etcData.OptionType) {
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_FIRE:		//DotAtt
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_POISON:		//DotPoison
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_BLOOD:		//DotBlood
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ICE:			//DotIce
		case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ELE:			//DotElement
			attEffectType = AttackEffectType.DOT;
		break;
		default :
			attEffectType = AttackEffectType.NONE;
		break;
		}
		
		if(etcData != null) {
				result = true;
				// Builds a fresh hit with no knockback. Its damage is the attacker attack taken
				// when the DOT was applied, and dotAttackRate carries the option's value for
				// setDamaged to use.
				AttackInfos attackInfo = new AttackInfos();
				attackInfo.addForceToX = 0;
				attackInfo.addForceToY = 0;
				attackInfo.attackerCreature = attackerCreature;
				attackInfo.noteAction = attInfo.noteAction;
				attackInfo.attType = attEffectType;
				attackInfo.damage = attackerAttack;
				attackInfo.dotDuration = etcData.OptionDuration;
				attackInfo.dotAttackRate = etcData.OptionValue;
				
				// Passes false to setDamaged, while the reflect and captivate paths pass true.
				creature.setDamaged(attackInfo, false);
		}
		return result;
	}

	//최하위!!
	public IEnumerator Dot_InvokeRepeat(float firstDelay, EtcOption targetDot, AttackInfos attInfo, int attackerAttack)
	{
		
		// Waits firstDelay seconds of battle time. With a firstDelay of 0 the timer is already at
		// or above it, so the tick happens in the same frame.
		float timer = 0;
		while (true)
		{
			if(creature.IsBattleCheckStatus && firstDelay > 0)
			{
				timer += Time.deltaTime;
			}
			if (timer >= firstDelay)
			{
				break;
			}
			yield return null;
		}
		
		// Stops the chain when the option is gone. Otherwise it waits one second of battle time
		// and starts a fresh copy with no delay. Example: with a 5 s DOT, ticks land near 0.5,
		// 1.5, 2.5, 3.5 and 4.5 s. The exact times depend on frame length.
		bool isDone = setDotInvokeSetting(targetDot, attInfo, attackerAttack);
		if (isDone)
		{
			timer = 0;
			while (true)
			{
				if(creature.IsBattleCheckStatus)
				{
					timer += Time.deltaTime;
				}
				if (timer >= 1f)
				{
					break;
				}
				yield return null;
			}
			
			// Each tick starts a new coroutine instead of looping, so no single enumerator is kept
			// that could be stopped from outside.
			StartCoroutine(Dot_InvokeRepeat(0, targetDot, attInfo, attackerAttack));
		}
	}
	
	/// <summary>
	/// 중간
	/// </summary>
	/// <param name="firstDelay"></param>
	/// <param name="targetOption"></param>
	/// <param name="attackerCreature"></param>
	/// <returns></returns>
	IEnumerator Duration_Heal_InvokeRepeat(float firstDelay, EtcOption targetOption, CreatureBasic attackerCreature, bool isInterfaceHealEffect = false)
	{
		//초기 딜레이
		float timer = 0;
		// Same timing as Dot_InvokeRepeat: an optional battle-time delay, one heal, a one-second
		// wait, then a restart. It stops once the option is no longer registered.
		while (true)
		{
			if(creature.IsBattleCheckStatus && firstDelay > 0)
			{
				timer += Time.deltaTime;
			}
			if (timer >= firstDelay)
			{
				break;
			}
			yield return null;
		}
		
		bool isDone = isExistEtcOption(targetOption);
		if(isDone)	
		{
			// OptionValue is cast to int, so a converted per-tick value below 1 heals nothing. A
			// dead creature is skipped, but the chain keeps going.
			int recoverValue = (int)targetOption.OptionValue;
			if(recoverValue > 0) {
				
				if(!creature.IsDead) {
					bool bIsMotion = true;
					// Negative-duration (permanent) heals pass false for the two motion flags of
					// setRecoverHp.
					if (targetOption.OptionDuration < 0)
					{
						bIsMotion = false;
					}
					creature.setRecoverHp(recoverValue, true, true, bIsMotion, bIsMotion, isInterfaceHealEffect);
				}
			}
			//회복주기
			timer = 0;
			while (true)
			{
				if(creature.IsBattleCheckStatus)
				{
					timer += Time.deltaTime;
				}
				if (timer >= 1f)
				{
					break;
				}
				yield return null;
			}
			
			StartCoroutine(Duration_Heal_InvokeRepeat(0, targetOption, attackerCreature, isInterfaceHealEffect));
		}
	}
	
	/// <summary>
	/// Sends the option to the battle data manager as an action text event on this creature.
	/// attInfo is not used.
	/// </summary>
	private void EtcOptionTextEvent(EtcOption data, AttackInfos attInfo)
	{
		SingleInstance<BattleDataManager>.Instance.SetActionTextEvent(creature, BattleInfos.EnumAction.NoneAction, data);
	}
	
	/// <summary>
	/// Rewrites option.OptionValue in place, from a rate into an absolute amount: it takes a base
	/// stat chosen by the option type and the value type, and multiplies it by the rate. Calling it
	/// twice on one option would multiply twice.
	/// </summary>
	private void ConvertValueType(EtcOption option, CreatureBasic execute, CreatureBasic target, AttackInfos attInfo)
	{
		float result = 0;
		// Attack and defense options scale from origin stats. Heal options scale from the result
		// basic settings or the max HP. Every other type scales from the executor's
		// resultAttBasicSetting.
		switch(option.OptionType) {
			case ENUM_ETC_OPTION.BUFF_INCREASE_ATT		:	//IncAtt
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT	: 	//DecAtt
			case ENUM_ETC_OPTION.BUFF_INCREASE_DEF		: 	//IncDef
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_DEF	: 	//DecDef
				switch(option.OptionValueType)
				{
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT : result = execute.originAtt; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF : result = execute.originDef; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_HP : result = execute.battleOrigin.hpTotal; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT : result = target.originAtt; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF : result = target.originDef; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_HP : result = target.battleOrigin.hpTotal; break;
					default : result  = execute.originAtt; break;
				}
				break;
			case ENUM_ETC_OPTION.BUFF_HEAL 			: 	//BuffHeal	
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL :	//Contribution_HealType
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL_ALWAYS : //HealTypeAlways
				switch(option.OptionValueType)
				{
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_ATT : result = execute.resultAttBasicSetting; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_DEF : result = execute.resultDefBasicSetting; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_EXECUTE_HP : result = execute.battleOrigin.hpTotal; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_ATT : result = target.resultAttBasicSetting; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_DEF : result = target.resultDefBasicSetting; break;
					case EtcOption.ENUM_ETC_VALUE_TYPE.BASE_TARGET_HP : result = target.battleOrigin.hpTotal; break;
					default : result  = execute.originAtt; break;
				}
				break;
			default :
				result  = execute.resultAttBasicSetting;
				break;
		}
		
		// Example: an IncAtt with OptionValue 0.2 and BASE_EXECUTE_ATT on an executor whose
		// originAtt is 500 becomes 100. setAddBuff adds 100, and setRemoveBuff later subtracts the
		// same stored 100.
		float value = result * option.OptionValue;
		option.OptionValue = value;
	}
	
	
	//광의 해석 버프를 디버프를 구별할수 있도록 함.
	private void setAddBuff(EtcOption data, ref AttackInfos attInfo) {
		// Applies a buff's immediate effect to this creature. Types with an empty case here take
		// effect elsewhere: in the damage hooks, through their registered value, or not at all.
		EtcOptionTextEvent(data, attInfo);

		CreatureBasic attackerCreature = attInfo.attackerCreature;
		switch(data.OptionType) {
			case ENUM_ETC_OPTION.BUFF_INCREASE_ATT :		//IncAtt
				// The conversion must run before the add, and the converted value stays on the
				// option, so the removal subtracts exactly what was added.
				ConvertValueType(data, attackerCreature, creature, attInfo);
				creature.battleAddRate.att += (int)data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT :		//DecAtt
				break;
			case ENUM_ETC_OPTION.BUFF_HEAL :				//BuffHeal
				//고정수치 회복.. 회복량은 skilldata엑셀에 OptionValue수치값을 바꾸면 됨.
				ConvertValueType(data, attackerCreature, creature, attInfo);
				// An instant heal of the converted amount. With a duration of 0,
				// setBuffDebuffTimer does not register it.
				creature.setRecoverHp((int)data.OptionValue, true, true, true, true, false);
				break;
			case ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL :	//IncCritical
				creature.battleAddRate.cri += (int)data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_CRITICAL ://DecCritical
				break;
			case ENUM_ETC_OPTION.BUFF_INCREASE_RESIST :	//IncResist
				creature.battleAddRate.resist += data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_RESIST :	//DecResist 사용안함
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL : //Contribution_HealType
				ConvertValueType(data, attackerCreature, creature, attInfo);
				// Spreads the converted total over the duration, one heal per second. Example: a
				// rate of 0.5 against 2000 max HP gives 1000; with a duration of 5 that is 200 per
				// tick.
				data.OptionValue /= data.OptionDuration;
				StartCoroutine(Duration_Heal_InvokeRepeat(0.5f, data, attackerCreature));
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL_ALWAYS : //HealTypeAlways
				ConvertValueType(data, attackerCreature, creature, attInfo);
				// Unlike BUFF_DURATION_HEAL, the converted value is healed on every tick without
				// being divided, and the heal effect is passed as true.
				StartCoroutine(Duration_Heal_InvokeRepeat(0.5f, data, attackerCreature, true));
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_SILENT :	//Silent
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REMOVE_DEBUFF :	//RemoveDebuff
				{
					//기본 디버프를 제거
					List<Dictionary<EtcOption, IEnumerator>> optionTypeList = 
						new List<Dictionary<EtcOption, IEnumerator>>(EtcOptionDic.Values);
					// Removes every debuff of positive duration currently held. It works on copied
					// collections because each removal changes them.
					for (int i = 0; i < optionTypeList.Count; i++) {
						List<EtcOption> typeInfoList = 
							new List<EtcOption>(optionTypeList[i].Keys);
						for (int j = 0; j < typeInfoList.Count; j++) {
							EtcOption option = typeInfoList[j];
							if (option.OptionKind == (int)ENUM_ETC_KIND.DEBUFF) {
								setRemoveEtcOption(option);
							}
						}
					}
				}
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_MANA_EXPLOSION :			//ManaExplosion
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_VAMP :						//Vamp
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_SLAYER :						//Slayer
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_CONTRACT_EXTENSION :			//ContractExtension
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE :				//ImmunityDamage
				// Turned off again in setRemoveBuff only when no BUFF_IMMUNITY_DAMAGE option
				// remains.
				creature.IsImmuneDamage = true;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_DEF :				//IncDef
				ConvertValueType(data, attackerCreature, creature, attInfo);
				creature.battleAddRate.def += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK:				//IncBlock
				creature.battleAddRate.block += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE:				//ReflectDamage
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE:					//Provoke01
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REVIVE:					//Revive
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_ATTRIBUTE:
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_CAPTIVATE:				//Captivate			포획
				break;
		}
	}

	//광의 해석
	//this 는 대상자 
	private void setAddDeBuff(EtcOption data, ref AttackInfos attInfo) {
		
		//프로보크(도발)류의 디버프가 먼저 등록된 디버프류를 밀어내어 제거 함.
		if (data.OptionType == ENUM_ETC_OPTION.DEBUFF_PROVOKE)
		{
			// Removes only options of the DEBUFF_PROVOKE type, before the new one is registered,
			// so a newer provoke replaces any earlier provoke of positive duration.
			setRemoveEtcOption(data.OptionType);
		}
		
		// Applies a debuff's immediate effect to this creature, which is the target. Types with an
		// empty case work through their registered presence.
		EtcOptionTextEvent(data, attInfo);

		CreatureBasic attackerCreature = attInfo.attackerCreature;
		switch(data.OptionType) {
			
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_BLIND :	//Blind
				{
					//보여주기 식 테스트 효과 
					ActionNameArea areaScript = null;
					// Shows the debuff name in the action-name area for this creature's side, ally
					// or enemy, based on isOriginAliance.
					if (creature.isOriginAliance())
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance;
					}
					else
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy;
					}
					areaScript.SetActionName(creature.ability
						,SingleInstance<StringManager>.Instance.getString("Debuff_Blind")
						,(int)ActionNameArea.ENUM_ACTIONNAMETYPE.DEBUFF);
				}
				break;
			case ENUM_ETC_OPTION.DEBUFF_DOT_FIRE : 	//DotAtt
			case ENUM_ETC_OPTION.DEBUFF_DOT_POISON:	//DotPoison
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_BLOOD : //DotBlood
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ICE : //DotIce
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ELE : //DotElement
				// The attacker's resultAttBasicSetting is captured now and used for every tick, so
				// later changes to the attacker's attack do not change this DOT.
				StartCoroutine(Dot_InvokeRepeat(0.5f, data, attInfo, attackerCreature.resultAttBasicSetting));
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT :		//DecAtt
				ConvertValueType(data, attackerCreature, creature, attInfo);
				// Converted, then subtracted. setRemoveDeBuff adds back the same stored value.
				creature.battleAddRate.att -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_DEF :	//DecDef
				ConvertValueType(data, attackerCreature, creature, attInfo);
				creature.battleAddRate.def -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_BLOCK :	//DecBlock
				creature.battleAddRate.block -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_CRITICAL :	//DecCritical
				creature.battleAddRate.cri -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_SILENT :	//Silent
				// Stays true until the last DEBUFF_SILENT option is removed.
				creature.isSilentStatus = true;
				//Silent 은 효과 지속이고 1회성 출력이 아니라서.. 임시로 추가감.
				{
					//보여주기 식 테스트 효과
					ActionNameArea areaScript = null;
					if (creature.isOriginAliance())
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance;
					}
					else
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy;
					}
					areaScript.SetActionName(creature.ability
						,SingleInstance<StringManager>.Instance.getString("Debuff_Silent")
						,(int)ActionNameArea.ENUM_ACTIONNAMETYPE.DEBUFF);
				}
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_FREEZ :	//Freez
				// Stays true until the last DEBUFF_FREEZ option is removed.
				creature.IsImmuneDamageFreez = true;
				{//보여주기 식 테스트 효과
					
					ActionNameArea areaScript = null;
					if (creature.isOriginAliance())
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance;
					}
					else
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy;
					}
					areaScript.SetActionName(creature.ability
						,SingleInstance<StringManager>.Instance.getString("Debuff_Freez")
						,(int)ActionNameArea.ENUM_ACTIONNAMETYPE.DEBUFF);
				}
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_STUN :	//Extrardinary 초월함수(스턴)
				// Receives the duration of the stun. setRemoveDeBuff calls
				// setRecoverExtrardinaryAction when any stun option is removed, even if another
				// one remains.
				creature.setExtrardinaryAction(data.OptionDuration);
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE :	//Provoke01
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_CAPTIVATE :	//Captivate			포획
				{
					//보여주기 식 테스트 효과
					ActionNameArea areaScript = null;
					if (creature.isOriginAliance())
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaAliance;
					}
					else
					{
						areaScript = SingleInstance<BattleDataManager>.Instance.getSceneControl().actionNameAreaEnemy;
					}
					areaScript.SetActionName(creature.ability
						 ,SingleInstance<StringManager>.Instance.getString("Debuff_Captivate")
						 ,(int)ActionNameArea.ENUM_ACTIONNAMETYPE.DEBUFF);	
				}
				break;
			
			
		}
	}
	
	
	
	private void setRemoveBuff(EtcOption data) {
		// Resets the option viewer before reverting the stat. Types with an empty case here had
		// nothing to revert.
		battleStatusInfo.etcViewer.ResetOptionViewer();
		
		switch(data.OptionType) {
			case ENUM_ETC_OPTION.BUFF_INCREASE_ATT :		//IncAtt
				creature.battleAddRate.att -= (int)data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT :		//DecAtt
				break;
			case ENUM_ETC_OPTION.BUFF_HEAL :				//BuffHeal
				break;
			case ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL :	//IncCritical
				creature.battleAddRate.cri -= (int)data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_CRITICAL ://DecCritical
				break;
			case ENUM_ETC_OPTION.BUFF_INCREASE_RESIST :	//IncResist
				creature.battleAddRate.resist -= data.OptionValue;
				break;
			case ENUM_ETC_OPTION.DEBUFF_DECREASE_RESIST :	//DecResist 사용안함
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL : //Contribution_HealType
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_DURATION_HEAL_ALWAYS : //HealTypeAlways
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_SILENT :	//Silent
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_MANA_EXPLOSION :			//ManaExplosion
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_VAMP :						//Vamp
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_SLAYER :						//Slayer
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_CONTRACT_EXTENSION :			//ContractExtension
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE :				//ImmunityDamage
				// This runs after removeEtcOptionByValue has dropped the type key for the last
				// option, so the flag clears only when no immunity option remains.
				if (!EtcOptionDic.ContainsKey(data.OptionType))
					creature.IsImmuneDamage = false;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_DEF :				//IncDef
				creature.battleAddRate.def -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK:				//IncBlock
				creature.battleAddRate.block -= (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE:				//ReflectDamage
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE:					//Provoke01
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REVIVE:					//Revive
				break;
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_ATTRIBUTE:
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_CAPTIVATE:				//Captivate			포획
				break;
		}
	}

	private void setRemoveDeBuff(EtcOption data) {
		// Mirrors setAddDeBuff: each subtracted stat is added back, using the same converted
		// OptionValue.
		battleStatusInfo.etcViewer.ResetOptionViewer();
		
		switch(data.OptionType) {
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_BLIND : //Blind
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_FIRE : //DotAtt
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_POISON : //DotPoison
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_BLOOD : //DotBlood
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ICE : //DotIce
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ELE : //DotElement
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT :		//DecAtt
				creature.battleAddRate.att += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_DEF :	//DecDef
				creature.battleAddRate.def += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_BLOCK :	//DecBlock
				creature.battleAddRate.block += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_CRITICAL :	//DecCritical
				creature.battleAddRate.cri += (int)data.OptionValue;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_SILENT :	//Silent
				// Silent and freeze clear their flags only after the last option of the type is
				// gone, the same as for immunity.
				if (!EtcOptionDic.ContainsKey(data.OptionType))
					creature.isSilentStatus = false;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_FREEZ :	//Freez
				if (!EtcOptionDic.ContainsKey(data.OptionType))
					creature.IsImmuneDamageFreez = false;
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_STUN :	//Extrardinary 초월함수(스턴)
				creature.setRecoverExtrardinaryAction();
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_PROVOKE :	//Provoke01
				break;
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_CAPTIVATE :	//Captivate			포획
				break;
		}
	}
	

	//중의 해석 디버프 강제적으로 발동
	private void setDamagedActiveEtcOptions(ref AttackInfos attInfo) {
		
		// Runs before damage is applied, and can change attInfo through ref.
		CreatureBasic attackerCreature = attInfo.attackerCreature;
		// Vamp heals the attacker by a share of this hit. Example: damage 400 with a total vamp of
		// 0.1 heals 40. setRecoverHp gets false as its second argument here, while the buff heals
		// pass true.
		float val = attackerCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_VAMP);
		if(val > 0) {
			attackerCreature.setRecoverHp((int)(attInfo.damage * val)
											, false, true, true, true, false);
		}
		// A blinded attacker's hit is marked isPassDamage, except DOT, WAVE and REFLECT_DAMAGE
		// hits.
		if (attackerCreature.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_BLIND)) {
			switch(attInfo.attType) {
			case AttackEffectType.DOT:
			case AttackEffectType.WAVE:
			case AttackEffectType.REFLECT_DAMAGE:
				break;
				default:
				attInfo.isPassDamage = true;
				break;
			}
		}
		
		MonsterScript monsterScript = creature.creatureMonsterScript;
		
		// Slayer applies only against a boss monster and multiplies the damage by the total value.
		// Example: 400 × 1.5 becomes 600. A total below 1 would lower the damage.
		if (monsterScript != null && monsterScript.isBoss) {
			val = attackerCreature.getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_SLAYER);
			if (val > 0) {
				float addValue = (attInfo.damage * val);
				attInfo.damage = (int)(addValue);
			}
		}
	}
	
	// 중의 해석 버프 강제적 발동 
	//attInfoValue 출처가 원본 데이터 임을 잊지 말것.
	private void setDamagedAfterActiveEtcOptions(AttackInfos attInfo, bool isOnlyReflect = false) {
		// Runs after damage, on a copy of the hit. DOT, WAVE and REFLECT_DAMAGE hits do nothing.
		// Because the hits built here are REFLECT_DAMAGE, a reflect cannot trigger another
		// reflect.
		CreatureBasic attackerCreature = attInfo.attackerCreature;
		//예외조건 dot 추가
		switch(attInfo.attType) {
		case AttackEffectType.DOT:
		case AttackEffectType.WAVE:
		case AttackEffectType.REFLECT_DAMAGE:
		break;
		default:
			//포획 테스트 중 8.10 임시로 추가 => 포획디버프 적용안되었음을 확인
			if (attInfo.attackerCreature != null && attInfo.attackerCreature.buffControl.isExistEtcOption(ENUM_ETC_OPTION.DEBUFF_CAPTIVATE))
			{
				// When the attacker holds a captivate debuff, this creature sends damage × value
				// back to the attacker, and the creature's own reflect buff is skipped for this
				// hit.
				float captivateValue = attInfo.attackerCreature.buffControl.getEtcOptionTotalValue(
					ENUM_ETC_OPTION.DEBUFF_CAPTIVATE);
				if (captivateValue > 0) {
					//공격자의 상태를 받은 피해량 만큼 이펙트 재생산!
					AttackInfos attInfoCaptivate = new AttackInfos();
					
					attInfoCaptivate.attackerCreature = this.creature;
					attInfoCaptivate.attType = AttackEffectType.REFLECT_DAMAGE;
					int iAttDamage = attInfo.damage;
					// Example: a 300 damage hit with a captivate total of 0.5 sends 150 back.
					attInfoCaptivate.damage = (int)(iAttDamage * captivateValue);
					attackerCreature.setDamaged(attInfoCaptivate, true);
					
					if (SingleInstance<PrefabManager>.IsInstanceNotNull())
					{
						//이펙트가 여러번 중복 재생산 되는 것을 막기 위함.
						EtcEffectObject effectObj = creature.GetEtcEffectObjLast(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE);
						// If the creature already has a reflect effect object, it is restarted.
						// Otherwise one is taken from the prefab pool. On the ally side the effect
						// is flipped on x.
						Vector3 scale = new Vector3(1f, 1f, 1f);
						if (this.isOriginAliance())
						{
							scale.x *= -1;
						}
						
						if (effectObj == null)
						{
							effectObj = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE);
							effectObj.SetStartEffect(creature, false, "play_hit", false);
						}
						else
						{
							effectObj.SetStartEffect(creature, false, "play_hit", true);
						}
						effectObj.skeleton.cachedTransform.localScale = scale;
					}
				}
			}
			else if (isExistEtcOption(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE)) {
				// A reflect reply: the total reflect value times the damage received goes back to
				// the attacker as a REFLECT_DAMAGE hit. Example: 400 × 0.25 = 100.
				float val = getEtcOptionTotalValue(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE);
				if (val > 0) {
					//공격자의 상태를 받은 피해량 만큼 이펙트 재생산!
					AttackInfos attInfoReflect = new AttackInfos();
					
					
					attInfoReflect.attackerCreature = this.creature;
					attInfoReflect.attType = AttackEffectType.REFLECT_DAMAGE;
					int iAttDamage = attInfo.damage;
					attInfoReflect.damage = (int)(iAttDamage * val);
					attackerCreature.setDamaged(attInfoReflect, true);
					
					if (SingleInstance<PrefabManager>.IsInstanceNotNull())
					{
						//이펙트가 여러번 중복 재생산 되는 것을 막기 위함.
						EtcEffectObject effectObj = creature.GetEtcEffectObjLast(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE);
						Vector3 scale = new Vector3(1f, 1f, 1f);
						if (this.isOriginAliance())
						{
							scale.x *= -1;
						}
						
						if (effectObj == null)
						{
							effectObj = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE);
							effectObj.SetStartEffect(creature, false, "play_hit", false);
						}
						else
						{
							effectObj.SetStartEffect(creature, false, "play_hit", true);
						}
						effectObj.skeleton.cachedTransform.localScale = scale;
					}
				}
			}
			// Returning here has the same result as the break below, so isOnlyReflect changes
			// nothing in this method.
			if (isOnlyReflect)
			{
				return;	
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Calls addEtcOptionAniEffect on every registration. Effect objects are created at most once
	/// per type, because of EtcEffectDic, and only when the prefab manager instance exists.
	/// </summary>
	private void SetEtcEffectStart(EtcOption data)
	{
		battleStatusInfo.addEtcOptionAniEffect();
		// The listed DOT and stat types always get an effect. DEBUFF_DOT_ICE is not listed, so it
		// goes through the default branch and needs bIsBodyEffect.
		switch (data.OptionType)
		{
				//도트 옵션에 대한 예외 처리 (1회 이펙트)
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_FIRE :
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_POISON :
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_BLOOD :
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DOT_ELE :
					
			//지속 옵션에 대한 예외 처리 (지속 루프 이펙트)
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_IMMUNITY_DAMAGE :
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_DEF :
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_BLOCK :
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_ATT :
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_DECREASE_ATT :
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_INCREASE_CRITICAL :
			case EtcOptionData.ENUM_ETC_OPTION.DEBUFF_FREEZ :
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_REFLECT_DAMAGE:  //(반사데미지)
			case EtcOptionData.ENUM_ETC_OPTION.BUFF_RESIST:	//저항은 장외 테이블 출력시에.. 추가
				{
					if (EtcEffectDic.ContainsKey(data.OptionType) == false &&
						SingleInstance<PrefabManager>.IsInstanceNotNull())
					{
						EtcEffectObject effectObj = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(data.OptionType);
						effectObj.SetLocalScale(1, 1, 1);
						EtcEffectDic.Add(data.OptionType, effectObj);
						effectObj.SetStartEffect(creature, true, "play", false);
					}
				}
				break;
			
			default :
				{
					// Other types get an effect only when bIsBodyEffect is set. Only this branch
					// tells the executor through EffectStart.
					if (data.bIsBodyEffect &&
						EtcEffectDic.ContainsKey(data.OptionType) == false &&
						SingleInstance<PrefabManager>.IsInstanceNotNull())
					{
						EtcEffectObject effectObj = SingleInstance<PrefabManager>.Instance.getAbleEtcEffectObject(data.OptionType);
						effectObj.SetLocalScale(1, 1, 1);
						EtcEffectDic.Add(data.OptionType, effectObj);
						effectObj.SetStartEffect(creature, true, "play", false);
						if (data.eExcuteEtc != null)
						{
							data.eExcuteEtc.EffectStart(effectObj, this as CreatureBasic);
						}
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Called only when the last option of a type is removed. It stops the shared effect object of
	/// that type and forgets it, so a later option of the type creates a new one.
	/// </summary>
	private void SetEtcEffectFinish(EtcOptionData.ENUM_ETC_OPTION dataType)
	{
		battleStatusInfo.removeEtcOptionAniEffect();
		EtcEffectObject effectObj = null;
		if (EtcEffectDic.TryGetValue(dataType, out effectObj))
		{
			effectObj.BasicFinish();
			EtcEffectDic.Remove(dataType);
		}
	}
	
	// An HP passive fires when the last hit took the HP from at or above its value to at or below it.
	bool IsHpPassiveCrossed(Passive passiveTarget)
	{
		// Both comparisons include equality. Example: with PassiveValue 500, a drop from 600 to
		// 450 fires; a drop from 450 to 300 does not, since the earlier HP was already below 500.
		return this.battleOrigin.hpAmount <= passiveTarget.PassiveValue && this.prevHpAmount >= passiveTarget.PassiveValue;
	}

	//2014-10-29 Passive 관련 처리 Trigger를 예외 처리하여 있는것만 불러옴.
	protected void SetPassiveEventHpBuffDebuff(CreatureBasic attackerCreature)
	{
		// The scan only sets flags. Each trigger method is then called once and scans the passives
		// again, so several crossed passives lead to one call per kind, not one per passive.
		bool isHpBuffTriggered = false;
		bool isHpDebuffTriggered = false;
		for (int i = 0; i < creature.battleOrigin.mPassiveList.Count; i++)
		{
			Passive passiveTarget = creature.battleOrigin.mPassiveList[i];
			//패시브가 있고! 
			if (passiveTarget.PassiveEtcOption == null)
			{
				continue;		
			}
			
			if (passiveTarget.PassiveTrigger == Passive.ENUM_PASSIVE_TRIGGER.HP &&
				//체력 에서 체력값 보다 낮아졌을때 발동.
				IsHpPassiveCrossed(passiveTarget))
			{
				//버프인지 Kind ==1 체력값 발동 버프 개시 
				if (passiveTarget.PassiveEtcOption.OptionKind == (int)ENUM_ETC_KIND.BUFF)
				{
					isHpBuffTriggered = true;
				}
				//kind == 2 : 체력값 발동 디버프 개시
				else
				{
					isHpDebuffTriggered = true;
				}
			}
		}
		if (isHpBuffTriggered)
		{
			SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER.HP);
		}
		if (isHpDebuffTriggered)
		{
			// Debuff passives are read from this creature, the one that was hit, and are aimed at
			// the creature that hit it.
			SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER.HP, this.creature, attackerCreature);
		}
	}

	/// <summary>
	/// 해당 패시브 이벤트에 응답하는 버프 열거 및 해당 버프 발동.
	/// </summary>
	public void SetPassiveEventTriggerBuff(Passive.ENUM_PASSIVE_TRIGGER trigger)
	{
		// Fires this creature's buff passives that answer the trigger. Passives whose option is
		// not a buff are skipped.
		bool result = false;
		int charRarity = this.creature.ability.CharRarity;
		
		for (int i = 0; i < creature.battleOrigin.mPassiveList.Count; i++)
		{
			Passive passiveTarget = creature.battleOrigin.mPassiveList[i];
			//패시브가 있고! 
			if (passiveTarget.PassiveEtcOption == null)
			{
				continue;		
			}
			//버프 착용시만 Buff 발동시킴. => 디버프 착용시 디버프 발동 예외! 
			if (passiveTarget.PassiveEtcOption.OptionKind != (int)ENUM_ETC_KIND.BUFF)
			{
				continue;
			}
			// For the HP trigger, each passive must also have its own threshold crossed by the
			// last hit.
			if (trigger == Passive.ENUM_PASSIVE_TRIGGER.HP && !IsHpPassiveCrossed(passiveTarget))
			{
				continue;
			}
			//해당 passive 발동 조건에 해당하는가?
			bool bIsPassiveAble = CheckPassiveAble(passiveTarget, trigger, charRarity);
			if (bIsPassiveAble)
			{
				//본인한테 적용되는 버프인가 아닌가?
				if (passiveTarget.PassiveTargetCount == 1)
				{
					// A target count of 1 buffs only this creature, with a per-target option copy
					// from CheckPassiveOptionValue that is marked as passive-based.
					EtcOption newEtcOption = SingleInstance<BattleDataManager>.Instance.CheckPassiveOptionValue(passiveTarget.PassiveEtcOption, this.creature);
					//Passive
					newEtcOption.OptionBasePassive = true;
					result = SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(newEtcOption,this.creature, this.creature);
				}
				else
				{
					bool newResult = false;
					//0 ~ 100까지 % 로 표시되어 있다. 
					int OptionRate = (int)(passiveTarget.PassiveEtcOption.OptionRateOrigin * 100);
					// Random.Range(0, 101) returns 0 to 100. Example: an OptionRateOrigin of 0.3
					// gives 30, which succeeds on 31 of the 101 values. A single roll decides for
					// the whole team.
					if (Random.Range(0,100+1) <= OptionRate)
					{
						newResult = true;
					}
					
					if (newResult)
					{
						// Each team member from getTeamList(true) gets its own copy, with the rate
						// forced to 100 so that the SetAddBuffDebuff roll cannot reject it after
						// this roll.
						List<DistanceCreature> targetCreatureList	= creature.actionDector.getTeamList(true);
						//근접거리로 나의 아군을 가져온다.
						for	(int j = 0; j < targetCreatureList.Count; j++)
						{
							CreatureBasic target	= targetCreatureList[j].targetCreature;
							EtcOption newEtcOption = SingleInstance<BattleDataManager>.Instance.CheckPassiveOptionValue(passiveTarget.PassiveEtcOption, target);
							//Passive
							newEtcOption.OptionBasePassive = true;
							newEtcOption.OptionRate = 100;
							result = SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(newEtcOption, target, this.creature);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 해당 패시브 이벤트에 응답하는 디버프 열거 검색 및 발동.
	/// </summary>
	/// <param name="trigger"></param>
	public void SetPassiveEventTriggerDebuff(Passive.ENUM_PASSIVE_TRIGGER trigger, CreatureBasic attackerCreature, CreatureBasic debuffTarget)
	{
		// Passives and rarity come from attackerCreature. The HP crossing check still reads this
		// component's own HP values.
		bool result = false;
		int charRarity = attackerCreature.ability.CharRarity;
		for (int i = 0; i < attackerCreature.battleOrigin.mPassiveList.Count; i++)
		{
			Passive passiveTarget = attackerCreature.battleOrigin.mPassiveList[i];
			//패시브가 있고! 
			if (passiveTarget.PassiveEtcOption == null)
			{
				continue;		
			}
			if (passiveTarget.PassiveEtcOption.OptionKind != (int)ENUM_ETC_KIND.DEBUFF)
			{
				continue;
			}
			if (trigger == Passive.ENUM_PASSIVE_TRIGGER.HP && !IsHpPassiveCrossed(passiveTarget))
			{
				continue;
			}
			//해당 passive 발동 조건에 해당하는가?
			bool bIsPassiveAble = CheckPassiveAble(passiveTarget, trigger, charRarity);
			if (bIsPassiveAble)
			{
				//본인한테 적용되는 버프인가 아닌가?
				if (passiveTarget.PassiveTargetCount == 1)
				{
					// A self-count passive with no debuff target does nothing.
					if (debuffTarget == null)
					{
						//대상이 설정 안되어있고, 나 혼자적용되는 경우는 재생산하지 않는다.
					}
					else
					{
						EtcOption newEtcOption = SingleInstance<BattleDataManager>.Instance.CheckPassiveOptionValue(passiveTarget.PassiveEtcOption, attackerCreature, debuffTarget);
						result = SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(newEtcOption, debuffTarget, attackerCreature);
					}
				}
				else
				{
					bool newResult = false;
					//0 ~ 100까지 % 로 표시되어 있다. 
					int OptionRate = (int)(passiveTarget.PassiveEtcOption.OptionRateOrigin * 100);
					if (Random.Range(0,100+1) <= OptionRate)
					{
						newResult = true;
					}
					
					if (newResult)
					{
						// A group debuff goes to each creature from the attacker's
						// getTeamList(false), with the rate forced to 100 after the single roll.
						// Unlike the buff path, these copies are not marked OptionBasePassive.
						List<DistanceCreature> targetCreatureList	= attackerCreature.actionDector.getTeamList(false);
						for	(int j = 0; j < targetCreatureList.Count; j++)
						{
							CreatureBasic target	= targetCreatureList[j].targetCreature;
							EtcOption newEtcOption = SingleInstance<BattleDataManager>.Instance.CheckPassiveOptionValue(passiveTarget.PassiveEtcOption, attackerCreature, target);
							newEtcOption.OptionRate = 100;
							result = SingleInstance<BattleDataManager>.Instance.SetAddBuffDebuff(newEtcOption, target, attackerCreature);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 베이스캠프 미니미 옵션 사용.
	/// </summary>
	/// <param name="targetPassive"></param>
	/// <param name="executeCreature"></param>
	public void SetGiantMinimiOptionEffect(CreaturePassive targetPassive, CreatureBasic executeCreature)
	{
		// Fetches the giant minimi for the executor's side. With none present nothing happens.
		// Otherwise it runs the passive with this creature as target.
		GiantMinimi script = SingleInstance<CreateCharacterManager>.Instance.GetGiantMinimi(executeCreature.isOriginAliance());
		if (script == null)
		{
			return;
		}
		script.SetMininiOptionExecute(this.creature, executeCreature, targetPassive);
	}
	
	///---------------------------------------------------------------------------------------------
	private bool CheckPassiveAble(Passive targtPassive, Passive.ENUM_PASSIVE_TRIGGER trigger, int chaRarity)
	{
		// Giant minimi passives never fire here. Plain and combination passives continue to the
		// trigger and mode checks. Any other skill type is rejected.
		bool result = false;
		switch (targtPassive.SkillType)
		{
		case Skill.ENUM_SKILL_TYPE.PASSIVE_GIANT_MINIMI :
			result = false;
			break;
		case Skill.ENUM_SKILL_TYPE.PASSIVE :
			result = true;
			break;
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI1 : //콤비네이션 패시브 발동 타입 1
		case Skill.ENUM_SKILL_TYPE.PASSIVE_COMBI2 : //콤비네이션 패시브 발동 타입 2
			result = true;
			break;
		}
		
		//passiveTarget의 패시브 상황만 따지면 됨.
		if (result)
		{
			// Arena, rumble and guild great battle stages count as PVP, and every other stage
			// counts as BASIC.
			Passive.ENUM_PASSIVE_MODE battleMode = Passive.ENUM_PASSIVE_MODE.BASIC;
			switch (SingleInstance<BattleStageManager>.Instance.stageMode)
			{
			case BattleStageMode.ARENA_BATTLE :
			case BattleStageMode.RUMBLE_BATTLE :
			case BattleStageMode.GUILD_GREAT_BATTLE :
				battleMode = Passive.ENUM_PASSIVE_MODE.PVP;
				break;
			}
			
			// The trigger must match exactly. A passive whose mode is BASIC fires in every mode;
			// any other mode must equal the current one.
			if (trigger != targtPassive.PassiveTrigger)
			{
				result = false;
				
			}//특정 전투방식에서만 발동 하는 패시브? 
			else if (targtPassive.PassiveBattleMode != Passive.ENUM_PASSIVE_MODE.BASIC && battleMode != targtPassive.PassiveBattleMode)
			{
				result = false;
			}
		}
		return result;
	}

	private void CheckPassiveEvent(EtcOption targetOption, Passive.ENUM_PASSIVE_TRIGGER trigger, CreatureBasic targetCreature)
	{
		EtcOption copyOption = new EtcOption(targetOption.OptionNo, targetOption.OptionRate, targetOption.OptionDuration, targetOption.OptionValue, EtcOption.ENUM_ETC_VALUE_TYPE.DEFAULT);
		copyOption.OptionRate = targetOption.OptionRate;
	}
}
