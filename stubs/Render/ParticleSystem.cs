// Stand-in for UnityEngine.ParticleSystem (Unity engine): play and emission state, no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_EmissionEnabled = true;

        public bool isPlaying { get; private set; }
        public Color startColor = Color.white;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }

        public EmissionModule emission => new EmissionModule(this);

        // A copy that writes through to its system, as Unity's module structs do.
        public struct EmissionModule
        {
            readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled
            {
                get => m_System.m_EmissionEnabled;
                set => m_System.m_EmissionEnabled = value;
            }
        }
    }
}
