// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic and VertexHelper (no Unity here): colour, material and a mesh rebuilt by OnPopulateMesh on the frame after it is made dirty; nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<Vector3> positions = new List<Vector3>();
        readonly List<Color32> colors = new List<Color32>();
        readonly List<Vector2> uvs = new List<Vector2>();
        readonly List<int> indices = new List<int>();

        public void Clear()
        {
            positions.Clear();
            colors.Clear();
            uvs.Clear();
            indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            positions.Add(position);
            colors.Add(color);
            uvs.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }
    }

    public class Graphic : UIBehaviour
    {
        static readonly List<Graphic> dirty = new List<Graphic>();
        static bool hooked;
        static Material defaultMaterial;

        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;

        VertexHelper mesh = new VertexHelper();

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("UI/Default"));
                return defaultMaterial;
            }
            set
            {
                m_Material = value;
                SetAllDirty();
            }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetAllDirty() { SetVerticesDirty(); }

        /// <summary>Queues the graphic; its mesh is rebuilt (OnPopulateMesh) in the next frame's canvas update.</summary>
        public virtual void SetVerticesDirty()
        {
            if (!hooked)
            {
                hooked = true;
                Engine.onUpdate += RebuildDirty;
            }
            if (!dirty.Contains(this)) dirty.Add(this);
        }

        static void RebuildDirty()
        {
            Graphic[] list = dirty.ToArray();
            dirty.Clear();
            foreach (Graphic g in list)
            {
                if (g == null || !g.IsActive()) continue;
                try
                {
                    g.mesh.Clear();
                    g.OnPopulateMesh(g.mesh);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, g);
                }
            }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.AddVert(new Vector3(r.x, r.y), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.x, r.y + r.height), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y + r.height), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.x + r.width, r.y), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public class MaskableGraphic : Graphic
    {
    }
}
