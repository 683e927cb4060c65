/*
 * Drives a speech bubble. Every 12 seconds it shows one of three random talk strings, fades it in
 * over one second, keeps it up until three seconds have passed, then fades it out over one second.
 * StartTalk and StopTalk share m_fAccTime and run one after the other.
 */
using UnityEngine;
using System.Collections;

public class GiantText : Common_Cached
{
    private const float fTimeLimit = 12f;
    private const int iMaxIndex = 3;

    private int m_iNowIndex;
    private UISprite m_spBG;
    private UILabel m_Label;
    private float m_fAccTime;

    void Start()
    {
        m_spBG = this.GetComponent<UISprite>();
        m_Label = this.GetComponentInChildren<UILabel>();
        m_Label.text = string.Empty;

        AlphaCtrl(0);

        StartCoroutine(TalkRandomly());
        SetLocalPos(45f, 369f, 0f);
        SetLocalScale(-1f, 1f, 1f);
    }

    IEnumerator TalkRandomly()
    {
        while (true)
        {
            yield return new WaitForSeconds(fTimeLimit);

            StartCoroutine(StartTalk());
        }
    }

    void AlphaCtrl(float fa)
    {
        m_spBG.alpha = fa;
        m_Label.alpha = fa;
    }

    IEnumerator StartTalk()
    {
        // The int overload excludes the maximum, so the string key suffix is 0, 1 or 2.
        int iRandIndex = UnityEngine.Random.RandomRange(0, iMaxIndex);

        string Talk = SingleInstance<StringManager>.Instance.getString("GIANT_TALK" + iRandIndex.ToString());

        m_Label.text = Talk;
        m_fAccTime = 0;

        while(true)
        {
            m_fAccTime += Time.deltaTime;

            // Between one and three seconds the alpha stays where the fade-in left it; after three
            // seconds it is set to 1 and the fade-out starts.
            if(m_fAccTime >= 1f)
            {
                if(m_fAccTime > 3f)
                {
                    AlphaCtrl(1f);
                    m_fAccTime = 0;
                    StartCoroutine(StopTalk());
                    break;
                }
            }
            else
            {
                AlphaCtrl(m_fAccTime);
            }

            yield return null;
        }     
    }

    IEnumerator StopTalk()
    {
        m_fAccTime = 0;

        while (true)
        {
            m_fAccTime += Time.deltaTime;

            if (m_fAccTime >= 1f)
            {
                AlphaCtrl(0);
                break;
            }
            else
            {
                // Alpha falls linearly from 1 toward 0 and is set to exactly 0 once a full second
                // has passed.
                AlphaCtrl(1f - m_fAccTime);
            }

            yield return null;
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
