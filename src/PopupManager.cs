/*
 * Manages a stack of NGUI popups. Each popup gets its own panel instance under the focused scene
 * or the UI root, an optional dimming background shared by all popups, and a full-screen collider
 * that can block touches beneath it. PopupList is the stack: its last entry is the top popup that
 * focus, exit and update calls act on, and each new popup's depth and z are derived from every
 * active entry. Helpers for Spine characters, camera shake and tooltips sit alongside.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class PopupManager : SingleInstance<PopupManager>
{
    public PopupManager()
    {
        _PopupList = new List<PopupScript>();
        // 768 / 2 is integer division giving 384, stored as a float.
        _DefineScreenScale = DefineScreenHeight / 2;
        _PopupPanel = Resources.Load("Prefabs/UI/Popup/Common/Popup_Panel") as GameObject;
        // The float literal keeps this from being integer division, so the value is about 0.706.
        _PopupBgDefaultAlpha = 180f / 255;
    }
    /// <summary>
    /// Converts screen pixels to UI units, e.g. an activeHeight of 768 on a 1536-pixel-high screen
    /// gives 0.5. It falls back to 0.5 when the root is null.
    /// </summary>
    public float ScreenRatio { get { var root = FindRoot(); return ((root != null) ? ((float)root.activeHeight / Screen.height) : 0.5f); } }
    public int BgDepth { get { return -100; } }
    public int DefineScreenHeight { get { return 768; } }
    public float DefineScreenScale { get { return _DefineScreenScale; } }
    public int DefineScreenWidth { get { return 1152; } }
    public int DefineMaxScreenWidth { get { return 1382; } }
    public int DefaultDepth { get { return PopupDefaultDepth; } }
	private static int PopupDefaultDepth = 1000;
    public int PopupCount { get { return PopupList.Count; } }
    /// <summary>
    /// With a 2048x1536 screen and a ratio of 0.5, this gives 1024x768 in UI units.
    /// </summary>
    public Vector2 ScreenSize { get { float ratio = ScreenRatio; return new Vector2(Screen.width * ratio, Screen.height * ratio); } }
    List<PopupScript> PopupList { get { return _PopupList; } }
    public int PopupNowDepth
    {
        get
        {
            // Starts at the default 1000, and each active popup can raise it to its MaxPopupDepth
            // + 1, so the result is never below 1000. For example, active popups with maximum
            // depths 1005 and 1012 give 1013.
            int tmpReturnValue = PopupDefaultDepth;
            for (int i = 0; i < PopupList.Count; ++i)
            {
                if (PopupList[i].cachedGameObject.activeSelf)
                {
                    tmpReturnValue = Mathf.Max(new int[] {PopupList[i].MaxPopupDepth + 1, tmpReturnValue, PopupDefaultDepth});
                }
            }
            return tmpReturnValue;
        }
    }
    public float PopupZDepth
    {
        get
        {
            // Each active popup offers its own z minus 50 and the smallest value wins. Popups at z
            // 0 and -50 give -100.
            float tmpReturnValue = 0.0f;
            for (int i = 0; i < PopupList.Count; ++i)
            {
                if (PopupList[i].cachedGameObject.activeSelf)
                {
                    tmpReturnValue = Mathf.Min(PopupList[i].cachedTransform.localPosition.z - 50, tmpReturnValue);
                }
            }
            return tmpReturnValue;
        }
    }
	public float PopupBgDefaultAlpha { get { return _PopupBgDefaultAlpha; } }
    public int Layer {get {return 11;} }

	
    UIRoot FindRoot()
    {
        return UIRoot.list[0];
    }
	/// <summary>
	/// Blocks touches behind the popup, shows the background and lets a background tap close the
	/// popup.
	/// </summary>
	public GameObject addPopupWithExitFunction(GameObject obj)
	{
		return addPopup(obj, true, true, true);
	}
    public GameObject addPopup(GameObject obj, bool preventTouch, bool isBg, bool isBgExit, bool IsUpdateDepth)
    {
        // The popup is registered before depth and z are computed, so its own MaxPopupDepth and
        // current z take part in PopupNowDepth and PopupZDepth.
        PopupScript popup = NewPopup(preventTouch, isBg);
		AddPopupList(popup);
        GameObject returnObject = NGUITools.AddChild(popup.cachedGameObject, obj);
        Common_Popup popupClass = returnObject.GetComponent<Common_Popup>();
        // Links the content's Common_Popup and its PopupScript in both directions. Content without
        // a Common_Popup leaves Popup null, which ExitFocusPopup and PopupWithType treat
        // differently.
        if (popupClass != null)
        {
            popupClass.popupScript = popup;
            popup.Popup = popupClass;
        }
		setBgExit(returnObject, popup, preventTouch, isBgExit);
        if (IsUpdateDepth)
        {
            popup.popupDepth = PopupNowDepth;
            popup.cachedTransform.localPosition = new Vector3(popup.cachedTransform.localPosition.x, popup.cachedTransform.localPosition.y, PopupZDepth);
        }
        return returnObject;
    }
    public GameObject addPopup(GameObject obj, bool preventTouch, bool isBg = true, bool isBgExit = false)
    {
        return addPopup(obj, preventTouch, isBg, isBgExit, true);
    }
    void setBgExit(GameObject popup, PopupScript script, bool preventTouch, bool isBgExit)
    {
        script.EnableBgExit(preventTouch, isBgExit);
    }
    PopupScript NewPopup(bool preventTouch, bool isBg)
    {
        // Popups are parented to the focused scene if there is one, otherwise to the first UIRoot.
        GameObject temproot = (Scene.FocusScene != null) ? Scene.FocusScene.cachedGameObject : FindRoot().cachedGameObject;
        GameObject popupObj = NGUITools.AddChild(temproot, _PopupPanel);
        PopupScript ps = popupObj.GetComponent<PopupScript>();
        UIPanel tmpPanel = popupObj.GetComponent<UIPanel>();
        tmpPanel.depth = 0;

        ps.cachedGameObject.layer = Layer;

        if (isBg)
        {
            AddPopupBg(ps);
        }

        // The blocker collider is created for every popup. preventTouch only sets whether it is
        // enabled, so it can be toggled later through PreventTouchCollider.
        preventTouchForPopup(ps);
		ps.PreventTouchCollider.enabled = preventTouch;
        return ps;
    }
    UISprite _PopupBg;
    /// <summary>
    /// Only one background sprite exists. The first call instantiates it under this popup and sizes
    /// it 10% beyond the screen, so 1024x768 gives 1127x845 after rounding up. Later calls only
    /// move it under the new popup at the local origin and do not resize it. MarkParentAsChanged
    /// makes NGUI re-find the sprite's panel after the move.
    /// </summary>
    public UISprite AddPopupBg(PopupScript popup)
    {
        popup.isBg = true;
        if (_PopupBg == null)
        {
            GameObject popupBgPrefabObj = Resources.Load("Prefabs/UI/Popup/Common/Popup_Bg") as GameObject;

            GameObject tmpobj = NGUITools.AddChild(popup.cachedGameObject, popupBgPrefabObj);
            UISprite tmpSprite = tmpobj.GetComponent<UISprite>();
            tmpSprite.depth = BgDepth;

            Vector2 screenSize = ScreenSize;
            int bgWidth = Mathf.CeilToInt(screenSize.x * 1.1f);
            int bgHeight = Mathf.CeilToInt(screenSize.y * 1.1f);
            tmpSprite.width = bgWidth;
            tmpSprite.height = bgHeight;
            tmpSprite.alpha = PopupBgDefaultAlpha;
            tmpSprite.UpdateVisibility(true, true);
            _PopupBg = tmpSprite;
        }
        else
        {
            UISprite tmpSprite = _PopupBg;
            tmpSprite.cachedTransform.parent = popup.cachedTransform;
            tmpSprite.cachedTransform.localPosition = Vector3.zero;
            NGUITools.MarkParentAsChanged(tmpSprite.cachedGameObject);
        }
        return _PopupBg;
    }
    /// <summary>
    /// Only a successful removal sends "Focused" to the new top popup. Removing a script not in the
    /// list returns false and sends nothing.
    /// </summary>
    public bool DeletePopupList(PopupScript script)
    {
        bool tmpReturnValue = PopupList.Remove(script);
        if (tmpReturnValue)
        {
            if (TopPopup != null)
            {
                TopPopup.BroadcastMessage("Focused", SendMessageOptions.DontRequireReceiver);
            }
        }
        return tmpReturnValue;
    }
    /// <summary>
    /// Duplicates are ignored and return false, so the stack holds each popup once.
    /// </summary>
    public bool AddPopupList(PopupScript script)
    {
        if (!PopupList.Contains(script))
        {
            PopupList.Add(script);
            return true;
        }
        return false;
    }
	/// <summary>
	/// Global navigation is unlinked before the list removal. The popup's own removePopup runs even
	/// when the script was not in the list; that case is only logged.
	/// </summary>
	public void removePopup(PopupScript script, bool IsParentClose = false)
	{
		if (script == null) {
			return;
		}
        if (script.Popup != null && script.Popup.IsGlobalNavi)
        {
            GlobalNavigation.RemoveParent(script.Popup);
        }
        if(!DeletePopupList(script))
		{
			Debug.Log("remove error "+script.name);
		}
		script.removePopup();
	}
    /// <summary>
    /// Acts only when the shared background currently sits under the given popup. It walks from the
    /// top down to the nearest other active popup that uses a background and moves the sprite
    /// there. If none is found, the sprite stays where it is.
    /// </summary>
    public void removePopupBg(PopupScript script)
    {
        if (_PopupBg != null)
        {
            UISprite popupBg = _PopupBg;
            Transform popupBgTrans = popupBg.cachedTransform;
            if (script.cachedTransform == popupBgTrans.parent)
            {
                int idx = PopupList.Count - 1;
                for (idx = PopupList.Count - 1; idx >= 0; --idx)
                {
                    PopupScript lastActivePopup = PopupList[idx];
                    if (lastActivePopup.cachedGameObject.activeSelf &&
                        lastActivePopup.isBg &&
                        lastActivePopup != script)
                    {
                        popupBgTrans.parent = lastActivePopup.cachedTransform;
                        NGUITools.MarkParentAsChanged(popupBg.cachedGameObject);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds a screen-sized child widget in UI units at depth -100, the same depth as the
    /// background. ResizeCollider fits the box collider to the widget so it covers the whole view.
    /// </summary>
    void preventTouchForPopup(PopupScript obj)
    {
        GameObject gameObj = NGUITools.AddChild(obj.cachedGameObject);
		obj.PreventObj = gameObj;
		UIWidget addedWidget = gameObj.AddComponent<UIWidget>();
        BoxCollider newCollider = gameObj.AddComponent<BoxCollider>();
        int width = Mathf.CeilToInt(Screen.width * ScreenRatio);
        int height = Mathf.CeilToInt(Screen.height * ScreenRatio);
        addedWidget.width = width;
        addedWidget.height = height;
        addedWidget.depth = -100;
        addedWidget.ResizeCollider();
		
		obj.PreventTouchCollider = newCollider;
    }

    float _DefineScreenScale;
    float _PopupBgDefaultAlpha;
    private List<PopupScript> _PopupList;
    private GameObject _PopupPanel;

    public GameObject addSpine(Creature character, GameObject parent)
    {
        // Places the character at the parent's origin at unit scale, on the popup layer. The
        // NGUIDepth component with AddDepth 1 is attached to it.
        GameObject CharacterSpineObj = SingleInstance<SpineManager>.Instance.CreateCharacterSpine(character);

        Transform objTransform = CharacterSpineObj.transform;
        objTransform.parent = parent.transform;
        objTransform.localPosition = new Vector3(0, 0f, 0f);
		objTransform.localScale = new Vector3(1f, 1f, 1f);

        CharacterSpineObj.layer = Layer;
        CharacterSpineObj.AddComponent<NGUIDepth>().AddDepth = 1;

        return CharacterSpineObj;
    }
    /// <summary>
    /// Builds on addSpine, then adds the touch animation prefab as a child and a sound component
    /// keyed by the character's number.
    /// </summary>
    public GameObject addSpineWithTouchFuntion(Creature character, GameObject parent)
    {
        GameObject CharacterSpineObj = addSpine(character, parent);

        GameObject prefabSpineAniObj = Resources.Load("SpineAni/ChaSkeletonAnimation_WithTouch") as GameObject;
        NGUITools.AddChild(CharacterSpineObj, prefabSpineAniObj);

        SpineCreatureSound tmpSprite = CharacterSpineObj.AddComponent<SpineCreatureSound>();
        tmpSprite.iCreatureNo = character.mInfo.CharNo;

        return CharacterSpineObj;
    }
    /// <summary>
    /// Rewinds track 0 to time 0 and forces Update and LateUpdate, so the mesh reflects the first
    /// frame before its bounds are read. An object without a SkeletonAnimation yields (1,1,1).
    /// </summary>
    public Vector3 getSpineBounds(GameObject CharSpine)
	{
        SkeletonAnimation TempSpine = CharSpine.GetComponent<SkeletonAnimation>();
        if (TempSpine != null)
        {
            Spine.TrackEntry SpineTrackTime = TempSpine.state.GetCurrent(0);
            if (SpineTrackTime != null)
            {
                SpineTrackTime.time = 0;
            }
            TempSpine.Update(0);
            TempSpine.LateUpdate();
            return TempSpine.meshFilter.mesh.bounds.size;
        }
        else
        {
            return new Vector3( 1, 1, 1);
        }
	}
	
	/// <summary>
	/// Every read calls Show, so reading this property displays the confirm popup.
	/// </summary>
	public Popup_Confirm ConfirmPopup {
        get {
            return PopupInstance<Popup_Confirm>.Show();
        }
    }

    public void SetShakePopup(float duration, float amount = 0.7f, bool isForce = false, bool isAutoRemove = true)
    {
        // AddMissingComponent reuses a ShakeScript already on the main camera instead of stacking
        // another one.
        ShakeScript tmpShake = NGUITools.AddMissingComponent<ShakeScript>(Camera.main.gameObject);
        tmpShake.setShake(duration, amount, isForce, isAutoRemove);
    }

    public void UnloadUnUsedAsset()
    {
		MonoSingleInstance<AssetBundleManager>.Instance.AssetUnloadAll();
    }

    /// <summary>
    /// Returns true only when the top popup has a Common_Popup and Remove was called on it. A top
    /// entry without one is dropped from the list without being destroyed, and the method returns
    /// false. A null top entry is left in place.
    /// </summary>
    public bool ExitFocusPopup()
    {
        if (this.PopupList.Count > 0)
        {
            if (this.PopupList[this.PopupList.Count - 1] != null)
            {
                if (this.PopupList[this.PopupList.Count - 1].Popup != null)
                {
                    this.PopupList[this.PopupList.Count - 1].Popup.Remove();
                    return true;
                }
                else
                {
                    this.PopupList.RemoveAt(this.PopupList.Count - 1);
                }
            }
        }
        return false;
    }

	public void ExitAllPopup(bool IsImmediate = true)
	{
        // Loops over a copy because ClickExit may change PopupList while the loop runs.
        foreach (PopupScript popup in this.PopupList.ToArray())
        {
			if (popup.Popup != null)
			{
				popup.Popup.ClickExit (IsImmediate);
			}
		}
	}

    public void FocusPopupUpdate()
    {
        if (this.PopupList.Count > 0)
        {
            // Reads Popup without a null check, so the top entry must have a Common_Popup.
            this.PopupList[this.PopupList.Count - 1].Popup.SceneUpdate();
        }
    }

    /// <summary>
    /// Returns the same entry as TopPopup: the last one in the list, or null when the list is
    /// empty.
    /// </summary>
    public PopupScript GetBeforePopup()
    {
        if (this.PopupList.Count >= 1)
        {
            return this.PopupList[PopupList.Count - 1];
        }
        return null;
    }


    /// <summary>
    /// Tooltips are tracked apart from the popup stack, so they take no part in depth, focus or
    /// ExitAllPopup.
    /// </summary>
    private List<Common_Popup> TooltipList = new List<Common_Popup>();
    public void AddTooltip(Common_Popup tooltip)
    {
        TooltipList.Add(tooltip);
    }

    public void RemoveTooltip(Common_Popup tooltip)
    {
        TooltipList.Remove(tooltip);
    }

    public void HideTooltip()
    {
        // Loops over a copy so TooltipList can change during the Remove calls.
        foreach ( Common_Popup i in TooltipList.ToArray()) {
            i.Remove();
        }
    }

    public PopupScript TopPopup 
    { 
        get
        {
            if (PopupList == null || PopupList.Count == 0)
            {
                return null;
            }
            return PopupList[PopupList.Count - 1];
        }
    }

    public PopupScript PopupWithType(System.Type type)
    {
        // Matches the exact runtime type, so subclasses do not match, and the bottom-most match
        // wins.
        for (int i = 0; i < PopupList.Count; i++)
        {
            if (PopupList[i].Popup.GetType() == type)
            {
                return this.PopupList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Closes every popup above toPopup, from the top down, so toPopup becomes the top. Nothing
    /// happens if it is not in the stack.
    /// </summary>
    public void PopupToPopup(PopupScript toPopup)
    {
        if (!PopupList.Contains(toPopup))
        {
            return;
        }
        for (int i = PopupList.Count - 1; i >= 0; i--)
        {
            if (PopupList[i].Equals(toPopup))
            {
                break;
            }
            PopupList[i].Popup.ClickExit(true);
        }
    }
}
