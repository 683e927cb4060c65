/*
 * Drives a sort and filter bar with three buttons. The first is a toggle whose state is mirrored
 * in its sprites and label colour. The second opens Popup_CreatureSortFilter for the current
 * filter type, and the third resets the stored filter. The type given to setSortFilterType selects
 * which stored sort filter ClientDataManager returns, and setOrderLabel turns that data into the
 * filter button's caption on enter, on type change and after the popup confirms. Owners hear about
 * each event through optional callbacks set by the write-only properties.
 */
using UnityEngine;
using System;

public class CreatureSortFilterArea : Common_Init
{
	[SerializeField]
	UIButton transOnButton;
	[SerializeField]
	UIButton filterButton;
	[SerializeField]
	UIButton resetButton;
	[SerializeField]
	UISprite transOnIcon;

	/// <summary>
	/// Optional listeners set through the write-only properties below; each is checked for null
	/// before it is called.
	/// </summary>
	Action _resetCallback;
	Action<bool> _transOnCallback;
	Action _confirmFilterCallback;

	Type _filterType;

	bool _transOn;
	bool _activateDisableCat;

	public Action ResetCallback { set { _resetCallback = value; } }
	public Action<bool> TransOnCallback { set { _transOnCallback = value; } }
	public Action ConfirmFilterCallback { set {	_confirmFilterCallback = value; } }

	public bool transOn
	{
		get
		{
			return _transOn;
		}
		set
		{
			_transOn = value;
			// Setting the property always repaints the button, so any code that assigns transOn
			// keeps the visuals in step.
			setTransOnButtonStatus(_transOn);
		}
	}

	protected override void onInit()
	{
		base.onInit();

		EventDelegate transOnButtonDelegate = new EventDelegate(this, "onClickTransOnButton");
		transOnButton.onClick.Add(transOnButtonDelegate);

		EventDelegate filterButtonDelegate = new EventDelegate(this, "onClickFilterButton");
		filterButton.onClick.Add(filterButtonDelegate);

		EventDelegate resetButtonDelegate = new EventDelegate(this, "onClickResetButton");
		resetButton.onClick.Add(resetButtonDelegate);
	}

	protected override void onEnter()
	{
		base.onEnter();

		setOrderLabel();
	}

	public void setSortFilterType(Type type, bool activateDisableCat = true)
	{
		_filterType = type;
		setOrderLabel();
		_activateDisableCat = activateDisableCat;
	}

	void onClickTransOnButton()
	{
		// The property is flipped before the callback runs, so the listener receives the new
		// state: off becomes on and the listener gets true.
		transOn = !transOn;

		if (_transOnCallback != null)
		{
			_transOnCallback(transOn);
		}
	}

	void setTransOnButtonStatus(bool isOn)
	{
		if (isOn)
		{
			transOnButton.normalSprite = "option_bg_on";
			transOnIcon.spriteName = "icon_option_on";
		}
		else
		{
			transOnButton.normalSprite = "option_bg_off";
			transOnIcon.spriteName = "icon_option_off";
		}

		if (transOnButton.titlelabel != null)
		{
			transOnButton.titlelabel.color = !isOn ? new Color(0.5294118f, 0.5294118f, 0.5294118f) : new Color(0.9882353f, 0.9019608f, 0.50980395f);
		}
	}

	void onClickFilterButton()
	{
		var popup = PopupInstance<Popup_CreatureSortFilter>.Show();
		popup.setSortFilterType(_filterType, _activateDisableCat);
		// The popup calls back into this class first, so the caption is refreshed before the
		// owner's listener runs.
		popup.confirmCallback = confirmFilterCallback;
	}

	void onClickResetButton()
	{
		SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(_filterType).resetFilterData();

		if (_resetCallback != null)
		{
			_resetCallback();
		}
	}

	void confirmFilterCallback()
	{
		setOrderLabel();
		
		if (_confirmFilterCallback != null)
		{
			_confirmFilterCallback();
		}
	}

	void setOrderLabel()
	{
		var data = SingleInstance<ClientDataManager>.Instance.getCreatureSortFilter(_filterType);
		// The caption is the localized name for the order category followed by an up arrow when
		// the order is DESC and a down arrow otherwise.
		filterButton.titlelabel.text = CommonNew.StrBuilder.AppendFormat("{0} {1}", SingleInstance<StringManager>.Instance.getString("CreatureFilter_" + data.orderCat.ToString()), data.orderDesc == CreatureSortFilter.ENUM_ORDER_DESC.DESC ? "▲" : "▼").ToString();
	}
}
