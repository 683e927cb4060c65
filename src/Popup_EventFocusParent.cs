/*
 * Base for focus popups that raise chosen UI objects above a focus panel. AddObject reparents an
 * object under FocusPanel, swaps its button's click handlers for the focus delegates, and records
 * how to undo this in an EventObject. FocusOut undoes every entry right away and disables their
 * buttons. One frame later it restores the original handlers, optionally replays them for the
 * object that was clicked, runs the handlers gathered by AddEventDelegate, and switches the
 * gathered toggles on. onInit sets the popup so it cannot be hidden or exited normally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Popup_EventFocusParent<T> : PopupInstance<T> where T : Popup_EventFocusParent<T>
{
	public UIPanel FocusPanel;
	/// <summary>
	/// EventList holds the focused objects until FocusOut. FinishEventList and FinishToggleList
	/// hold actions that run after focus ends.
	/// </summary>
	List<EventObject> EventList = new List<EventObject> ();
	List<EventDelegate> FinishEventList = new List<EventDelegate>();
	List<UIToggle> FinishToggleList = new List<UIToggle>();

	protected override void onInit ()
	{
		base.onInit ();
		IsPreventHide = true;
		IsEnableExit = false;

	}
	public class EventObject
	{
		public enum ENUM_EVENT_TYPE
		{
			CLONE,
			ORIGIN
		}

		private ENUM_EVENT_TYPE _Type;


		private GameObject Obj;
		private Transform BeforeParent;
		private GameObject BeforeObj;
		private bool IsBeforeActive;
		private UIDragScrollView DragScroll;
		private List<EventObjectPanel> PanelList;
		/// <summary>
		/// Saves a panel's depth and sortingOrder at construction so they can be written back after
		/// the object leaves the focus panel.
		/// </summary>
		private class EventObjectPanel
		{

			private int _PanelOriginDepth;
			private int _PanelOriginSortingOrder;
			private UIPanel _panel;
			
			protected EventObjectPanel()
			{
				
			}
			public EventObjectPanel(UIPanel panel)
			{
				_panel = panel;
				_PanelOriginDepth  = panel.depth;
				_PanelOriginSortingOrder = panel.sortingOrder;
			}
			
			/// <summary>
			/// Writes the saved sortingOrder and depth back into the panel.
			/// </summary>
			public void Rollback()
			{
				_panel.sortingOrder = _PanelOriginSortingOrder;
				_panel.depth = _PanelOriginDepth;
			}
		}

		private bool _IsExecuteEvent;

		private List<EventDelegate> BeforeEventList;
		private UIButton Button;


		protected EventObject()
		{
			BeforeEventList = new List<EventDelegate>();
			PanelList = new List<EventObjectPanel>();
		}

		/// <summary>
		/// The button's original handlers are copied aside, then replaced by EndDel followed by
		/// del, so the exit delegate is queued ahead of the caller's delegate. Drag scrolling is
		/// turned off while the object is focused.
		/// </summary>
		protected EventObject(GameObject _Obj, EventDelegate del, EventDelegate EndDel, bool IsExecuteEvent):this()
		{
			Obj = _Obj;
			Button = _Obj.GetComponent<UIButton>();
			_IsExecuteEvent = IsExecuteEvent;


			if (Button != null)
			{
				for(int i =0; i < Button.onClick.Count; i++)
				{
					BeforeEventList.Add(Button.onClick[i]);
				}

				Button.onClick.Clear();

				bool IsNext = false;

				if (EndDel != null)
					Button.onClick.Add(EndDel);

				if (del != null)
				{
					IsNext = true;
					Button.onClick.Add(del);
				}
			}
			DragScroll = Obj.GetComponent<UIDragScrollView>();
			if (DragScroll != null)
			{
				DragScroll.enabled = false;
			}
		}

		/// <summary>
		/// CLONE hides the original object while the copy is shown and remembers the original's
		/// activeSelf for RollBack.
		/// </summary>
		public EventObject(GameObject _Obj, GameObject _BeforeObj, EventDelegate del, EventDelegate EndDel, bool IsExecuteEvent):this(_Obj, del, EndDel, IsExecuteEvent)
		{
			_Type = ENUM_EVENT_TYPE.CLONE;
			BeforeObj = _BeforeObj;
			IsBeforeActive = BeforeObj.activeSelf;
			BeforeObj.SetActive(false);
		}

		public EventObject (GameObject _Obj, Transform Parent, EventDelegate del, EventDelegate EndDel, bool IsExecuteEvent ):this(_Obj, del, EndDel, IsExecuteEvent)
		{
			_Type = ENUM_EVENT_TYPE.ORIGIN;
			BeforeParent = Obj.transform.parent;
			// ORIGIN moves the real object under the focus panel. Panel depth and sortingOrder
			// values are stored first so RollBack can reset them.
			Obj.transform.parent = Parent;

			// Passing true includes inactive panels, so their values are saved too.
			UIPanel[] panels = Obj.GetComponentsInChildren<UIPanel>(true);

			for( int i =0; i < panels.Length; i++)
			{
				PanelList.Add(new EventObjectPanel(panels[i]));
			}

			NGUITools.MarkParentAsChanged(Obj);
		}

		public GameObject EventObj
		{
			get
			{
				return Obj;
			}
		}

		public void IsEnableButton(bool data)
		{
			if (Button != null)
			{
				Button.isEnabled = data;

			}
		}

		/// <summary>
		/// The original handlers are replayed only when the entry was created with IsExecuteEvent
		/// true.
		/// </summary>
		public void ButtonCall()
		{
			if (_IsExecuteEvent)
			{
				for(int i = 0; i < BeforeEventList.Count; i++)
				{
					BeforeEventList[i].Execute();
				}
			}
		}

		/// <summary>
		/// Only ORIGIN gets its original handlers back, because a CLONE object is destroyed in
		/// RollBack.
		/// </summary>
		public void ButtonRollBack()
		{
			
			switch(_Type)
			{
			case ENUM_EVENT_TYPE.CLONE:
				break;
			case ENUM_EVENT_TYPE.ORIGIN:
				if (Button != null)
				{
					Button.onClick.Clear();
					for(int i =0; i < BeforeEventList.Count; i++)
					{
						Button.onClick.Add(BeforeEventList[i]);
					}
				}
				break;
			}
			
		}

		/// <summary>
		/// CLONE restores the hidden original's active state and destroys the copy. ORIGIN moves
		/// the object back under its old parent, or destroys it if it had no parent, and restores
		/// every saved panel.
		/// </summary>
		public void RollBack()
		{
			
			switch(_Type)
			{
			case ENUM_EVENT_TYPE.CLONE:
			{
				if (DragScroll != null)
				{
					DragScroll.enabled = true;
				}
				
				if (BeforeObj != null)
				{
					BeforeObj.SetActive(IsBeforeActive);
				}
				NGUITools.DestroyImmediate(Obj);
				break;
			}
			case ENUM_EVENT_TYPE.ORIGIN:
			{
				if (DragScroll != null)
				{
					DragScroll.enabled = true;
				}


				if (BeforeParent != null)
				{
					Obj.transform.parent = BeforeParent;
					NGUITools.MarkParentAsChanged(Obj);
				}
				else
				{
					NGUITools.DestroyImmediate(Obj);
				}

				for(int i =0; i < PanelList.Count; i++)
				{
					PanelList[i].Rollback();
				}
				break;
			}
			}
			
		}
	}

	/// <summary>
	/// With IsEnd, clicking the object ends the focus through ExitFocus. The delegate is built
	/// before the EventObject, and its parameter is filled in afterwards because ExitFocus needs
	/// that same entry.
	/// </summary>
	public virtual void AddObject(GameObject obj, EventDelegate del, bool IsEnd = false, bool IsExitExcute = true)
	{
		EventDelegate ExitDelegate = null;
		if (IsEnd)
		{
			ExitDelegate = new EventDelegate();
			ExitDelegate.Set(this,"ExitFocus");
		}


		// AddObject always takes the ORIGIN path, reparenting the real object under FocusPanel.
		EventObject eventObject =  new EventObject(obj, FocusPanel.cachedTransform, del, ExitDelegate, IsExitExcute);

		EventList.Add (eventObject);

		if (ExitDelegate != null)
		{
			ExitDelegate.parameters[0].value = eventObject;
		}

	}

	protected void AddEventDelegate(GameObject obj)
	{
		UIButton button = obj.GetComponent<UIButton>();

		if (button != null)
		{
			for( int i = 0; i < button.onClick.Count; i++)
			{
				FinishEventList.Add(button.onClick[i]);
			}
		}

		UIToggle toggle = obj.GetComponent<UIToggle>();

		if (toggle != null)
		{
			FinishToggleList.Add(toggle);
		}
	}

	/// <summary>
	/// Closes the popup first, then unfocuses, passing the clicked entry so its original handlers
	/// can be replayed.
	/// </summary>
	public void ExitFocus(EventObject obj)
	{
		onClickExit ();
		FocusOut(obj);
	}

	protected void FocusOut(EventObject obj)
	{
		// The three lists are copied before being cleared, so the delayed coroutine works on a
		// snapshot, and entries added meanwhile belong to the next focus.
		List<EventObject> RollbackList = new List<EventObject>();
		List<EventDelegate> EventDelegateList = new List<EventDelegate>();
		List<UIToggle> ToggleList = new List<UIToggle>();
		for( int i = 0; i < EventList.Count; i++)
		{
			EventList[i].IsEnableButton(false);
			EventList[i].RollBack();
			RollbackList.Add(EventList[i]);
		}

		for( int i =0; i < FinishEventList.Count; i++)
		{
			EventDelegateList.Add(FinishEventList[i]);
		}

		for( int i =0; i < FinishToggleList.Count; i++)
		{
			ToggleList.Add(FinishToggleList[i]);
		}

		EventList.Clear ();
		FinishEventList.Clear();
		FinishToggleList.Clear();
		
		// The coroutine runs on StaticCoroutine.Instance rather than on this popup.
		StaticCoroutine.Instance.StartCoroutine (ButtonResetCorutine(RollbackList, obj, EventDelegateList, ToggleList));
	}

	IEnumerator ButtonResetCorutine(List<EventObject> RollbackList, EventObject ButtonCallObj, List<EventDelegate> EventDelegateList, List<UIToggle> ToggleList)
	{
		// Waits one frame, so the handler restore and replays happen after the current click has
		// finished processing.
		yield return null;
		
		for( int i =0; i < RollbackList.Count; i++)
		{
			RollbackList[i].IsEnableButton(true);
			RollbackList[i].ButtonRollBack();
		}
		if (ButtonCallObj != null)
		{
			ButtonCallObj.ButtonCall();
		}
		
		for( int i = 0; i < EventDelegateList.Count; i++)
		{
			EventDelegateList[i].Execute();
		}

		for( int i =0; i < ToggleList.Count; i++)
		{
			// Switches each gathered toggle on.
			ToggleList[i].Set(true, true);
		}

	}



}
