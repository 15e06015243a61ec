// Stand-in for the Unity engine's components, UI, navigation and events that the game's scripts
// use. Nothing is drawn or heard: each part keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A sphere trigger around its object's position.
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    // Keeps the last clip it was told to play playing.
    public class Animation : Behaviour
    {
        string playing;

        public void Play(string animation) => playing = animation;
        public void CrossFade(string animation) => playing = animation;
        public bool IsPlaying(string animation) => playing == animation;
    }

    public class AnimationClip : Object { }
    public class Sprite : Object { }
    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.AI
{
    // Moves its object straight towards the destination at speed each step.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance => destination == null ? 0 : Vector3.Distance(transform.position, destination.Value);

        void Update()
        {
            if (destination != null && !isStopped)
            {
                transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(call => call());
    }
}
