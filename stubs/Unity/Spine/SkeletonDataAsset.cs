// Stands in for Spine's SkeletonDataAsset: an empty asset type (no skeleton data is loaded).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
    }
}
