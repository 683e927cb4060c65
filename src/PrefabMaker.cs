/*
 * Holds a bundle name and a prefab name as private fields.
 */
using UnityEngine;

public class PrefabMaker  {

	private string bundleName;
	private string prefabName;

}
