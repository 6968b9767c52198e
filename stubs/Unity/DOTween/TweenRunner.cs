// Stands in for DOTween's update loop: the Unity stand-in's frame step drives every running tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        // A copy, so tweens created or killed by callbacks don't disturb the walk.
        internal static Tween[] Running() { return tweens.ToArray(); }

        // Advances every running tween by dt seconds of simulated time (called once per engine step).
        // Tweens created during the step (e.g. in an OnComplete) start on the next one.
        internal static void Step(float dt)
        {
            foreach (Tween t in Running())
            {
                try { t.Update(dt); }
                catch (Exception e) { t.active = false; if (Engine.ExceptionHandler != null) Engine.ExceptionHandler(e); else Console.WriteLine(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        // Drops every tween (called by Engine.Reset).
        internal static void Clear() { tweens.Clear(); }
    }
}
