using System;
using UnityEngine;

/// <summary>
/// 두 가지 상태로 이루어진 체크 버튼.
/// 커스튬해서 사용할 수 있으며 버튼이 눌리면 콜백이 호출된다.
/// </summary>
public class BtnCheck : Common_Init
{
    /// <summary>
    /// 버튼
    /// </summary>
    public UIButton CheckBtn;
    /// <summary>
    /// 활성화 스프라이트 이름
    /// </summary>
    public string EnableName;
    /// <summary>
    /// 비활성화 스프라이트 이름
    /// </summary>
    public string DisableName;
    /// <summary>
    /// 버튼이 눌렸을 때 호출하는 콜백
    /// </summary>
    [HideInInspector]
    public Action ClickCallback;

    bool _IsEnable;
    /// <summary>
    /// The setter updates both the sprite and normalSprite, so the button's own state changes do
    /// not restore the old image.
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return _IsEnable;
        }
        set
        {
            _IsEnable = value;
            CheckBtn.BtnSprite.spriteName = (!IsEnable) ? DisableName : EnableName;
            CheckBtn.normalSprite = CheckBtn.BtnSprite.spriteName;
        }
    }

    protected override void onInit()
    {
        base.onInit();
        EventDelegate clickEvent = new EventDelegate();
        // The handler is bound by method name, so renaming onClickCheck would silently break the
        // click.
        clickEvent.Set(this, "onClickCheck");
        CheckBtn.onClick.Add(clickEvent);

    }

    void onClickCheck()
    {
        // The state flips before the callback runs, so the callback sees the new IsEnable.
        IsEnable = !IsEnable;
        if (ClickCallback != null)
        {
            ClickCallback();
        }
    }
}
