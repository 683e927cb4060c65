/*
 * Base for popup controllers: a popup calls CallFromPopup, and subclasses call DoEndCallback,
 * which executes each EventDelegate in EndCallback in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ctrl_Class : Common_Init
{
	public System.Action InCallback
	{
		get; set;
	}

	public List<EventDelegate> EndCallback = new List<EventDelegate>();

	public virtual void CallFromPopup()
	{
	}

	protected void DoEndCallback()
	{
		foreach( EventDelegate t in EndCallback )
		{
			t.Execute();
		}
	}
}
