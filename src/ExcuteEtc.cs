/*
 * Base component for a skill's extra option. Init stores the detector and option info that
 * subclasses read, and every hook here is an empty default, so a subclass overrides only the ones
 * it needs.
 */
using UnityEngine;

// A skill's extra option on a creature; ExcuteOldEtc serves options with no Etc_<option> class.
public class ExcuteEtc : MonoBehaviour
{
	protected AutoActionDetecter actionDetecter;
	protected EEtcInfo etcInfo;

	public virtual void Init(AutoActionDetecter detecter, EEtcInfo info)
	{
		actionDetecter = detecter;
		etcInfo = info;
	}

	public virtual void Excute() { }
	public virtual void EffectStart(EtcEffectObject effect, CreatureBasic target) { }
	public virtual void EffectFinish(CreatureBasic target) { }
	public virtual void ExcuteFinish(CreatureBasic target) { }
	public virtual bool IsIgnoreImmunity() { return false; }
	public virtual bool IsExeptionAbleEtcOption(CreatureBasic target) { return false; }
}

public class ExcuteOldEtc : ExcuteEtc { }
