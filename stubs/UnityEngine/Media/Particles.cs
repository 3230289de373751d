// Stand-in for Unity's particle classes (ParticleSystem, legacy ParticleEmitter and Particle), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    /// The particles alive in a system, as whoever fills it (SetParticles) left them.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
        }

        readonly List<Particle> alive = new List<Particle>();

        public int particleCount { get { return alive.Count; } }

        /// Copies the alive particles into particles (as many as fit) and returns how many were copied.
        public int GetParticles(Particle[] particles)
        {
            int n = Mathf.Min(particles.Length, alive.Count);
            for (int i = 0; i < n; i++) particles[i] = alive[i];
            return n;
        }

        /// The first size entries of particles become the alive particles.
        public void SetParticles(Particle[] particles, int size)
        {
            alive.Clear();
            for (int i = 0; i < size && i < particles.Length; i++) alive.Add(particles[i]);
        }
    }

    /// A legacy particle.
    public struct Particle
    {
        public Vector3 position { get; set; }
    }

    /// Legacy emitter: its settings and the particles alive (set through particles).
    public class ParticleEmitter : Component
    {
        Particle[] m_Particles = new Particle[0];
        public bool emit { get; set; } = true;
        public float minEmission { get; set; }
        public float maxEmission { get; set; }
        public float minEnergy { get; set; }
        public float maxEnergy { get; set; }
        public Vector3 localVelocity { get; set; }
        /// A copy of the alive particles; assigning replaces them.
        public Particle[] particles { get { return (Particle[])m_Particles.Clone(); } set { m_Particles = (Particle[])value.Clone(); } }
    }

    public class EllipsoidParticleEmitter : ParticleEmitter { }
}
