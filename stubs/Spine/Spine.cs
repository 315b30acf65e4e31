// Stand-in for Spine runtime and spine-unity (Spine, Spine.Unity): timed animations from a table, no skeleton drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration;
        public string[] Events;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        internal float time;
        internal bool done;
    }

    public class EventData
    {
        public string name;
    }

    public class Event
    {
        public EventData data;

        public override string ToString()
        {
            return data.name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        /// <summary>
        /// Spine's AnimationState also raises Start, Interrupt, End and Dispose; only these two
        /// exist here.
        /// </summary>
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;
        internal readonly Unity.SkeletonAnimation owner;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(Unity.SkeletonAnimation owner)
        {
            this.owner = owner;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            // Spine throws when the skeleton has no animation of that name, but here any name is
            // accepted.
            TrackEntry entry = new TrackEntry { Animation = owner.FindAnimation(animationName), Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        // Events fire at each half length, Complete at each end; a non-looping entry stops at its end.
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null || e.done)
                {
                    continue;
                }
                float half = Math.Max(e.Animation.Duration, 1e-4f) / 2f;
                int k = (int)Math.Floor(e.time / half) + 1;
                e.time += delta;
                for (; k * half <= e.time && tracks[i] == e && !e.done; k++)
                {
                    if (k % 2 == 1)
                    {
                        foreach (string name in e.Animation.Events)
                        {
                            if (Event != null)
                            {
                                Event(e, new Spine.Event { data = new EventData { name = name } });
                            }
                        }
                    }
                    else
                    {
                        e.done = !e.Loop;
                        if (Complete != null)
                        {
                            Complete(e);
                        }
                    }
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Stand-in-only animation table set by the host: name -> length in seconds, and
        // name -> event names fired at half length. An unknown animation lasts 1 s and fires none.
        public Dictionary<string, float> lengths;
        public Dictionary<string, string[]> events;
        // Stand-in-only: animation started on Initialize, looping if startLoop.
        public string startAnimation;
        public bool startLoop;
        /// <summary>
        /// Never applied here, while spine-unity sets this skin when it initializes.
        /// </summary>
        public string initialSkinName;
        AnimationState st;

        // Made on first use too, as a caller's OnEnable may run before this Awake; a copy
        // holding its original's state makes its own.
        public AnimationState state
        {
            get
            {
                if (st == null || st.owner != this)
                {
                    Initialize(true);
                }
                return st;
            }
        }

        public bool valid
        {
            // Always true, because reading state builds one; in spine-unity valid stays false
            // until the skeleton has been initialized.
            get { return state != null; }
        }

        public string AnimationName
        {
            get
            {
                TrackEntry e = state.GetCurrent(0);
                return e == null ? null : e.Animation.Name;
            }
            set
            {
                TrackEntry e = state.GetCurrent(0);
                if (e == null || e.Animation.Name != value || !e.Loop)
                {
                    state.SetAnimation(0, value, true);
                }
            }
        }

        void Awake()
        {
            Initialize(false);
        }

        public void Initialize(bool fullReset)
        {
            if (!fullReset && st != null && st.owner == this)
            {
                return;
            }
            st = new AnimationState(this);
            if (!string.IsNullOrEmpty(startAnimation))
            {
                st.SetAnimation(0, startAnimation, startLoop);
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }

        internal Animation FindAnimation(string name)
        {
            float length;
            string[] names;
            return new Animation
            {
                Name = name,
                Duration = lengths != null && lengths.TryGetValue(name, out length) ? length : 1f,
                Events = events != null && events.TryGetValue(name, out names) ? names : new string[0]
            };
        }
    }
}
