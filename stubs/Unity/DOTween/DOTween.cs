/*
 * Stands in for DOTween's entry points (DG.Tweening.DOTween, LogBehaviour, Ease, TweenCallback):
 * Init takes the settings and needs to do nothing, as every tween already plays on the simulated
 * time of UnityEngine.PlayerLoop and stops when its target is destroyed; Kill kills tweens by id;
 * Sequence makes an empty sequence that plays at once.
 */
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly,
    }

    /// <summary>
    /// The curves the game calls, plus OutQuad (what a tween uses until SetEase) and Linear (what a
    /// sequence and a punch use).
    /// </summary>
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

        /// <summary>
        /// Kills the tweens given this id with SetId; returns how many.
        /// </summary>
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
