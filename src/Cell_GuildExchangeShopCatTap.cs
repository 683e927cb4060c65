/*
 * Category tab cell that holds a book tab, shows its name, and toggles a background sprite and the
 * label colour to mark whether it is the selected tab.
 */
using UnityEngine;

public class Cell_GuildExchangeShopCatTap : Common_Init
{
	public UILabel AreaNameLabel;

	public UIButton Button;

	public UISprite BgSprite;

	/// <summary>
	/// Label colour for the selected tab; UnSelectColor is used for all the others.
	/// </summary>
	private static Color SelectColor = new Color(0.21960784f, 0.13333334f, 0.047058824f);

	private static Color UnSelectColor = new Color(0.6509804f, 0.47843137f, 0.38039216f);

	private Popup_Squad.BookTab _UserBookTab;

	public Popup_Squad.BookTab UserBookTab
	{
		get
		{
			return this._UserBookTab;
		}
		set
		{
			this._UserBookTab = value;
			// A null tab is stored but leaves the previous name on the label.
			if (this.UserBookTab != null)
			{
				this.AreaNameLabel.text = this.UserBookTab.BookName;
			}
		}
	}

	protected override void onInit()
	{
		base.onInit();
		// The background stays hidden until setCell or selected marks this cell.
		this.BgSprite.cachedGameObject.SetActive(false);
	}

	public void setCell(Popup_Squad.BookTab BookTab, Popup_Squad.BookTab SelectBookTab)
	{
		this.UserBookTab = BookTab;
		// Selected when this cell's tab equals SelectBookTab by ==, so a reused scroll cell picks
		// up the right mark each time it is filled.
		bool isSelected = this.UserBookTab == SelectBookTab;
		this.BgSprite.cachedGameObject.SetActive(isSelected);
		this.AreaNameLabel.color = ((!isSelected) ? Cell_GuildExchangeShopCatTap.UnSelectColor : Cell_GuildExchangeShopCatTap.SelectColor);
	}

	/// <summary>
	/// Changes only the look; the stored tab stays the same.
	/// </summary>
	public void selected(bool isSelected)
	{
		this.BgSprite.cachedGameObject.SetActive(isSelected);
		this.AreaNameLabel.color = ((!isSelected) ? Cell_GuildExchangeShopCatTap.UnSelectColor : Cell_GuildExchangeShopCatTap.SelectColor);
	}
}
