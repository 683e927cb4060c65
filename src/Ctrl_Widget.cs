/*
 * Tints every listed UIWidget with `color` each time the component is enabled or Execute is
 * called, and stores each widget's previous colour in mColorsBefore. When bUseDisableColor is set,
 * disabling puts those colours back. If no widgets are assigned, Awake collects all UIWidgets in
 * the children.
 */
using UnityEngine;

public class Ctrl_Widget : Ctrl_Class
{
    public UIWidget[] mWidgets;

    public bool bUseDisableColor = false;
    public Color color;
    public Color colorBefore;
    private Color[] mColorsBefore;

    public void Awake()
    {
        if(mWidgets == null || mWidgets.Length == 0)
            mWidgets = GetComponentsInChildren<UIWidget>();
    }

    public void OnEnable()
    {
        // The array is reallocated only when the widget count differs from the stored one.
        if (mColorsBefore == null || mColorsBefore.Length != mWidgets.Length)
            mColorsBefore = new Color[mWidgets.Length];
        for (int i = 0; i < mWidgets.Length; i++)
        {
            // Each widget's original colour is kept, so on disable every widget gets its own
            // colour back.
            colorBefore = mWidgets[i].color;
            mColorsBefore[i] = colorBefore;
            mWidgets[i].color = color;
        }
    }
    public void Execute()
    {
        // Runs the same capture-and-tint pass as enabling.
        OnEnable();
    }

    public void OnDisable()
    {
        // Without this flag the widgets keep the tint after the component is disabled.
        if(bUseDisableColor == true)
        {
            for (int i = 0; i < mWidgets.Length; i++)
            {
                mWidgets[i].color = mColorsBefore[i];
            }
        }
    }
}
