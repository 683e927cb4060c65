/*
 * Pools buff and debuff effect objects by prefab name so battle effects can reuse clones. Awake
 * loads and deactivates every prefab under one Resources folder. UseBuffDebuff asks
 * getObjbuffDebuff for a free clone, creating the pool or a new clone when needed. It then targets
 * a creature and activates the clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffDebuffManager : MonoSingleInstance<BuffDebuffManager>
{
	GameObject cachedGo = null;

	Dictionary<string, GameObject> m_cachedPrefab = new Dictionary<string, GameObject>();
	public Dictionary<string, ListIndex<BuffDebuffObj> > m_Container_for_BattleScene = new Dictionary<string, ListIndex<BuffDebuffObj>>();
	
	void Awake()
	{
		cachedGo = gameObject;
		
		// Prefabs are keyed by GameObject name, so two prefabs with the same name make Add throw.
		foreach(object obj in Resources.LoadAll("Prefabs/PlayGame/BuffDebuffObj"))
		{
			GameObject go = obj as GameObject;
			
			go.SetActive(false);
			m_cachedPrefab.Add(go.name, go);
		}
	}

	public void Prepared_FromCreature(CreatureBasic _creature)
	{


	}

	public void Prepared_FromObjName(string key)
	{
		ListIndex<BuffDebuffObj> ptr = null;
		if( m_Container_for_BattleScene.ContainsKey(key) )
		{
			ptr = m_Container_for_BattleScene[key];
		}
		else
		{
			ptr = new ListIndex<BuffDebuffObj>();
			m_Container_for_BattleScene.Add( key, ptr );
		}
		
		// The key must match a loaded prefab name, or the dictionary lookup throws.
		GameObject _clone_Object = NGUITools.AddChild(this.cachedGo, m_cachedPrefab[key]);
		
		ptr.Add( _clone_Object.GetComponent<BuffDebuffObj>() );
	}

	public void Prepared_FromKey(string key)
	{


	}

	void Init()
	{
		m_Container_for_BattleScene.Clear();
	}


	BuffDebuffObj getObjbuffDebuff(string key)
	{
		if( !m_Container_for_BattleScene.ContainsKey(key) )
		{
			Prepared_FromObjName(key);
		}
		
		// An active clone counts as still in use, so a new clone is added and returned instead.
		// Either way, IIndex then advances before returning.
		BuffDebuffObj target = m_Container_for_BattleScene[key].Current();
		if( target.cachedGameObject.activeSelf  )
		{
			GameObject _clone_Object = NGUITools.AddChild(this.cachedGo, m_cachedPrefab[key]);
			
			target = _clone_Object.GetComponent<BuffDebuffObj>();
			m_Container_for_BattleScene[key].Add( target );
		}
		m_Container_for_BattleScene[key].IIndex++;
		return target;
	}


	public void UseBuffDebuff(string key, CreatureBasic cb)
	{
		BuffDebuffObj _obj = getObjbuffDebuff(key);
		
		_obj.SetTarget(cb);
		_obj.cachedGameObject.SetActive(true);
	}


	public void DestroyBuffDebuffObjs()
	{
		// Only the pooled lists are dropped; the cloned GameObjects stay as children of this
		// object.
		m_Container_for_BattleScene.Clear();
	}
}
