/*
 * Fades in a popup's background sprite when the popup calls CallFromPopup, then runs the inherited
 * end callbacks. Start records Bg's initial alpha. CallFromPopup sets the alpha to zero, clears
 * the end flag and starts the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Ctrl_PopupAlpha : Ctrl_Class
{
	public float fSpeed = 3.0f;
	public UIBasicSprite Bg;
	
    bool _IsCtrlPopup = false;

	bool _IsEndAnimation = false;

	protected bool IsEndAnimation{get { return _IsEndAnimation; } }

    float AnimationDuration
    {
		get { return 0.3f; }
    }

    float BgOriginAlphaValue
    {
        get;
        set;
    }

    bool UpdateEnable = true;

    void Start()
    {
        if (Bg)
        {
            BgOriginAlphaValue = Bg.alpha;
        }
    }
	
	public override void CallFromPopup()
	{
        if (Bg)
        {
            Bg.alpha = 0.0f;
        }
		_IsEndAnimation = false;

		StartCoroutine (MoveAni());
		UpdateEnable = false;
	}

    /// <summary>
    /// Waits two frames, one before the loop and one inside it, then raises the alpha by fSpeed
    /// times delta time each frame until it reaches 1. With fSpeed 3, that takes about a third of a
    /// second.
    /// </summary>
    IEnumerator MoveAni()
    {
        float time = Time.realtimeSinceStartup;
        int WaitCount = 0;
        yield return null;
        while( WaitCount < 1 )
        {
            WaitCount++;
            time = Time.realtimeSinceStartup;
            yield return null;
        }

        while (true)
        {
			if (Bg)
			{
				Bg.alpha += fSpeed * Time.deltaTime;
			}
			
			if (Bg && Bg.alpha >= 1.0f)
			{
				Bg.alpha = 1.0f;
				break;
			}
			yield return null;
        }
		
		if( this.EndCallback != null )
    		DoEndCallback();
    }

    protected virtual void onUpdateMoveEvent(float value)
    {
        
    }

    /// <summary>
    /// Marks the animation as finished for subclasses that read IsEndAnimation.
    /// </summary>
    protected virtual void FinishMoveOn()
    {
        _IsEndAnimation = true;
    }
}
