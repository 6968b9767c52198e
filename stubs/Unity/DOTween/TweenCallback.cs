// Stands in for DOTween's TweenCallback delegate.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
