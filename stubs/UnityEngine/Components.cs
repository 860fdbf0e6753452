// Stand-in for the Unity engine (not Unity's code): cameras, renderers and visibility callbacks,
// sound, animation, the GUI, the UI and the event system. Nothing is drawn: state is kept.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the state of cameras, renderers, sound, animation, GUI labels, UI and the event system
    /// without drawing anything; visibility and UI hits are worked out from transforms alone,
    /// walking Player.roots.
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            // Unity returns the first enabled camera tagged MainCamera; this checks only the first
            // camera found under each root and ignores the camera's enabled flag.
            get
            {
                foreach (GameObject go in Player.roots)
                {
                    Camera c = go.GetComponentInChildren<Camera>();
                    if (c != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(Screen.width / 2f + v.x * f / v.z, Screen.height / 2f + v.y * f / v.z, v.z);
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            return p.z > nearClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material;
        public bool isVisible { get; private set; }

        /// <summary>Sends OnBecameVisible/OnBecameInvisible when a renderer enters or leaves the main camera's view.</summary>
        internal static void CheckVisibility()
        {
            Camera camera = Camera.main;
            List<Renderer> renderers = new List<Renderer>();
            foreach (GameObject go in Player.roots.ToArray())
                Collect(go, renderers);
            foreach (Renderer r in renderers)
            {
                // Unity bases isVisible on the renderer's bounds as seen by any camera; here it is
                // only the transform's position against the main camera.
                bool seen = camera != null && r.enabled && camera.Sees(r.transform.position);
                if (seen == r.isVisible) continue;
                r.isVisible = seen;
                foreach (Component c in r.gameObject.components.ToArray())
                    if (c is MonoBehaviour) Player.Call(c, seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        static void Collect(GameObject go, List<Renderer> list)
        {
            if (!go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<Renderer>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, list);
        }
    }

    public class MeshRenderer : Renderer { }
    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unlike Unity, isPlaying stays true after the clip's length has passed, until Stop is
        /// called.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }
    }

    public struct WebCamDevice
    {
        public string name;
    }

    /// <summary>One stand-in webcam; it delivers no pictures.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new WebCamDevice[] { new WebCamDevice { name = "Stand-in camera" } }; } }
        public bool isPlaying { get; private set; }
        public int width, height;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            name = deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class GUIStyleState
    {
        public Texture background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Player.Labels.Add(text); }
    }

    public class Canvas : Component { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake() { current = this; }

        /// <summary>Every active graphic of a canvas whose rectangle holds the position, top first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Player.roots.ToArray())
                if (go.GetComponent<Canvas>() != null) Raycast(go, eventData.position, raycastResults);
            raycastResults.Reverse();
        }

        /// <summary>
        /// Unlike Unity's raycasters, the hit rectangle is centred on the transform position and
        /// sized by sizeDelta times lossyScale, ignoring pivot, anchors and rotation.
        /// </summary>
        static void Raycast(GameObject go, Vector2 p, List<RaycastResult> results)
        {
            if (!go.activeInHierarchy) return;
            Graphic g = go.GetComponent<Graphic>();
            RectTransform rt = go.transform as RectTransform;
            if (g != null && g.raycastTarget && rt != null)
            {
                Vector3 c = rt.position, s = Vector3.Scale(rt.lossyScale, rt.sizeDelta);
                if (Mathf.Abs(p.x - c.x) <= s.x / 2 && Mathf.Abs(p.y - c.y) <= s.y / 2)
                    results.Add(new RaycastResult { gameObject = go });
            }
            foreach (Transform child in go.transform.children)
                Raycast(child.gameObject, p, results);
        }
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
