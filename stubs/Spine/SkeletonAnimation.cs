// Stand-in for Spine's runtime (Spine.Unity.SkeletonAnimation and its AnimationState): keeps the animation set on each track; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		public readonly Dictionary<int, string> tracks = new Dictionary<int, string>();
		public readonly Dictionary<int, bool> loops = new Dictionary<int, bool>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			tracks[trackIndex] = animationName;
			loops[trackIndex] = loop;
		}

		public void SetEmptyAnimation(int trackIndex, float mixDuration)
		{
			tracks.Remove(trackIndex);
			loops.Remove(trackIndex);
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Spine.AnimationState state = new Spine.AnimationState();
	}
}
