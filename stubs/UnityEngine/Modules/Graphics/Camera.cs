// Stand-in for the Unity engine: cameras map between screen, viewport and world points; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();

        public bool orthographic { get; set; } = true;

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public RenderTexture targetTexture { get; set; }

        public Color backgroundColor { get; set; }

        public Camera()
        {
            lock (cameras) cameras.Add(this);
        }

        internal static Camera[] all
        {
            get { lock (cameras) { cameras.RemoveAll(c => c == null); return cameras.ToArray(); } }
        }

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                return Array.Find(all, c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;

        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        // Half the view's height at the given distance in front of the camera.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f, (local.y / h + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, direction);
        }
    }
}
