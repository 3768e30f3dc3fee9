// Stand-ins for UnityEngine's media components, as data holders: Animator (records the state
// played and fires the animation events that the scene gives a state), AudioSource, AudioClip,
// ParticleSystem, Sprite, Texture, Material and renderers. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : MonoBehaviour
    {
        public float speed = 1f;
        public string currentState;

        /// <summary>The state the controller enters whenever the object is enabled.</summary>
        public string entryState;
        Dictionary<string, List<(string method, float time)>> events = new Dictionary<string, List<(string, float)>>();

        /// <summary>As an animation clip's event would: when STATE plays, METHOD is called on this
        /// object's scripts TIME seconds later.</summary>
        public void AddEvent(string state, string method, float time)
        {
            if (!events.TryGetValue(state, out var list)) events[state] = list = new List<(string, float)>();
            list.Add((method, time));
        }

        void OnEnable()
        {
            if (entryState != null) Play(entryState);
        }

        public void Play(string stateName)
        {
            currentState = stateName;
            if (events.TryGetValue(stateName, out var list)) Engine.AnimationPlayed(this, stateName, list);
        }

        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main = new MainModule { duration = 1f };
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SkinnedMeshRenderer : Renderer { }
}
