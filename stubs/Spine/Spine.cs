// Stands in for the Spine runtime (AnimationState, Skeleton, SkeletonData, Animation, Event, Bone), with the game's own additions to it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length) Array.Resize(ref Items, Count * 2 + 1);
			Items[Count++] = item;
		}

		public void Clear(bool clearArray)
		{
			Array.Clear(Items, 0, Items.Length);
			Count = 0;
		}
	}

	public class EventData
	{
		public string Name;
	}

	public class Event
	{
		public EventData Data;
		public override string ToString() { return Data.Name; }
	}

	public interface Timeline { }

	public class EventTimeline : Timeline
	{
		public Event[] Events = new Event[0];
	}

	public class Animation
	{
		public string name;
		public string Name { get { return name; } }
		public float Duration;
		public ExposedList<Timeline> Timelines;
		public Animation(string name, ExposedList<Timeline> timelines, float duration) { this.name = name; Timelines = timelines; Duration = duration; }
	}

	public class Bone
	{
		public string name;
		public float x, worldX, worldY;
		public float WorldY { get { return worldY; } }
		public override string ToString() { return name; }
		public Vector3 GetWorldPosition(Transform parentTransform) { return parentTransform.TransformPoint(new Vector3(worldX, worldY)); }
	}

	// Without skeleton files every named animation exists, lasts DefaultDuration seconds and has no events; the bones are those of the
	// placeholder skeleton (Resources/Spine/Placeholder, in Spine's JSON form) that stands in for the missing ones.
	public class SkeletonData
	{
		public const float DefaultDuration = 1f;
		Dictionary<string, Animation> made = new Dictionary<string, Animation>();
		static string[] bones;

		public string[] BoneNames
		{
			get
			{
				if (bones != null) return bones;
				SimpleJSON.JSONNode list = SimpleJSON.JSON.Parse(Resources.Load<TextAsset>("Spine/Placeholder").text)["bones"];
				bones = new string[list.Count];
				for (int i = 0; i < list.Count; i++) bones[i] = list[i]["name"].Value;
				return bones;
			}
		}

		public Animation FindAnimation(string animationName)
		{
			if (string.IsNullOrEmpty(animationName)) return null;
			Animation a;
			if (!made.TryGetValue(animationName, out a)) made[animationName] = a = new Animation(animationName, new ExposedList<Timeline>(), DefaultDuration);
			return a;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public ExposedList<Bone> Bones = new ExposedList<Bone>();
		public float r = 1, g = 1, b = 1, a = 1;
		public Skeleton(SkeletonData data)
		{
			Data = data;
			foreach (string name in data.BoneNames) Bones.Add(new Bone { name = name });
		}
		public void SetColor(Color color) { r = color.r; g = color.g; b = color.b; a = color.a; }
	}

	public class TrackEntry
	{
		public Animation animation;
		public Animation Animation { get { return animation; } }
		public float time;
		internal bool loop;
		internal bool ending;
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		// No animation holds events, so none is ever raised.
		public event EventDelegate Event { add { } remove { } }
		public event CompleteDelegate Complete;

		public ExposedList<Spine.Event> events = new ExposedList<Spine.Event>();
		public float TimeScale = 1;
		SkeletonData data;
		List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data) { this.data = data; }

		public Animation isExistAnimation(string animationName) { return data.FindAnimation(animationName); }

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

		public string GetAniName(int trackIndex)
		{
			TrackEntry entry = GetCurrent(trackIndex);
			return entry == null ? null : entry.animation.name;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = data.FindAnimation(animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
			return SetAnimation(trackIndex, animation, loop);
		}

		// The skeleton defines no animations by index, so any index plays an unnamed one of the default duration.
		public TrackEntry SetAnimation_AniIndex(int trackIndex, int animationIndex, bool loop)
		{
			return SetAnimation(trackIndex, new Animation("", new ExposedList<Timeline>(), SkeletonData.DefaultDuration), loop);
		}

		public TrackEntry SetAnimation_AniIndex(int trackIndex, int animationIndex, bool loop, ref bool started)
		{
			started = true;
			return SetAnimation_AniIndex(trackIndex, animationIndex, loop);
		}

		TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			ClearTrack(trackIndex);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			TrackEntry entry = new TrackEntry { animation = animation, loop = loop };
			tracks[trackIndex] = entry;
			if (Start != null) Start(this, trackIndex);
			return entry;
		}

		// End is raised while the entry is still current, as handlers read it.
		void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null || current.ending) return;
			current.ending = true;
			if (End != null) End(this, trackIndex);
			if (Live(trackIndex, current)) tracks[trackIndex] = null;
		}

		public void ClearTracks()
		{
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
			tracks.Clear();
		}

		// Runs the handler on the next Complete only.
		public void addCompleteDelegateOnce(CompleteDelegate handler)
		{
			CompleteDelegate once = null;
			once = (state, trackIndex, loopCount) => { Complete -= once; handler(state, trackIndex, loopCount); };
			Complete += once;
		}

		// The names of the animation's events that contain a key go into that key's list.
		public void FindSpineEvent(string animationName, params CharacterAction_Default.KeyValue[] keys)
		{
			Animation animation = data.FindAnimation(animationName);
			foreach (CharacterAction_Default.KeyValue key in keys)
			{
				KeyValuePair<string, List<string>> pair = key.keyVlaues;
				for (int i = 0; i < animation.Timelines.Count; i++)
				{
					EventTimeline timeline = animation.Timelines.Items[i] as EventTimeline;
					if (timeline == null) continue;
					foreach (Spine.Event e in timeline.Events)
						if (e.Data.Name.Contains(pair.Key)) pair.Value.Add(e.Data.Name);
				}
			}
		}

		bool Live(int trackIndex, TrackEntry entry) { return trackIndex < tracks.Count && tracks[trackIndex] == entry; }

		// Advances every track: raises Complete at the end of each loop, and ends a finished non-looping track.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null) continue;
				float last = entry.time, duration = entry.animation.Duration;
				entry.time += delta;
				bool complete = entry.loop ? duration > 0 && (int)(last / duration) < (int)(entry.time / duration) : entry.time >= duration;
				if (complete && Complete != null) Complete(this, i, duration > 0 ? (int)(entry.time / duration) : 1);
				if (Live(i, entry) && !entry.loop && entry.time >= duration) ClearTrack(i);
			}
		}
	}
}
