using UnityEngine;

/// <summary>
/// Applies one tint colour to a set of widgets while enabled, and optionally puts the saved colour
/// back when disabled.
/// </summary>
public class Ctrl_Widget : Ctrl_Class
{
    public UIWidget[] mWidgets;

    public bool bUseDisableColor = false;
    public Color color;
    public Color colorBefore;

    public void Awake()
    {
        // An unset array falls back to every UIWidget below this object.
        if(mWidgets == null)
            mWidgets = GetComponentsInChildren<UIWidget>();
    }

    public void OnEnable()
    {
        for (int i = 0; i < mWidgets.Length; i++)
        {
            // Only one colour is kept, so on disable every widget gets the last widget's original
            // colour.
            colorBefore = mWidgets[i].color;
            mWidgets[i].color = color;
        }
    }
    public void Execute()
    {
        OnEnable();
    }

    public void OnDisable()
    {
        if(bUseDisableColor == true)
        {
            for (int i = 0; i < mWidgets.Length; i++)
            {
                mWidgets[i].color = colorBefore;
            }
        }
    }
}
