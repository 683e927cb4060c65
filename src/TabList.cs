/*
 * Tracks a group of UIButton tabs and which one is selected. Selecting a tab disables it and
 * enables all the others. In LABELCOLOR mode, it also recolours every tab's label with the first
 * LabelEffect for the selected tab or the second one for the others. It is a plain class whose
 * constructor creates its lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 숫자는 체크하지 않음. 계산하지 않음
/// </summary>
public class TabList {

	public ENUM_TABLIST_SWITCH SwitchType { get; set; }

	#region TabList

	public enum ENUM_TABLIST_SWITCH
	{
		NONE,
		LABELCOLOR,
	}

	public struct LabelEffect
	{
		public Color LabelColor;
		public Color EffectLabelColor;
		public Vector2 EffectDistance;

		public LabelEffect(Color _LabelColor, Color _EffectLabelColor, Vector2 _EffectDistance)
		{
			LabelColor = _LabelColor;
			EffectLabelColor = _EffectLabelColor;
			EffectDistance = _EffectDistance;
		}
	}

	public struct SpriteDepth
	{
		public int Depth;
		public SpriteDepth(int _Depth)
		{
			Depth = _Depth;
		}
	}

	// Tab 버튼리스트

	List<UIButton> _Tabs = null;
	List<LabelEffect> LabelEffectList = null;
	List<SpriteDepth> SpriteDepthList = null;
	public List<UIButton> Tabs { get { return _Tabs; } }


	public void AddTab(UIButton button)
	{
		Tabs.Add(button);
		button.setEffectSound(new UIButton.EffectSoundStruct("Sound_Common", "effect_tab"));
	}

	// 현재 눌린 버튼
	UIButton SelectedBtn;

	// 클릭했을때 하는일 그리고 누른 번호 리턴
	public int onClickEvent(UIButton tab)
	{
		if(SelectedBtn == tab)
		{
			return Tabs.IndexOf(SelectedBtn);
		}

		SelectedBtn = tab;

		int NonSelectedTabCount = 0;
		bool IsFind = false;
		for(int i=0;i<_Tabs.Count;++i)
		{
			bool IsNonSelectedTab = true;
			if(_Tabs[i] == tab)
			{
				IsNonSelectedTab = false;

				// 최대한 눌림표시 방지목적
				_Tabs[i].isEnabled = false;
				IsFind = true;
			}
			else
			{
				_Tabs[i].isEnabled = true;
				if(!IsFind)
				{
					NonSelectedTabCount++;
				}
			}

			switch(SwitchType)
			{
			case ENUM_TABLIST_SWITCH.LABELCOLOR:
				UILabel label = _Tabs[i].GetComponentInChildren<UILabel>();
				// Recolouring needs exactly two effects, so setLabelEffect must be called once; a
				// second call makes four entries and turns recolouring off.
				if(label != null && LabelEffectList.Count == 2)
				{
					if(!IsNonSelectedTab)
					{
						label.color = LabelEffectList[0].LabelColor;
						label.effectColor = LabelEffectList[0].EffectLabelColor;
						label.effectDistance = LabelEffectList[0].EffectDistance;
					}
					else
					{
						label.color = LabelEffectList[1].LabelColor;
						label.effectColor = LabelEffectList[1].EffectLabelColor;
						label.effectDistance = LabelEffectList[1].EffectDistance;
					}
				}
				break;
			}
		}

		return NonSelectedTabCount;
	}

	// 버튼 액티브
	public void Active(bool data)
	{
		for(int i=0;i<_Tabs.Count;++i)
		{
			_Tabs[i].cachedGameObject.SetActive(data);
		}
	}

	// 어떤 버튼이 눌렸느지 확인
	public int SelectedIndex
	{
		get
		{
			// Before any click this reports 0.
			if(SelectedBtn != null)
				return _Tabs.IndexOf(SelectedBtn);
			else
				return 0;
		}
	}
	#endregion

	public TabList()
	{
		_Tabs = new List<UIButton>();
		LabelEffectList = new List<LabelEffect>();
		SpriteDepthList = new List<SpriteDepth>();
	}

	/// <summary>
	/// The order is significant: OnEffect lands at index 0 and styles the selected tab, and
	/// OffEffect at index 1 styles the rest.
	/// </summary>
	public void setLabelEffect(LabelEffect OnEffect, LabelEffect OffEffect)
	{
		LabelEffectList.Add(OnEffect);
		LabelEffectList.Add(OffEffect);
	}
}
