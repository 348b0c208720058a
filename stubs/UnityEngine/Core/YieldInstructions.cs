// Stand-in for the Unity engine: what a coroutine can yield. The waits keep no state of their
// own, so one instance may be yielded again and by several coroutines at once.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Resumes once that many seconds of scaled time (Time.time) have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes once that many seconds of unscaled time have passed (Time.timeScale has no effect).</summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    /// <summary>Resumes after the next physics step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
