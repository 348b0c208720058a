// Stand-in for the Unity engine: plays clips by its parameters and fires their animation events.
// The host gives it the clips: one per value of an int parameter (AddState) and one per trigger
// (AddTrigger), each with a length, looping or not, and events (a method name at a time). Each
// frame it advances by Time.deltaTime; an event whose time is passed calls the method of that
// name (private too, most-derived declaration) on every MonoBehaviour of its GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A call of a method by name at a time of a clip.</summary>
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;

        public AnimationEvent()
        {
        }

        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        private sealed class Clip
        {
            public string parameter; // a state's int parameter, or null for a trigger's clip
            public int value;
            public string trigger;
            public float length;
            public bool loop;
            public AnimationEvent[] events;
        }

        // The clips the host gave; copied to clones.
        [SerializeField] private List<Clip> m_Clips = new List<Clip>();

        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private string stateParameter;  // the int parameter that chooses the state clip
        private Clip current;           // the clip playing, or null
        private Clip triggerClip;       // set while a trigger's clip plays
        private float clipTime;
        private bool atClipStart;       // events at the clip's start are still to fire
        private int version;            // changes whenever another clip starts

        /// <summary>The clip played while the int parameter has that value (parameters start at 0).</summary>
        public void AddState(string parameter, int value, float length, bool loop, params AnimationEvent[] events)
        {
            m_Clips.Add(new Clip
            {
                parameter = parameter, value = value, length = length, loop = loop,
                events = events ?? new AnimationEvent[0],
            });
        }

        /// <summary>The clip that SetTrigger plays once before going back to the int parameter's clip.</summary>
        public void AddTrigger(string trigger, float length, params AnimationEvent[] events)
        {
            m_Clips.Add(new Clip { trigger = trigger, length = length, loop = false, events = events ?? new AnimationEvent[0] });
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
            if (m_Clips.Exists(c => c.parameter == name)) stateParameter = name;
        }

        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        public void SetTrigger(string name)
        {
            Clip clip = m_Clips.Find(c => c.trigger == name);
            if (clip == null)
            {
                triggers.Add(name); // no clip uses it: it stays set
                return;
            }
            triggers.Remove(name);
            triggerClip = clip;
            Play(clip);
        }

        /// <summary>"state=2" for an int parameter's clip, "trigger:attack" for a trigger's, or "".</summary>
        public string CurrentClip
        {
            get
            {
                if (triggerClip != null) return "trigger:" + triggerClip.trigger;
                Clip state = StateClip();
                return state != null ? "state=" + state.value : "";
            }
        }

        private Clip StateClip()
        {
            string parameter = stateParameter;
            if (parameter == null)
            {
                Clip first = m_Clips.Find(c => c.parameter != null);
                if (first == null) return null;
                parameter = first.parameter;
            }
            int value = GetInteger(parameter);
            return m_Clips.Find(c => c.parameter == parameter && c.value == value);
        }

        private void Play(Clip clip)
        {
            current = clip;
            clipTime = 0f;
            atClipStart = true;
            version++;
        }

        /// <summary>Frame step 7.</summary>
        internal void Advance(float dt)
        {
            if (triggerClip == null)
            {
                Clip state = StateClip();
                if (!ReferenceEquals(state, current)) Play(state);
            }
            if (current == null) return;
            if (dt <= 0f && !atClipStart) return;

            int v = version;
            Clip clip = current;
            float from = clipTime;
            float to = clipTime + Math.Max(0f, dt);
            int loops = 0;
            while (true)
            {
                if (to < clip.length || (clip.loop && clip.length <= 0f))
                {
                    if (!Fire(clip, from, to, v)) return;
                    clipTime = to;
                    return;
                }
                if (!Fire(clip, from, clip.length, v)) return;
                if (!clip.loop || ++loops > 1000)
                {
                    clipTime = clip.length;
                    if (ReferenceEquals(clip, triggerClip))
                    {
                        // The trigger's clip is over: back to the int parameter's clip.
                        triggerClip = null;
                        current = null;
                        version++;
                    }
                    return;
                }
                to -= clip.length;
                from = 0f;
                atClipStart = true;
            }
        }

        // Fires the events in (from, to], and at 'from' too at the clip's start. False if the
        // events switched to another clip.
        private bool Fire(Clip clip, float from, float to, int v)
        {
            bool includeStart = atClipStart;
            atClipStart = false;
            foreach (AnimationEvent e in clip.events)
            {
                if (e == null) continue;
                bool due = (e.time > from || (includeStart && e.time >= from)) && e.time <= to;
                if (!due) continue;
                Send(e);
                if (version != v || destroyed) return false;
            }
            return true;
        }

        private void Send(AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                Message m = Message.Find(mb.GetType(), e.functionName, true);
                if (m == null) continue;
                received = true;
                m.Call(mb, e);
            }
            if (!received)
            {
                Debug.LogError("'" + gameObject.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
            }
        }
    }
}
