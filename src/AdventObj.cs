/*
 * Caches its own SkeletonAnimation on Start and does nothing else.
 */
using UnityEngine;
using Spine;

public class AdventObj : MonoBehaviour {

	SkeletonAnimation _skanim;

	void Start()
	{
		_skanim = GetComponent<SkeletonAnimation>();
	}

	void Update () 
	{
	}

}
