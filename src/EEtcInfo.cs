/*
 * Holds one extra effect option of a skill, read from a positional JSON array, and turns it into a
 * behaviour on a creature's GameObject. CreateExcuteEtc picks the script by the option's name.
 * When such a class exists it uses a prefab or a component named after it; otherwise it uses the
 * ExcuteOldEtc fallback. It then hands the script a copy of this struct.
 */
using UnityEngine;
using Spine;
using System;
using SimpleJSON;



public struct EEtcInfo
{
	public ENUM_ETC_OPTION option;	//기타옵션
	public int succesPercent;
	public TargetType targetType;	// 기타 옵션 대상 ( 공격받는쪽 / 공격하는 쪽 )
	public float fConsistTime;
	int iEtcIndex;

	Skill OwnerSkill; // etc를 소유하는 skill

	public float increasePercent;
	string increaseBaseType; // HP, MATK , PATK ...etc

	public Skill SkillInfo{
		get{
			return OwnerSkill;
		}
	}

	public BattleInfos.EnumAction ActType {
		get{
			return OwnerSkill.actType;
		}
	}

	public int EtcIndex {
		get{
			return iEtcIndex;
		}
	}

	public void Init(TargetType _targetType,SimpleJSON.JSONNode _etc_node,  int _iEtcIndex, Skill _ownerSkill)
	{
		iEtcIndex = _iEtcIndex;
		targetType = _targetType;
		// Enum.Parse throws if the first array entry is not the name of an ENUM_ETC_OPTION member.
		this.option = (ENUM_ETC_OPTION)System.Enum.Parse(typeof(ENUM_ETC_OPTION), _etc_node[0]); 						/// 이벤트5)기타 옵션_기타 옵션코드(extra_option:json array)
		// The chance is stored as a whole percent, so 0.25 becomes 25 and 0.257 truncates to 25.
		this.succesPercent =(int)(_etc_node[1].AsFloat * 100); 														/// 이벤트6)기타 옵션_발동 확률(extra_option:json_array) -> 단일값
		this.fConsistTime = _etc_node[2].AsInt;																		/// 이벤트7)기타 옵션_지속 시간(extra_option:json_array) -> 기타값:지속시간(초)등 -> 단일값
		this.increasePercent = _etc_node[3].AsFloat;																			/// 이벤트8)증가율
		this.increaseBaseType = _etc_node[4].Value;

		OwnerSkill = _ownerSkill;
	}

	public void SetLevel(int iLevel)
	{

	}

	internal ExcuteEtc CreateExcuteEtc(GameObject goCreatureOwner , AutoActionDetecter _cdf)
	{
		string typeString = "Etc_{0}";
		
		string prefabname = CommonNew.StrBuilder.AppendFormat(typeString, this.option).ToString();
		
		// For option X the name is "Etc_X"; GetType with a bare name only finds types in the
		// calling assembly or mscorlib, and a miss returns null.
		Type type = Type.GetType(prefabname);
		
		
		ExcuteEtc ee;
		if (type != null)
		{
			// 새로 개발해서 해당 이펙트 만든 경우
			GameObject etcperfab = Resources.Load("Prefabs/PrefabEtcEffects/" + prefabname) as GameObject;
			
			if (null != etcperfab)
			{
				ee = NGUITools.AddChild(goCreatureOwner, etcperfab).GetComponent<ExcuteEtc>();
			}
			else
			{
				ee = (ExcuteEtc)goCreatureOwner.AddComponent(type);
			}
			
		}
		else
		{
			// 예전 이펙트의 경우.
			ee = goCreatureOwner.AddComponent<ExcuteOldEtc>();
		}
		
		// The struct is passed by value, so the script gets a copy of this struct as it is now.
		ee.Init(_cdf, this);

		return ee;
	}
}
