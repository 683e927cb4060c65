/*
 * A scene type that only chains its constructor to SceneParent.
 */
using UnityEngine;

public class PlayGameScene : SceneParent

{

	public PlayGameScene() : base()

	{

	}

}
