/*
 * Contract for a platform: its user key, login with a callback, and purchase by id reporting a
 * bool.
 */
using System;

public interface CommonPlatform
{
	string UserKey { get; }
	void Login(Action callback);
	void Purchase(string Id, Action<bool> callback);
}
