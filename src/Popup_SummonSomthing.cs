/*
 * On Awake, finds a UIButton on this object or its children and registers OnClickSummon as its
 * click handler. If there is no button, nothing is registered.
 */
using UnityEngine;

public class Popup_SummonSomthing : MonoBehaviour {

	private UIButton btOnclick;

	#region UnityMethod
	// Use this for initialization
	void Awake () {
		btOnclick = GetComponentInChildren<UIButton>();

		if (btOnclick)
		{
			EventDelegate delegate_btOnClick = new EventDelegate();
			// EventDelegate binds the handler by its method name string, so renaming OnClickSummon
			// breaks the binding silently.
			delegate_btOnClick.Set(this,"OnClickSummon");
			btOnclick.onClick.Add(delegate_btOnClick);
		}
	}
	#endregion UnityMethod

	#region Private Method
	void OnClickSummon ()
	{

	}
	#endregion Private Method
}
