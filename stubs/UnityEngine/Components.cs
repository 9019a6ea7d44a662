// Stand-in for Unity's rendering, sound and animation components and assets: they hold their values and draw or play nothing.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Gradient { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] Gradient lifetimeColor;

        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public Gradient color { get { return system.lifetimeColor; } set { system.lifetimeColor = value; } }
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state it last played.</summary>
        public string state;

        public void Play(string stateName) { state = stateName; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.All<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>The screen is a top-down view of the ground, one unit a pixel: (x, y) looks straight down onto world (x, z).</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, 1000, position.y), Vector3.down); }
    }
}
