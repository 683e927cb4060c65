/*
 * Downloads localized text from the server and loads it into an in-memory table for lookups.
 * RequestLocale starts Request, which fetches a category list; the second RequestLocale coroutine
 * then downloads each category in order and hands each body to DBManager.setLocaleData through
 * UpdateLocale. Only after every category succeeds does it store the game version and the server's
 * Date header in PlayerPrefs, rebuild textDic from LOCALE_DATA through InitTable, and run the
 * finish callback. Failed downloads retry on their own until MaxTryCount is reached, then ask the
 * player to reconnect or quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

public class LocaleManager : MonoSingleInstance<LocaleManager>
{
	/// <summary>
	/// The outer key is the row's type and the inner key is the row's key. getText upper-cases its
	/// arguments, so lookups match only entries stored in upper case.
	/// </summary>
	private Dictionary<string, Dictionary<string, string>> textDic;

	/// <summary>
	/// Holds the Date header from the latest category-list response. Request clears it on each
	/// attempt, and SaveLastModified persists it only after a full successful download.
	/// </summary>
	private static string saveLastModifed;

	private UILabel progressLabel;

	private int MaxTryCount;

	private static string LastModifiedKey
	{
		get
		{
			return string.Format("locale-last-modified-{0}", GetLocaleCode(SingleInstance<GameManager>.Instance.GameLanguage));
		}
	}

	private static string LastVersionKey
	{
		get
		{
			return string.Format("locale-last-version-{0}", GetLocaleCode(SingleInstance<GameManager>.Instance.GameLanguage));
		}
	}

	private static string LastModified
	{
		get
		{
			string @string = PlayerPrefs.GetString(LastVersionKey);
			string text = PlayerPrefs.GetString(LastModifiedKey);
			// Falls back to the Unix epoch in RFC 1123 form when nothing is stored or the stored
			// version differs from the current GameVersion. A new game version therefore sends the
			// oldest possible Last-Modified.
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(@string) || @string.CompareTo(SingleInstance<GameManager>.Instance.GameVersion) != 0)
			{
				DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
				text = dateTime.ToUniversalTime().ToString("r");
			}
			return text;
		}
	}

	public static string Route => SingleInstance<NetworkManager>.Instance.basicUrl + "game_locale/";

	private static string GetLocaleCode(string code)
	{
		switch (code)
		{
		case "kr":
			return "ko-kr";
		case "en":
			return "en-us";
		case "jp":
			return "ja-kr";
		case "id":
			return "id-id";
		case "cn":
			return "zh-cn";
		case "tw":
			return "zh-tw";
		default:
			return code;
		}
	}

	private void InitTable()
	{
		textDic = new Dictionary<string, Dictionary<string, string>>();
		string localeCode = GetLocaleCode(SingleInstance<GameManager>.Instance.GameLanguage);
		if (localeCode != null)
		{
			// Single quotes are doubled so the code can sit inside the quoted SQL literal below.
			localeCode = localeCode.Replace("'", "''");
		}
		DataTable dataTable = SingleInstance<DBManager>.Instance.MainDatabase.ExecuteQuery(string.Format("select * from LOCALE_DATA where locale = '{0}'", localeCode));
		foreach (DataRow row in dataTable.Rows)
		{
			string key = (string)row["type"];
			string key2 = (string)row["key"];
			string text = (string)row["text"];
			// Stored text holds a literal backslash followed by n, which becomes a real line break
			// here.
			text = text.Replace("\\n", Environment.NewLine);
			if (!textDic.ContainsKey(key))
			{
				textDic.Add(key, new Dictionary<string, string>());
			}
			// A repeated key within one type makes Dictionary.Add throw, which stops the load.
			textDic[key].Add(key2, text);
		}
	}

	public string getText(string type, string key)
	{
		// Lookups ignore the caller's casing because both parts are upper-cased. Returns null when
		// the type or key is absent. Throws if InitTable has not yet run, because textDic is still
		// null then.
		string key2 = type.ToUpper();
		string key3 = key.ToUpper();
		if (textDic.ContainsKey(key2) && textDic[key2].ContainsKey(key3))
		{
			return textDic[key2][key3];
		}
		return null;
	}

	public void RequestLocale(Action finishCallback, UILabel label)
	{
		progressLabel = label;
		setLocaleLabel(SingleInstance<StringManager>.Instance.getBuildString("LocaleMessage"));
		StartCoroutine(Request(finishCallback));
	}

	private IEnumerator Request(Action finishCallback, int tryCount = 0)
	{
		// Cleared first so a Date value from an earlier attempt is never saved alongside this
		// attempt's data.
		saveLastModifed = null;
		UnityEngine.Networking.UnityWebRequest unityWebRequest = UnityEngine.Networking.UnityWebRequest.Get(Route + "get_category.php");
		unityWebRequest.SetRequestHeader("Accept-Language", GetLocaleCode(SingleInstance<GameManager>.Instance.GameLanguage));
		unityWebRequest.SetRequestHeader("Last-Modified", LastModified);
		unityWebRequest.SetRequestHeader("X-Game-Version", SingleInstance<GameManager>.Instance.GameVersion);
		yield return unityWebRequest.Send();
		if (unityWebRequest.isDone && !unityWebRequest.isError)
		{
			string text = unityWebRequest.downloadHandler.text;
			// Kept for SaveLastModified. The X-Locale header becomes the locale argument for every
			// category write.
			saveLastModifed = unityWebRequest.GetResponseHeader("Date");
			string responseHeader = unityWebRequest.GetResponseHeader("X-Locale");
			SimpleJSON.JSONNode localeDic = SimpleJSON.JSONNode.Parse(text);
			Debug.Log(text);
			StartCoroutine(RequestLocale(localeDic, responseHeader, finishCallback));
		}
		else if (Application.internetReachability == NetworkReachability.NotReachable || tryCount >= MaxTryCount)
		{
			PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getBuildString("MessageNotConnect"), delegate
			{
				// Reconnect counts this as another try, but once MaxTryCount is reached it resets
				// to 0, giving a fresh round of automatic retries.
				tryCount = ((tryCount < MaxTryCount) ? (tryCount + 1) : 0);
				StartCoroutine(Request(finishCallback, tryCount));
			}, Application.Quit, SingleInstance<StringManager>.Instance.getBuildString("Reconnect"), SingleInstance<StringManager>.Instance.getBuildString("Quit"));
		}
		else
		{
			StartCoroutine(Request(finishCallback, tryCount + 1));
		}
	}

	/// <summary>
	/// A retry resumes at the failed category through nowIndex, in a new coroutine, while the
	/// current one breaks out with isSuccess false. Only the coroutine that reaches the end stores
	/// state and calls finishCallback. An empty list goes straight to that path.
	/// </summary>
	private IEnumerator RequestLocale(SimpleJSON.JSONNode localeDic, string locale, Action finishCallback, int tryCount = 0, int nowIndex = 0)
	{
		bool isSuccess = true;
		while (nowIndex < localeDic.Count)
		{
			setLocaleLabel(string.Format(SingleInstance<StringManager>.Instance.getBuildString("LocaleProgressMessage"), nowIndex + 1, localeDic.Count));
			UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get(Route + string.Format("get_locale.php?token={0}", localeDic[nowIndex].Value));
			request.SetRequestHeader("Accept-Language", GetLocaleCode(SingleInstance<GameManager>.Instance.GameLanguage));
			request.SetRequestHeader("Last-Modified", LastModified);
			request.SetRequestHeader("X-Game-Version", SingleInstance<GameManager>.Instance.GameVersion);
			yield return request.Send();
			// Checked before the response status, so losing the network aborts this category even
			// if the request completed.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				isSuccess = false;
				PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getBuildString("MessageNotConnect"), delegate
				{
					tryCount = ((tryCount < MaxTryCount) ? (tryCount + 1) : 0);
					StartCoroutine(RequestLocale(localeDic, locale, finishCallback, tryCount, nowIndex));
				}, Application.Quit, SingleInstance<StringManager>.Instance.getBuildString("Reconnect"), SingleInstance<StringManager>.Instance.getBuildString("Quit"));
				break;
			}
			if (request.isDone && !request.isError)
			{
				string text = request.downloadHandler.text;
				UpdateLocale(text, locale, localeDic[nowIndex].Key);
			}
			else
			{
				isSuccess = false;
				if (Application.internetReachability == NetworkReachability.NotReachable || tryCount >= MaxTryCount)
				{
					PopupInstance<Popup_Message>.Show().setPopupConfirm(SingleInstance<StringManager>.Instance.getBuildString("MessageNotConnect"), delegate
					{
						tryCount = ((tryCount < MaxTryCount) ? (tryCount + 1) : 0);
						StartCoroutine(RequestLocale(localeDic, locale, finishCallback, tryCount, nowIndex));
					}, Application.Quit, SingleInstance<StringManager>.Instance.getBuildString("Reconnect"), SingleInstance<StringManager>.Instance.getBuildString("Quit"));
				}
				else
				{
					StartCoroutine(RequestLocale(localeDic, locale, finishCallback, tryCount + 1, nowIndex));
				}
				break;
			}
			nowIndex++;
		}
		if (isSuccess)
		{
			// The stored version lets LastModified send the saved date next time; a version change
			// resets it to the epoch.
			PlayerPrefs.SetString(LastVersionKey, SingleInstance<GameManager>.Instance.GameVersion);
			SaveLastModified(isSuccess);
			InitTable();
			if (finishCallback != null)
			{
				finishCallback();
			}
		}
	}

	private static void UpdateLocale(string body, string locale, string type)
	{
		SimpleJSON.JSONNode data = SimpleJSON.JSONNode.Parse(body);
		SingleInstance<DBManager>.Instance.setLocaleData(data, locale, type);
	}

	private static void SaveLastModified(bool isSuccess)
	{
		if (isSuccess && !string.IsNullOrEmpty(saveLastModifed))
		{
			PlayerPrefs.SetString(LastModifiedKey, saveLastModifed);
		}
	}

	private void setLocaleLabel(string text)
	{
		if (progressLabel != null)
		{
			progressLabel.text = text;
		}
	}
}
