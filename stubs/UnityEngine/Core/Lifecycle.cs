// Stand-in for the Unity engine: brings behaviours up to date with their GameObject's state.
// A behaviour on a GameObject that is alive, in the scene and active in the hierarchy gets Awake
// once, then OnEnable while it is enabled (and is queued for Start); when it stops being active
// and enabled it gets OnDisable, and leaving the active hierarchy stops its coroutines. While the
// loop holds activation back (a scene being built, a clone being made) only the deactivations run.
namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) Refresh(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed || b.gameObject == null) return;
            GameObject go = b.gameObject;
            bool allow = EngineLoop.holdActivation == 0;
            bool live = go.IsLive;

            if (live && allow && !b.awoken)
            {
                b.awoken = true;
                b.Messages.Awake?.Call(b);
                live = go.IsLive;
            }

            bool shouldBeEnabled = live && b.awoken && b.enabled && !b.destroyed;
            if (shouldBeEnabled && !b.enabledCalled && allow)
            {
                b.enabledCalled = true;
                if (!b.started && !b.startQueued)
                {
                    b.startQueued = true;
                    EngineLoop.startQueue.Add(b);
                }
                b.Messages.OnEnable?.Call(b);
            }
            else if (!shouldBeEnabled && b.enabledCalled)
            {
                b.enabledCalled = false;
                b.Messages.OnDisable?.Call(b);
            }

            if (!go.IsLive && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        /// <summary>OnDisable and OnDestroy as the behaviour goes away; its coroutines end.</summary>
        internal static void Disable(Behaviour b)
        {
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                b.Messages.OnDisable?.Call(b);
            }
            if (b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void SendDestroy(Behaviour b)
        {
            if (b.awoken) b.Messages.OnDestroy?.Call(b);
        }
    }
}
