using UnityEngine;

[ExecuteInEditMode]
public class StateControlComponent : Common_Cached
{
    public string strEnableKey;

    void Awake()
    {
        if (strEnableKey == null)
        {
            strEnableKey = gameObject.name;
        }
    }
}
