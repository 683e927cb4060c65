/*
 * Loading popup with no background that blocks touches; its prefab path and flags are set in the
 * static constructor. UIUpdate disables exit and hides the UI. StartSceneLoad adds one child cell
 * (a localized tooltip sprite, the gate-defence cell or the creature cell) and keeps it in
 * TargetObj. onClickExit destroys that child.
 */
using UnityEngine;

public class Popup_SceneLoading : PopupInstance<Popup_SceneLoading>
{
    enum ENUM_LOADING_TYPE
    {
        CREATURE,
        CREATURE_SKILL,
        GIANT_MINIMI,
        GIANT_MINIMI_SUMMON,
    }

    GameObject TargetObj;

    static Popup_SceneLoading()
    {
        _PopupName = "Prefabs/UI/Popup/Popup_SceneLoading/Popup_SceneLoading";
        _IsBg = false;
        _IsBgExit = false;
        _IsPreventTouch = true;
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();

        IsEnableExit = false;

        HideUI();
    }



    /// <summary>
    /// 로딩 팝업이 켜진 상태에서 로딩을 시작할 때
    /// Popup_SceneLoading의 특정 UI를 보여줄 수 있도록 도와주는 함수이다.
    /// </summary>
    /// <param name="LoadingIndex">특정 UI 인덱스이다.\n
    /// 0번 ~ 13번은 ToolTip 이미지 이며, 100번은 게이트 디펜스 정보, 그 외는 Random한 크리쳐 정보이다.</param>
    public void StartSceneLoad(int LoadingIndex = -1)
    {
        #region ++++INDEX_CHECK++++
        //INDEX_CHECK
        int index = LoadingIndex < 0 ?  Random.Range(0, 16) : LoadingIndex;
        #endregion

        // With the default argument, index is 0 to 15. Values 0 to 13 give a tooltip, 14 and 15
        // give the creature cell, 100 gives gate defence, and any other value also gives the
        // creature cell.
        if (index < 14)
        {
            #region ++++ASSET++++
            string strToolTipBundle = CommonNew.StrBuilder.AppendFormat("PrologueToolTip_{0}", SingleInstance<GameManager>.Instance.GameLanguage).ToString();
            // The bundle is chosen by game language and the atlas by index + 1; index 0 loads
            // "UI_ToolTip1_Atlas".
            string strToolTipAsset = CommonNew.StrBuilder.AppendFormat("UI_ToolTip{0}_Atlas", index + 1).ToString();

            UIAtlas ToolTipAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(strToolTipBundle, strToolTipAsset);
            #endregion
            // If the atlas is missing, no cell is added and TargetObj is left unchanged.
            if(ToolTipAtlas != null)
            {
                #region ++++Insert Cell+++
                UISprite CreateSprite = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoading") as GameObject).GetComponent<UISprite>();
                CreateSprite.atlas = ToolTipAtlas;
                CreateSprite.spriteName = "tooltip";

                TargetObj = CreateSprite.cachedGameObject;
                #endregion
            }
        }
        else if (index == 100)
        {
            TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingGateDefence") as GameObject);
        }
        else
        {
            TargetObj = NGUITools.AddChild(cachedGameObject, Resources.Load("Prefabs/UI/Popup/Popup_SceneLoading/Cell_SceneLoadingCreature") as GameObject);
        }
    }

    protected override void onClickExit()
    {
        base.onClickExit();

        // Removes the spawned cell so the next StartSceneLoad does not stack on top of it.
        Destroy(TargetObj);
        TargetObj = null;
    }
}
