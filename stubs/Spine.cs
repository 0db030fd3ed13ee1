// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton data or art. Animations are named
// placeholders one second long; at each end the state raises Event (named after the animation), then
// Complete. Only the types the game's own Spine files name and the members the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class SpineAnimation
	{
		public string name;

		public SpineAnimation (string name)
		{
			this.name = name;
		}
	}

	public class EventData
	{
		public string Name { get; private set; }

		public EventData (string name)
		{
			Name = name;
		}
	}

	public class Event
	{
		public EventData Data { get; private set; }

		public Event (EventData data)
		{
			Data = data;
		}
	}

	public class TrackEntry
	{
		public SpineAnimation animation;
		internal bool loop;
		internal float delay;		// start time after the previous entry's start
		internal float trackTime;	// time since this entry started (negative while it waits)
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate (TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate (TrackEntry trackEntry, Event e);

		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;

		const float duration = 1;	// every placeholder animation lasts one second
		Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry> ();
		Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>> ();

		List<TrackEntry> queue (int trackIndex)
		{
			List<TrackEntry> q;
			if (!queued.TryGetValue (trackIndex, out q))
				queued [trackIndex] = q = new List<TrackEntry> ();
			return q;
		}

		public TrackEntry SetAnimation (int trackIndex, string animationName, bool loop)
		{
			queue (trackIndex).Clear ();
			TrackEntry entry = new TrackEntry { animation = new SpineAnimation (animationName), loop = loop };
			current [trackIndex] = entry;
			return entry;
		}

		// As in Spine: a delay > 0 counts from the previous entry's start; a delay <= 0 from its end
		// (the end of its running loop when it loops).
		public TrackEntry AddAnimation (int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { animation = new SpineAnimation (animationName), loop = loop };
			List<TrackEntry> q = queue (trackIndex);
			TrackEntry last = q.Count > 0 ? q [q.Count - 1] : null;
			if (last == null)
				current.TryGetValue (trackIndex, out last);
			if (last == null) {
				entry.trackTime = -System.Math.Max (delay, 0);
				current [trackIndex] = entry;
				return entry;
			}
			if (delay <= 0) {
				float played = System.Math.Max (last.trackTime, 0);
				delay += last.loop ? duration * (1 + (int)(played / duration)) : System.Math.Max (duration, played);
			}
			entry.delay = delay;
			q.Add (entry);
			return entry;
		}

		internal void update (float dt)
		{
			foreach (int track in new List<int> (current.Keys)) {
				TrackEntry entry = current [track];
				float prev = entry.trackTime;
				entry.trackTime += dt;
				while (entry != null) {
					List<TrackEntry> q = queue (track);
					TrackEntry next = q.Count > 0 ? q [0] : null;
					float upTo = next != null ? System.Math.Min (entry.trackTime, next.delay) : entry.trackTime;
					// Each end of the animation passed in (prev, upTo].
					int first = prev < 0 ? 1 : (int)(prev / duration) + 1;
					int lastEnd = upTo < 0 ? 0 : (int)(upTo / duration);
					if (!entry.loop)
						lastEnd = System.Math.Min (lastEnd, 1);
					for (int k = first; k <= lastEnd; k++) {
						if (Event != null)
							Event (entry, new Event (new EventData (entry.animation.name)));
						if (Complete != null)
							Complete (entry);
						if (current [track] != entry)
							break;		// a handler set a new animation
					}
					if (current [track] != entry || next == null || entry.trackTime < next.delay)
						break;
					q.RemoveAt (0);
					next.trackTime = entry.trackTime - next.delay;
					current [track] = next;
					entry = next;
					prev = 0;
				}
			}
		}
	}

	public class Skin
	{
		public string Name { get; private set; }

		public Skin (string name)
		{
			Name = name;
		}
	}

	public class Skeleton
	{
		public Skin Skin { get; private set; }

		public void SetSkin (string skinName)
		{
			Skin = new Skin (skinName);
		}

		public void SetSlotsToSetupPose ()
		{
		}
	}

	public class ExposedList<T>
	{
	}

	public class RegionAttachment
	{
	}

	public class MeshAttachment
	{
	}

	public class BoundingBoxAttachment
	{
	}

	public class PathAttachment
	{
	}

	public class PointAttachment
	{
	}

	public class ClippingAttachment
	{
	}

	public class AtlasPage
	{
	}
}

namespace Spine.Unity
{
	public class SkeletonDataAsset
	{
	}

	public class SkeletonRenderer
	{
	}

	public class MeshGenerator
	{
	}

	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		public string initialSkinName;
		[NotCopied] AnimationState state;
		[NotCopied] Skeleton skeleton;

		public AnimationState AnimationState {
			get {
				if (state == null)
					state = new AnimationState ();
				return state;
			}
		}

		public Skeleton Skeleton {
			get {
				if (skeleton == null)
					skeleton = new Skeleton ();
				return skeleton;
			}
		}

		// Runs only while the object is active.
		void Update ()
		{
			if (state != null)
				state.update (Time.deltaTime);
		}
	}
}
