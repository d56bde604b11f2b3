// Stand-in for the Unity engine's built-in components and assets. Nothing is rendered or heard:
// each keeps the state that the game's scripts set.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        internal string name;
        public bool IsName(string stateName) { return stateName == name; }
    }

    public class Animator : Behaviour
    {
        public float length = 1f; // seconds of one loop of the playing state
        string state = "Entry";
        float time;

        public void Play(string stateName) { state = stateName; time = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = time / length, name = state }; }
        void Update() { time += Time.deltaTime; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Canvas : Behaviour { }

    public class Collider2D : Behaviour
    {
        public float radius = 1f;
        internal bool Overlaps(Vector3 point, float otherRadius)
        {
            Vector3 d = transform.position - point;
            return d.x * d.x + d.y * d.y < (radius + otherRadius) * (radius + otherRadius);
        }
    }

    // Screen points stand one to one on the world's x and y.
    public class Camera : Behaviour
    {
        public static Camera main { get { return Engine.Enabled(Engine.Live<Camera>()).FirstOrDefault(c => c.tag == "MainCamera"); } }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
    }
}
