// Stands in for NGUI's EventDelegate: a callback, or a target MonoBehaviour and method name called by reflection with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		object mValue;
		public object value { get { return mValue ?? (object)obj; } set { mValue = value; } }
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { Set(value, mMethodName); } }
	public string methodName { get { return mMethodName; } set { Set(mTarget, value); } }

	public Parameter[] parameters { get { return mParameters ?? (mParameters = new Parameter[0]); } }

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target; mMethodName = methodName; mCallback = null; mMethod = null; mParameters = null;
		for (Type t = target == null ? null : target.GetType(); t != null && mMethod == null && methodName != null; t = t.BaseType)
			mMethod = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == methodName);
		if (mMethod == null) return;
		ParameterInfo[] info = mMethod.GetParameters();
		mParameters = new Parameter[info.Length];
		for (int i = 0; i < info.Length; i++) mParameters[i] = new Parameter();
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mMethod == null || mTarget == null) return false;
		object[] args = new object[mParameters.Length];
		for (int i = 0; i < args.Length; i++) args[i] = mParameters[i].value;
		mMethod.Invoke(mTarget, args);
		return true;
	}

	/// <summary>
	/// Runs every delegate and keeps it; NGUI's version also removes delegates marked oneShot after
	/// calling them.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i < list.Count && list[i] == del) i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear(); list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear(); list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.mCallback != null && d.mCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && !list.Contains(ev)) list.Add(ev);
	}
}
