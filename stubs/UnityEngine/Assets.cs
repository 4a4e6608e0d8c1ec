// Stands in for the Unity engine (assets, camera, sound and UI components); it is not Unity. Art and
// sound are blank placeholders with a name, nothing is drawn, and there is no sound device: a sound
// played is written to the console.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class Canvas : Behaviour { }

    public sealed class Camera : Behaviour
    {
        public static Camera main => FindFirstObjectByType<Camera>();
    }

    public sealed class AudioSource : Behaviour
    {
        public bool playOnAwake = true;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine($"Sound: {clip.name} (volume {volumeScale})");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool preserveAspect;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
