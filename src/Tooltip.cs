/*
 * Generic base for tooltip popups that place themselves beside a target widget while staying on
 * screen. Show(true, widget) opens the popup, records the target and registers it with
 * PopupManager. Reposition picks a side from _PosType and the target's position in camera space.
 * The PopupPos setter then clamps the result against the screen, using the background's pivot.
 * Closing clears UICamera's tooltip flag and unregisters the popup.
 */
using UnityEngine;

public class Tooltip<T> : PopupInstance<T> where T : Tooltip<T>
{
	//==== Type
	protected enum ENUM_POSITION_TYPE
	{
		VERTICAL,
		HORIZONTAL,
	}
	private enum ENUM_PREFER_POS
	{
		RIGHT,
		LEFT,
		TOP,
		BOTTOM,
	}
	private static float PosGap = 5f;
	/// <summary>
	/// A static field in a generic class has one copy per closed type T, so each tooltip subclass
	/// keeps its own position type.
	/// </summary>
	protected static ENUM_POSITION_TYPE _PosType;

	//=== private memeber
	private UIWidget TooltipTarget;


	//=== UI_Popup 상속함수들
	public override bool IsTooltip
	{
		get { return true; }
	}
	/// <summary>
	/// Popup 위치 강제설정
	/// </summary>
	public override Vector3 PopupPos
	{
		set
		{
			float x = 0f;
			float y = 0f;

			// The width comes from PopupManager's screen size, but the height is replaced by
			// DefineScreenHeight.
			Vector2 ScreenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
			//+ 스크린길이값 보정 적용
			ScreenSize.y = SingleInstance<PopupManager>.Instance.DefineScreenHeight;

			// Keeps BgWidget within half the screen minus PosGap on each side. With pivot 0 the
			// position is the left edge, so the right limit subtracts the full width. Example:
			// width 1280 and background 200 give x in [-635, 435]. A pivot other than 0, 0.5 or 1
			// leaves x at 0.
			if(BgWidget.pivotOffset.x == 0f)
				x = Mathf.Min(ScreenSize.x/2 - PosGap - BgWidget.width, Mathf.Max( -ScreenSize.x/2 + PosGap, value.x));
			else if(BgWidget.pivotOffset.x == 0.5f) //홀수일경우 0.5가 나올 수 있음
				x = Mathf.Min(ScreenSize.x/2 - PosGap - BgWidget.width/2, Mathf.Max( -ScreenSize.x/2 + PosGap + BgWidget.width/2, value.x));
			else if(BgWidget.pivotOffset.x == 1f)
				x = Mathf.Min(ScreenSize.x/2 - PosGap, Mathf.Max( -ScreenSize.x/2 + PosGap + BgWidget.width, value.x));
				
			// This is the same clamp on y, using the background height and pivot y.
			if(BgWidget.pivotOffset.y == 0f)
				y = Mathf.Min(ScreenSize.y/2 - PosGap - BgWidget.height, Mathf.Max( -ScreenSize.y/2 + PosGap, value.y));
			else if(BgWidget.pivotOffset.y == 0.5f)
				y = Mathf.Min(ScreenSize.y/2 - PosGap - BgWidget.height/2, Mathf.Max( -ScreenSize.y/2 + PosGap + BgWidget.height/2, value.y));
			else if(BgWidget.pivotOffset.y == 1f)
				y = Mathf.Min(ScreenSize.y/2 - PosGap, Mathf.Max( -ScreenSize.y/2 + PosGap + BgWidget.height, value.y));

			base.PopupPos = new Vector3(x, y, 0);
		}
	}
	/// <summary>
	/// Sets UICamera.IsShowTooltip to IsShow either way and returns the tooltip when showing, or
	/// null when hiding.
	/// </summary>
	public static T Show(bool IsShow, UIWidget obj)
	{
		UICamera.IsShowTooltip = IsShow;

		T ret = null;
		if(IsShow)
		{
			ret = Show();
			ret.TooltipTarget = obj;

			// 새로 창을 만들었을때는 스크립트를 넣어줌
			SingleInstance<PopupManager>.Instance.AddTooltip(ret);
		}
		else
		{
			Hide();
		}
		return ret;
	}
	/// <summary>
	/// 자기를 끔
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();
		UICamera.IsShowTooltip = false;
		SingleInstance<PopupManager>.Instance.RemoveTooltip(this);
	}

	protected void Reposition()
	{
		if(TooltipTarget == null)
			return;

		UIWidget target = TooltipTarget.GetComponent<UIWidget>();
		// The target's world position is converted into the UI camera's local space, the same
		// centred coordinates that the PopupPos clamp works in.
		Vector3 pt = UICamera.mainCamera.transform.InverseTransformPoint(TooltipTarget.transform.position);

		if(target != null)
		{
			switch(Tooltip<T>._PosType)
			{
			case ENUM_POSITION_TYPE.HORIZONTAL:
				// In horizontal mode, a target left of centre gets the tooltip on its right, and
				// otherwise on its left. Vertical mode always places it above.
				if(pt.x < 0)
					RepositionForPreferType(ENUM_PREFER_POS.RIGHT, target, pt);
				else
					RepositionForPreferType(ENUM_PREFER_POS.LEFT, target, pt);
				break;
			case ENUM_POSITION_TYPE.VERTICAL:
				RepositionForPreferType(ENUM_PREFER_POS.TOP, target, pt);
				break;
			}
		}
	}

	private void RepositionForPreferType(ENUM_PREFER_POS Type, UIWidget widget, Vector3 Pos)
	{
		float fAdjPos = 0f;

		switch(Type)
		{
		case ENUM_PREFER_POS.RIGHT: // widget의 오른쪽에 생성됨.
			if(BgWidget.pivotOffset.x == 0.5f)
				fAdjPos = BgWidget.width/2;
			else if(BgWidget.pivotOffset.x == 1f)
				fAdjPos = BgWidget.width;
			
			// The offset is half the target width plus the pivot adjustment plus the gap. Example:
			// target width 100, background 200 and pivot 0.5 put the tooltip at x + 50 + 100 + 5 =
			// x + 155.
			PopupPos = Pos + new Vector3(widget.width/2 + fAdjPos + PosGap, 0, 0);
			break;
		case ENUM_PREFER_POS.LEFT: // widget의 왼쪽에 생성
			if(BgWidget.pivotOffset.x == 0.5f)
				fAdjPos = BgWidget.width/2;
			else if(BgWidget.pivotOffset.x == 0f)
				fAdjPos = BgWidget.width;

			PopupPos = Pos - new Vector3(widget.width/2 + fAdjPos + PosGap, 0, 0);
			break;
		case ENUM_PREFER_POS.TOP: // widget의 위쪽에 생성
			if(BgWidget.pivotOffset.y == 0.5f)
				fAdjPos = BgWidget.height/2;
			else if(BgWidget.pivotOffset.y == 1f)
				fAdjPos = BgWidget.height;

			PopupPos = Pos + new Vector3(0, widget.height/2 + fAdjPos + PosGap, 0);
			break;
		case ENUM_PREFER_POS.BOTTOM: // widget의 아래쪽에 생성
			if(BgWidget.pivotOffset.y == 0.5f)
				fAdjPos = BgWidget.height/2;
			else if(BgWidget.pivotOffset.y == 0f)
				fAdjPos = BgWidget.height;

			PopupPos = Pos - new Vector3(0, widget.height/2 + fAdjPos + PosGap, 0);
			break;
		}
	}
}
