/*
 * Holds one web request's URL, form fields and retry count. StartApi sends a plain URL request
 * when no fields are set and a form post otherwise. Each retry adds to the count until
 * IsMaxTryCount is reached.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class WWWEx
{
	public enum ENUM_PROGRESS_TYPE
	{
		API,
		DOWNLOAD,
		IMAGE,
		UNZIP,
		COMPLETE
	}

	const int MaxTryCount = 3;

	public ENUM_PROGRESS_TYPE ProgressType;
	public System.Action<JSONNode> ResponseCallback;
	public bool WWWLoading;
	public bool IsUpdateAlarm;
	public string ImagePath;

	string Url;
	Dictionary<string, string> Datas;
	int TryCount;

	public WWW WWWInfo { get; private set; }

	public bool IsMaxTryCount
	{
		// Starting with IsRetry false and then retrying three times brings TryCount to 3, which
		// reaches the maximum.
		get { return TryCount >= MaxTryCount; }
	}

	public void ResetTryCount()
	{
		TryCount = 0;
	}

	public void setWWWInfo(string url, Dictionary<string, string> datas, bool isUpdateAlarm)
	{
		Url = url;
		Datas = datas;
		IsUpdateAlarm = isUpdateAlarm;
	}

	public void StartApi(bool IsRetry)
	{
		if (IsRetry)
			TryCount++;

		// A null Datas sends no form; an empty dictionary still sends an empty form.
		if (Datas == null)
		{
			WWWInfo = new WWW(Url);
		}
		else
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> data in Datas)
				form.AddField(data.Key, data.Value);
			WWWInfo = new WWW(Url, form);
		}
	}
}
