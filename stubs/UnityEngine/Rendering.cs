// Stand-in for Unity's engine (UnityEngine): renderers, materials, sprites, particles and canvas groups, kept as state.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public int renderQueue { get; set; } = 3000;
        internal Material() { }
    }

    public class Renderer : Component
    {
        private Material m_Material;
        public Material material { get => m_Material ??= new Material { name = "Sprites-Default (Instance)" }; set => m_Material = value; }
        /// <summary>
        /// The same instance as material here; in Unity, sharedMaterial is the asset shared by
        /// renderers, and reading it makes no instance.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        internal override void Cloned() { if (m_Material != null) m_Material = Instantiate(m_Material); }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        internal Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    // Plays for one second; plays on its own whenever its object becomes active (play on awake).
    public class ParticleSystem : Component
    {
        private float until = -1;
        public bool isPlaying => Time.time < until;
        public void Play() { if (gameObject.activeInHierarchy) until = Time.time + 1f; }
        internal override void Switched(bool on) { if (on) Play(); else until = -1; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
