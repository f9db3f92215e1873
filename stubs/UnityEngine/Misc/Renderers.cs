// Stands in for Unity's engine (renderers and effects, nothing is drawn) in the headless build.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
    }

    public class SpriteRenderer : Component
    {
        private Material m_Material;

        public Sprite sprite;

        /// <summary>This renderer's own material, made on first use as in Unity.</summary>
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>A system that never plays: stopped, so no particles are drawn.</summary>
    public class ParticleSystem : Component
    {
        public bool isStopped
        {
            get { return true; }
        }
    }
}
