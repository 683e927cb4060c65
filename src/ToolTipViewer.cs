/*
 * A popup that pages through prologue tooltip images with left and right buttons. The static
 * constructor sets the popup options and prefab path. Start wires every child UIButton to ClickBtn
 * with the button's own name. It then loads atlases "UI_ToolTip1_Atlas", "UI_ToolTip2_Atlas" and
 * so on from asset bundles until one is missing, adding a sprite page per atlas and showing only
 * the first. ClickBtn hides the current page, moves the index with wrap-around and shows the new
 * page. OnClickedExit only runs the callback given to SetExitCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToolTipViewer : PopupInstance<ToolTipViewer>
{

    static ToolTipViewer()
    {
        _IsBg = true;
        _IsBgExit = false;
        _IsPreventTouch = true;
        _PopupName = "Prefabs/Prologue/ToolTips";
    }

    private List<GameObject> mTipGoList = new List<GameObject>();
    private int iCurrentIndex = 0;

    public Action callBackExit = null;

    public ToolTipViewer.IsCallback bIsCallback;
    public Common.Check CheckOnExitButton;


    public delegate bool IsCallback();


    public void OnClickedExit()
    {
        if(callBackExit != null)
            this.callBackExit();
    }


    void Start()
    {
        UIButton[] buttons = cachedGameObject.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
                EventDelegate dele = new EventDelegate();
                // The handler is bound by method name, so ClickBtn must keep that name and a
                // single string parameter.
                dele.Set(this, "ClickBtn");
                dele.parameters[0].value = buttons[i].name;
                buttons[i].onClick.Add(dele);
        }

        switch(SingleInstance<GameManager>.Instance.GameLanguage)
        {
            case "kr":
                break;
            case "jp":
                break;
        }


        string tipString = "ToolTip{0}";
        int findIndex = 1;

        while (true)
        {
            string spriteName = CommonNew.StrBuilder.AppendFormat("PrologueToolTip_{0}", SingleInstance<GameManager>.Instance.GameLanguage).ToString();
            string atlasName = CommonNew.StrBuilder.AppendFormat("UI_ToolTip{0}_Atlas", findIndex).ToString();

            // The language-based sprite name is the same for every index. The loop stops at the
            // first missing atlas, so atlas numbers must run without gaps from 1.
            UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(spriteName, atlasName);
            if (atlas != null)
            {
                GameObject tipObj = Resources.Load("Prefabs/Prologue/SpriteTip") as GameObject;
                tipObj = NGUITools.AddChild(this.cachedGameObject, tipObj);
                mTipGoList.Add(tipObj);

                UISprite tipSpr = tipObj.GetComponent<UISprite>();
                tipSpr.atlas = atlas;
                tipSpr.spriteName = "tooltip";
            }
            else
            {
                break;
            }
            findIndex++;
        }

        // Page 0 stays visible and the rest start hidden.
        for (int i = 1; i < mTipGoList.Count; i++)
        {
            mTipGoList[i].SetActive(false);
        }

    }

    private void ClickBtn(string btnName)
    {

        // Requires at least one loaded page, since the current page is indexed unconditionally.
        mTipGoList[iCurrentIndex].SetActive(false);

        // Any other button name leaves the index unchanged, so the same page is shown again.
        switch (btnName)
        {
            case "LeftBtn":
                iCurrentIndex--;
                break;
            case "RightBtn":
                iCurrentIndex++;
                break;
        }

        // Wraps in both directions; for example, with 3 pages, index -1 becomes 2 and index 3
        // becomes 0.
        if (iCurrentIndex < 0)
        {
            iCurrentIndex = mTipGoList.Count - 1;
        }
        else if (iCurrentIndex >= mTipGoList.Count)
        {
            iCurrentIndex = 0;
        }

        mTipGoList[iCurrentIndex].SetActive(true);
    }

    public void SetExitCallback(Action _action)
    {
        callBackExit = _action;
    }

    void OnEnable()
    {
        // The check delegate is cleared every time the popup is enabled.
        bIsCallback = null;
    }

    private IEnumerator CheckIsOnExit()
    {
        while(true)
        {
            if(CheckOnExitButton != null)
            {
                if( CheckOnExitButton() ) break;

                yield return null;
            }
            else
            {
                break;
            }
        }
    }
}
