/*
 * Fills one giant entry in a selection list from the Giant assigned to UserGiant, switching
 * between a locked look with a piece cost and an unlocked look with use/in-use controls. All view
 * work happens in the property setter, so updatePopup refreshes by assigning the same Giant back.
 */
using UnityEngine;

public class Cell_GiantSelect : UpdatePopup
{
	public UISprite GiantIllustSprite;

	public UISprite GiantUseButtonSprite;

	public UILabel GiantNameLabel;

	public UILabel GiantTitleLabel;

	public UILabel GiantUseLabel;

	public UILabel GiantNeedPieceLabel;

	public UIButton GiantButton;

	public UIButton GiantSelectButton;

	public UIButton GiantBuyButton;

	public GameObject GiantUsedButton;

	public GameObject GiantLockObj;

	public GameObject GiantUnLockObj;

	public GameObject GiantLockSortObj;

	public GameObject GiantUpdatedObj;

	public GiantSelectNewIcon NewIcon;

	private Giant _UserGiant;

	public Giant UserGiant
	{
		get
		{
			return _UserGiant;
		}
		set
		{
			_UserGiant = value;
			// A null assignment stores null and leaves the widgets as they were.
			if (!(UserGiant == null))
			{
				NewIcon.UserGiant = UserGiant;
				GiantLockObj.SetActive(!UserGiant.IsEnableGiant);
				GiantUnLockObj.SetActive(UserGiant.IsEnableGiant);
				GiantNameLabel.text = UserGiant.GiantName;
				GiantTitleLabel.text = UserGiant.GiantTitle;
				if (UserGiant.IsEnableGiant)
				{
					// A reference comparison, so it only matches the exact Giant object held as
					// the player's selection.
					bool isSelectedGiant = (object)MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant == (object)UserGiant;
					// Unselected unlocked giants get a dimmed grey illustration; the selected one
					// stays full white.
					GiantIllustSprite.color = ((!isSelectedGiant) ? new global::UnityEngine.Color(0.39215687f, 0.39215687f, 0.39215687f) : global::UnityEngine.Color.white);
					GiantUsedButton.SetActive(isSelectedGiant);
					GiantSelectButton.cachedGameObject.SetActive(!isSelectedGiant);
					GiantNameLabel.color = global::UnityEngine.Color.white;
					GiantTitleLabel.color = global::UnityEngine.Color.white;
				}
				else
				{
					// Locked giants: IsUpdated dims the art and shows the piece-cost group;
					// otherwise the art stays bright, the labels go grey and GiantUpdatedObj shows
					// instead.
					if (UserGiant.IsUpdated)
					{
						GiantIllustSprite.color = new global::UnityEngine.Color(0.39215687f, 0.39215687f, 0.39215687f);
						GiantNameLabel.color = global::UnityEngine.Color.white;
						GiantTitleLabel.color = global::UnityEngine.Color.white;
						GiantUpdatedObj.SetActive(false);
						GiantLockSortObj.SetActive(true);
					}
					else
					{
						GiantIllustSprite.color = global::UnityEngine.Color.white;
						GiantNameLabel.color = new global::UnityEngine.Color(0.39215687f, 0.39215687f, 0.39215687f);
						GiantTitleLabel.color = GiantNameLabel.color;
						GiantUpdatedObj.SetActive(true);
						GiantLockSortObj.SetActive(false);
					}
					GiantNeedPieceLabel.text = UserGiant.GiantBuyPiece.ToString();
					NGUIManager.WidgetsSort(GiantLockSortObj, 5f, UIWidget.Pivot.Center);
				}
				// The atlas name picks the "_Off" variant when IsUpdated is false, keyed by
				// GiantNo.
				string text = (!UserGiant.IsUpdated) ? CommonNew.StrBuilder.AppendFormat("UI_GiantSelectPopup_Illust{0}_Off_Atlas", UserGiant.GiantNo).ToString() : CommonNew.StrBuilder.AppendFormat("UI_GiantSelectPopup_Illust{0}_Atlas", UserGiant.GiantNo).ToString();
				GiantIllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(text, text);
				// Copies the sprite name after the atlas swap so the button's normal state shows
				// the same image.
				GiantButton.normalSprite = GiantIllustSprite.spriteName;
			}
		}
	}

	protected override void updatePopup()
	{
		base.updatePopup();
		UserGiant = UserGiant;
	}
}
