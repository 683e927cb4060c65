/*
 * Pairs a value with a callback so that Excute later invokes the callback with that value.
 */
using UnityEngine;
using System;

public class ObjCallback {
	public Action<object>	_CallbackObj;
	public object			_obj;

	public ObjCallback(object _value, Action<object> _callback)
	{
		_obj = _value;
		_CallbackObj = _callback;
	}

	public void Excute()
	{
		_CallbackObj(_obj);
	}
}
