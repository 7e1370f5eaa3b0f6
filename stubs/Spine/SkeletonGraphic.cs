// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonGraphic's AnimationState keeps each track's clip; nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public string Name { get; private set; }

		public Animation(string name)
		{
			Name = name;
		}
	}

	public class TrackEntry
	{
		public Animation Animation { get; private set; }
		public bool Loop { get; set; }

		internal TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		/// <summary>Starts the clip on the track from its beginning: a new entry replaces the track's current one.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(new Animation(animationName), loop);
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			tracks.TryGetValue(trackIndex, out entry);
			return entry;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.MonoBehaviour
	{
		readonly Spine.AnimationState state = new Spine.AnimationState();

		public Spine.AnimationState AnimationState
		{
			get { return state; }
		}
	}
}
