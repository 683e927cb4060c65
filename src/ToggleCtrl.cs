/*
 * Switches serialized NGUI toggles on or off by their GameObject name; an unknown name is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleCtrl : MonoBehaviour
{
	[SerializeField]
	private List<UIToggle>	toggleList = new List<UIToggle>();

	private UIToggle FindToggle( string name )
	{
		// Returns the first toggle with that name, or null.
		UIToggle toggle = toggleList.Find((a) => {
			return a.cachedGameObject.name == name;
		});
		return toggle;
	}
	
	public void SetActiveToggle( string name, bool bOnOff )
	{
		UIToggle toggle = FindToggle( name );
		if( toggle == null ) return;
		toggle.Set( bOnOff, true );
	}
}
