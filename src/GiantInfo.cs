/*
 * Shows the player's selected giant (name, title and info thumbnail) and opens Popup_GiantSelect
 * when this object's button is clicked. Setting UserGiant fills the labels and loads the thumbnail
 * atlas from an asset bundle. updatePopup, called on enter, copies the account's SelectedGiant
 * into that setter. onInit needs a UIButton on the same object.
 */
using UnityEngine;

public class GiantInfo : UpdatePopup {

	public UILabel GiantTitleLabel;
	public UILabel GiantNameLabel;
	public UISprite GiantIllustSprite;

	/// <summary>
	/// Filled with GiantNo, so giant 3 uses "Giant_3_Info_Thum" as both bundle and asset name.
	/// </summary>
	static string GiantThumAtlasName = "Giant_{0}_Info_Thum";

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
            // A null giant leaves the labels and sprite as they were. The labels are optional, but
            // the sprite must be assigned.
            if (UserGiant != null)
            {
                if (GiantNameLabel != null)
                {
                    GiantNameLabel.text = UserGiant.GiantName;
                }
                if (GiantTitleLabel != null)
                {
                    GiantTitleLabel.text = UserGiant.GiantTitle;
                }
                
                string AtlasName = CommonNew.StrBuilder.AppendFormat(GiantThumAtlasName, UserGiant.GiantNo).ToString();
                GiantIllustSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(AtlasName, AtlasName);
				// The illustration shows black when a giant summon is not available in adventure
				// mode, white when it is.
				GiantIllustSprite.color = SingleInstance<GameManager>.Instance.IsAbleGiantSummon (BattleStageMode.ADVENTURE) ? Color.white : Color.black;
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        var GiantSelectButton = GetComponent<UIButton>();
        var SelectButtonEventDelegate = new EventDelegate();
        // The handler is bound by method name, so renaming onClickGiantSelect breaks the click.
        SelectButtonEventDelegate.Set(this, "onClickGiantSelect");
        GiantSelectButton.onClick.Add(SelectButtonEventDelegate);
    }

    protected override void onEnter()
    {
        base.onEnter();

        updatePopup();
    }

    void onClickGiantSelect()
    {
        PopupInstance<Popup_GiantSelect>.Show();
    }

    protected override void updatePopup()
    {
        base.updatePopup();
        UserGiant = MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant;
    }
}
