/*
 * Once started, CheckMemoryRoutine polls every second. Outside the battle scene and the scenario
 * tutorial, it asks PopupManager to unload unused assets when allocated memory reaches
 * CheckLowMemory. ReceivedMemoryWarning separately purges AssetBundleManager resources.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Profiling;

public class MemoryManager : MonoSingleInstance<MemoryManager>
{
	private const float WaitDelayTime = 300f;

	private const float LowDelayTime = 300f;

	private const float MidiumDelayTime = 300f;

	private const uint CheckLowMemory = 104857600u;

	private const uint CheckMidiumMemory = 146800640u;

	private const uint CheckHighMemory = 188743680u;

	private float UnLoadTime = -1f;

	/// <summary>
	/// The routine skips its check until this time; the starting value of -1 lets the first poll
	/// run.
	/// </summary>
	private float CheckUnloadTime = -1f;

	private void Start()
	{
	}

	private void ReceivedMemoryWarning()
	{
		MonoSingleInstance<AssetBundleManager>.Instance.PurgeResource();
	}

	private IEnumerator CheckMemoryRoutine()
	{
		while (true)
		{
			if (Scene.FocusSceneName.CompareTo(Scene.BattleSceneName) != 0 && !SingleInstance<GameManager>.Instance.IsScenarioTutorialOn && Time.realtimeSinceStartup >= CheckUnloadTime)
			{
				uint totalAllocatedMemory = Profiler.GetTotalAllocatedMemory();
				bool isLow = false;
				if (totalAllocatedMemory >= 104857600)
				{
					isLow = true;
				}
				if (isLow)
				{
					SingleInstance<PopupManager>.Instance.UnloadUnUsedAsset();
				}
				// At or above CheckHighMemory, the next check happens on the next one-second poll;
				// below it, checks wait 300 seconds.
				if (totalAllocatedMemory >= 188743680)
				{
					CheckUnloadTime = Time.realtimeSinceStartup;
				}
				else if (totalAllocatedMemory >= 104857600)
				{
					CheckUnloadTime = Time.realtimeSinceStartup + 300f;
				}
				else
				{
					CheckUnloadTime = Time.realtimeSinceStartup + 300f;
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
