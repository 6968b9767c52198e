// Stands in for Spine's Animation: only its name (no timelines).
namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }

        public Animation(string name) { Name = name; }
    }
}
