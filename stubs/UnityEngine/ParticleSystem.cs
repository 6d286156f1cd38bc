// Stand-in for the Unity engine: a particle effect (nothing is simulated).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
    }
}
