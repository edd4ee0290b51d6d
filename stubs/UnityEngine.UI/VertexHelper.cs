// Stand-in for Unity UI's mesh effects (UnityEngine.UI): UIVertex, VertexHelper as a mesh of quads, BaseMeshEffect.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only the position is kept, while Unity's UIVertex also carries color, normal, tangent and UV
    /// channels.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
    }

    // Four vertices a quad, indexed as two triangles 0,1,2 and 2,3,0.
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Vertices.Count; } }
        public int currentIndexCount { get { return m_Indices.Count; } }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Vertices.Count;
            for (int i = 0; i < 4; i++) m_Vertices.Add(verts[i]);
            m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }

        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Vertices[i]);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
