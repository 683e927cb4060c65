/*
 * Data for one scenario focus entry, set through the public constructor; the protected one leaves
 * the fields at their defaults.
 */
using UnityEngine;

public class ScenarioFocusInfo
{
	public string FocusKey;
	public int FocusIndex;
    public bool IsEnableScenarioManagerAdd;
    protected ScenarioFocusInfo()
    {

    }

	public ScenarioFocusInfo(string _FocusKey, int _FocusIndex, bool _IsEnableScenarioManagerAdd)
    {
        FocusKey = _FocusKey;
		FocusIndex = _FocusIndex;
        IsEnableScenarioManagerAdd = _IsEnableScenarioManagerAdd;
    }
}
