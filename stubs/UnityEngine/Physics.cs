// Stand-in for UnityEngine (Unity engine API): Camera, Ray, colliders and a 2D Physics.Raycast.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;
    }

    public class Camera : Behaviour
    {
        // Screen pixels to a ray from in front of the scene: origin (x - w/2, y - h/2, -1000), looking forward.
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, -1000), Vector3.forward);
    }

    public static class Physics
    {
        // Hit test of the ray's x,y against active, enabled BoxColliders; smallest world z wins, ties -> the later one.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            BoxCollider best = null;
            float bestZ = 0;
            foreach (GameObject go in Engine.gameObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is BoxCollider box) || !box.enabled) continue;
                    Vector3 scale = box.transform.lossyScale;
                    Vector3 p = box.transform.position + Vector3.Scale(box.center, scale);
                    Vector3 size = Vector3.Scale(box.size, scale);
                    if (System.Math.Abs(ray.origin.x - p.x) > System.Math.Abs(size.x) / 2 || System.Math.Abs(ray.origin.y - p.y) > System.Math.Abs(size.y) / 2) continue;
                    if (best is null || p.z < bestZ || p.z == bestZ && box.id > best.id) { best = box; bestZ = p.z; }
                }
            }
            if (best is null) return false;
            hitInfo = new RaycastHit { collider = best };
            return true;
        }
    }
}
