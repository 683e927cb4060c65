/*
 * On Start, bootstraps the scenario scene: marks the asset bundle manager as initialized, loads
 * the string bundle, and opens the scenario maker on scenario "0_0".
 */
using UnityEngine;


public class ScenarioReady : MonoBehaviour
{
	void Start() 
	{
		AssetBundleManager bundleManager = MonoSingleInstance<AssetBundleManager>.Instance;
		bundleManager.IsInit = true;

		GameManager gameManager = SingleInstance<GameManager>.Instance;
		// 언어팩 초기화
		SingleInstance<StringManager>.Instance.InitResourceBundle();

		ScenarioMaker popup_scenariomaker = PopupInstance<ScenarioMaker>.Show();
		popup_scenariomaker.SetScenario("0_0", null, true);
	}
}
