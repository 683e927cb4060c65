using UnityEngine;

// 해상도 구별로 적용할 data ( 가로, 세로값 )
public class UIResolution : Common_Cached
{
	public enum ENUM_RESOLUTION_TYPE
	{
		RATIO,// 해상도가 다를때 값의 비율에 따라 적용 해야할 SubView
		SIZE,// 해상도가 다를때 값의 사이즈에 따라 적용 해야할 SubView
	}

	public ENUM_RESOLUTION_TYPE ResolutionType;
	public bool IsReposition = true;
	
	/// <summary>
	/// Runs once in Awake, so later changes in screen size are not applied.
	/// </summary>
	void Awake ()
	{
		UIWidget widget = cachedGameObject.GetComponent<UIWidget>();
		UIPanel panel = cachedGameObject.GetComponent<UIPanel> ();

		switch (ResolutionType)
		{
			case ENUM_RESOLUTION_TYPE.RATIO:
			{
				if (widget != null)
				{
					// RATIO sets the width to the full screen width, ignoring the width set in the
					// editor.
					widget.width = (int)SingleInstance<PopupManager>.Instance.ScreenSize.x;
				}
				else if (panel != null)
				{
					Vector4 _baseClipRegion = panel.baseClipRegion;
					_baseClipRegion.z = SingleInstance<PopupManager>.Instance.ScreenSize.x;
					panel.baseClipRegion = _baseClipRegion;
				}

			}
			break;

			// 큰 해상도에서 작은 해상도로 패널(any) scale이 바뀔 경우
			// Widget일 때는 width만 추가 / Panel일 때는 transform.position을 조절해야함
			case ENUM_RESOLUTION_TYPE.SIZE:
			{
				if (widget != null)
				{
					// SIZE adds the gap between the actual and the defined screen width; for
					// example 1280 against 1136 adds 144, and a narrower screen makes the width
					// smaller.
					widget.width += (int)(SingleInstance<PopupManager>.Instance.ScreenSize.x - SingleInstance<PopupManager>.Instance.DefineScreenWidth);
				}
				else if (panel != null)
				{
					Transform _transform = panel.cachedTransform;
					Vector4 _baseClipRegion = panel.baseClipRegion;
					float _WidthOffset = SingleInstance<PopupManager>.Instance.ScreenSize.x - SingleInstance<PopupManager>.Instance.DefineScreenWidth;

					_baseClipRegion.z += _WidthOffset;
					panel.baseClipRegion = _baseClipRegion;

					if (IsReposition)
					{
						Vector3 _position = _transform.localPosition;
						// Half the offset keeps the clip region centred as it grows to one side,
						// for example 72 for an extra 144.
						_position.x += _WidthOffset / 2f;
						_transform.localPosition = _position;
					}
				}
			}
			break;
		}
	}
}
