/*
 * Lifts a map widget onto a front panel and a companion object onto a back panel. It then places a
 * click button matching the widget's local position and size. Clicking it returns both objects to
 * their original parents and runs the stored delegate. addFocustObject must be called before any
 * exit, since onClickExit reparents frontObj and backObj.
 */
using UnityEngine;

public class Popup_WorldMapFocus : PopupInstance<Popup_WorldMapFocus> 
{
	[SerializeField]
	private UIPanel frontPanel = null;

	[SerializeField]
	private UIPanel backPanel = null;

	[SerializeField]
	private UIButton button = null;

	[SerializeField]
	private UIWidget buttonWidget = null;

	private GameObject frontObj = null;

	private GameObject backObj = null;

	private Transform frontObjParent = null;

	private Transform backObjParent = null;


	private EventDelegate focusEvent = null;

	static Popup_WorldMapFocus()
	{
        _IsPreventTouch = true;
        _IsBg = true;
        _IsBgExit = true;
        _PopupName = "Prefabs/UI/Popup/Popup_EventFocus/Popup_WorldMapFocus";
	}


	protected override void onInit ()
	{
		base.onInit ();


		// The click handler is attached once here and reused for every focus.
		EventDelegate del = new EventDelegate (this, "onClickButton");

		button.onClick.Add (del);
	}

	public void addFocustObject(UIWidget mapWidget, GameObject backObj, EventDelegate del)
	{
		GameObject obj = mapWidget.cachedGameObject;
		frontObj = obj;
		this.backObj = backObj;

		frontObjParent = mapWidget.cachedTransform.parent;
		backObjParent = backObj.transform.parent;

		mapWidget.cachedTransform.parent = frontPanel.cachedTransform;
		backObj.transform.parent = backPanel.cachedTransform;

		NGUITools.MarkParentAsChanged (obj);
		NGUITools.MarkParentAsChanged (backObj);



		// The button overlay copies the widget's local position, width and height, so it covers
		// the same area.
		buttonWidget.cachedTransform.localPosition = mapWidget.cachedTransform.localPosition;
		buttonWidget.width = mapWidget.width;
		buttonWidget.height = mapWidget.height;
		
		focusEvent = del;
	}

	void onClickButton()
	{
		// Exit restores the parents first, then the stored delegate runs. It is then cleared so a
		// repeat click does not run it again.
		onClickExit ();
		if (focusEvent != null) {
			focusEvent.Execute ();
		}
		focusEvent = null;
	}

	protected override void onClickExit ()
	{
		base.onClickExit ();
		frontObj.transform.parent = frontObjParent;
		backObj.transform.parent = backObjParent;

		NGUITools.MarkParentAsChanged (frontObj);
		NGUITools.MarkParentAsChanged (backObj);

		// The references are cleared so the next addFocustObject records fresh parents.
		frontObjParent = null;
		backObjParent = null;
		frontObj = null;
		backObj = null;
	}

}
