/*
 * Forwards a toggle turning on to Equip_ClopediaMgr. Depending on tabType it sets the current
 * equip-type key or job-type key, has the manager rebuild its scroll, and reparents trBtn onto
 * this toggle at its origin.
 */
using UnityEngine;

public class EquipTypeToggleCtrl : Common_Init
{
	public enum TabType
	{
		EquipType,
		JobType
	}

	public Transform trBtn;

	public Equip.ENUM_EQUIP_TYPE equipType;

	public ENUM_CREATURE_SIMPLE_TYPE jobType;

	public Equip_ClopediaMgr equipClopediaMgr;

	public TabType tabType;

	public void SendCurrentJobType()
	{
		UIToggle current = UIToggle.current;
		if (!current.value)
		{
			return;
		}
		switch (tabType)
		{
		case TabType.EquipType:
			equipClopediaMgr.CurrentEquipTypeKey = equipType;
			break;
		case TabType.JobType:
			equipClopediaMgr.CurrentJobTypeKey = jobType;
			break;
		}
		equipClopediaMgr.SetScroll_FromCurrentKey();
		trBtn.parent = cachedTransform;
		trBtn.localPosition = Vector3.zero;
	}
}
