/*
 * Static helpers for countdown text measured against GameManager.NowDate, for copying components
 * by reflection, for looking up components across the hierarchy, and for broadcasting
 * InvalidateObj to a subtree.
 */
using System;
using UnityEngine;
using System.Reflection;


public class CommonFunc
{

	/// <summary>
	/// DateTime.Parse throws on text it cannot read. Once the end time is reached or passed, the
	/// result is "0". Otherwise hours are not wrapped at 24, so 1 day 2 h 5 min 9 s gives
	/// "26:05:09". Any other format string returns null.
	/// </summary>
	public static string GetIntervalTime( string end, string format = "{0:00}:{1:00}:{2:00}" )
	{
		DateTime time = DateTime.Parse( end );
		DateTime now = SingleInstance<GameManager>.Instance.NowDate;
		TimeSpan value = time - now;
		if( value.Ticks <= 0 )
		{
			return "0";
		}

		switch( format )
		{
		case "{0:00}:{1:00}:{2:00}":
			return string.Format( format, (int)value.TotalHours, value.Minutes, value.Seconds );
		}

		return null;
	}

	/// <summary>
	/// Unlike GetIntervalTime, the span comes back as it is and is negative once the end time has
	/// passed.
	/// </summary>
	public static TimeSpan GetIntervalTimeSpan( string end )
	{
		DateTime time = DateTime.Parse( end );
		DateTime now = SingleInstance<GameManager>.Instance.NowDate;
		TimeSpan value = time - now;
		return value;
	}

    /// <summary>
    /// Adds a component of the original's runtime type, copies only its public fields (properties
    /// are skipped), then destroys the original.
    /// </summary>
    public static T CopyComponent_RemoveOrigin<T>(T original, GameObject destination) where T : Component
    {     
        Type type = original.GetType();
        var dst = destination.AddComponent(type);
        var fields = type.GetFields();
        foreach (var field in fields)
        {
            field.SetValue(dst, field.GetValue(original));
        }

        UnityEngine.GameObject.Destroy(original);

        return dst as T;
    }

	/// <summary>
	/// Makes the same field copy as CopyComponent_RemoveOrigin but keeps the original.
	/// </summary>
	public static T CopyComponent<T>( T original, GameObject destination ) where T : Component
	{
		Type type = original.GetType();
		var dst = destination.AddComponent(type);
		var fields = type.GetFields();
		foreach (var field in fields)
		{
			field.SetValue(dst, field.GetValue(original));
		}
		return dst as T;
	}

	/// <summary>
	/// Searches this object and its parents first, then this object alone, then its children, and
	/// returns the first match found.
	/// </summary>
	public static T GetComponent_ParentToChild<T>( MonoBehaviour a )
	{
		T t = a.GetComponentInParent<T>();

		if( t == null )
		{
			t = a.GetComponent<T>();
		}
		if( t == null )
		{
			t = a.GetComponentInChildren<T>();
		}

		return t;
	}

	/// <summary>
	/// Walks up from this object one parent at a time and returns the first match, or the last null
	/// result once the root has been passed.
	/// </summary>
	public static T GetComponentInParent<T>( MonoBehaviour a )
	{
		bool loop = true;

		Transform parent = a.transform;
		T t = parent.GetComponent<T>();

		while( loop )
		{
			if( t != null )
				return t;

			parent = parent.parent;
			if( parent == null )
				return t;
			t = parent.GetComponent<T>();
		}

		return t;
	}

	/// <summary>
	/// With no payload given, the component itself is sent. Every receiver named InvalidateObj on
	/// the object and its descendants is called, and a missing receiver is not an error.
	/// </summary>
	public static void InvalidateCall( Component _cp, object _obj = null )
	{
		if( _obj == null ) _obj = _cp;
		_cp.BroadcastMessage( "InvalidateObj", _obj, SendMessageOptions.DontRequireReceiver );
	}

	public static void InvalidateCall( GameObject _go, object _obj = null )
	{
		if( _obj == null ) _obj = _go;
		_go.BroadcastMessage( "InvalidateObj", _obj, SendMessageOptions.DontRequireReceiver );
	}

}
