/*
 * One selectable option in the guild creation grids. SetCreateData gives it a group (emblem
 * background, symbol or color), a number and the owner's callback, and picks the atlas, sprite and
 * size from the group. A click reports the group and number to the callback, then highlights this
 * cell.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class Cell_GuildCreateData : Common_Init
{
    #region SERIALIZE_DATA
    [SerializeField] private UISprite _Sprite;
    [SerializeField] private UISprite _SelectSprite;
    [SerializeField] private UIButton _Button;
    #endregion

    public enum GUILD_CREATE_DATA_TYPE
    {
        EMBLEM = 0,
        SYMBOL = 1,
        COLOR = 2,
    }
    /// <summary>
    /// Must be set through SetCreateData before the button is clicked.
    /// </summary>
    private Action<GUILD_CREATE_DATA_TYPE, int> _EmblemSelectCallback;
    private int _TypeNo;
    private GUILD_CREATE_DATA_TYPE _Type;

    public GUILD_CREATE_DATA_TYPE Type
    {
        get { return _Type; }
    }

    public int TypeNo
    {
        get { return _TypeNo; }
    }

    protected override void onInit() // virtual function
    {
        base.onInit();

        EventDelegate selectDelegate = new EventDelegate();
        selectDelegate.Set(this, "OnClickButton");
        selectDelegate.parameters[0].value = _Button;
        _Button.onClick.Add(selectDelegate);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    /// <summary>
    /// Sprite names are format strings filled with the number, e.g. COLOR with 3 gives "color_03"
    /// and EMBLEM with 5 gives "emblem_bg_5". The cell always starts unhighlighted.
    /// </summary>
    public void SetCreateData(GUILD_CREATE_DATA_TYPE type, int typeNo, Action<GUILD_CREATE_DATA_TYPE, int> callBack)
    {
        _Type = type;
        _TypeNo = typeNo;
        _EmblemSelectCallback = callBack;

        _SelectSprite.cachedGameObject.SetActive(false);

        string atlasName = string.Empty;
        string spriteName = string.Empty;

        switch (_Type)
        {
            case GUILD_CREATE_DATA_TYPE.EMBLEM:
                _Sprite.width = 132;
                _Sprite.height = 156;
                atlasName = "UI_Guild_Emblem_Atlas";
                spriteName = "emblem_bg_{0}";
                break;
            case GUILD_CREATE_DATA_TYPE.SYMBOL:
                _Sprite.width = 132;
                _Sprite.height = 156;
                atlasName = "UI_Guild_Emblem_Atlas";
                spriteName = "emblem_symbol_1_{0}";
                break;
            case GUILD_CREATE_DATA_TYPE.COLOR:
                _Sprite.width = 80;
                _Sprite.height = 80;
                atlasName = "UI_Guild_New_Popup_Atlas";
                spriteName = "color_0{0}";
                break;
        }

        _Sprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName);
        _Sprite.spriteName = CommonNew.StrBuilder2.AppendFormat(spriteName, _TypeNo).ToString();
    }

    /// <summary>
    /// The highlight's shape and size follow the group: a 230-pixel box for emblem and symbol, a
    /// 120-pixel circle for color.
    /// </summary>
    public void SetSelected(bool isOn)
    {
        if (isOn)
        {
            _SelectSprite.cachedGameObject.SetActive(true);
            switch (_Type)
            {
                case GUILD_CREATE_DATA_TYPE.EMBLEM:
                case GUILD_CREATE_DATA_TYPE.SYMBOL:
                    _SelectSprite.spriteName = "box_select";
                    _SelectSprite.width = 230;
                    _SelectSprite.height = 230;
                    break;
                case GUILD_CREATE_DATA_TYPE.COLOR:
                    _SelectSprite.spriteName = "circle_select";
                    _SelectSprite.width = 120;
                    _SelectSprite.height = 120;
                    break;
            }
        }
        else
        {
            _SelectSprite.cachedGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The callback runs first because the owner clears every highlight in this group. Highlighting
    /// afterwards keeps this cell selected.
    /// </summary>
    private void OnClickButton(UIButton targetButton)
    {
        _EmblemSelectCallback(_Type, _TypeNo);
        SetSelected(true);
    }
}
