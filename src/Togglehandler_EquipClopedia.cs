/*
 * Holds the encyclopedia manager for toggle callbacks. OnToggleChangedJobKey reads the current
 * toggle's value.
 */
using UnityEngine;

public class Togglehandler_EquipClopedia : MonoBehaviour 
{
	public Equip_ClopediaMgr EquipclopediaMgr;

	public void OnToggleChangedJobKey()
	{
		UIToggle toggle = UIToggle.current;
		if( toggle.value )
		{
		}
	}
}
