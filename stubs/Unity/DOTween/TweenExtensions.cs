/*
 * Stands in for DOTween's TweenExtensions: Kill, which does nothing on a null or finished tween and
 * with complete set first jumps to the end values and calls OnComplete.
 */
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null)
            {
                return;
            }
            t.KillTween(complete);
        }
    }
}
