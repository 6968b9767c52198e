// Stands in for Spine's TrackEntry: one animation set on a track.
namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }
    }
}
