/*
 * Shows a long list in an NGUI scroll view in one of four directions by recycling a fixed pool of
 * cloned cells. setUltimateScroll must run first: it stores the count and fill callbacks and
 * clones enough prefabs to cover the view plus one line. Init then hooks the drag notifications
 * and calls ResetPosition. From drag start until the view stops moving, Update calls UpdateView.
 * UpdateView turns the scroll offset into the first visible line, maps each pool slot to a data
 * index in ring order, moves the slot into place and asks the fill callback to draw it.
 * WidgetIndexList holds each slot's current data index, and -1 means none.
 */
using System.Collections.Generic;
using UnityEngine;

public class UltimateScroll : Common_Cached
{
	/// <summary>
	/// Each name says where item 0 sits and which way later items go. The TOP/BOTTOM types stack
	/// rows holding MaxPerLine columns, and the LEFT/RIGHT types stack columns holding MaxPerLine
	/// rows.
	/// </summary>
	public enum ENUM_SCROLL_TYPE
	{
		TOP_AND_BOTTOM,
		BOTTOM_AND_TOP,
		LEFT_AND_RIGHT,
		RIGHT_AND_LEFT
	}

	private enum ENUM_MOVE_TYPE
	{
		BEFORE,
		NEXT,
		NONE
	}

	public int CellWidth = 100;
	public int CellHeight = 100;
	/// <summary>
	/// Cells per line. Awake raises values below 1 to 1 because layout divides and takes remainders
	/// by it.
	/// </summary>
	public int MaxPerLine;

	public ENUM_SCROLL_TYPE Type;

	/// <summary>
	/// The count callback is queried many times during each UpdateView pass. The notification
	/// receives the pool slot and the data index that slot now shows.
	/// </summary>
	public delegate int OnListCount();
	public delegate void OnListNotification(int CellIndex, int index);

	public OnListCount OnListCountCallback;
	public OnListNotification OnListNotiCallback;
	public UIScrollView mScroll;

	/// <summary>
	/// Set between the drag-start and stopped-moving notifications, so relayout continues while the
	/// view coasts.
	/// </summary>
	bool IsUpdate;
	bool _IsInit;

	List<UIWidget> mChildList;

	public bool IsCenter;
	List<int> WidgetIndexList;

	/// <summary>
	/// Recorded by ResetPosition(0); UpdateView measures the scrolled distance from it.
	/// </summary>
	Vector3 StartScrollPos;

	/// <summary>
	/// Set in Init. For vertical types PosA is the first column's x and PosB the pool's line count;
	/// for horizontal types PosA is the line count and PosB the first row's y.
	/// </summary>
	float PosA;
	float PosB;
	float StartPos;

	public UIScrollView ScrollView
	{
		get
		{
			return mScroll;
		}
	}

	public bool IsInit
	{
		get
		{
			return _IsInit;
		}
	}

	public List<UIWidget> ChildList
	{
		get
		{
			return mChildList;
		}
	}

	/// <summary>
	/// Lays out only slots whose data index changed, unless IsMustUpdate forces every slot. In each
	/// case the scrolled distance divided by the cell size, floored and clamped at 0, gives
	/// iFirstIndex, the first visible line. FirstBerryPos is the slot holding that line's first
	/// item. Slots from FirstBerryPos on show consecutive items, and earlier slots wrap to the
	/// items after the pool's end.
	/// </summary>
	void UpdateView(bool IsMustUpdate = false)
	{
		var _viewSize = mScroll.panel.GetViewSize();
		int _maxMaxounts = OnListCountCallback();

		switch (Type)
		{
			case ENUM_SCROLL_TYPE.BOTTOM_AND_TOP:
				{
					// Example: 12 slots, MaxPerLine 2, scrolled 3.4 rows. That gives iFirstIndex 3
					// and FirstBerryPos 6, so slots 6..11 show items 6..11 on rows 3..5. Slots
					// 0..5 show items 12..17; with PosB 6 their row is 3 + (6 - 3) + i/2, so slot
					// 0 lands on row 6.
					float _y = (StartScrollPos.y - mScroll.cachedTransform.localPosition.y) / CellHeight;
					int iFirstIndex = Mathf.FloorToInt(_y);
					bool bMax = false;
					iFirstIndex = Mathf.Max(0, iFirstIndex);

					int FirstBerryPos = (iFirstIndex * MaxPerLine) % mChildList.Count;
					// Scrolling back past the start turns restriction on so the panel pulls the
					// content back. The loop below also turns it on once any slot reaches the end
					// of the data.
					bMax = _y < 0;

					for (int i = 0; i < mChildList.Count; i++)
					{
						int SetIndex = 0;
						if (FirstBerryPos <= i)
						{
							SetIndex = (iFirstIndex * MaxPerLine) + (i - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									// Rows are measured up from the view's bottom. With a 500
									// view, 100 cells and StartPos 200, row 0 sits at -500 + 100 +
									// 200 = -200.
									mChildList[i].cachedTransform.localPosition = new Vector3(PosA + (CellWidth * (i % MaxPerLine)),
										(-mScroll.panel.GetViewSize().y + CellHeight * (iFirstIndex + 1 + (i - FirstBerryPos) / MaxPerLine)) + StartPos, mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}
						else
						{
							SetIndex = (iFirstIndex * MaxPerLine) + i + (mChildList.Count - FirstBerryPos);

							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									mChildList[i].cachedTransform.localPosition = new Vector3(PosA + (CellWidth * (i % MaxPerLine)),
										(-mScroll.panel.GetViewSize().y + CellHeight * (iFirstIndex + 1 + (PosB - (iFirstIndex % PosB)) + i / MaxPerLine)) + StartPos, mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}

						if (SetIndex >= OnListCountCallback())
						{
							bMax = true;
						}
					} // for all children

					mScroll.restrictWithinPanel = bMax;
				}
				break;
			case ENUM_SCROLL_TYPE.TOP_AND_BOTTOM:
				{
					// Item 0 is at the top, so content moving up raises y; the distance is the
					// current y minus the start.
					float _y = (mScroll.cachedTransform.localPosition.y - StartScrollPos.y) / CellHeight;
					int iFirstIndex = Mathf.FloorToInt(_y);
					bool bMax = false;
					iFirstIndex = Mathf.Max(0, iFirstIndex);

					int FirstBerryPos = (iFirstIndex * MaxPerLine) % mChildList.Count;
					bMax = _y < 0;

					for (int i = 0; i < mChildList.Count; i++)
					{
						int SetIndex = 0;

						if (FirstBerryPos <= i)
						{
							SetIndex = (iFirstIndex * MaxPerLine) + (i - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									// Rows step down from StartPos: with a 500 view and 100 cells
									// they centre at 200, 100, 0 and so on.
									mChildList[i].cachedTransform.localPosition = new Vector3(PosA + (CellWidth * (i % MaxPerLine)),
										(-(CellHeight * (iFirstIndex + (i - FirstBerryPos) / MaxPerLine))) + StartPos, 0);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}

							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}
						else
						{
							SetIndex = (iFirstIndex * MaxPerLine) + i + (mChildList.Count - FirstBerryPos);

							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									mChildList[i].cachedTransform.localPosition = new Vector3(PosA + (CellWidth * (i % MaxPerLine)),
										(-(CellHeight * (iFirstIndex + (PosB - (iFirstIndex % PosB)) + i / MaxPerLine))) + StartPos, mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}

							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);

						}

						if (SetIndex >= OnListCountCallback())
						{
							bMax = true;
						}
					} // for all children

					mScroll.restrictWithinPanel = bMax;
				}
				break;
			case ENUM_SCROLL_TYPE.RIGHT_AND_LEFT:
				{
					float _x = (mScroll.cachedTransform.localPosition.x - StartScrollPos.x) / CellWidth;
					int iFirstIndex = Mathf.FloorToInt(_x);
					bool bMax = false;
					iFirstIndex = Mathf.Max(0, iFirstIndex);

					int FirstBerryPos = (iFirstIndex * MaxPerLine) % mChildList.Count;
					bMax = _x < 0;

					for (int i = 0; i < mChildList.Count; i++)
					{
						int SetIndex = 0;
						if (FirstBerryPos <= i)
						{
							SetIndex = (iFirstIndex * MaxPerLine) + (i - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									// Columns step left from StartPos, and rows step down from
									// PosB by CellHeight for each slot modulo MaxPerLine.
									mChildList[i].cachedTransform.localPosition = new Vector3(-(CellWidth * (iFirstIndex + (i - FirstBerryPos) / MaxPerLine)) + StartPos,
										PosB - (CellHeight * (i % MaxPerLine)), mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}
						else
						{
							SetIndex = (iFirstIndex * MaxPerLine) + i + (mChildList.Count - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									// In horizontal layouts PosA is the pool's line count, doing
									// the job PosB does in the vertical ones.
									mChildList[i].cachedTransform.localPosition = new Vector3(-(CellWidth * (iFirstIndex + (PosA - (iFirstIndex % PosA)) + i / MaxPerLine)) + StartPos,
										PosB - (CellHeight * (i % MaxPerLine)), mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}

						if (SetIndex >= OnListCountCallback())
						{
							bMax = true;
						}
					} // for all children

					mScroll.restrictWithinPanel = bMax;
				}
				break;
			case ENUM_SCROLL_TYPE.LEFT_AND_RIGHT:
				{
					float _x = (StartScrollPos.x - mScroll.cachedTransform.localPosition.x) / CellWidth;
					int iFirstIndex = Mathf.FloorToInt(_x);
					bool bMax = false;
					iFirstIndex = Mathf.Max(0, iFirstIndex);

					int FirstBerryPos = (iFirstIndex * MaxPerLine) % mChildList.Count;
					bMax = _x < 0;

					for (int i = 0; i < mChildList.Count; i++)
					{
						int SetIndex = 0;
						if (FirstBerryPos <= i)
						{
							SetIndex = (iFirstIndex * MaxPerLine) + (i - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									mChildList[i].cachedTransform.localPosition = new Vector3((CellWidth * (iFirstIndex + (i - FirstBerryPos) / MaxPerLine)) + StartPos,
										PosB - (CellHeight * (i % MaxPerLine)), mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}
						else
						{
							SetIndex = (iFirstIndex * MaxPerLine) + i + (mChildList.Count - FirstBerryPos);
							if (SetIndex < OnListCountCallback())
							{
								if (IsMustUpdate || (WidgetIndexList[i] != SetIndex))
								{
									mChildList[i].cachedGameObject.SetActive(true);

									mChildList[i].cachedTransform.localPosition = new Vector3((CellWidth * (iFirstIndex + (PosA - (iFirstIndex % PosA)) + i / MaxPerLine)) + StartPos,
										PosB - (CellHeight * (i % MaxPerLine)), mChildList[i].cachedTransform.localPosition.z);

									WidgetIndexList[i] = SetIndex;
									CallNotiCell(i, SetIndex);
								}
								else
								{
									mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
								}
							}
							else
								mChildList[i].cachedGameObject.SetActive(WidgetIndexList[i] >= 0 && WidgetIndexList[i] < _maxMaxounts);
						}

						if (SetIndex >= OnListCountCallback())
						{
							bMax = true;
						}
					} // for all children

					mScroll.restrictWithinPanel = bMax;
				}
				break;
		}
	}

	/// <summary>
	/// Resets state before any setup call and falls back to a scroll view on the same object when
	/// none is assigned.
	/// </summary>
	void Awake()
	{
		IsUpdate = false;
		_IsInit = false;
		StartPos = 0;

		if (mChildList == null)
			mChildList = new List<UIWidget>();

		if (mScroll == null)
			mScroll = cachedGameObject.GetComponent<UIScrollView>();

		if (MaxPerLine < 1)
			MaxPerLine = 1;
	}

	void Start()
	{
		mScroll.disableDragIfFits = true;
	}

	/// <summary>
	/// Runs from setUltimateScroll after the pool is filled, because PosA and PosB depend on
	/// mChildList.Count. Assigning the delegates replaces any handlers already set on the scroll
	/// view.
	/// </summary>
	void Init()
	{
		mScroll.onDragStarted = new UIScrollView.OnDragNotification(DragStart);
		mScroll.onStoppedMoving = new UIScrollView.OnDragNotification(DragEnd);

		ResetPosition();

		switch (Type)
		{
			case ENUM_SCROLL_TYPE.LEFT_AND_RIGHT:
			case ENUM_SCROLL_TYPE.RIGHT_AND_LEFT:
				{
					// An even line count needs a half-cell shift so the lines straddle the centre.
					// With CellHeight 100, 2 rows give PosB 50 (rows at 50 and -50), and 3 rows
					// give PosB 100 (rows at 100, 0 and -100).
					int minus = (MaxPerLine % 2 == 0) ? 1 : 0;

					PosA = mChildList.Count / MaxPerLine;
					PosB = ((CellHeight / 2) * minus) + (CellHeight * ((MaxPerLine - 1) / 2));
				}
				break;
			case ENUM_SCROLL_TYPE.TOP_AND_BOTTOM:
			case ENUM_SCROLL_TYPE.BOTTOM_AND_TOP:
				{
					// The same centring, mirrored for columns: with CellWidth 100, 3 columns give
					// PosA -100 and 2 columns give PosA -50.
					int plus = (MaxPerLine % 2 == 0) ? 1 : 0;

					PosA = (-(CellWidth / 2) * plus) - (CellWidth * ((MaxPerLine - 1) / 2));
					PosB = mChildList.Count / MaxPerLine;
				}
				break;
		}
	}

	void DragStart()
	{
		IsUpdate = true;
	}

	void DragEnd()
	{
		IsUpdate = false;
	}

	void Update()
	{
		if (IsUpdate)
			UpdateView();
	}

	/// <summary>
	/// Pool size is the lines that can touch the view, rounded up, plus one spare line so a line
	/// cut at each edge is covered. A 500-high view with 100-high cells and 2 per line needs (5 +
	/// 1) * 2 = 12 cells.
	/// </summary>
	int TotalCellObjCount
	{
		get
		{
			int _count = 0;

			if (mScroll == null)
				Debug.LogError("err scroll");
			if (mScroll.panel == null)
				Debug.LogError("err pan scroll");

			Vector2 _viewSize = mScroll.panel.GetViewSize();

			switch (Type)
			{
				case ENUM_SCROLL_TYPE.LEFT_AND_RIGHT:
				case ENUM_SCROLL_TYPE.RIGHT_AND_LEFT:
					_count = (Mathf.CeilToInt(_viewSize.x / CellWidth) + 1) * MaxPerLine;
					break;
				case ENUM_SCROLL_TYPE.TOP_AND_BOTTOM:
				case ENUM_SCROLL_TYPE.BOTTOM_AND_TOP:
					_count = (Mathf.CeilToInt(_viewSize.y / CellHeight) + 1) * MaxPerLine;
					break;
			}

			return _count;
		}
	}

	/// <summary>
	/// Counts only the cells that fit completely, rounding down.
	/// </summary>
	int CountInView
	{
		get
		{
			int _count = 0;

			if (mScroll == null)
				Debug.LogError("err scroll");
			if (mScroll.panel == null)
				Debug.LogError("err pan scroll");

			Vector2 _viewSize = mScroll.panel.GetViewSize();

			switch (Type)
			{
				case ENUM_SCROLL_TYPE.LEFT_AND_RIGHT:
				case ENUM_SCROLL_TYPE.RIGHT_AND_LEFT:
					_count = Mathf.FloorToInt(_viewSize.x / CellWidth) * MaxPerLine;
					break;
				case ENUM_SCROLL_TYPE.TOP_AND_BOTTOM:
				case ENUM_SCROLL_TYPE.BOTTOM_AND_TOP:
					_count = Mathf.FloorToInt(_viewSize.y / CellHeight) * MaxPerLine;
					break;
			}

			return _count;
		}
	}

	/// <summary>
	/// The callbacks are replaced on every call, but the pool is built only on the first; later
	/// calls return the T components of the existing cells. A clone missing either a UIWidget or a
	/// T is deactivated and left out of the pool.
	/// </summary>
	public virtual List<T> setUltimateScroll<T>(GameObject prefab, OnListCount _OnListCountCallback, OnListNotification _OnListNotiCallback) where T : Common_Init
	{
		OnListCountCallback = _OnListCountCallback;
		OnListNotiCallback = _OnListNotiCallback;

		List<T> scrollguis = new List<T>();
		if (!IsInit)
		{
			int listCount = 0;

			WidgetIndexList = new List<int>();
			int TotalCount = TotalCellObjCount;

			if (OnListCountCallback != null)
			{
				listCount = OnListCountCallback();
			}

			for (int i = 0; i < TotalCount; i++)
			{
				GameObject _CloneBoss = NGUITools.AddChild(cachedGameObject, prefab);
				UIWidget widgetSlot = _CloneBoss.GetComponent<UIWidget>();

				T Item = _CloneBoss.GetComponent<T>();

				if (widgetSlot == null)
				{
					widgetSlot = _CloneBoss.GetComponentInChildren<UIWidget>();
				}

				if (widgetSlot != null && Item != null)
				{
					WidgetIndexList.Add(-1); // 요게임에서는 서버의 인덱스랑 collaptible의 인덱스가 다, 따라지 -1이나, object의 배열 크기 초과 표시로 대처
					mChildList.Add(widgetSlot);

					scrollguis.Add(Item);
				}
				else
				{
					_CloneBoss.SetActive(false);
				}

				// With 3 items and 12 clones, only the first 3 clones start active.
				if (i >= listCount)
				{
					_CloneBoss.SetActive(false);
				}
			}

			// Init must come after the loop because it needs the filled pool; it also resets the
			// scroll and records StartScrollPos.
			Init();

			_IsInit = true;
		}
		else
		{
			for (int i = 0; i < ChildList.Count; i++)
			{
				T _T = ChildList[i].GetComponent<T>();
				scrollguis.Add(_T);
			}
		}

		return scrollguis;
	}

	/// <summary>
	/// Moves the view to the start, or to the line holding StartIndex, and sets every slot to -1 so
	/// the next UpdateView redraws them all. OnListCountCallback must already be set, since it is
	/// called without a null check.
	/// </summary>
	public void ResetPosition(int StartIndex = 0)
	{
		mScroll.DisableSpring();
		mScroll.restrictWithinPanel = false;
		mScroll.ResetPosition();

		int index;

		if (WidgetIndexList != null)
		{
			for (index = 0; index < WidgetIndexList.Count; index++)
			{
				WidgetIndexList[index] = -1;
			}
		}
		
		int maxcount = OnListCountCallback();
		// Integer division turns maxcount into whole lines and drops a partial last line.
		maxcount = maxcount / MaxPerLine;

		switch (Type)
		{
			case ENUM_SCROLL_TYPE.BOTTOM_AND_TOP:
				var _viewSize = mScroll.panel.GetViewSize();

				// The scroll range is the content length minus the view length, and the start
				// offset is clamped into [0, range]. With 20 lines of 100 and a 500 view the range
				// is 1500, so StartIndex 18 is clamped to 1500; a list shorter than the view
				// clamps to 0.
				float dRemainSize = (CellHeight * maxcount) - _viewSize.y;

				Vector2 vecStartTop = new Vector2(0, Mathf.Max(0, Mathf.Min((CellHeight * (StartIndex / MaxPerLine)), dRemainSize)));

				Vector2 vecOldTopOff = mScroll.panel.clipOffset;
				Vector2 vecResultDif = vecStartTop - vecOldTopOff;

				// Shifting the clip offset and the transform by opposite amounts scrolls the
				// content while the visible window stays put.
				mScroll.panel.clipOffset += vecResultDif;
				mScroll.cachedTransform.localPosition -= new Vector3(vecResultDif.x, vecResultDif.y);

				// Centre of the first line: (500 - 100) / 2 = 200 for a 500 view.
				StartPos = (_viewSize.y - CellHeight) / 2;

				if (IsCenter)
				{
					// IsCenter pulls a short list toward the middle. Three lines of 100 give
					// min(200, 100) = 100, placing them at 100, 0 and -100.
					StartPos = Mathf.Min(StartPos, CellHeight * ((maxcount - 1) / 2) + (CellHeight / 2 * ((maxcount % 2 == 0) ? 1 : 0)));
				}

				break;
			case ENUM_SCROLL_TYPE.TOP_AND_BOTTOM:
				var _viewSizeB = mScroll.panel.GetViewSize();

				float dRemainSizeB = (CellHeight * maxcount) - _viewSizeB.y;

				Vector2 vecStartTopB = new Vector2(0, Mathf.Max(0, Mathf.Min((CellHeight * (StartIndex / MaxPerLine)), dRemainSizeB)));

				Vector2 vecOldTopOffB = mScroll.panel.clipOffset;
				Vector2 vecResultDifB = vecStartTopB + vecOldTopOffB;

				mScroll.panel.clipOffset -= vecResultDifB;
				mScroll.cachedTransform.localPosition += new Vector3(vecResultDifB.x, vecResultDifB.y);

				StartPos = (_viewSizeB.y - CellHeight) / 2;

				if (IsCenter)
				{
					StartPos = Mathf.Min(StartPos, CellHeight * ((maxcount - 1) / 2) + (CellHeight / 2 * ((maxcount % 2 == 0) ? 1 : 0)));
				}

				break;
			case ENUM_SCROLL_TYPE.LEFT_AND_RIGHT:
				var _ViewSizeC = mScroll.panel.GetViewSize();

				float dRemainSizeC = (CellWidth * maxcount) - _ViewSizeC.x;

				Vector2 vecStartTopC = new Vector2(Mathf.Max(0, Mathf.Min((CellWidth * (StartIndex / MaxPerLine)), dRemainSizeC)), 0);

				Vector2 vecOldTopOffC = mScroll.panel.clipOffset;
				Vector2 vecResultDifC = vecStartTopC - vecOldTopOffC;

				mScroll.panel.clipOffset += vecResultDifC;
				mScroll.cachedTransform.localPosition -= new Vector3(vecResultDifC.x, vecResultDifC.y);

				// Horizontal lists start at the left edge, so StartPos is negative and IsCenter
				// uses Max instead of Min.
				StartPos = (-_ViewSizeC.x + CellWidth) / 2;

				if (IsCenter)
				{
					StartPos = Mathf.Max(StartPos, -CellWidth * ((maxcount - 1) / 2) - (CellWidth / 2 * ((maxcount % 2 == 0) ? 1 : 0)));
				}

				break;
			case ENUM_SCROLL_TYPE.RIGHT_AND_LEFT:
				var _ViewSizeD = mScroll.panel.GetViewSize();

				float dRemainSizeD = (CellWidth * maxcount) - _ViewSizeD.x;

				Vector2 vecOldTopOffD = mScroll.panel.clipOffset;
				Vector2 vecStartTopD = new Vector2(Mathf.Max(0, Mathf.Min((CellWidth * (StartIndex / MaxPerLine)), dRemainSizeD)), 0);
				Vector2 vecResultDifD = vecStartTopD + mScroll.panel.clipOffset;

				mScroll.panel.clipOffset -= vecResultDifD;
				mScroll.cachedTransform.localPosition += new Vector3(vecResultDifD.x, vecResultDifD.y);

				StartPos = (_ViewSizeD.x - CellWidth) / 2;

				if (IsCenter)
				{
					StartPos = Mathf.Min(StartPos, CellWidth * ((maxcount - 1) / 2) + (CellWidth / 2 * ((maxcount % 2 == 0) ? 1 : 0)));
				}

				break;
		}

		// Only a reset to item 0 records the base position, so UpdateView keeps counting lines
		// from the list start.
		if (StartIndex == 0)
		{
			StartScrollPos = mScroll.cachedTransform.localPosition;
		}
	}

	/// <summary>
	/// Call after the data changes; it repositions and refills every slot even when its index is
	/// unchanged.
	/// </summary>
	public void CallNotiAllCell()
	{
		UpdateView(true);
	}

	/// <summary>
	/// CellIndex : 실제 화면 표시되는 스크롤뷰의 리스트 갯수
	/// index : 실제 데이타 컨테이너의 인덱스
	/// </summary>
	/// <param name="CellIndex"></param>
	/// <param name="index"></param>
	bool CallNotiCell(int CellIndex, int index)
	{
		// Only indices in [0, item count) reach the fill callback. Without a count callback
		// itemcount stays 0, so nothing is forwarded and the method returns false.
		int itemcount = 0;

		if (OnListCountCallback != null)
			itemcount = OnListCountCallback();

		if (index >= 0 && itemcount > index)
		{
			if (OnListNotiCallback != null)
				OnListNotiCallback(CellIndex, index);

			return true;
		}

		return false;
	}

	/// <summary>
	/// True only when there are more items than fully visible cells.
	/// </summary>
	public bool IsEnableDrag()
	{
		if (OnListCountCallback != null)
		{
			int _iVal = OnListCountCallback();
			return (CountInView < _iVal);
		}

		return false;
	}
}
