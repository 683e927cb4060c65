/*
 * Plays a Spine "content opened" animation for the first open content whose status is OPENED, with
 * its localized name on labelMain. CheckContents activates the object, shows a Popup_Prevent and
 * hooks the animation callbacks once through Init. It then either starts the animation and stores
 * the finish callback, or hides everything and returns false. Spine events whose names lack
 * "sound" are started as coroutines by name, so font_fade_in and font_fade_out fade the child
 * widgets. The complete event invokes the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;


public class NewContentsOpen : Common_Cached
{
    private SkeletonAnimation m_spAnim;

    public UILabel labelMain;

    Action f_callbackFinAni;
    private UIWidget[] m_widgets;

    Popup_Prevent preventPopup;


    private void Init()
    {
        // Returning early keeps the Spine event handlers from being subscribed more than once.
        if(m_spAnim != null)
        {
            return;
        }

        m_spAnim = GetComponent<SkeletonAnimation>();
        m_spAnim.state.Event += EventCallback;
        m_spAnim.state.Complete += CompleteDelegate;
        m_widgets = GetComponentsInChildren<UIWidget>();

        for (int i = 0; i < m_widgets.Length; ++i)
        {
            // Widgets start invisible until a fade event raises them.
            m_widgets[i].alpha = 0.0f;
        }
    }

    private void EventCallback(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        string name = e.ToString();
        if (name.Contains("sound") == false)
        {
            // StartCoroutine(string) needs a coroutine method on this component with exactly the
            // event's name.
            StartCoroutine(name);
        }
    }

    IEnumerator Fade_InOutWidget(int _i)
    {
        bool _bwhile = true;
        while(_bwhile)
        {
            for (int i = 0; i < m_widgets.Length; ++i)
            {
                // _i is the change per second: 2 fades in over about 0.5 seconds and -2 fades out.
                m_widgets[i].alpha += _i * Time.deltaTime;
                // The loop stops once any widget reaches 0 or 1, and that widget is clamped to the
                // bound.
                if (m_widgets[i].alpha <= 0.0f)
                {
                    _bwhile = false;
                    m_widgets[i].alpha = 0.0f;
                }
                else if(m_widgets[i].alpha >= 1.0f)
                {
                    _bwhile = false;
                    m_widgets[i].alpha = 1.0f;
                }
            }
            yield return null;
        }

        yield return null;
    }

    IEnumerator font_fade_in()
    {
        StartCoroutine(Fade_InOutWidget(2));
        yield return null;
    }

    IEnumerator font_fade_out()
    {
        StartCoroutine(Fade_InOutWidget(-2));
        yield return null;
    }

    public bool CheckContents(Action _callbackfin)
    {
        cachedGameObject.SetActive(true);
        if(preventPopup == null)
        {
            preventPopup = PopupInstance<Popup_Prevent>.Show();
        }

        Init();

        var list = SingleInstance<ClientDataManager>.Instance.getOpenContentList();
        for (int i = 0; i < list.Count; ++i)
        {
            // Only the first OPENED content in list order is shown per call.
            if (AccountManager.Instance.Player.OpenEventContentStatus(list[i].Key) == OpenContent.ENUM_CONTENT_STATUS.OPENED)
            {
                f_callbackFinAni = _callbackfin;
                PlayTargetAnimation(list[i]);
                return true;
            }
        }

        PopupInstance<Popup_Prevent>.Hide();
        preventPopup = null;
        cachedGameObject.SetActive(false);
        return false;
    }

    void PlayTargetAnimation(OpenContent _oc)
    {
        m_spAnim.state.SetAnimation(0, "play", false);

        labelMain.text = StringManager.Instance.getString(_oc.Key);
    }

    /// <summary>
    /// Spine calls this when a track completes, and the callback stored by CheckContents runs each
    /// time.
    /// </summary>
    void CompleteDelegate(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (f_callbackFinAni != null)
        {
            f_callbackFinAni();
        }
    }

    void Awake()
    {
        // The object starts hidden and CheckContents activates it.
        cachedGameObject.SetActive(false);
    }
}
