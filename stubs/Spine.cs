// Stand-in for the Spine runtime (a renderer, plain): SkeletonAnimation's skeleton and animation state
// record the current skin and animation, and are ready once the component has woken.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string Skin;
        public void SetSkin(string skinName) => Skin = skinName;
        public void SetSlotsToSetupPose() { }
    }

    public class AnimationState
    {
        public string Animation;
        public void SetAnimation(int trackIndex, string animationName, bool loop) => Animation = animationName;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton;
        public AnimationState AnimationState;

        void Awake()
        {
            skeleton = new Skeleton();
            AnimationState = new AnimationState();
        }
    }
}
