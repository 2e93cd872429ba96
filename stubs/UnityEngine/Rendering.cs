// Stand-in for Unity's rendering types (UnityEngine): sizes, not pictures. Sprites, sprite and text
// renderers keep the values set on them and measure their bounds; the camera maps screen, viewport
// and world points. Nothing is drawn.
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum TextAlignment { Left, Center, Right }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
            return new Sprite { bounds = new Bounds(center, size) };
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public override Bounds bounds { get { return sprite == null ? base.bounds : transform.WorldBox(sprite.bounds.center, sprite.bounds.size); } }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                TextMesh text = GetComponent<TextMesh>();
                return text == null ? base.bounds : transform.WorldBox(text.LocalCenter(), text.LocalSize());
            }
        }
    }

    // Text is measured with a fixed advance per character and a line height per line.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1;
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public Color color { get; set; } = Color.white;

        internal override void OnAdded() { if (GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>(); }

        internal Vector3 LocalSize()
        {
            float line = (fontSize == 0 ? 13 : fontSize) * characterSize / 10f;
            string[] lines = (text ?? "").Split('\n');
            return new Vector3(lines.Max(l => l.Length) * line * 0.5f, lines.Length * line, 0);
        }

        internal Vector3 LocalCenter()
        {
            Vector3 size = LocalSize();
            int column = (int)anchor % 3, row = (int)anchor / 3;
            return new Vector3((1 - column) * size.x / 2, (row - 1) * size.y / 2, 0);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        /// <summary>
        /// Always maps as an orthographic camera with no rotation, whatever orthographic is set to;
        /// Unity projects by perspective when orthographic is false and follows the camera's
        /// rotation.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth, ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * pixelHeight, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            // The ray starts at the camera's own depth and always points along world forward;
            // Unity starts an orthographic camera's ray on its near clip plane and points it along
            // the camera's forward.
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
        }
    }
}
