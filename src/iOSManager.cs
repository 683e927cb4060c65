/*
 * Fills the platform contract with stubs: UserKey is null, and Login and Purchase never call back.
 */
using UnityEngine;
using System;

public class iOSManager : MonoSingleInstance<iOSManager>, CommonPlatform
{
    public string UserKey
    {
        get { return null; }
    }

    public void Login( Action callback )
    {
        
    }

    public void Purchase( string Id, Action<bool> callback )
    {
        
    }
}
