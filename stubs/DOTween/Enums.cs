// Stand-in for DOTween (DG.Tweening): the option enums and delegate types the game uses.
namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only nine eases here; DOTween has many more.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InQuad,
        OutQuad,
        OutQuint,
        InBack,
        OutBack,
        OutBounce,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }
}
