/*
 * List cell showing an event dungeon banner's texture and a remaining-time label refreshed every
 * second. Depending on clickType, a click either runs the banner's own click action or selects its
 * event and opens the level select popup. SetCell must run before the timer starts, because the
 * timer reads the banner's event data.
 */
using System.Collections;
using UnityEngine;


public class Cell_EventDungeonBanner : Cell_Base
{
    public enum E_Type
    {
        LinkUrl,
        ToDungeon,
    }

    public E_Type clickType;

    public UILabel lbRemainTime;

    EventDungeonBanner m_EventDungeonBanner;
    public UITexture texture;

    public override void SetCell(object data)
    {
        m_EventDungeonBanner = data as EventDungeonBanner;
        texture.mainTexture = m_EventDungeonBanner.Texture;    
    }
    void OnClick()
    {
        switch (clickType)
        {
            case E_Type.LinkUrl:
                m_EventDungeonBanner.OnClick();
                break;
            case E_Type.ToDungeon:

                // Stores the event as the manager's current selection before the popup opens, so
                // anything reading m_SelectEventData sees this event.
                SpecialDungeonMgr.Instance.m_SelectEventData = m_EventDungeonBanner.m_EventData;
                Popup_EventDungeonLevelSelect.Show().SetDungeon(m_EventDungeonBanner);
                break;
        }
    }
    void OnEnable()
    {
        // Queues StartRemainTime through FunctionReserver instead of starting the coroutine
        // directly here.
        MonoSingleInstance<FunctionReserver>.Instance.AddUpdateFunc(this, "StartRemainTime");



    }
   
    void StartRemainTime()
    {
        // Does nothing while the cell is inactive in the hierarchy, since a coroutine cannot start
        // on an inactive object.
        if (!cachedGameObject.activeInHierarchy)
            return;

        StopCoroutine(rtSetRemainTime());

        StartCoroutine(rtSetRemainTime());
    }
    void OnDisable()
    {
        StopCoroutine(rtSetRemainTime());
    }
    /// <summary>
    /// Loops for as long as the coroutine runs, rewriting the label once per second.
    /// </summary>
    IEnumerator rtSetRemainTime()
    {
        bool bLoof = true;

        while (bLoof)
        {
            lbRemainTime.text = m_EventDungeonBanner.m_EventData.m_remainTime.GetRemainTimeString();
            yield return new WaitForSeconds(1f);
        }
        
    }

}
