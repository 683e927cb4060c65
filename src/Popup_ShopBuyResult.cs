/*
 * Purchase confirmation popup. Assigning the bought item shows its icon and a localized message
 * with its name, and each show plays the item reward sound.
 */
using UnityEngine;

public class Popup_ShopBuyResult : PopupInstance<Popup_ShopBuyResult>
{
    static Popup_ShopBuyResult()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/UI/Popup/Popup_Shop/Popup_ShopBuyResult";
    }

    public UISprite IconSprite;
    public UILabel CommentLabel;

    private Item _UserItem;

    public Item UserItem
    {
        get
        {
            return _UserItem;
        }
        set
        {
            // Expects a non-null item, since its image and name are read straight away; the
            // localized template takes the name as {0}.
            _UserItem = value;

            IconSprite.spriteName = UserItem.ItemImage;
            SingleInstance<GameManager>.Instance.setSpriteOriginSize(IconSprite, 0.8f);

            CommentLabel.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("ShopBuyResult"), UserItem.ItemName).ToString();
        }
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        // 사운드 재생.
        SingleInstance<SoundManager>.Instance.playEffect("Sound_Effect_Reward", "get_item", true);
    }
}
