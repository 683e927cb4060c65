/*
 * Turns Unity lifecycle messages into overridable hooks: onInit at Awake, onStart and then onEnter
 * at Start, onEnter again on later enables, onUse and onNotUse on every enable and disable, and
 * onExit on destroy.
 */
using UnityEngine;

public class Common_Init : Common_Cached
{
    bool _IsDestroyed = false;
	bool IsAwake = false;
	public bool IsDestroyed{get { return _IsDestroyed; } }

	protected bool IsInit{get { return IsAwake; } }

    void Awake()
    {
        if (IsAwake == false)
        {
            onInit();
        }
    }

    void Start()
    {
        onStart();
        onEnter();

        IsAwake = true;
    }

    void OnDestroy()
    {
        onExit();
    }

    void OnEnable()
    {
        // On the first enable, OnEnable runs before Start while IsAwake is still false, so onEnter
        // is skipped here and Start calls it once.
        if (IsAwake == true)
        {
            onEnter();
        }            

        onUse();
    }

    void OnDisable()
    {
        onNotUse();
    }

    protected virtual void onInit() { }
    protected virtual void onStart() { }
    protected virtual void onEnter() { }
    /// <summary>
    /// Overrides must call the base method, or IsDestroyed never becomes true.
    /// </summary>
    protected virtual void onExit()
    {
        _IsDestroyed = true;
    }
    protected virtual void onUse() { }    
    protected virtual void onNotUse() {
    }
}
