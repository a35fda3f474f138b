// Stand-in for UnityEngine (the Unity engine, a host that is not rebuilt here): cameras, animators,
// audio, renderers and texts. They keep their state and draw, move or sound nothing; an animator's
// clips send their events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    public class Camera : Behaviour
    {
        public bool isOrthoGraphic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled)
                        cameras.Add(c);
                }
                return cameras.ToArray();
            }
        }

        // one world unit a screen pixel, looking along +z
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name)
        {
            return m_name == name;
        }
    }

    // a clip's event: the function sent to the animator's GameObject when the clip reaches its time
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // the clips of the states, each named as the state that plays it
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private string m_state = "";
        private float m_time;
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public void Play(string stateName)
        {
            m_state = stateName;
            m_time = 0;
        }

        public void SetTrigger(string name)
        {
            // Jumps straight to the state named as the trigger, whereas in Unity a trigger is a
            // parameter that only moves the state through the controller's transitions.
            m_state = name;
            m_time = 0;
        }

        // the state's clip goes on by the frame's time and sends the events it passes
        internal void Step(float deltaTime)
        {
            float before = m_time;
            m_time += deltaTime;
            if (runtimeAnimatorController == null)
                return;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                if (clip.name != m_state)
                    continue;
                foreach (AnimationEvent e in clip.events)
                {
                    if (e.time > before && e.time <= m_time)
                        EngineHost.SendMessage(gameObject, e.functionName);
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            // Only stored here: no state change depends on a parameter, unlike Unity, where
            // parameters drive the controller's transitions.
            m_parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            m_parameters[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored: the whole animator has a single state here, unlike Unity's
            // state per layer.
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_name = m_state;
            return info;
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state))
                    m_states[name] = state = new AnimationState();
                return state;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            // Stays true until Stop, whereas Unity's isPlaying turns false by itself when a
            // non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            m_floats = new Dictionary<string, float>(source.m_floats);
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            m_floats.TryGetValue(name, out value);
            return value;
        }
    }

    public class Renderer : Behaviour
    {
        private Material m_material;
        [NonSerialized] private bool m_own;

        // the renderer's own material, copied from the shared one on first use as in Unity
        public Material material
        {
            get
            {
                if (!m_own)
                {
                    m_material = m_material == null ? new Material() : new Material(m_material);
                    m_own = true;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_own = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
