/*
 * An empty scene type that adds nothing to SceneParent's behavior.
 */
using UnityEngine;

public class FriendLobbyScene : SceneParent
{
}
