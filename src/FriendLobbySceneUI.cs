/*
 * Closes the friend lobby UI by unregistering it from global navigation and popping the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendLobbySceneUI : SceneUI
{
    public override void Remove()
    {
        base.Remove();

        GlobalNavigation.RemoveParent(this);
        Scene.PopScene();
    }
}
