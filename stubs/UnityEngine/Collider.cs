// Stand-in for the Unity engine: colliders (no physics here).
namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }
}
