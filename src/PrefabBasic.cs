/*
 * Abstract base for 2D prefabs. Unity's Awake and Start forward to the overridable BasicAwake and
 * BasicStart hooks. BasicFinish clears the IsActving flag, and each concrete prefab must supply
 * its own DestroyObj.
 */
using UnityEngine;

/// <summary>

/// 프리팹 통합 - 2D 프리팹

/// </summary>

public abstract class PrefabBasic : Common_Cached

{
    public enum PREFAB_KIND

    {

        NONE,

        THROW,

        EFFECT,

        DAMAGE_LABEL,

        PHYSIC,

        SPECIAL_CHARGE,
		PARTICLE,

    }
    
    
    public SkeletonAnimation skeleton;

        

    public CreatureBasic basicTargetCreature
    {
        get;set;
    }

    public bool IsActving
    {
        get;set;
    }

    void Awake()
    {
        BasicAwake();
    }
    
    void Start()
    {
        BasicStart();
    }
    
    protected virtual void BasicAwake()
    {

    }

    protected virtual void BasicStart()
    {

    }
    
    /// <summary>
    /// An override that skips this base call leaves IsActving set to true.
    /// </summary>
    public virtual void BasicFinish()
    {   
		IsActving = false;
    }

	public abstract void DestroyObj();

}
