/*
 * Keeps a non-NGUI renderer drawn just in front of or behind the NGUI content it sits in. Each
 * enabled instance registers in a static list, and UpdateDepth walks that list. Each instance
 * copies its panel's sorting order and sets its materials' render queue one above or below the
 * parent widget's draw call. Without a usable widget, the panel's first draw call is used instead.
 * FindParent must run, as Start does, before Depth can do anything.
 */
using System.Collections.Generic;
using UnityEngine;
using Strings;


public class NGUIDepth : Common_Cached
{
    public ENUM_NGUI_DEPTH_TYPE type;

    private UIPanel ParentPanel;
    private UIWidget ParentWidget;

    /// <summary>
    /// Offset added after the one-step shift, letting several objects stack in front of the same
    /// widget.
    /// </summary>
    public int AddDepth;

    void Start()
    {
        FindParent();
    }

    void OnEnable()
    {
        // Registration follows enable state, so disabled objects are skipped by UpdateDepth. Unity
        // calls OnEnable before Start, so an UpdateDepth call before Start finds no parents and
        // does nothing.
        NGUIList.Add(this);
    }

    void OnDisable()
    {
        NGUIList.Remove(this);
    }

    public static void UpdateDepth()
    {
        for (int i = 0; i < NGUIList.Count; i++)
        {
            NGUIList[i].Depth();
        }
    }

    public enum ENUM_NGUI_DEPTH_TYPE
    {
        FRONT,
        BACK
    }

    private static List<NGUIDepth> NGUIList = new List<NGUIDepth>();

    void Depth()
    {
        if (ParentWidget != null && ParentWidget.drawCall != null)
        {
            int rq = ParentWidget.panel.sortingOrder;
            int rq2 = 0;
            switch (type)
            {
                // Example: a draw call queue of 3005 with AddDepth 2 gives 3008 for FRONT and 3006
                // for BACK.
                case ENUM_NGUI_DEPTH_TYPE.FRONT: rq2 = ParentWidget.drawCall.renderQueue + 1 + AddDepth; break;
                case ENUM_NGUI_DEPTH_TYPE.BACK: rq2 = ParentWidget.drawCall.renderQueue - 1 + AddDepth; break;
            }

            if (cachedRenderer.sortingOrder != rq)
            {
                cachedRenderer.sortingOrder = rq;
            }

            // Only the first material's queue is compared; when it differs, every material gets
            // the new queue.
            if (rq2 != cachedRenderer.material.renderQueue)
            {
                for (int i = 0; i < cachedRenderer.materials.Length; i++)
                {
                    cachedRenderer.materials[i].renderQueue = rq2;
                }
            }
        }
        else if (ParentPanel != null)
        {
            int rq = ParentPanel.sortingOrder;


            // Fallback queue when the panel has no draw calls yet.
            int rq2 = 3000;
            if (ParentPanel.drawCalls.Count > 0)
            {
                rq2 = ParentPanel.drawCalls[0].renderQueue;
            }

            switch (type)
            {
                case ENUM_NGUI_DEPTH_TYPE.FRONT: rq2 = rq2 + 1 + AddDepth; break;
                case ENUM_NGUI_DEPTH_TYPE.BACK: rq2 = rq2 - 1 + AddDepth; break;
            }

            if (cachedRenderer.sortingOrder != rq)
            {
                cachedRenderer.sortingOrder = rq;
            }

            if (rq2 != cachedGameObject.GetComponent<Renderer>().material.renderQueue)
            {
                for (int i = 0; i < cachedRenderer.materials.Length; i++)
                {
                    cachedRenderer.materials[i].renderQueue = rq2;
                }
            }
        }
    }

    public void FindParent()
    {
        ParentPanel = NGUITools.FindInParents<UIPanel>(cachedGameObject);
        // Searches from the parent transform, so a widget on this object itself is not taken as
        // its parent.
        ParentWidget = NGUITools.FindInParents<UIWidget>(cachedTransform.parent);

        // A widget under a different panel is dropped, so depth then follows the panel's first
        // draw call instead.
        if (ParentPanel != null && ParentWidget != null && ParentWidget.panel != ParentPanel)
        {
            ParentWidget = null;
        }
    }


}
