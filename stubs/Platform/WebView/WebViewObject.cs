// Stands in for the in-app web view plug-in component: it takes the page and visibility it is given and shows nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void Init(string name, Action<string> callback, bool transparent) { }
	public void SetVisibility(bool visibility) { }
	public void LoadURL(string url) { }
	public void EvaluateJS(string js) { }
	public void GoBack() { }
}
