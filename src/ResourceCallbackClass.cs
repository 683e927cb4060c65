/*
 * Hooks CallbackResource to the player's resource-change event while enabled; subclasses override
 * it to react to changes.
 */
using UnityEngine;

public class ResourceCallbackClass : MonoBehaviour {
	void OnEnable()
	{
		MonoSingleInstance<AccountManager>.Instance.Player.callback_SetResource		+= CallbackResource;
	}
	void OnDisable()
	{
		MonoSingleInstance<AccountManager>.Instance.Player.callback_SetResource		-= CallbackResource;
	}

	protected virtual void CallbackResource()
	{
		
	}
}
