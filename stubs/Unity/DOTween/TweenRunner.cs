// Stands in for DOTween's update loop: the Unity stand-in's frame step drives every running tween.
namespace DG.Tweening
{
    internal static class TweenRunner
    {
        // Advances every running tween by dt seconds of simulated time (called once per engine step).
        internal static void Step(float dt) { }

        // Drops every tween (called by Engine.Reset).
        internal static void Clear() { }
    }
}
