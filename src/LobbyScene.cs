using UnityEngine;

/// <summary>
/// Scene holder for the lobby; it adds nothing to SceneParent.
/// </summary>
public class LobbyScene : SceneParent
{
}
