/*
 * A sort and filter popup that edits the CreatureSortFilter that ClientDataManager returns for a
 * given Type. After init, a caller must call setSortFilterType, which fetches the filter, keeps a
 * clone and paints both pages. Each button's position in its list maps to a value: an enum value,
 * a rarity or a book number. Toggle handlers keep _selectedButtonList and the filter's lists in
 * step. Confirm runs the caller's callback, while cancel writes the clone back. Both then exit,
 * which drops the filter references and clears the selection state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Popup_CreatureSortFilter : PopupInstance<Popup_CreatureSortFilter>
{
	[SerializeField]
	private UIGrid orderButtonsContainer;

	[SerializeField]
	private UIGrid orderCatButtonsContainer;

	[SerializeField]
	private UIGrid rarityButtonsContainer;

	[SerializeField]
	private UIGrid attributeButtonsContainer;

	[SerializeField]
	private UIGrid classButtonsContainer;

	[SerializeField]
	private UIGrid transButtonsContainer;

	[SerializeField]
	private UIGrid actButtonsContainer;

	[SerializeField]
	private UIButton sortTabButton;

	[SerializeField]
	private UIButton filterTabButton;

	[SerializeField]
	private UIButton confirmButton;

	[SerializeField]
	private UIButton closeButton;

	[SerializeField]
	private UIWidget orderContainer;

	[SerializeField]
	private UIWidget filterContainer;

	[SerializeField]
	private UIButton resetButton;

	/// <summary>
	/// This holds the sort and filter tab buttons.
	/// </summary>
	private TabList _Tab;

	private CreatureSortFilter _currentFilter;

	/// <summary>
	/// This is a clone taken in setSortFilterType; cancel restores it.
	/// </summary>
	private CreatureSortFilter _backupFilter;

	private Type _filterType;

	/// <summary>
	/// When false, the order-category button at index 4 stays disabled, because setButtonStatus
	/// never changes its enabled state.
	/// </summary>
	private bool _activateDisableButton;

	private Action _confirmCallback;

	private List<UIButton> _orderButtonsList;

	private List<UIButton> _orderCatButtonsList;

	private List<UIButton> _rarityButtonsList;

	private List<UIButton> _attributeButtonsList;

	private List<UIButton> _classButtonsList;

	private List<UIButton> _transButtonsList;

	private List<UIButton> _actButtonsList;

	/// <summary>
	/// One list is shared by every filter group, and a button's presence in it is that button's
	/// toggle state. The order buttons are tracked through the filter instead.
	/// </summary>
	private List<UIButton> _selectedButtonList;

	public Action confirmCallback
	{
		set
		{
			_confirmCallback = value;
		}
	}

	/// <summary>
	/// Sets the popup's shared base settings and the Resources path of its prefab.
	/// </summary>
	static Popup_CreatureSortFilter()
	{
		PopupInstance<Popup_CreatureSortFilter>._IsBg = true;
		PopupInstance<Popup_CreatureSortFilter>._IsBgExit = false;
		PopupInstance<Popup_CreatureSortFilter>._IsPreventTouch = true;
		PopupInstance<Popup_CreatureSortFilter>._PopupName = "Prefabs/UI/Popup/Popup_CreatureSortFilter/Popup_CreatureSortFilter";
	}

	protected override void onInit()
	{
		base.onInit();
		_selectedButtonList = new List<UIButton>();
		_activateDisableButton = true;
		_Tab = new TabList();
		_Tab.SwitchType = TabList.ENUM_TABLIST_SWITCH.NONE;
		_Tab.AddTab(sortTabButton);
		_Tab.AddTab(filterTabButton);
		_Tab.onClickEvent(sortTabButton);
		confirmButton.onClick.Add(new EventDelegate(this, "onClickConfirm"));
		closeButton.onClick.Add(new EventDelegate(this, "onClickCancel"));
		EventDelegate eventDelegate = new EventDelegate(this, "onClickTab");
		// Each delegate's first parameter is the button itself, so one handler per group learns
		// which button was clicked.
		eventDelegate.parameters[0].value = sortTabButton;
		sortTabButton.onClick.Add(eventDelegate);
		EventDelegate eventDelegate2 = new EventDelegate(this, "onClickTab");
		eventDelegate2.parameters[0].value = filterTabButton;
		filterTabButton.onClick.Add(eventDelegate2);
		EventDelegate eventDelegate3 = new EventDelegate(this, "onClickResetAllFilters");
		resetButton.onClick.Add(eventDelegate3);
		_orderButtonsList = new List<UIButton>();
		_orderCatButtonsList = new List<UIButton>();
		_rarityButtonsList = new List<UIButton>();
		_attributeButtonsList = new List<UIButton>();
		_classButtonsList = new List<UIButton>();
		_transButtonsList = new List<UIButton>();
		_actButtonsList = new List<UIButton>();
		// Buttons enter each list in GetComponentsInChildren order. Their index is the value the
		// handlers map to, so reordering children in the hierarchy changes the meaning of each
		// button.
		UIButton[] componentsInChildren = orderButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_orderButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate4 = new EventDelegate(this, "onClickOrderButton");
			eventDelegate4.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate4);
		}
		componentsInChildren = orderCatButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_orderCatButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate5 = new EventDelegate(this, "onClickOrderCatButton");
			eventDelegate5.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate5);
		}
		componentsInChildren = rarityButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_rarityButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate6 = new EventDelegate(this, "onClickRarityButton");
			eventDelegate6.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate6);
		}
		componentsInChildren = attributeButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_attributeButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate7 = new EventDelegate(this, "onClickAttributeButton");
			eventDelegate7.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate7);
		}
		componentsInChildren = classButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_classButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate8 = new EventDelegate(this, "onClickClassButton");
			eventDelegate8.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate8);
		}
		componentsInChildren = transButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_transButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate9 = new EventDelegate(this, "onClickTransButton");
			eventDelegate9.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate9);
		}
		componentsInChildren = actButtonsContainer.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			_actButtonsList.Add(componentsInChildren[i]);
			EventDelegate eventDelegate10 = new EventDelegate(this, "onClickActButton");
			eventDelegate10.parameters[0].value = componentsInChildren[i];
			componentsInChildren[i].onClick.Add(eventDelegate10);
		}
		orderContainer.cachedGameObject.SetActive(true);
		filterContainer.cachedGameObject.SetActive(false);
	}

	/// <summary>
	/// Clears all per-opening state. It re-enables button 4 so the next setSortFilterType starts
	/// from an enabled state, which requires at least five category buttons.
	/// </summary>
	protected override void onClickExit()
	{
		base.onClickExit();
		if (_currentFilter != null)
		{
			_currentFilter = null;
		}
		if (_backupFilter != null)
		{
			_backupFilter = null;
		}
		if (_filterType != null)
		{
			_filterType = null;
		}
		_selectedButtonList.Clear();
		_activateDisableButton = true;
		_orderCatButtonsList[4].isEnabled = true;
	}

	private void setUI()
	{
		setOrderUI();
		setFilterUI();
	}

	private void setOrderUI()
	{
		if (_currentFilter == null)
		{
			return;
		}
		// Button 0 means DESC and button 1 means ASC. The chosen button is disabled (enable is the
		// inverse of selected), so it cannot be clicked again.
		setButtonStatus(_orderButtonsList[0], _currentFilter.orderDesc == CreatureSortFilter.ENUM_ORDER_DESC.DESC, _currentFilter.orderDesc != CreatureSortFilter.ENUM_ORDER_DESC.DESC);
		setButtonStatus(_orderButtonsList[1], _currentFilter.orderDesc == CreatureSortFilter.ENUM_ORDER_DESC.ASC, _currentFilter.orderDesc != CreatureSortFilter.ENUM_ORDER_DESC.ASC);
		for (int i = 0; i < _orderCatButtonsList.Count; i++)
		{
			// The orderCat enum value is compared directly with the button index.
			setButtonStatus(_orderCatButtonsList[i], (int)_currentFilter.orderCat == i, (int)_currentFilter.orderCat != i);
		}
	}

	private void setFilterUI()
	{
		if (_currentFilter == null)
		{
			return;
		}
		// Button i stands for rarity i + 1, so button 0 is rarity 1. Entries are appended to
		// _selectedButtonList without clearing it, which relies on onClickExit or
		// onClickResetAllFilters having cleared it first.
		for (int i = 0; i < _rarityButtonsList.Count; i++)
		{
			if (_currentFilter.RarityList.Contains(i + 1))
			{
				_selectedButtonList.Add(_rarityButtonsList[i]);
			}
			setButtonStatus(_rarityButtonsList[i], _currentFilter.RarityList.Contains(i + 1));
		}
		for (int j = 0; j < _attributeButtonsList.Count; j++)
		{
			if (_currentFilter.AttributeList.Contains((Creature.ENUM_CREATURE_ATTRIBUTE)j))
			{
				_selectedButtonList.Add(_attributeButtonsList[j]);
			}
			setButtonStatus(_attributeButtonsList[j], _currentFilter.AttributeList.Contains((Creature.ENUM_CREATURE_ATTRIBUTE)j));
		}
		for (int k = 0; k < _classButtonsList.Count; k++)
		{
			if (_currentFilter.ClassList.Contains((ENUM_CREATURE_SIMPLE_TYPE)k))
			{
				_selectedButtonList.Add(_classButtonsList[k]);
			}
			setButtonStatus(_classButtonsList[k], _currentFilter.ClassList.Contains((ENUM_CREATURE_SIMPLE_TYPE)k));
		}
		// Transmission button l maps to enum value l + 1.
		for (int l = 0; l < _transButtonsList.Count; l++)
		{
			if (_currentFilter.TransList.Contains((Creature.Transmission.ENUM_TRANSMISSION_TYPE)(l + 1)))
			{
				_selectedButtonList.Add(_transButtonsList[l]);
			}
			setButtonStatus(_transButtonsList[l], _currentFilter.TransList.Contains((Creature.Transmission.ENUM_TRANSMISSION_TYPE)(l + 1)));
		}
		List<Popup_Squad.BookTab> creatureBookTabData = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData();
		// Only as many act buttons as there are book tabs are shown. Each visible button takes its
		// label from BookName and is matched on BookNo rather than on its index.
		for (int m = 0; m < _actButtonsList.Count; m++)
		{
			_actButtonsList[m].cachedGameObject.SetActive(m < creatureBookTabData.Count);
			if (m < creatureBookTabData.Count)
			{
				int bookNo = creatureBookTabData[m].BookNo;
				_actButtonsList[m].titlelabel.text = creatureBookTabData[m].BookName;
				if (_currentFilter.ActList.Contains(bookNo))
				{
					_selectedButtonList.Add(_actButtonsList[m]);
				}
				setButtonStatus(_actButtonsList[m], _currentFilter.ActList.Contains(bookNo));
			}
		}
		// This runs after selection so that any transmission now disallowed is deselected and
		// removed from the filter.
		checkClassTransmission();
	}

	/// <summary>
	/// Reads the JSON in the "ClassTransmissionOption" client data, keyed by each selected class's
	/// ToString() (its enum member name). Each entry is an array of 1-based transmission numbers,
	/// converted to button indices. For example, an entry [1,3] allows buttons 0 and 2. Every other
	/// transmission button is greyed out and dropped from the selection and the filter.
	/// </summary>
	private void checkClassTransmission()
	{
		string clientData = SingleInstance<ClientDataManager>.Instance.getClientData("ClassTransmissionOption");
		SimpleJSON.JSONNode jSONNode = SimpleJSON.JSON.Parse(clientData);
		List<int> list = new List<int>();
		// With no class selected, every transmission button is allowed.
		if (_currentFilter.ClassList.Count == 0)
		{
			for (int i = 0; i < _transButtonsList.Count; i++)
			{
				list.Add(i);
			}
		}
		else
		{
			for (int j = 0; j < _currentFilter.ClassList.Count; j++)
			{
				string id = _currentFilter.ClassList[j].ToString();
				SimpleJSON.JSONNode jSONNode2 = jSONNode[id];
				for (int k = 0; k < jSONNode2.Count; k++)
				{
					list.Add(jSONNode2[k].AsInt - 1);
				}
			}
		}
		for (int l = 0; l < _transButtonsList.Count; l++)
		{
			if (!list.Contains(l))
			{
				activateButton(_transButtonsList[l], false);
				if (_selectedButtonList.Contains(_transButtonsList[l]))
				{
					_selectedButtonList.Remove(_transButtonsList[l]);
					_currentFilter.TransList.Remove((Creature.Transmission.ENUM_TRANSMISSION_TYPE)(l + 1));
				}
			}
			else
			{
				// Re-activating restores alpha and the enabled state only; a button greyed out
				// here was also deselected, so its off look still matches.
				activateButton(_transButtonsList[l], true);
			}
		}
	}

	/// <summary>
	/// The disable flag and button 4's alpha and enabled state are set before setUI so that
	/// setButtonStatus respects them. For example, passing false leaves button 4 at half alpha and
	/// disabled.
	/// </summary>
	public void setSortFilterType(Type type, bool activateDisableCat = true)
	{
		_filterType = type;
		_currentFilter = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(type);
		_backupFilter = _currentFilter.Clone();
		_activateDisableButton = activateDisableCat;
		_orderCatButtonsList[4].BtnSprite.alpha = ((!_activateDisableButton) ? 0.5f : 1f);
		_orderCatButtonsList[4].isEnabled = _activateDisableButton;
		setUI();
		onClickTab(sortTabButton);
	}

	/// <summary>
	/// The selection list is cleared before setFilterUI re-adds entries so that none appear twice.
	/// Only the filter page is repainted.
	/// </summary>
	private void onClickResetAllFilters()
	{
		_currentFilter.resetFilterData();
		_selectedButtonList.Clear();
		setFilterUI();
	}

	/// <summary>
	/// Shows exactly one page: the sort container or the filter container.
	/// </summary>
	private void onClickTab(UIButton button)
	{
		_Tab.onClickEvent(button);
		orderContainer.cachedGameObject.SetActive(button == sortTabButton);
		filterContainer.cachedGameObject.SetActive(button == filterTabButton);
	}

	private void onClickOrderButton(UIButton button)
	{
		for (int i = 0; i < _orderButtonsList.Count; i++)
		{
			setButtonStatus(_orderButtonsList[i], _orderButtonsList[i] == button, _orderButtonsList[i] != button);
		}
		// Index 0 sets DESC and index 1 sets ASC; any other index leaves orderDesc unchanged.
		switch (_orderButtonsList.IndexOf(button))
		{
		case 0:
			_currentFilter.orderDesc = CreatureSortFilter.ENUM_ORDER_DESC.DESC;
			break;
		case 1:
			_currentFilter.orderDesc = CreatureSortFilter.ENUM_ORDER_DESC.ASC;
			break;
		}
	}

	private void onClickOrderCatButton(UIButton button)
	{
		for (int i = 0; i < _orderCatButtonsList.Count; i++)
		{
			setButtonStatus(_orderCatButtonsList[i], _orderCatButtonsList[i] == button, _orderCatButtonsList[i] != button);
		}
		// The button's index becomes the category enum value directly.
		int index = _orderCatButtonsList.IndexOf(button);
		_currentFilter.orderCat = (CreatureSortFilter.ENUM_ORDER_CAT)index;
	}

	/// <summary>
	/// Each click toggles: membership in _selectedButtonList decides whether rarity index + 1 is
	/// removed or added.
	/// </summary>
	private void onClickRarityButton(UIButton button)
	{
		int index = _rarityButtonsList.IndexOf(button);
		if (_selectedButtonList.Contains(button))
		{
			_selectedButtonList.Remove(button);
			_currentFilter.RarityList.Remove(index + 1);
		}
		else
		{
			_selectedButtonList.Add(button);
			_currentFilter.RarityList.Add(index + 1);
		}
		setButtonStatus(button, _selectedButtonList.Contains(button));
	}

	private void onClickAttributeButton(UIButton button)
	{
		int index = _attributeButtonsList.IndexOf(button);
		if (_selectedButtonList.Contains(button))
		{
			_selectedButtonList.Remove(button);
			_currentFilter.AttributeList.Remove((Creature.ENUM_CREATURE_ATTRIBUTE)index);
		}
		else
		{
			_selectedButtonList.Add(button);
			_currentFilter.AttributeList.Add((Creature.ENUM_CREATURE_ATTRIBUTE)index);
		}
		setButtonStatus(button, _selectedButtonList.Contains(button));
	}

	private void onClickClassButton(UIButton button)
	{
		int index = _classButtonsList.IndexOf(button);
		if (_selectedButtonList.Contains(button))
		{
			_selectedButtonList.Remove(button);
			_currentFilter.ClassList.Remove((ENUM_CREATURE_SIMPLE_TYPE)index);
		}
		else
		{
			_selectedButtonList.Add(button);
			_currentFilter.ClassList.Add((ENUM_CREATURE_SIMPLE_TYPE)index);
		}
		setButtonStatus(button, _selectedButtonList.Contains(button));
		// A class change recomputes the allowed transmissions and may drop selected ones.
		checkClassTransmission();
	}

	private void onClickTransButton(UIButton button)
	{
		int index = _transButtonsList.IndexOf(button);
		if (_selectedButtonList.Contains(button))
		{
			_selectedButtonList.Remove(button);
			_currentFilter.TransList.Remove((Creature.Transmission.ENUM_TRANSMISSION_TYPE)(index + 1));
		}
		else
		{
			_selectedButtonList.Add(button);
			_currentFilter.TransList.Add((Creature.Transmission.ENUM_TRANSMISSION_TYPE)(index + 1));
		}
		setButtonStatus(button, _selectedButtonList.Contains(button));
	}

	private void onClickActButton(UIButton button)
	{
		int index = _actButtonsList.IndexOf(button);
		// The book data is fetched again by index. This is valid because only the first Count act
		// buttons are visible.
		int bookNo = SingleInstance<ClientDataManager>.Instance.getCreatureBookTabData()[index].BookNo;
		if (_selectedButtonList.Contains(button))
		{
			_selectedButtonList.Remove(button);
			_currentFilter.ActList.Remove(bookNo);
		}
		else
		{
			_selectedButtonList.Add(button);
			_currentFilter.ActList.Add(bookNo);
		}
		setButtonStatus(button, _selectedButtonList.Contains(button));
	}

	/// <summary>
	/// Sets the on or off sprite and the label colour (gold 252,230,130 when selected, grey 135
	/// otherwise). It updates the enabled state except for button 4 while _activateDisableButton is
	/// false.
	/// </summary>
	private void setButtonStatus(UIButton button, bool isSelected = true, bool enable = true)
	{
		if (isSelected)
		{
			button.normalSprite = "option_bg_on";
		}
		else
		{
			button.normalSprite = "option_bg_off";
		}
		if (button.titlelabel != null)
		{
			button.titlelabel.color = ((!isSelected) ? new Color(135f / 255f, 135f / 255f, 135f / 255f) : new Color(252f / 255f, 230f / 255f, 130f / 255f));
		}
		if (_activateDisableButton || _orderCatButtonsList[4] != button)
		{
			button.isEnabled = enable;
		}
	}

	/// <summary>
	/// Deactivating forces the off look, half alpha and a disabled state. Activating restores only
	/// alpha and the enabled state.
	/// </summary>
	private void activateButton(UIButton button, bool activate)
	{
		if (!activate)
		{
			button.normalSprite = "option_bg_off";
			button.titlelabel.color = new Color(135f / 255f, 135f / 255f, 135f / 255f);
		}
		button.BtnSprite.alpha = ((!activate) ? 0.5f : 1f);
		button.isEnabled = activate;
	}

	/// <summary>
	/// The callback is cleared after one run. The edits stay in the filter object that was fetched;
	/// confirm writes nothing back itself.
	/// </summary>
	private void onClickConfirm()
	{
		if (_confirmCallback != null)
		{
			_confirmCallback();
			_confirmCallback = null;
		}
		onClickExit();
	}

	/// <summary>
	/// Puts the clone taken at open back into ClientDataManager, undoing this session's edits
	/// before closing.
	/// </summary>
	private void onClickCancel()
	{
		SingleInstance<ClientDataManager>.Instance.setCreatureSortFilter(_filterType, _backupFilter);
		onClickExit();
	}
}
