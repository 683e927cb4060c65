/*
 * A toggle button tied to one equipment type. Setting type picks the icon sprite, setting isCheck
 * swaps the button sprite between the on and off names, and each click flips the check state and
 * reports the current type through callback. The button reference is fetched in onInit, so isCheck
 * must not be set before initialization.
 */
using System;
using UnityEngine;

/// <summary>
/// 장비의 타입을 선택할 수 있는 버튼
/// </summary>
public class Cell_EquipTypeCheckButton : Common_Init
{
    /// <summary>
    /// 버튼이 눌렸을 때 호출되는 콜백
    /// </summary>
    public Action<Equip.ENUM_EQUIP_TYPE> callback;
    /// <summary>
    /// 타입 아이콘 스프라이트
    /// </summary>
    [SerializeField]
    UISprite icon;

    bool _isCheck;
    /// <summary>
    /// 활성화 여부
    /// </summary>
    public bool isCheck
    {
        get
        {
            return _isCheck;
        }
        set
        {
            _isCheck = value;
            // Writing normalSprite as well keeps the button's idle state showing the same on or
            // off sprite.
            button.BtnSprite.spriteName = (!_isCheck) ? "btn_check_off" : "btn_check_on";
            button.normalSprite = button.BtnSprite.spriteName;
        }
    }

    UIButton button;

    Equip.ENUM_EQUIP_TYPE _type;
    /// <summary>
    /// 선택된 장비 타입
    /// </summary>
    public Equip.ENUM_EQUIP_TYPE type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
            switch (value)
            {
                case Equip.ENUM_EQUIP_TYPE.WEAPON:
                    this.icon.spriteName = Equip.ENUM_EQUIP_TYPE.WEAPON.ToString();
                    break;
                case Equip.ENUM_EQUIP_TYPE.ARMOR:
                    this.icon.spriteName = Equip.ENUM_EQUIP_TYPE.ARMOR.ToString();
                    break;
                case Equip.ENUM_EQUIP_TYPE.ACC:
                    this.icon.spriteName = Equip.ENUM_EQUIP_TYPE.ACC.ToString();
                    break;
                // Any type other than the three listed shows the weapon icon, although _type still
                // stores the value that was given.
                default:
                    this.icon.spriteName = Equip.ENUM_EQUIP_TYPE.WEAPON.ToString();
                    break;
            }
            this.icon.MakePixelPerfect();
        }
    }

    protected override void onInit()
    {
        base.onInit();

        button = GetComponent<UIButton>();

        EventDelegate clickEvent = new EventDelegate();
        clickEvent.Set(this, "onClickButton");
        button.onClick.Add(clickEvent);
    }

    void onClickButton()
    {
        // Flips the backing field and repeats the sprite update instead of calling the isCheck
        // setter. The callback receives the type, not the new check state.
        _isCheck = !_isCheck;
        button.BtnSprite.spriteName = (!_isCheck) ? "btn_check_off" : "btn_check_on";
        button.normalSprite = button.BtnSprite.spriteName;

        if (callback != null)
        {
            callback(_type);
        }
    }
}
