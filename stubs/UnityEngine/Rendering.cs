// Stand-in for UnityEngine's cameras, renderers and art assets: nothing is drawn; each keeps the values it is given.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Resources makes a blank one for each placeholder asset.
        private Texture2D() : this(1, 1)
        {
        }
    }

    public sealed class Sprite : Object
    {
        // Resources makes a blank one for each placeholder asset.
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        // No trail points are kept, so there is nothing to clear.
        public void Clear()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    // One screen unit is one world unit around the camera's position; the screen's centre is the camera.
    public sealed class Camera : Behaviour
    {
        public float depth { get; set; }

        // The enabled camera tagged MainCamera, else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (!camera.isActiveAndEnabled) continue;
                    if (camera.CompareTag("MainCamera")) return camera;
                    if (first == null) first = camera;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + position.x - Screen.width / 2f, eye.y + position.y - Screen.height / 2f, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / Screen.width + 0.5f, (position.y - eye.y) / Screen.height + 0.5f, position.z - eye.z);
        }
    }
}
