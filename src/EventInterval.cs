/*
 * On each enable, fills the start and end labels from the nearest parent IUseEventInterval, and
 * leaves them unchanged when there is none.
 */
using UnityEngine;

public class EventInterval : MonoBehaviour {
	private IUseEventInterval _interval;
	public UILabel _lbStart;
	public UILabel _lbEnd;
	void Awake()
	{
		_interval = GetComponentInParent<IUseEventInterval> ();
	}

	void OnEnable()
	{
		if (_interval == null) {
			return;
		}
		_lbStart.text = _interval.GetStartDate ();
		_lbEnd.text = _interval.GetEndDate ();
	}
}
