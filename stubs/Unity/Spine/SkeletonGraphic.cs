// Stands in for Spine's SkeletonGraphic: a UI skeleton renderer that only keeps its settings and animation state (no drawing).
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float timeScale = 1;

        // Not serialized: each instance (and clone) gets its own state.
        Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { if (state == null) state = new Spine.AnimationState(); return state; }
        }

        // Rebuilds the skeleton with initialSkinName; the animation state starts anew (current tracks are lost).
        public void Initialize(bool overwrite)
        {
            if (overwrite || state == null) state = new Spine.AnimationState();
        }
    }
}
