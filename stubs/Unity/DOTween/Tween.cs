// Stands in for DOTween's Tween: delay, ease, id, OnComplete and Kill over the engine's simulated time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal object id;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        bool started;

        // Reads the start value (once, when the delay is over) and applies an eased 0..1 position.
        internal abstract void Startup();
        internal abstract void Apply(float eased);

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) { Finish(); return; }
            active = false;
        }

        // One runner update; a tween whose target was destroyed is dropped without a call.
        internal void Update(float dt)
        {
            if (!active) return;
            if (target == null) { active = false; return; }
            elapsed += dt;
            if (elapsed < delay - 1e-4f) return;
            float t = Math.Max(0, elapsed - delay);
            if (t >= duration - 1e-4f) { Finish(); return; }
            if (!started) { started = true; Startup(); }
            Apply(Evaluate(ease, t / duration));
        }

        void Finish()
        {
            if (!started) { started = true; Startup(); }
            active = false;
            Apply(1);
            if (onComplete != null) onComplete();
        }

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutQuart: return 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                default: return t * (2 - t); // OutQuad, DOTween's default
            }
        }
    }
}
