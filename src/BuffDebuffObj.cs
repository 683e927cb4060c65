/*
 * Base for effect objects tied to a creature set through SetTarget. On enable, it adds itself to
 * the target's m_buffDebuffObjList and sits at the target's origin. On disable, it removes itself.
 * Without a target, neither enable nor disable does anything, and neither calls the subclass
 * hooks.
 */
using UnityEngine;

public abstract class BuffDebuffObj : Common_Cached
{
	protected CreatureBasic m_Target;

	private void Start()
	{
		OverrideStart();
	}

	private void OnEnable()
	{
		if (!(m_Target == null))
		{
			m_Target.m_buffDebuffObjList.Add(this);
			cachedTransform.parent = m_Target.transform;
			cachedTransform.localPosition = Vector3.zero;
			OverridEnable();
		}
	}

	private void OnDisable()
	{
		if (!(m_Target == null))
		{
			m_Target.m_buffDebuffObjList.Remove(this);
			OverridDisable();
		}
	}

	public abstract void OverridDisable();

	public abstract void OverridEnable();

	public abstract void OverrideStart();

	public void SetTarget(CreatureBasic _cb)
	{
		m_Target = _cb;
	}
}
