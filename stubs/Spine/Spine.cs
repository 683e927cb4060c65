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
			if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Count * 2));
			Items[Count++] = item;
		}

		public void Clear(bool clearArray = true)
		{
			if (clearArray) Array.Clear(Items, 0, Items.Length);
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
		public float Time;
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

	// Without skeleton files every named animation exists, lasts DefaultDuration seconds and has no events, unless defined in Animations.
	public class SkeletonData
	{
		public const float DefaultDuration = 1f;
		public ExposedList<Animation> Animations = new ExposedList<Animation>();
		Dictionary<string, Animation> made = new Dictionary<string, Animation>();

		public Animation FindAnimation(string animationName)
		{
			if (string.IsNullOrEmpty(animationName)) return null;
			for (int i = 0; i < Animations.Count; i++)
				if (Animations.Items[i].name == animationName) return Animations.Items[i];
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
		public Skeleton(SkeletonData data) { Data = data; }
		public void SetColor(Color color) { r = color.r; g = color.g; b = color.b; a = color.a; }
	}

	public class TrackEntry
	{
		public Animation animation;
		public Animation Animation { get { return animation; } }
		public float time;
		internal float lastTime;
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
		public event EventDelegate Event;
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

		// Plays the skeleton's animation at that index; past the ones it defines, an unnamed one of the default duration.
		public TrackEntry SetAnimation_AniIndex(int trackIndex, int animationIndex, bool loop)
		{
			Animation animation = animationIndex < data.Animations.Count ? data.Animations.Items[animationIndex] : new Animation("", new ExposedList<Timeline>(), SkeletonData.DefaultDuration);
			return SetAnimation(trackIndex, animation, loop);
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
		public void ClearTrack(int trackIndex)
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

		// Advances every track: raises the events passed, Complete at the end of each loop, and ends a finished non-looping track.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null) continue;
				entry.lastTime = entry.time;
				entry.time += delta;
				float duration = entry.animation.Duration;
				float last = entry.lastTime, now = entry.time;
				if (entry.loop && duration > 0) { last %= duration; now = last + delta; }
				events.Clear(false);
				for (int t = 0; t < entry.animation.Timelines.Count; t++)
				{
					EventTimeline timeline = entry.animation.Timelines.Items[t] as EventTimeline;
					if (timeline == null) continue;
					foreach (Spine.Event e in timeline.Events)
						if (e.Time >= last && e.Time < now || entry.loop && duration > 0 && e.Time < now - duration) events.Add(e);
				}
				for (int n = 0; n < events.Count && Live(i, entry); n++)
					if (Event != null) Event(this, i, events.Items[n]);
				if (!Live(i, entry)) continue;
				bool complete = entry.loop ? duration > 0 && (int)(entry.lastTime / duration) < (int)(entry.time / duration) : entry.time >= duration;
				if (complete && Complete != null) Complete(this, i, duration > 0 ? (int)(entry.time / duration) : 1);
				if (Live(i, entry) && !entry.loop && entry.time >= duration) ClearTrack(i);
			}
		}
	}
}
