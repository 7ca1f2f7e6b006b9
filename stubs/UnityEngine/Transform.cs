// Stands in for UnityEngine.Transform: position, rotation, scale and the parent chain.
namespace UnityEngine
{
    public class Transform : Component
    {
        public Transform parent { get; set; }
    }
}
