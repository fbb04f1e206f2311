// Stand-in for DOTween (DG.Tweening): only the AxisConstraint enum that the app's XLua wrap names.
namespace DG.Tweening
{
    [System.Flags]
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16,
    }
}
