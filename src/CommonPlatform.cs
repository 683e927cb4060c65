using System;

/// <summary>
/// What PlatformManager forwards to the device's manager (AndroidManager, iOSManager).
/// </summary>
public interface CommonPlatform
{
	string UserKey { get; }
	void Login(Action callback);
	void Purchase(string Id, Action<bool> callback);
}
