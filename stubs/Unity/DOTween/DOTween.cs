// Stands in for DOTween's static DOTween class (Kill by id or target).
namespace DG.Tweening
{
    public static class DOTween
    {
        // Kills every running tween whose id or target is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in TweenRunner.Running())
                if (t.active && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }
    }
}
