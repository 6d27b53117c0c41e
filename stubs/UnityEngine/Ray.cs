// Stand-in for the Unity engine: Ray, a point and a unit direction (written by the modules helper for
// Camera.ScreenPointToRay and Physics2D.GetRayIntersection).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }

        public Vector3 GetPoint(float distance) { return origin + m_Direction * distance; }
    }
}
