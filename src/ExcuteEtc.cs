using UnityEngine;

// Per-option behaviour attached to a creature for a skill's extra option; Etc_<option> classes
// derive from it, and ExcuteOldEtc serves options that have none.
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
