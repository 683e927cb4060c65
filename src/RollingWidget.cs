/*
 * Scrolls a widget that is wider than its clip panel sideways in an endless loop, with a copy
 * following right behind. updateStatus compares the widget with the clip width, so a width change
 * takes effect only when it runs. Each tween moves the leading widget left until it has fully
 * passed the start. The leader is then moved behind the other widget and a new tween starts.
 */
using UnityEngine;
using System.Collections;

public class RollingWidget : Common_Init
{
    [SerializeField]
    private UIPanel clipPanel;
	
	[SerializeField]
	private UIWidget rollingWidget;
	private UIWidget rollingWidgetClone;
	protected override void onStart ()
	{
		base.onStart ();
		isMoving = false;
		// Set before cloning so the copy also uses a left pivot, making x the left edge of both
		// widgets.
		rollingWidget.pivot = UIWidget.Pivot.Left;
		rollingWidgetClone = GameObject.Instantiate(rollingWidget.cachedGameObject).GetComponent<UIWidget>();

		Transform parent = rollingWidgetClone.cachedTransform;
		parent.parent = rollingWidget.cachedTransform.parent;
		parent.localPosition = Vector3.zero;
		parent.localRotation = Quaternion.identity;
		parent.localScale = Vector3.one;

		// Start is the clip's left edge plus 5; for a clip 300 wide it is -145.
		startPos = -1.0f*clipPanel.finalClipRegion.z*0.5f+5;
		updateStatus();
	}

	private int lastWidgetWidth;
	public void updateStatus()
	{
		if(clipPanel == null || rollingWidget == null || rollingWidgetClone == null)
			return;


		// finalClipRegion.z is the clip width.
		if(rollingWidget.width > clipPanel.finalClipRegion.z)
		{
			// Keeps the copy's text in step with the original when the widget is a label.
			if(rollingWidgetClone as UILabel != null)
			{
				(rollingWidgetClone as UILabel).text = (rollingWidget as UILabel).text;
			}
			rollingWidgetClone.cachedGameObject.SetActive(true);
			if(!isMoving)
			{
				startMove();
			}

		}
		else
		{
			// The widget fits, so it is pinned to the clip's left edge with no copy and no tween.
			rollingWidget.cachedTransform.localPosition = new Vector3(-1.0f*clipPanel.finalClipRegion.z*0.5f, rollingWidget.cachedTransform.localPosition.y, 0);
			rollingWidgetClone.cachedGameObject.SetActive(false);
			iTween.Stop(rollingWidget.cachedGameObject);
			isMoving = false;
		}
	}

	float startPos;
	private float speed = 60;
	private float widgetPad = 30;

	private UIWidget currentMovedWidget;
	private bool isMoving = false;
	private bool firstPlay = true;
	private void startMove()
	{
		isMoving = true;

		// The leader is whichever widget is further left.
		currentMovedWidget = rollingWidget.cachedTransform.localPosition.x < rollingWidgetClone.cachedTransform.localPosition.x ? rollingWidget: rollingWidgetClone;

		// The leader scrolls until its width plus the gap has passed the start; with startPos -145
		// and width 400 it ends at -575.
		float endPosX = startPos-currentMovedWidget.width - widgetPad;

		Hashtable it = new Hashtable();
		it.Add("from",startPos);
		it.Add("to",endPosX);
		it.Add("easetype",iTween.EaseType.linear);
		it.Add("delay",0.0f);
		it.Add("speed",30f);
		it.Add("onupdate","onUpdateValueTo");
		it.Add("onupdatetarget",cachedGameObject);
		it.Add("oncomplete","onCompleteValueTo");
		it.Add("oncompletetarget",cachedGameObject);
		
		// The tween lives on the original widget's object, which updateStatus stops; the callbacks
		// go to this object.
		iTween.ValueTo(rollingWidget.cachedGameObject, it);
	}


	/// <summary>
	/// Moves the leader and keeps the other widget 30 units behind the leader's right edge.
	/// </summary>
	private void onUpdateValueTo(float value)
	{
		Vector3 lPos = currentMovedWidget.cachedTransform.localPosition;
		lPos.x = value;
		currentMovedWidget.cachedTransform.localPosition = lPos;
		float endPosX;


		endPosX = currentMovedWidget.cachedTransform.localPosition.x + currentMovedWidget.width + widgetPad;

		if(currentMovedWidget != rollingWidgetClone)
		{
			rollingWidgetClone.cachedTransform.localPosition = new Vector3(endPosX, currentMovedWidget.cachedTransform.localPosition.y, 0);
		}
		else
		{
			rollingWidget.cachedTransform.localPosition = new Vector3(endPosX, currentMovedWidget.cachedTransform.localPosition.y, 0);
		}
	}

	/// <summary>
	/// At this point the follower sits exactly at startPos (-575 + 400 + 30 = -145). Moving the
	/// leader behind it and restarting therefore makes the follower the new leader without a jump.
	/// </summary>
	private void onCompleteValueTo()
	{
		if(currentMovedWidget == rollingWidget)
		{
			Vector3 lPos = currentMovedWidget.cachedTransform.localPosition;
            lPos.x = rollingWidgetClone.cachedTransform.localPosition.x + rollingWidgetClone.width + widgetPad;
			currentMovedWidget.cachedTransform.localPosition = lPos;
		}
		else
		{
			Vector3 lPos = currentMovedWidget.cachedTransform.localPosition;
			lPos.x = rollingWidget.cachedTransform.localPosition.x + rollingWidget.width + widgetPad;
			currentMovedWidget.cachedTransform.localPosition = lPos;
		}		
		startMove();
		
	}

}
