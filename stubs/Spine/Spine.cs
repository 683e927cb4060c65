// Stands in for the Spine runtime (AnimationState, Skeleton, SkeletonData, Animation, Event, Bone), with the game's own additions to it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];
		public int Count;

		public void Clear(bool clearArray)
		{
			// Clears the whole array whether or not clearArray is set, unlike Spine's ExposedList,
			// which leaves the items in place when it is false.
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

	// A skeleton's data from Spine's JSON form: its bones (placed by their x, y down the parent chain) and its animations, each
	// lasting up to its last key and holding its events. An animation the data does not name exists too, lasting DefaultDuration
	// seconds, without events.
	public class SkeletonData
	{
		public const float DefaultDuration = 1f;
		Dictionary<string, Animation> made = new Dictionary<string, Animation>();
		internal readonly List<Bone> bones = new List<Bone>();

		public SkeletonData() { }

		public SkeletonData(string json)
		{
			SimpleJSON.JSONNode root = SimpleJSON.JSON.Parse(json);
			Dictionary<string, Bone> byName = new Dictionary<string, Bone>();
			SimpleJSON.JSONNode boneList = root["bones"];
			for (int i = 0; boneList != null && i < boneList.Count; i++)
			{
				SimpleJSON.JSONNode b = boneList[i];
				Bone parent = b["parent"] != null && byName.ContainsKey(b["parent"].Value) ? byName[b["parent"].Value] : null;
				Bone bone = new Bone { name = b["name"].Value, x = b["x"].AsFloat };
				// World positions here are only the sum of x and y down the parent chain, with no
				// rotation or scale, and are set once at load; Spine works them out from each
				// bone's full transform when the skeleton updates its world transform.
				bone.worldX = (parent == null ? 0 : parent.worldX) + bone.x;
				bone.worldY = (parent == null ? 0 : parent.worldY) + b["y"].AsFloat;
				byName[bone.name] = bone;
				bones.Add(bone);
			}
			SimpleJSON.JSONNode animations = root["animations"];
			for (int i = 0; animations != null && i < animations.Count; i++)
			{
				SimpleJSON.JSONNode a = animations[i];
				EventTimeline timeline = new EventTimeline();
				List<Event> events = new List<Event>();
				for (int j = 0; a["events"] != null && j < a["events"].Count; j++)
					events.Add(new Event { Data = new EventData { Name = a["events"][j]["name"].Value }, Time = a["events"][j]["time"].AsFloat });
				timeline.Events = events.OrderBy(e => e.Time).ToArray();
				ExposedList<Timeline> timelines = new ExposedList<Timeline> { Items = new Timeline[] { timeline }, Count = 1 };
				made[animations[i].Key] = new Animation(animations[i].Key, timelines, LastKey(a));
			}
		}

		static float LastKey(SimpleJSON.JSONNode node)
		{
			float last = node["time"] != null ? node["time"].AsFloat : 0;
			if (node is SimpleJSON.JSONArray || node is SimpleJSON.JSONClass)
				for (int i = 0; i < node.Count; i++) last = Math.Max(last, LastKey(node[i]));
			return last;
		}

		public Animation FindAnimation(string animationName)
		{
			if (string.IsNullOrEmpty(animationName)) return null;
			Animation a;
			// A name the data lacks gives a new empty animation of DefaultDuration here, unlike
			// Spine, whose FindAnimation returns null for it, so SetAnimation below throws only
			// for a null or empty name.
			if (!made.TryGetValue(animationName, out a)) made[animationName] = a = new Animation(animationName, new ExposedList<Timeline>(), DefaultDuration);
			return a;
		}

		// The art is not shipped: a skeleton without data of its own is built from the placeholder that the project ships.
		static SkeletonData placeholder;
		public static SkeletonData Placeholder
		{
			get
			{
				if (placeholder == null)
				{
					TextAsset file = Resources.Load<TextAsset>("SpineAni/ChaSkeletonData");
					placeholder = file != null && file.text.Length > 0 ? new SkeletonData(file.text) : new SkeletonData();
				}
				return placeholder;
			}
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
			// Bones are copied flat, with no parent links, unlike Spine's Skeleton, whose bones
			// keep their parents.
			Bones.Items = data.bones.Select(b => new Bone { name = b.name, x = b.x, worldX = b.worldX, worldY = b.worldY }).ToArray();
			Bones.Count = Bones.Items.Length;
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

		// Advances every track: raises the events passed on the way, Complete at the end of each loop, and ends a finished
		// non-looping track.
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null) continue;
				float last = entry.time, duration = entry.animation.Duration;
				entry.time += delta;
				RaiseEvents(i, entry, last);
				if (!Live(i, entry)) continue;
				bool complete = entry.loop ? duration > 0 && (int)(last / duration) < (int)(entry.time / duration) : last < duration && entry.time >= duration || duration <= 0;
				if (complete && Complete != null) Complete(this, i, duration > 0 ? (int)(entry.time / duration) : 1);
				if (Live(i, entry) && !entry.loop && entry.time >= duration) ClearTrack(i);
			}
		}

		// The events keyed in (last, now] of the entry's time, each loop's over again.
		void RaiseEvents(int trackIndex, TrackEntry entry, float last)
		{
			Animation animation = entry.animation;
			float duration = animation.Duration;
			for (int t = 0; t < animation.Timelines.Count; t++)
			{
				EventTimeline timeline = animation.Timelines.Items[t] as EventTimeline;
				if (timeline == null) continue;
				for (float loopStart = entry.loop && duration > 0 ? (float)Math.Floor(last / duration) * duration : 0; loopStart <= entry.time; loopStart += duration)
				{
					foreach (Spine.Event e in timeline.Events)
					{
						float at = loopStart + e.Time;
						if (at <= last && !(last == 0 && at == 0) || at > entry.time) continue;
						if (Event != null) Event(this, trackIndex, e);
						if (!Live(trackIndex, entry)) return;
					}
					if (!entry.loop || duration <= 0) break;
				}
			}
		}
	}
}
