/*
 * A giant list cell. Assigning UserGiant fills the icon, button sprite, name and title, and shows
 * SelectedBg only when this giant is the player's selected giant. GiantIcon and Button are taken
 * from this object's own components in onInit, so the setter needs onInit to have run first.
 */
using UnityEngine;
using static CommonNew;

public class Cell_StageGiant : Common_Init {
    public UILabel GiantNameLabel;
    public UILabel GiantTitleLabel;
    public UISprite SelectedBg;
    UISprite GiantIcon;
    private Giant _UserGiant;
    public Giant UserGiant
    {
        get { return _UserGiant; }
        set
        {
            _UserGiant = value;
            if (UserGiant != null)
            {
                GiantIcon.spriteName = StrBuilder.AppendFormat("titan_list{0}", UserGiant.GiantNo).ToString();
                // The button's normal sprite copies the icon name so both show the same image.
                Button.normalSprite = GiantIcon.spriteName;
                GiantNameLabel.text = UserGiant.GiantName;
                GiantTitleLabel.text = UserGiant.GiantTitle;

                SelectedBg.cachedGameObject.SetActive(MonoSingleInstance<AccountManager>.Instance.Player.SelectedGiant == UserGiant);
            }
        }
    }
    private UIButton _Button;
    public UIButton Button { get { return _Button; } }

    protected override void onInit()
    {
        base.onInit();

        GiantIcon = this.GetComponent<UISprite>();
        _Button = this.GetComponent<UIButton>();
    }
}
