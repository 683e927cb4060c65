// Stands in for the Spine Unity runtime components (SkeletonRenderer, SkeletonAnimation, SkeletonDataAsset), with the game's own additions to them.
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

// The game's runtime keeps its components in the global namespace; its scripts still import Spine.Unity, which this marker provides.
namespace Spine.Unity
{
	internal static class Marker { }
}

public class SkeletonDataAsset : ScriptableObject
{
	public TextAsset skeletonJSON;
	SkeletonData data;

	// Read from its JSON; without one (the art is not shipped) it is the placeholder.
	public SkeletonData GetSkeletonData()
	{
		if (data == null) data = skeletonJSON != null && skeletonJSON.text.Length > 0 ? new SkeletonData(skeletonJSON.text) : SkeletonData.Placeholder;
		return data;
	}
}

// Draws nothing; holds the skeleton built from its data asset.
public class SkeletonRenderer : Common_Cached
{
	public enum SpineCurrentIndex { Normal, Gray }

	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;
	[NonSerialized] public MeshFilter meshFilter;
	public float WhiteValue;
	public Action CallbackReset;

	public Color SpineColor
	{
		get { return new Color(skeleton.r, skeleton.g, skeleton.b, skeleton.a); }
		set { skeleton.SetColor(value); }
	}

	public void SetNextShaderIndex(SpineCurrentIndex index) { }

	protected virtual void Awake() { Reset(); }

	public virtual void Reset()
	{
		if (meshFilter == null) meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null) meshFilter = gameObject.AddComponent<MeshFilter>();
		if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
		skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData() : SkeletonData.Placeholder);
	}

	public virtual void LateUpdate() { }
}

public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;
	public float customTimeScale = 1, timeScaleRate = 1;
	public bool IgnoreTimeScale, isSkeletonForceStop, isFreezStatus, isPreventBattleSpeedValue;
	[HideInInspector] public CreatureBasic ownerCreature;

	public string AnimationName
	{
		get
		{
			TrackEntry entry = state == null ? null : state.GetCurrent(0);
			return entry == null ? null : entry.animation.name;
		}
	}

	public class BonsParam
	{
		public string name;
		public BonsParam(string name) { this.name = name; }
	}

	// The animation that the prefab starts with on track 0 (none on a blank prefab), looped if it says so.
	[SerializeField] string _animationName;
	public bool loop;

	public override void Reset() { Reset(null); }

	// Rebuilds skeleton and state, plays initAction once on track 0 if given (else the prefab's own), then tells CallbackReset.
	public void Reset(string initAction)
	{
		base.Reset();
		state = new Spine.AnimationState(skeleton.Data);
		if (!string.IsNullOrEmpty(initAction)) state.SetAnimation(0, initAction, false);
		else if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
		if (CallbackReset != null) CallbackReset();
	}

	// Bones whose name contains the given one, in skeleton order.
	public List<Bone> FindBone(string boneName)
	{
		List<Bone> list = new List<Bone>();
		for (int i = 0; i < skeleton.Bones.Count; i++)
			if (skeleton.Bones.Items[i].name.Contains(boneName)) list.Add(skeleton.Bones.Items[i]);
		return list;
	}

	public Bone FindBonsOne(BonsParam param)
	{
		for (int i = 0; i < skeleton.Bones.Count; i++)
			if (skeleton.Bones.Items[i].name == param.name) return skeleton.Bones.Items[i];
		return null;
	}

	// A forced stop or a freeze holds the animation where it is.
	public virtual void Update()
	{
		if (isSkeletonForceStop || isFreezStatus) return;
		Update((IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * customTimeScale * timeScaleRate);
	}

	public virtual void Update(float deltaTime)
	{
		if (state != null) state.Update(deltaTime);
	}
}
