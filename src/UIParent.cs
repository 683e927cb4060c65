using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Screen that can hide the other open screens and restore them later; screens marked IsChildren
/// stay out of the shared lists.
/// </summary>
public class UIParent : GlobalNaviUI
{
	// Singleton으로 구현하지 않은 이유는 리스트 중복 참조시 닫기가 단체로 이뤄져 열리는 이유가 중첩됨.
	// 특정 시점에서 목록 초기화 시 혼동 일으킴. 이유는 열기/닫기가 버튼 클릭이 아닌 HandlerContent에서 자동 불러와지기 때문.
	static List<UIParent> ParentList = new List<UIParent>();
	/// <summary>
	/// Maps each hiding screen to the screens it hid, so ShowUI restores exactly those.
	/// </summary>
	static Dictionary<UIParent, List<UIParent>> HideList = new Dictionary<UIParent, List<UIParent>>();

	UIParent HideParent = null;

	//플레이 다른 UI에 의해서 가려
	public bool IsPreventHide { get; set; }
	//다른 UI에 부속적으로 구성됐으면 목록에서 무시처리
	public bool IsChildren { get; set; }

	protected override void onInit()
	{
		base.onInit();
	}

	protected override void onUse()
	{
		base.onUse();

		UIBgManager mgr = MonoSingleInstance<UIBgManager>.Instance;
		if(!IsChildren)
			ParentList.Add(this);
	}

	protected override void onNotUse()
	{
		base.onNotUse();

		if (!IsChildren)
			ParentList.Remove(this);
	}

	/// <summary>
	/// Does nothing if this screen already hid others, so a second call cannot hide screens that
	/// were opened meanwhile.
	/// </summary>
	protected void HideUI()
	{
		if (IsChildren)
			return;

		if (!HideList.ContainsKey(this))
		{	
			HideList.Add(this, new List<UIParent>());

			List<UIParent> HideData = HideList[this];
			for (int i = ParentList.Count - 1; i >= 0; --i)
			{
				if (this == ParentList[i])
					continue;
				if (ParentList[i].IsPreventHide)
					continue;
				if (ParentList[i] == null)
					continue;

				HideData.Add(ParentList[i]);

				// HideParent lets a hidden screen later take itself out of the hider's list
				// through ShowSelf.
				ParentList[i].HideParent = this;
				ParentList[i].EnableUI(false);
			}
		}
	}

	protected void ShowUI()
	{
		if (HideList.ContainsKey(this))
		{
			List<UIParent> HideData = HideList[this];
			for (int i = HideData.Count - 1; i >= 0; --i)
			{
				// instance파괴의 타이밍때문에, 그냥 체크
				if (HideData[i] != null)
				{
					HideData[i].EnableUI(true);
					HideData[i].HideParent = null;
				}
				HideData.RemoveAt(i);
			}
			HideList.Remove(this);
		}		
	}

	protected virtual void EnableUI(bool data)
	{
		cachedGameObject.SetActive(data);
	}
	
	/// <summary>
	/// Restores only this screen and removes it from its hider's list, so a later ShowUI on the
	/// hider will not enable it twice.
	/// </summary>
	public void ShowSelf()
	{
		if (HideParent != null && HideList.ContainsKey(HideParent))
		{
			HideList[HideParent].Remove(this);
			HideParent = null;

			EnableUI(true);
		}
	}
}
