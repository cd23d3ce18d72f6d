// Stand-in for UnityEngine.AnimationClip and RuntimeAnimatorController: named clips of a length the host gives, gathered in a controller.
namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        /// Host side: e.g. new AnimationClip { name = "Bloom", length = 2f }.
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly AnimationClip[] m_Clips;

        /// Host side: a controller whose states play these clips, each state named as its clip.
        public RuntimeAnimatorController(params AnimationClip[] clips)
        {
            m_Clips = clips ?? new AnimationClip[0];
        }

        public AnimationClip[] animationClips => (AnimationClip[])m_Clips.Clone();
    }
}
