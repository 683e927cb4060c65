/*
 * Keeps the visual objects of a creature's etc options (buffs and debuffs) in lists keyed by
 * option type, so they can be found and faded together, and restarts both update coroutines
 * whenever the creature is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CreatureBasic : BuffControl 
{
	public Dictionary<ENUM_ETC_OPTION, List<EtcEffectObject>> dic_etcEffect = new Dictionary<ENUM_ETC_OPTION, List<EtcEffectObject>>();

	float addGiantDamageLabelY = 200f;

	/// <summary>
	/// Deactivating a GameObject stops its coroutines, so each enable restarts UpdateRutine0 and
	/// UpdateRutine1; SetOnUpdateRutine stops any running copy first, so no duplicate loop remains.
	/// </summary>
	void OnEnable()
	{
		cachedGameObject.layer = physicLayer;
		SetOnUpdateRutine(0);
		SetOnUpdateRutine(1);
	}

	/// <summary>
	/// A type's list is created on first use; the same object can be added twice.
	/// </summary>
	internal void AddEtcEffect(EtcOption etcInfo, EtcEffectObject etcEffectObject)
	{
		List<EtcEffectObject> effectList = null;
		if(dic_etcEffect.TryGetValue(etcInfo.OptionType, out effectList))
		{
			effectList.Add(etcEffectObject);
		}
		else
		{
			effectList = new List<EtcEffectObject>();
			effectList.Add(etcEffectObject);
			dic_etcEffect.Add(etcInfo.OptionType, effectList);
		}
	}

	internal void RemoveEtcEffect(EtcOption etcInfo, EtcEffectObject _etcEffectObject)
	{
		List<EtcEffectObject> effectList = null;
		if(dic_etcEffect.TryGetValue(etcInfo.OptionType, out effectList))
		{
			effectList.Remove(_etcEffectObject);
		}
	}

	public List<EtcEffectObject> GetEtcEffectObjList(ENUM_ETC_OPTION eKey)
	{
		List<EtcEffectObject> effectList = null;
		if(dic_etcEffect.TryGetValue(eKey, out effectList))
			return effectList;

		return null;
	}

	/// <summary>
	/// Returns the most recently added effect of a type, or null when the type has no list or an
	/// empty one.
	/// </summary>
	public EtcEffectObject GetEtcEffectObjLast(ENUM_ETC_OPTION eKey)
	{
		List<EtcEffectObject> effectList = GetEtcEffectObjList(eKey);
		if(effectList != null && effectList.Count >= 1)
			return effectList[effectList.Count - 1];

		return null;
	}

	/// <summary>
	/// Sets the alpha of every tracked effect: 1 from setCreatureOn, 0 from CheckDeadRator.
	/// </summary>
	void setShowEtcEffectAlphaInfo(bool isOn)
	{
		float alphaValue = 0f;
		if(isOn)
			alphaValue = 1f;

		foreach(KeyValuePair<ENUM_ETC_OPTION, List<EtcEffectObject>> etcPair in dic_etcEffect)
		{
			List<EtcEffectObject> effectList = etcPair.Value;
			for(int i = 0; i < effectList.Count; i++)
			{
				Color spineColor = effectList[i].skeleton.SpineColor;
				spineColor.a = alphaValue;
				effectList[i].skeleton.SpineColor = spineColor;
			}
		}
	}
}
