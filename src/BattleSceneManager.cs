/*
 * Exposes one public bIsCleared flag on a class derived from SingleInstance.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using LitJson;

public class BattleSceneManager : SingleInstance<BattleSceneManager>
{
	public bool bIsCleared;
}
