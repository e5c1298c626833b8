// Stand-in for Unity's Camera (UnityEngine): orthographic screen/viewport/world conversions, main camera by tag.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return (int)(Screen.width * rect.width); }
        }

        public int pixelHeight
        {
            get { return (int)(Screen.height * rect.height); }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        /// <summary>
        /// Draws nothing in this stub, while Unity renders the camera's view, into targetTexture
        /// when one is set.
        /// </summary>
        public void Render()
        {
        }

        // Half the height of the view; every camera is treated as orthographic.
        private float HalfHeight(float z)
        {
            return orthographicSize;
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.TransformPoint(Unscaled(local));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
            float h = HalfHeight(local.z);
            if (h == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / (2f * h * aspect) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }

        private Vector3 Unscaled(Vector3 local)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(s.x == 0f ? local.x : local.x / s.x, s.y == 0f ? local.y : local.y / s.y, s.z == 0f ? local.z : local.z / s.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3((p.x - rect.x * Screen.width) / pixelWidth, (p.y - rect.y * Screen.height) / pixelHeight, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            return new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(p));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // This stub always returns an empty default ray and ignores the point. Unity's ray
            // starts at the camera and passes through the given screen point.
            return new Ray();
        }
    }
}
