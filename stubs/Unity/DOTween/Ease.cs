// Stands in for DOTween's Ease enum (only the eases the game names, plus the default).
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InBack, OutQuad, OutQuart, InExpo
    }
}
