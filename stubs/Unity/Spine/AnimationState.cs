// Stands in for Spine's AnimationState: records the animation set on each track so a run can read it back.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public void ClearTracks() { tracks.Clear(); }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry e = new TrackEntry(trackIndex, new Animation(animationName), loop);
            tracks[trackIndex] = e;
            return e;
        }

        // The entry playing on that track, or null.
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry e;
            return tracks.TryGetValue(trackIndex, out e) ? e : null;
        }
    }
}
