// Stand-in for Exploder2D (2D sprite-shattering package): no fragments; Explode hides the active objects tagged
// "Exploder2D" whose centroid lies within Radius of the exploder (in x/y), reports ExplosionStarted at once
// and ExplosionFinished on the next frame (Host.Updated). Host.Resetting drops pending reports.
using System.Collections.Generic;
using UnityEngine;

namespace Exploder2D
{
    public class Exploder2DObject : MonoBehaviour
    {
        public enum ExplosionState { ExplosionStarted, ExplosionFinished }
        public delegate void OnExplosion(float timeMS, ExplosionState state);

        public const string Tag = "Exploder2D";
        public float Radius = 10f;

        static readonly List<(Exploder2DObject exploder, OnExplosion callback, int frame, float start)> pending =
            new List<(Exploder2DObject, OnExplosion, int, float)>();

        static Exploder2DObject()
        {
            Host.Updated += FinishPending;
            Host.Resetting += () => pending.Clear();
        }

        public void Explode(OnExplosion callback)
        {
            Vector3 center = transform.position;
            foreach (var go in GameObject.FindGameObjectsWithTag(Tag))
            {
                if (go == gameObject || !go.activeInHierarchy) continue;
                Vector3 c = Exploder2DUtils.GetCentroid(go);
                float dx = c.x - center.x, dy = c.y - center.y;
                if (dx * dx + dy * dy <= Radius * Radius)
                    Exploder2DUtils.SetActive(go, false);
            }
            callback?.Invoke(0f, ExplosionState.ExplosionStarted);
            if (callback != null) pending.Add((this, callback, Time.frameCount, Time.time));
        }

        static void FinishPending()
        {
            if (pending.Count == 0) return;
            var done = pending.FindAll(p => p.frame < Time.frameCount);
            pending.RemoveAll(p => p.frame < Time.frameCount);
            foreach (var (exploder, callback, _, start) in done)
                if (exploder != null)
                    callback((Time.time - start) * 1000f, ExplosionState.ExplosionFinished);
        }
    }

    public static class Exploder2DUtils
    {
        public static void SetActive(GameObject obj, bool status) => obj.SetActive(status);

        // Centre of the object's renderer bounds, or its position when it has no renderer.
        public static Vector3 GetCentroid(GameObject obj)
        {
            var r = obj.GetComponent<Renderer>();
            return r != null ? r.bounds.center : obj.transform.position;
        }
    }
}

namespace Exploder2D.Utils
{
    // Put on the scene's exploder object; Exploder2DInstance falls back to the first exploder found.
    public class Exploder2DSingleton : MonoBehaviour
    {
        static Exploder2DObject instance;

        public static Exploder2DObject Exploder2DInstance
        {
            get
            {
                if (instance == null) instance = Object.FindObjectOfType<Exploder2DObject>();
                return instance;
            }
        }

        void Awake() => instance = GetComponent<Exploder2DObject>();
    }
}
