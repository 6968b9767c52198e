// Stands in for DOTween's Tweener: a tween that moves one value from its start (read when it starts) to an end.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() { startup(); }
        internal override void Apply(float eased) { apply(eased); }
    }
}
