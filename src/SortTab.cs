/*
 * A pull-down sort selector. A button toggles a list of cells built from SortData entries.
 * Clicking a cell selects its entry, shows its name, runs its callback and closes the list. On
 * start, the entries come from an IUseSort component on this object or a parent, the first one is
 * shown and the list starts hidden. With a scroll view and a positive ViewCellCount, the list is
 * clipped to that many rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class SortTab : Common_Init
{
	public UILabel NowSortLabel;
	public UISprite SortListBg;
	public UIButton NowSortButton;
	public UISprite DecoSprite;
	private static string DecoDown = "pulldown_arrow_up";
	private static string DecoUp = "pulldown_arrow_down";
	
	[HideInInspector]
	public int ViewCellCount; //0이면 모두 보여줌
	public UIScrollView Scroll;

	/// <summary>
	/// Pairs a display name with either a plain callback or an ObjCallback built from a value and a
	/// callback; onClickSort runs whichever is non-null.
	/// </summary>
	public class SortData
	{
		private string _Name;
		private System.Action _Callback;
		private ObjCallback _objCallback;

		//공통 상속용
		protected SortData()
		{
		}

		public SortData(string Name, System.Action Callback)
		{
			_Name = Name;
			_Callback = Callback;
		}

		public SortData(string Name, System.Action<object> _callbakcObj, object _value)
		{
			_Name = Name;
			ObjCallback tmp = new ObjCallback(_value, _callbakcObj);
			_objCallback =tmp;
		}

		public string Name
		{
			get { return _Name; }
		}

		public System.Action Callback
		{
			get { return _Callback; }
		}
		public ObjCallback ObjCallback
		{
			get {return _objCallback; }
		}
	}

	private List<SortData> SortDataList;

	private int _SelectedIndex = 0;
	public int SelectedIndex
	{
		get { return _SelectedIndex; }
	}

	//=== interface
	protected override void onInit()
	{
		base.onInit();
		SortDataList = new List<SortData>();

		EventDelegate e = new EventDelegate();
		e.Set(this, "onClickTab");
		NowSortButton.onClick.Add(e);
	}

	protected override void onStart()
	{
		// Entries must be added before setNowSortLabel(0), which reads SortDataList[0] and needs
		// at least one entry.
		InitFromUpperInterface();

		base.onStart();
		setNowSortLabel(0);
		Hide();
	}

	//=== public
	public void AddSortData(params SortData[] data)
	{
		int CellHeight = 60;
		int index = SortDataList.Count - 1;
		GameObject res = Resources.Load("Prefabs/UI/Popup/Common/Cell_SortTab") as GameObject;

		// Cells are 60 high and the first is centred half a cell below the top, so the centres run
		// -30, -90, -150 and so on.
		float Pos = -CellHeight / 2;
		UIPanel sortPanel = null;
		if(Scroll != null)
		{
			sortPanel = Scroll.GetComponent<UIPanel>();
		}

		// Scrolling turns on only when this call adds more entries than ViewCellCount. The
		// background then gets one extra half row; for example, 4 rows give 4·60 + 30 = 270.
		if(Scroll != null && ViewCellCount > 0 && ViewCellCount < data.Length)
		{
			SortListBg.height = CellHeight * ViewCellCount + CellHeight / 2;
			sortPanel.enabled = true;
			Scroll.enabled = true;
		}
		else
		{
			if(Scroll != null)
				Scroll.enabled = false;
			// Otherwise the background fits every row: 5 entries give 300.
			SortListBg.height = data.Length * CellHeight;			
		}

		if(Scroll != null)
		{
			Scroll.cachedTransform.localPosition = Vector3.zero;
			// The clip rect is centred at −height/2, so it spans from the list's top edge down by
			// the background height.
			sortPanel.SetRect(0f, -SortListBg.height/2, sortPanel.GetViewSize().x, SortListBg.height);
		}

		GameObject FrameCloneObject = Scroll != null ? Scroll.cachedGameObject : SortListBg.cachedGameObject;
		for(int i=0; i<data.Length; ++i)
		{
			Cell_SortTab cellScript = NGUITools.AddChild(FrameCloneObject, res).GetComponent<Cell_SortTab>();
			cellScript.NameLabel.text = data[i].Name;
			// The separator line is hidden on the last cell of this call.
			cellScript.LineSprite.cachedGameObject.SetActive(data.Length > i+1);
			cellScript.cachedTransform.localPosition = new Vector3(0, Pos - CellHeight * i, 0);

			EventDelegate e = new EventDelegate();
			e.Set(this, "onClickSort");
			// Binds i as the argument onClickSort receives when this cell is clicked.
			e.parameters[0].value = i;
			cellScript.Button.onClick.Add(e);

			SortDataList.Add(data[i]);
		}
	}

	public void setNowSortLabel(int Index)
	{
		_SelectedIndex = Index;
		NowSortLabel.text = SortDataList[SelectedIndex].Name;
	}


	void onClickSort(int Index)
	{
		// An index past the list skips selection and callbacks, but the list is still toggled.
		if(SortDataList.Count > Index)
		{
			setNowSortLabel(Index);
			if(SortDataList[Index].Callback != null)
				SortDataList[Index].Callback();

			if(SortDataList[Index].ObjCallback != null)
				SortDataList[Index].ObjCallback.Excute();

		}
		// Because the list was open for the click, this toggle closes it.
		onClickTab();
	}

	void onClickTab()
	{
		if(SortListBg.cachedGameObject.activeSelf)
			Hide();
		else
			Show();
	}

	/// <summary>
	/// 비활성화시킴
	/// </summary>
	public void Hide()
	{
		SortListBg.cachedGameObject.SetActive(false);
		DecoSprite.spriteName = DecoUp;

		// The scroll position is reset only when scrolling was turned on by AddSortData.
		if(Scroll != null && Scroll.enabled)
		{
			Scroll.ResetPosition();
		}
	}

	void Show()
	{
		SortListBg.cachedGameObject.SetActive(true);
		DecoSprite.spriteName = DecoDown;
	}


	/// <summary>
	/// interface use로 저장되어있는 데이터를 가져옴
	/// </summary>
	/// <returns></returns>
	private bool InitFromUpperInterface()
	{
		// Searches this object and then its parents for the first component that implements
		// IUseSort.
		IUseSort UpperInterface = base.GetComponentInParent(typeof(IUseSort)) as IUseSort;
		if(UpperInterface != null)
		{
			AddSortData(UpperInterface.GetSortTaps());
		}
		return null != UpperInterface ? true : false;
	}
}
