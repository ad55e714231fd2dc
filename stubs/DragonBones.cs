// Stand-in for the DragonBones Unity runtime: an armature built from data the host hands in
// (its slots and its animations with their frame events). It plays one animation at a time,
// advanced each Update by Time.deltaTime x timeScale, and sends each frame event it passes to
// the FRAME_EVENT listeners. One child GameObject with a MeshRenderer stands for each slot.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public enum AnimationFadeOutMode { SameLayerAndGroup }

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public string name;
    }

    public class Slot
    {
        public int displayIndex;
    }

    public class Armature
    {
        internal Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Slot GetSlot(string name) => slots.TryGetValue(name, out Slot s) ? s : null;
    }

    /// <summary>One animation of the placeholder art: its length, whether it loops, its frame events.</summary>
    public class AnimationData
    {
        public string name;
        public float duration = 1;
        public bool loop;
        public (string name, float time)[] events = new (string, float)[0];
    }

    public class Animation
    {
        internal Dictionary<string, AnimationData> data;
        AnimationData playing;
        bool loop;
        float time;
        public float timeScale = 1;

        public string lastAnimationName => playing?.name;

        public void FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0, string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup)
        {
            if (!data.TryGetValue(animationName, out playing)) return;
            loop = playTimes < 0 ? playing.loop : playTimes == 0;
            time = 0;
        }

        /// <summary>Moves the play time on and gives the frame events passed.</summary>
        internal List<string> Advance(float dt)
        {
            var passed = new List<string>();
            if (playing == null || dt <= 0) return passed;
            float from = time, to = time + dt;
            while (true)
            {
                passed.AddRange(playing.events.Where(e => e.time > from && e.time <= Math.Min(to, playing.duration)).Select(e => e.name));
                if (to < playing.duration || !loop || playing.duration <= 0)
                {
                    time = Math.Min(to, playing.duration);
                    return passed;
                }
                from = 0;
                to -= playing.duration;
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        [NonSerialized] readonly List<(string type, Action<string, EventObject> listener)> listeners = new List<(string, Action<string, EventObject>)>();
        public Armature armature;
        public Animation animation;

        /// <summary>The host builds an armature on a GameObject: its slots (name, first display) and animations.</summary>
        public static UnityArmatureComponent Build(GameObject owner, (string name, int displayIndex)[] slots, params AnimationData[] animations)
        {
            var arm = owner.AddComponent<UnityArmatureComponent>();
            arm.armature = new Armature();
            arm.animation = new Animation { data = animations.ToDictionary(a => a.name) };
            foreach (var (name, displayIndex) in slots)
            {
                arm.armature.slots[name] = new Slot { displayIndex = displayIndex };
                var slot = new GameObject(name);
                slot.transform.SetParent(owner.transform);
                slot.transform.localPosition = new Vector3(0, 0);
                slot.AddComponent<MeshRenderer>();
            }
            return arm;
        }

        public void AddEventListener(string type, Action<string, EventObject> listener) => listeners.Add((type, listener));

        void Update()
        {
            foreach (string e in animation.Advance(Time.deltaTime * animation.timeScale))
            {
                foreach (var (type, listener) in listeners.Where(l => l.type == EventObject.FRAME_EVENT).ToList()) listener(type, new EventObject { name = e });
            }
        }

        internal override void OnCloned()
        {
            armature = new Armature { slots = armature.slots.ToDictionary(s => s.Key, s => new Slot { displayIndex = s.Value.displayIndex }) };
            animation = new Animation { data = animation.data, timeScale = animation.timeScale };
        }
    }
}
