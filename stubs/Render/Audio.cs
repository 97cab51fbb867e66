// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): no sound; a played clip lasts its length in simulated time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        int m_Samples, m_Frequency;

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float m_End = -1f, m_OneShotEnd = -1f;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;
        public float volume = 1f;
        public float spatialBlend;

        static float Now => Time.realtimeSinceStartup;
        float Duration(AudioClip c) => c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);

        public bool isPlaying => enabled && (m_End >= 0f && (loop || Now < m_End) || Now < m_OneShotEnd);

        public void Play()
        {
            m_End = clip != null && enabled ? Now + Duration(clip) : -1f;
        }

        public void PlayOneShot(AudioClip c)
        {
            if (c != null && enabled) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Now + Duration(c));
        }

        /// <summary>
        /// volumeScale is ignored; Unity scales this shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }

        public void Stop() { m_End = m_OneShotEnd = -1f; }

        // Nothing resumes a pause here (no UnPause caller), so it ends the playback.
        public void Pause() { Stop(); }
    }
}
