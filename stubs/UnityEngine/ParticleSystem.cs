// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles; Play/Stop set whether it is playing.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = false;
        }
    }
}
