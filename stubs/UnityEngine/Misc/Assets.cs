// Stands in for Unity's engine (blank assets: the game ships no art or sound) in the headless build.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }
}
