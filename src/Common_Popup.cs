/*
 * Base class for popups. It places the popup from PopupPos and the background widget's pivot,
 * shifts child anchors back, plays open and close scale effects, and fires a one-shot exit
 * callback. Setting PopupPos moves NaviPanel by the negated value and then calls RepositionWidget.
 * onInit caches the UIWidget on this object as BgWidget, which both RepositionWidget and
 * BgEffectRator read. Remove runs onClickExit while IsEnableExit is true, which onInit sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Common_Popup : UIParent
{
	Vector3 _PopupPos;
	Vector3 _AnchorOffset;
	public virtual Vector3 PopupPos
	{
		get {
			return _PopupPos;
		}
		set {
			_PopupPos = value;
			if( NaviPanel != null )
				NaviPanel.cachedTransform.localPosition = - value;
			RepositionWidget();
		}
	}

	public virtual bool IsEnablePopup
	{
		get{ return true; }
	}

	[HideInInspector] public PopupScript popupScript = null;

	protected bool IsEnableExit { get; set; }
	public bool IsGlobalNavi { get; set; }

	public System.Action exitCallback = null;

	protected UIWidget BgWidget = null;
	public delegate void callBacks();
	public callBacks UIUpdateCallbacks = null;

	public virtual bool IsTooltip{
		get{ return false; }
	}

	protected override void onInit()
	{
		base.onInit();

		BgWidget = cachedGameObject.GetComponent<UIWidget>();
		IsEnableExit = true;
	}
	
	protected override void EnableUI(bool data)
	{
		base.EnableUI(data);

		// popupScript has to be assigned before this runs, because its background is toggled
		// together with the UI.
		popupScript.Bg.cachedGameObject.SetActive(data);
	}

	/// <summary>
	/// The immediate path calls ExitPopup, which is empty by default, and does not run onClickExit,
	/// so exitCallback is not fired on that path.
	/// </summary>
	public void ClickExit( bool IsImmediate )
	{
		if( IsImmediate )
		{
			ExitPopup();
		}
		else
		{
			onClickExit();
		}
	}

	protected virtual void ExitPopup(){}

    protected virtual void onClickExit()
	{
		if (exitCallback != null)
		{
			exitCallback();
			// Clearing the callback after the call means a later close or Remove does not run it a
			// second time.
			exitCallback = null;
		}
	}

	protected void setBackGround()
	{
		popupScript.setBackGround();
	}

	protected void RepositionWidget()
	{
		if (BgWidget != null)
		{
			// Each offset centers the widget on PopupPos. For example, a Left pivot with width 400
			// puts x at -200. The division is integer, so a width of 401 also gives 200.
			// Bottom-row pivots leave the position unchanged.
			switch (BgWidget.pivot)
			{
				case UIWidget.Pivot.Left: 
					cachedTransform.localPosition = new Vector3( - ( BgWidget.width / 2 ), 0, 0) +_PopupPos;
					break;
				case UIWidget.Pivot.Right: 
					cachedTransform.localPosition = new Vector3( BgWidget.width / 2, 0, 0) +_PopupPos;
					break;
				case UIWidget.Pivot.Center: 
					cachedTransform.localPosition = new Vector3( 0, 0, 0) +_PopupPos;
					break;
				case UIWidget.Pivot.TopLeft:
					cachedTransform.localPosition = new Vector3( - ( BgWidget.width / 2 ), - ( BgWidget.height / 2 ), 0) +_PopupPos;
					break;
				case UIWidget.Pivot.TopRight:
					cachedTransform.localPosition = new Vector3( BgWidget.width / 2, - ( BgWidget.height / 2 ), 0) +_PopupPos;
					break;
				case UIWidget.Pivot.Top:
					cachedTransform.localPosition = new Vector3( 0, - ( BgWidget.height / 2 ), 0) +_PopupPos;
					break;
			}
		}

		// _AnchorOffset holds the PopupPos from the previous call, so only the change is applied.
		// Moving from (0,0) to (100,0) shifts each anchor by -100, and repeating the same value
		// shifts it by zero. Inactive anchors are included.
		Vector3 anchorShift = _PopupPos - _AnchorOffset;
		_AnchorOffset = _PopupPos;
		foreach( UIAnchor uiansc in cachedGameObject.GetComponentsInChildren<UIAnchor>(true) )
		{
			// Anchors move back by the change in PopupPos so they keep their screen place while the popup moves.
			uiansc.cachedTransform.localPosition -= anchorShift;
		}
	}

	public override void Remove()
	{
		base.Remove();

		if( IsEnableExit == true )
			onClickExit();
	}
	
	public virtual void SceneUpdate()
	{
		
	}

	/// <summary>
	/// Starts this transform at 0.2 scale and waits one frame. It then eases the scale to 1.1 and
	/// after that to 1.0, taking 0.15 s of unscaled time for each step. BgWidget sits on the same
	/// object, so both scale writes touch one transform.
	/// </summary>
	protected IEnumerator BgEffectRator()
	{
		float lerpTime = 0.15f;
		float currentLerpTime = 0f;

		cachedTransform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

		List<Vector2> effectVectorList = new List<Vector2>();
		Vector2 info = new Vector2();

		info.x = 1.1f;
		info.y = 1.1f;
		effectVectorList.Add(info);

		info.x = 1f;
		info.y = 1f;
		effectVectorList.Add(info);

		yield return null;

		for(int i = 0; i < effectVectorList.Count; i++)
		{
			info = effectVectorList[i];
			// Each step starts from whatever scale the previous step left behind.
			float startX = BgWidget.cachedTransform.localScale.x;
			float startY = BgWidget.cachedTransform.localScale.y;

			while (true)
			{
				yield return null;

				currentLerpTime += Time.unscaledDeltaTime;
				if (currentLerpTime > lerpTime)
				{
					currentLerpTime = lerpTime;
					break;
				}

				float t = currentLerpTime / lerpTime;
				// A sine ease-out: halfway through the time, t = 0.5 becomes about 0.707.
				t = Mathf.Sin(t * Mathf.PI * 0.5f);

				float scaletoX = Mathf.Lerp(startX, info.x, t);
				float scaletoY = Mathf.Lerp(startY, info.y, t);
				BgWidget.cachedTransform.localScale = new Vector3(scaletoX, scaletoY, 1);
			}
			currentLerpTime = 0f;
			
		}
	}

	/// <summary>
	/// Uses iTween to scale to zero over 0.5 s after a 0.1 s delay with easeOutQuart. When a method
	/// name is given, iTween calls that method on this object when the tween completes.
	/// </summary>
	protected void CloseEffect(string FinishFuntion)
	{
		Hashtable args = new Hashtable();
		args.Add("looptype", iTween.LoopType.none);
		args.Add("islocal", true);
		args.Add("easetype", iTween.EaseType.easeOutQuart);
		args.Add("delay", 0.1f);
		args.Add("time", 0.5f);
		args.Add("scale", Vector3.zero);
		if (!string.IsNullOrEmpty(FinishFuntion))
		{
			args.Add("oncompletetarget", cachedGameObject);
			args.Add("oncomplete", FinishFuntion);
		}
		
		iTween.ScaleTo(cachedGameObject, args);
	}

	/// <summary>
	/// Runs the registered UI update callbacks first, then hides any open tooltip.
	/// </summary>
	protected virtual void UIUpdate()
	{
        if (UIUpdateCallbacks != null)
        {
            UIUpdateCallbacks();
        }

		if (IsTooltip == false)
		{	//툴팁 팝업 예외
			SingleInstance<PopupManager>.Instance.HideTooltip();
		}
	}
	
	/// <summary>
	/// Returns null unless a subclass overrides it.
	/// </summary>
	public virtual UnityEngine.Object ShowPopupFromCommonPopup() { return null; }
}
