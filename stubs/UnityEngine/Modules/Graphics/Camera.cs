// Stand-in for the Unity engine: orthographic cameras map between screen, viewport and world points; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly Registry<Camera> cameras = new Registry<Camera>();

        // Half the view's height in world units.
        public float orthographicSize { get; set; } = 5f;

        // Whether the camera projects flat; the mapping between points is orthographic either way.
        public bool orthographic { get; set; } = true;

        // The layers whose objects get mouse events from this camera (all of them at first).
        public int eventMask { get; set; } = -1;

        public Camera() { cameras.Add(this); }

        internal static Camera[] all => cameras.Live(c => true);

        // The first enabled camera tagged "MainCamera".
        public static Camera main => Array.Find(all, c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public int pixelWidth => Screen.width;

        public int pixelHeight => Screen.height;

        public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        // z is the distance in front of the camera, along its view.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            var local = new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return ViewportToScreenPoint(new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f, (local.y / orthographicSize + 1f) * 0.5f, local.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
        }
    }
}
