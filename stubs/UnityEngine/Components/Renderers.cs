// Stand-in for UnityEngine's Renderer, MeshRenderer, SpriteRenderer, LineRenderer and TextMesh (no Unity here): their settings kept, nothing drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        Material[] mats;
        MaterialPropertyBlock block;

        /// <summary>The renderer's own materials; a renderer with none gets one default sprite material (as Unity gives one).</summary>
        public Material[] materials
        {
            get
            {
                if (mats == null || mats.Length == 0) mats = new Material[] { new Material(Shader.Find("Sprites/Default")) };
                return mats;
            }
            set { mats = value; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { mats = new Material[] { value }; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            if (block != null) properties.CopyFrom(block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (block == null) block = new MaterialPropertyBlock();
            block.Clear();
            if (properties != null) block.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get { return points.Length; }
            set
            {
                Vector3[] p = new Vector3[value < 0 ? 0 : value];
                for (int i = 0; i < p.Length && i < points.Length; i++) p[i] = points[i];
                points = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) throw new System.IndexOutOfRangeException("LineRenderer.SetPosition index out of bounds");
            points[index] = position;
        }

        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}
