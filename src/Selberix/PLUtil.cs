/*
 * copyText posts a call to a Java clipboard helper onto the Android UI thread and returns without
 * waiting for it. readCopyText calls the helper directly on the calling thread and returns its
 * string.
 */
using UnityEngine;

namespace Selberix
{
	public class PLUtil
	{

		public PLUtil () {
		}

		public static void copyText(string text)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaClass clipClass = new AndroidJavaClass("com.selberix.util.MyClipboardManager");
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				clipClass.CallStatic("copyText", text);
			}));

		}

		public static string readCopyText()
		{
			AndroidJavaClass clipClass = new AndroidJavaClass("com.selberix.util.MyClipboardManager");
			return clipClass.CallStatic<string>("readCopyText");
		}


	}
}
