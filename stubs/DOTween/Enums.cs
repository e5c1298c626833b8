// Stand-in for DOTween's enums (DG.Tweening): Ease, LoopType, UpdateType, PathType, PathMode and RotateMode, with the members the scripts use.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        OutQuad,
        OutExpo,
        OutBack,
        InOutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    // Every update type runs in the engine's tween step; only the independent flag matters here.
    public enum UpdateType
    {
        Late
    }

    public enum PathType
    {
        CatmullRom
    }

    // Ignore: the path moves the position only, never the rotation.
    public enum PathMode
    {
        Ignore
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }
}
