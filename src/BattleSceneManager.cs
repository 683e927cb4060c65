using UnityEngine;
using UnityEngine.UI;
using jp.ixvorio.kube.enter;
using jp.ixvorio.kube.resource;
using SimpleJSON;
using jp.ixvorio.kube.tutorial;
using LitJson;

public class BattleSceneManager : SingleInstance<BattleSceneManager>
{
	/// <summary>
	/// Set once the current battle stage has been cleared; only the flag is kept here.
	/// </summary>
	public bool bIsCleared;
}
