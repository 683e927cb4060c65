/*
 * Keeps reusable popup instances for each concrete popup type T, grouped by scene, and runs their
 * show, refresh and exit cycle. Static Show finds a hidden instance for the focused scene. If
 * there is none, it builds one from the Resources prefab named by _PopupName. It then applies the
 * background, touch blocking and depth before activating the instance. ExitPopup ends by
 * deactivating the instance, which stays in the lookup until onExit runs. After each onInit or
 * exit, onEnter runs UIUpdate once, which calls every collected Ctrl_Class and then the
 * onUIUpdateEvent delegates. The static settings come from T's static constructor, which Init runs
 * before the first lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// T is the concrete subclass itself, so every static field below exists once per popup type, not
/// once for all popups.
/// </summary>
public abstract class PopupInstance<T> : Common_Popup where T : PopupInstance<T>
{
    /// <summary>
    /// Resources path of the prefab; subclasses assign it and the three flags below in their static
    /// constructor.
    /// </summary>
    protected static string _PopupName;
    /// <summary>
    /// Defaults used by ShowPopup when a subclass leaves them unset: touch blocking on, shared
    /// background on, background tap-to-exit off.
    /// </summary>
    protected static bool _IsPreventTouch = true;
    protected static bool _IsBg = true;
    protected static bool _IsBgExit = false;
    /// <summary>
    /// Set once Init has run T's static constructor.
    /// </summary>
    static bool IsInit = false;

    /// <summary>
    /// Instances keyed by the scene name that was focused when each one was made; hidden instances
    /// stay listed for reuse.
    /// </summary>
    private static Dictionary<string, List<T>> ScenePopupDic = new Dictionary<string, List<T>>();

    /// <summary>
    /// True after onInit and after each exit; onEnter refreshes the UI once while it is set and
    /// then clears it.
    /// </summary>
    protected bool _IsUIUpdate;
	
	protected bool IsUIUpdate
	{
		get{return _IsUIUpdate;}
	}

	/// <summary>
	/// Run at the end of every UIUpdate, after the Ctrl_Class components.
	/// </summary>
	public List<EventDelegate> onUIUpdateEvent = new List<EventDelegate>();

	/// <summary>
	/// Filled in onStart with the Ctrl_Class components on this object.
	/// </summary>
	private BetterList<Ctrl_Class> UIUpdatEeventList = new  BetterList<Ctrl_Class>();

	/// <summary>
	/// Subclasses call or override this when their intro animation ends; the base only turns on a
	/// pending extra beginner guide.
	/// </summary>
	protected virtual void PopupIntroAnimationComplete()
	{
		setQuestBeginer();
	}

	protected List<Common_Popup> ChildPopupList;

	protected void setQuestBeginer()
	{
		if(MonoSingleInstance<QuestBeginerManager>.Instance.WaitForExtraGuideShow)
			MonoSingleInstance<QuestBeginerManager>.Instance.IsShowExtraBeginer = true;
	}

    private static string FocusSceneName
    {
        get { return Scene.FocusSceneName; }
    }

	/// <summary>
	/// Returns the first instance registered under the scene whose own active flag equals IsActive,
	/// or null when the scene has none; a null or empty name means the focused scene.
	/// </summary>
	private static T TargetPopup(string SceneName = null, bool IsActive = false)
	{
        if (string.IsNullOrEmpty(SceneName))
            SceneName = FocusSceneName;

		if (ScenePopupDic.ContainsKey(SceneName))
		{
			for(int i =0;i< ScenePopupDic[SceneName].Count;i++)
			{
				if(ScenePopupDic[SceneName][i].popupScript.cachedGameObject.activeSelf == IsActive)
				{
					return ScenePopupDic[SceneName][i];	
				}		
			}
		}
		return null;
	}

    /// <summary>
    /// Looks for an instance in the wanted state in the focused scene and, when none exists and
    /// IsNew is set, builds a hidden one. The lookup is repeated afterwards, so asking for an
    /// active instance with IsNew creates a hidden one yet still returns null; ActivePopup relies
    /// on this.
    /// </summary>
    private static T Popup(bool IsActive = false, bool IsNew = true)
    {
        // Runs T's static constructor first so _PopupName is set before the prefab is loaded.
        Init();

        if (TargetPopup(null, IsActive) == null)
        {
            if (IsNew)
            {
                GameObject prefab = Resources.Load(_PopupName, typeof(GameObject)) as GameObject;

                if (!ScenePopupDic.ContainsKey(FocusSceneName))
                    ScenePopupDic.Add(FocusSceneName, new List<T>());

                var popup = SingleInstance<PopupManager>.Instance.addPopup(prefab, false, false, false, true).GetComponent<T>();
                // Instances made here are top-level popups, overriding the true set in onInit.
                popup.IsChildren = false;
                ScenePopupDic[FocusSceneName].Add(popup);
                // Recorded so onExit can find the list this instance belongs to.
                popup.PopupSceneName = FocusSceneName;
                // Created hidden; ShowPopup activates it later.
                popup.popupScript.cachedGameObject.SetActive(false);
            }
        }

        return TargetPopup(null, IsActive);
    }

    public static bool IsActive
    {
        get
        {
            // IsNew false keeps this check from creating an instance.
            T InstancePopup = Popup(true, false);
            return InstancePopup != null && InstancePopup.popupScript.cachedGameObject.activeSelf;
        }
    }
    
	/// <summary>
	/// The active popup, else the hidden one made for it, which Show then shows, so a caller can
	/// set its data before showing it.
	/// </summary>
	public static T ActivePopup()
	{
		return Popup(true) ?? Popup(false, false);
	}

    private string PopupSceneName;

    /// <summary>
    /// Takes this instance out of its scene's lookup, so a scene rebuilt under the same name keeps
    /// the instances it has already made.
    /// </summary>
    protected override void onExit()
    {
        base.onExit();
        if (IsGlobalNavi)
            GlobalNavigation.Remove(this);

        if (PopupSceneName != null)
        {
            ScenePopupDic[PopupSceneName].Remove((T)this);
        }

    }

    /// <summary>
    /// Virtual step between Show and ShowPopup, so a subclass can do its own work before showing,
    /// or show later.
    /// </summary>
    protected virtual void ShowProcess()
	{		
		ShowPopup();
	}

	/// <summary>
	/// Activation comes last, after the background, touch blocking, depth and z position are
	/// applied to the still hidden object.
	/// </summary>
	protected void ShowPopup()
	{
		if(_IsBg) SingleInstance<PopupManager>.Instance.AddPopupBg(popupScript);
		
		popupScript.PreventTouchCollider.enabled = _IsPreventTouch;

		popupScript.EnableBgExit(_IsPreventTouch, _IsBgExit);

		// Setting popupDepth makes PopupScript renumber all its panels starting from this value.
		popupScript.popupDepth = SingleInstance<PopupManager>.Instance.PopupNowDepth;

        popupScript.cachedTransform.localPosition = new Vector3(popupScript.cachedTransform.localPosition.x, popupScript.cachedTransform.localPosition.y, SingleInstance<PopupManager>.Instance.PopupZDepth);

        popupScript.cachedGameObject.SetActive(true);
	}

    /// <summary>
    /// Reuses a hidden instance or creates one, and shows it only when IsEnablePopup is set; the
    /// instance is returned either way. If the only instance is already shown, a second one is
    /// created, since only hidden ones are reused.
    /// </summary>
    public static T Show()
    {
        var Popup = PopupInstance<T>.Popup(false, true);
        if (Popup.IsEnablePopup)
        {
            Popup.ShowProcess();
        }
        return Popup;
    }

    /// <summary>
    /// T's static constructor is not guaranteed to run before these inherited statics are read, so
    /// it is invoked explicitly once per T.
    /// </summary>
    private static void Init()
    {
        if (!IsInit)
        {
            typeof(T).TypeInitializer.Invoke(null, null);
            IsInit = true;
        }
    }

    public static void Hide()
    {
        Hide(FocusSceneName);
    }

    public static void Hide(string SceneName)
    {
        // Only an active instance is looked up; when none is shown, nothing happens.
        var Popup = TargetPopup(SceneName, true);
        if (Popup != null)
            Popup.onClickExit();
    }


	protected override void onInit()
	{
		base.onInit();
		IsChildren = true;
		_IsUIUpdate = true;

		// Created here, so PushChildPopup and ClearChildPopup need onInit to have run.
		ChildPopupList = new List<Common_Popup>();
	}
	
	protected override void onClickExit()
	{		
		base.onClickExit();

        ExitPopup();
	}

    /// <summary>
    /// Removes child popups and navigation, restores the UI hidden by the background fade, drops
    /// the background and hides the object. The flag set at the end makes the next onEnter refresh
    /// the UI again.
    /// </summary>
    protected override void ExitPopup()
    {
		base.ExitPopup();
		ClearChildPopup();

        if (IsGlobalNavi)
            GlobalNavigation.RemoveParent(popupScript.Popup);

        ShowUI();
        
        SingleInstance<PopupManager>.Instance.removePopupBg(popupScript);
        popupScript.cachedGameObject.SetActive(false);
        _IsUIUpdate = true;
    }

	protected override void onStart ()
	{
		base.onStart ();
		// Collected once here; components added later are not called by UIUpdate.
		Ctrl_Class[] WidgetCtrl = GetComponents<Ctrl_Class>();

		for(int i = 0; i < WidgetCtrl.Length; ++i)
			UIUpdatEeventList.Add(WidgetCtrl[i]);

		RepositionWidget();

	}

	protected override void onEnter()
	{
		base.onEnter();
		if(IsUIUpdate)
		{
			UIUpdate();
			_IsUIUpdate = false;
		}

	}

	/// <summary>
	/// Public way to force a refresh without waiting for the next onEnter.
	/// </summary>
	public void UIUpdateCall()
	{
		UIUpdate();
	}

	protected virtual void UIUpdate()
	{
		base.UIUpdate();

		for(int i=0;i<UIUpdatEeventList.size;i++)
		{
			UIUpdatEeventList[i].CallFromPopup();
		}

		EventDelegate.Execute(onUIUpdateEvent);
	}

	protected void PushChildPopup(Common_Popup child)
	{
		// Adding the same child twice keeps a single entry.
		if(!ChildPopupList.Contains(child))
			ChildPopupList.Add(child);
	}

	/// <summary>
	/// Calls Remove on every recorded child popup, then forgets them all.
	/// </summary>
	protected void ClearChildPopup()
	{
		for(int i =0; i< ChildPopupList.Count;i++)
			ChildPopupList[i].Remove();

		ChildPopupList.Clear();
	}

	/// <summary>
	/// Fades the background from 0 to 1 over 0.3 seconds on an ease-out cubic curve, then hides the
	/// UI underneath through onFinishBgAlpha; ExitPopup shows it again.
	/// </summary>
	protected void StartBgAnimation()
	{
		
		popupScript.Bg.alpha = 0;
		

		Hashtable It = new Hashtable();
		It.Add("looptype",iTween.LoopType.none);
		It.Add("easetype",iTween.EaseType.easeOutCubic);
		It.Add("time", 0.3f);
		// iTween finds the update and complete handlers by name on this GameObject, so the handler
		// names must match these strings.
		It.Add("onupdatetarget", cachedGameObject);
		It.Add("onupdate", "onUpdateBgAlpha");
		It.Add("from",0);
		It.Add("to",1);
		It.Add("oncompletetarget", cachedGameObject);
		It.Add("oncomplete", "onFinishBgAlpha");
		iTween.ValueTo(cachedGameObject, It);			
		
		return;
	}
	
	protected virtual void onUpdateBgAlpha(float value)
	{
		popupScript.Bg.alpha = value;
	}
	
	protected virtual void onFinishBgAlpha()
	{
        HideUI();
	}

	/// <summary>
	/// Lets code that only holds a Common_Popup open this type through its static Show.
	/// </summary>
	public override UnityEngine.Object ShowPopupFromCommonPopup()
	{
		T popup = Show();

		return popup;
	}

	/// <summary>
	/// 다른 팝업의 자식 역할로 들어가는 팝업의 경우 Popup Script를 받아와 할당해 줌
	/// </summary>
	public void InitPopupForUsingOtherPopup(PopupScript _popupscr)
	{
		// Cleared so onEnter skips the refresh for a popup used as another popup's child.
		_IsUIUpdate = false;
		popupScript = _popupscr;
	}
}
