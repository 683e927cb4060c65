/*
 * Writes the remaining time of the IEventData found on this object or its relatives into a label,
 * refreshing once per second while enabled.
 */
using UnityEngine;
using System.Collections;

public class EventRemain : MonoBehaviour {

	public UILabel lbRemainTime;
	IEventData eventData;

	void Awake() {
		eventData = CommonFunc.GetComponent_ParentToChild<IEventData>(this);
	}

	void OnEnable() {
		// The timer start is deferred through FunctionReserver to a late update rather than run
		// inside OnEnable.
		MonoSingleInstance<FunctionReserver>.Instance.AddLateUpdateFunc(this, "StartRemainTime");
	}

	void StartRemainTime() {
		StopCoroutine(rtSetRemainTime());
		StartCoroutine(rtSetRemainTime());
	}


	IEnumerator rtSetRemainTime() {
		while(true) {
			lbRemainTime.text = eventData.GetEvent().m_remainTime.GetRemainTimeString();
			yield return new WaitForSeconds(1f);
		}
	}
}
