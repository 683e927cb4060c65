/*
 * Keeps a static registry from scenario key strings to the objects tagged with them. Scenario code
 * finds a target with ScenarioObj and draws a pulsing guide circle on it with Focus.
 * IsEnableActive picks how long an object is registered. When false, the object is listed from
 * Awake until OnDestroy, even while inactive; when true, it is listed only while enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ScenarioTargetObj : Common_Cached
{
	/// <summary>
	/// Static, so it lasts across scene loads; entries leave only through Disable.
	/// </summary>
	static Dictionary<string, List<ScenarioTargetObj>> ScenarioTargetList = new Dictionary<string, List<ScenarioTargetObj>>();
	
	public string[] ScenarioKeys;
	private UISprite FocusTargetSprite;

	void Awake()
	{
		if(!IsEnableActive)
		{
			Active();
		}
	}


	public bool IsEnableActive = false;

	void OnEnable()
	{
		if(IsEnableActive)
		{
			Active();	
		}
	}


	void OnDisable()
	{		
		if(IsEnableActive)
		{
			Disable();
		}
	}

	void OnDestroy()
	{
		if(!IsEnableActive)
		{
			Disable();
		}
	}

	private void Active()
	{		
		for(int i=0;i<ScenarioKeys.Length;i++)
		{
			if(!ScenarioTargetList.ContainsKey(ScenarioKeys[i]))
			{
				ScenarioTargetList.Add(ScenarioKeys[i], new List<ScenarioTargetObj>());
			}

			// A key repeated in ScenarioKeys lists the object twice; Disable removes one entry per
			// occurrence, so the counts stay matched.
			ScenarioTargetList[ScenarioKeys[i]].Add(this);
		}
	}

	private void Disable()
	{
		for(int i=0;i<ScenarioKeys.Length;i++)
		{
			ScenarioTargetList[ScenarioKeys[i]].Remove(this);
		}
	}

	/// <summary>
	/// Returns the index-th object registered under key, in registration order, or null when the
	/// key is unknown or has too few entries.
	/// </summary>
	public static ScenarioTargetObj ScenarioObj(string key, int index = 0)
	{
		if(ScenarioTargetList.ContainsKey(key) && ScenarioTargetList[key].Count > index)
		{
			return ScenarioTargetList[key][index];
		}
		
		return null;
	}

    /// <summary>
    /// True replaces any existing circle with a new one; false destroys the circle and clears the
    /// reference.
    /// </summary>
    public void Focus(bool data)
    {
        if (data)
        {
            if (FocusTargetSprite != null)
            {
                Destroy(FocusTargetSprite.cachedGameObject);
            }

			const string atlasName = "UI_Todo_Atlas";
			UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName,atlasName, true, false);
            FocusTargetSprite = NGUITools.AddSprite(cachedGameObject, atlas, "guide_circle", int.MaxValue);
            UIWidget mainWidget = GetComponent<UIWidget>();
            if (mainWidget != null)
            {
                FocusTargetSprite.depth = mainWidget.depth+1;
                // The circle is a square 20 larger than the widget's longer side, one depth above
                // it: a 100 by 40 widget gets a 120 by 120 circle.
                int SizeValue = Mathf.Max(mainWidget.width + 20, mainWidget.height + 20);
                FocusTargetSprite.width = SizeValue;
                FocusTargetSprite.height = SizeValue;
            }
            FocusTargetSprite.cachedGameObject.SetActive(data);

            iTween.Stop(FocusTargetSprite.cachedGameObject);

            // Each second the circle grows to 1.5 times its size while fading from 1 to 0, then
            // starts over.
            Hashtable ScaleHash = new Hashtable();
            ScaleHash.Add("islocal", true);
            ScaleHash.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
            ScaleHash.Add("time", 1f);
            ScaleHash.Add("easetype", iTween.EaseType.easeOutQuart);
            ScaleHash.Add("looptype", iTween.LoopType.loop);

            iTween.ScaleTo(FocusTargetSprite.cachedGameObject, ScaleHash);

            Hashtable AlphaHash = new Hashtable();
            AlphaHash.Add("islocal", true);
            AlphaHash.Add("time", 1f);
            AlphaHash.Add("easetype", iTween.EaseType.easeInQuart);
            AlphaHash.Add("looptype", iTween.LoopType.loop);
            AlphaHash.Add("from", 1f);
            AlphaHash.Add("to", 0f);
            AlphaHash.Add("onupdate", "onUpdateAlpha");
            AlphaHash.Add("onupdatetarget", cachedGameObject);
            iTween.ValueTo(FocusTargetSprite.cachedGameObject, AlphaHash);
        }
        else
        {
            if (FocusTargetSprite != null)
            {
                Destroy(FocusTargetSprite.cachedGameObject);
                FocusTargetSprite = null;
            }
        }
    }

    /// <summary>
    /// Skips the update when no circle is set.
    /// </summary>
    private void onUpdateAlpha(float value)
    {
        if (FocusTargetSprite != null)
        {
            FocusTargetSprite.alpha = value;
        }
    }
}
