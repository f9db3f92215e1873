// Stands in for Unity's engine (AudioSource, nothing is heard) in the headless build.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;

        /// <summary>Blank clips have no length, so only a looping source goes on playing.</summary>
        public bool isPlaying
        {
            get { return m_Playing && loop && clip != null; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>Unity plays the clip on an object of its own; blank clips have no length, so none stays.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }
}
