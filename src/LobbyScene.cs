/*
 * Lobby scene type: a SceneParent subclass adding no members.
 */
using UnityEngine;

public class LobbyScene : SceneParent
{
}
