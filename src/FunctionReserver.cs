/*
 * Queues calls by target and method name so a singleton runs them on its next Update or
 * LateUpdate. Each request becomes a CustomEvent wrapping an EventDelegate, and it runs only if
 * the target's GameObject is then active in the hierarchy. Lists are cleared after each pass, so a
 * request fires at most once, even when it was skipped as inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomEvent
{
    private EventDelegate eventdelegate;
    private GameObject cachedGameObj;

    /// <summary>
    /// Binds the method by name on the target, and the arguments fill the delegate's parameters by
    /// position, so there must be no more of them than the method takes.
    /// </summary>
    public CustomEvent(MonoBehaviour target, string func, object[] args)
    {
        EventDelegate eventDelegate = new EventDelegate();
        eventDelegate.Set(target, func);
        this.eventdelegate = eventDelegate;
        if (args == null)
        {
            return;
        }
        for (int i = 0; i < args.Length; i++)
        {
            eventDelegate.parameters[i].value = args[i];
        }
    }

    /// <summary>
    /// Stops any coroutine of this name on the target first, so repeated requests restart it rather
    /// than run copies side by side.
    /// </summary>
    public void Coroutine()
    {
        this.eventdelegate.target.StopCoroutine(this.eventdelegate.methodName);
        this.eventdelegate.target.StartCoroutine(this.eventdelegate.methodName);
    }

    public GameObject CachedGameObj
    {
        get
        {
            // Falls back to the target's GameObject only while nothing is cached, so a value given
            // through the setter takes precedence.
            if (this.cachedGameObj == null && this.eventdelegate.target != null)
            {
                this.cachedGameObj = this.eventdelegate.target.gameObject;
            }
            return this.cachedGameObj;
        }
        set
        {
            this.cachedGameObj = value;
        }
    }

    public bool bIsActive
    {
        get
        {
            return this.CachedGameObj != null && this.CachedGameObj.activeInHierarchy;
        }
    }

    public bool Execute()
    {
        return this.eventdelegate.Execute();
    }
}

public class FunctionReserver : MonoSingleInstance<FunctionReserver>
{
    private List<CustomEvent> lateUpdateList = new List<CustomEvent>();
    private List<CustomEvent> UpdateList = new List<CustomEvent>();
    private List<CustomEvent> CorutineListLateUpdate = new List<CustomEvent>();

    private void Update()
    {
        if (this.UpdateList.Count == 0)
            return;
        // Runs from a copy and clears the queue first, so calls queued by an executed event wait
        // for the next frame.
        List<CustomEvent> list = new List<CustomEvent>(this.UpdateList);
        this.UpdateList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].bIsActive)
            {
                list[i].Execute();
            }
        }
    }

    private void LateUpdate()
    {
        // The count is taken up front, so only late calls queued before this pass begins are run
        // here.
        int lateCount = this.lateUpdateList.Count;
        // Coroutine requests are restarted before any plain late call runs.
        for (int i = 0; i < this.CorutineListLateUpdate.Count; i++)
        {
            if (this.CorutineListLateUpdate[i].bIsActive)
            {
                this.CorutineListLateUpdate[i].Coroutine();
            }
        }
        for (int i = 0; i < lateCount; i++)
        {
            if (this.lateUpdateList[i].bIsActive)
            {
                this.lateUpdateList[i].Execute();
            }
        }
        this.CorutineListLateUpdate.Clear();
        this.lateUpdateList.Clear();
    }

    public void AddUpdateFunc(MonoBehaviour target, string func, params object[] args)
    {
        this.UpdateList.Add(this.MakeEvent(target, func, args));
    }

    public void AddLateUpdateFunc(MonoBehaviour target, string func, params object[] args)
    {
        this.lateUpdateList.Add(this.MakeEvent(target, func, args));
    }

    public void AddLateUpdateFunc_Coroutine(MonoBehaviour target, string func, params object[] args)
    {
        this.CorutineListLateUpdate.Add(this.MakeEvent(target, func, args));
    }

    private CustomEvent MakeEvent(MonoBehaviour target, string func, params object[] args)
    {
        CustomEvent eventForm = new CustomEvent(target, func, args);
        return eventForm;
    }
}
