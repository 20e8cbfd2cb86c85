/*
 * Stands in for DOTween's entry points (DOTween, LogBehaviour, Ease, TweenCallback).
 */
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour
    {
        ErrorsOnly,
    }

    // OutQuad is the default; Linear is for sequences and punches.
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
        OutCirc,
        OutExpo,
    }

    public static class DOTween
    {
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        // Returns how many were killed.
        public static int Kill(object id, bool complete = false)
        {
            return TweenManager.Kill(id, complete);
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }
    }
}
