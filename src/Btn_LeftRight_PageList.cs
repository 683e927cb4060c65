/*
 * Forwards page-button clicks to the nearest IUsePageList found on this object or its parents.
 * After each enable, it queues a late-update call that shows or hides the arrow object from that
 * list's IsOn state.
 */
using UnityEngine;

public class Btn_LeftRight_PageList : Common_Cached
{
	public delegate void onClickPage(UIButton button);

	IUsePageList _pageList;
	internal IUsePageList PageList
	{
		get
		{
			// The lookup result is cached, but a null result is not, so the search runs again on
			// each access until a list is found.
			if( _pageList == null)
			{
				_pageList = GetComponentInParent<IUsePageList>();
			}
			return _pageList;
		}
	}
	
	public GameObject goArrows;

	public void Clicked( UIButton _btn )
	{
		if( PageList != null )
		{
			PageList.Click(_btn);
		}
	}

    void OnEnable()
    {
		MonoSingleInstance<FunctionReserver>.Instance.AddLateUpdateFunc( this, "ReservedEnable");
    }

	void ReservedEnable()
	{
		if( PageList != null )
		{
			goArrows.SetActive( PageList.IsOn() );
		}
	}
}
