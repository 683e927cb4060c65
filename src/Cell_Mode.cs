/*
 * Shows one game mode entry. Assigning Mode writes its title, its detail and a background sprite
 * from an atlas loaded by asset bundle name. UpdateContentEnable tints the background black
 * whenever a subclass overrides IsEnableContent to false.
 */
using UnityEngine;

public class Cell_Mode : Common_Init
{
    UIButton _Button;
    CommonMode _Mode;

    public UILabel ModeTitle;
    public UILabel ModeDetail;
    public UISprite ModeBg;

    public UIButton Button { get { return _Button; } }


    protected virtual bool IsEnableContent { get { return true; } }

    public virtual CommonMode Mode
    {
        get { return _Mode; }
        set
        {
            _Mode = value;
            if (Mode != null)
            {
                ModeTitle.text = Mode.ModeTitle;
                ModeDetail.text = Mode.ModeDetail;

                UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(Mode.ModeAtlas, Mode.ModeAtlas);
                ModeBg.atlas = atlas;
                ModeBg.spriteName = Mode.ModeBgImageName;
                // Copies the sprite into the button's normal state only when the background is the
                // cell's own widget, so a separate background object never replaces the button
                // sprite.
                if (ModeBg.cachedGameObject == this.cachedGameObject)
                    Button.normalSprite = ModeBg.spriteName;
            }
        }
    }



    protected override void onInit()
    {
        base.onInit();
        _Button = GetComponent<UIButton>();
    }

    protected void UpdateContentEnable()
    {
        ModeBg.color = (!IsEnableContent) ? Color.black : Color.white;
    }
}
