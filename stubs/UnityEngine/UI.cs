// Stand-in for the Unity engine's UI, art, audio and scene loading, which do not run here: each
// keeps what the shop's scripts set, so the example can show it.
namespace UnityEngine
{
    // Art is a blank placeholder; the name tells which.
    public class Sprite : Object
    {
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class AudioSource : Component
    {
        public bool played;     //set by Play, cleared by whoever shows it

        public void Play()
        {
            played = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite overrideSprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;       //the scene asked for last

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
        }
    }
}
