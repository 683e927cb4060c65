/*
 * Holds the shared behaviour for scenes and scene UI. ShowScene refreshes popup focus, and
 * ExitScene either destroys the cached object or only deactivates it. The default back-key handler
 * returns true, and SceneUI removes itself from GlobalNavigation on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SceneParent : Common_Init
{
    #region abstract
    protected SceneParent()
    {
    }

    public string SceneName { get; set; }
    virtual public void ShowScene()
    {
        SingleInstance<PopupManager>.Instance.FocusPopupUpdate();
    }


    /// <summary>
    /// Passing false keeps the object alive but inactive.
    /// </summary>
    virtual public void ExitScene(bool IsDestroy)
    {
        if (IsDestroy)
        {
            UnityEngine.GameObject.Destroy(cachedGameObject);
        }
        else
        {
            cachedGameObject.SetActive(false);
        }
    }

    virtual public bool onClickBackKey()
    {
        return true;
    }
    #endregion

}

public class SceneUI : UIParent
{
    protected override void onExit()
    {
        base.onExit();

        GlobalNavigation.Remove(this);
    }
    
}
