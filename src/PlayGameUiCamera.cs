/*
 * Sets the UI camera's orthographic size to the play-game root's x scale once in Awake; a root
 * scaled 1.44 gives size 1.44.
 */
using UnityEngine;

public class PlayGameUiCamera : Common_Cached
{
    public Transform            playGameStartRoot;
    public Camera               uiCamera;

    private float           playGameStartRootScale = 1.44f;


    #region refers to data
    private float UiCameraOrthographicSize
    {
        get
        {
            return uiCamera.orthographicSize;
        }
        set
        {
            uiCamera.orthographicSize = value;
        }
    }
    #endregion

    /// <summary>
    /// Needs both inspector references set. Only the x scale is read.
    /// </summary>
    void Awake()
    {
        playGameStartRootScale = playGameStartRoot.localScale.x;
        UiCameraOrthographicSize = playGameStartRootScale;
    }

    void Start()
    {
    }
}
