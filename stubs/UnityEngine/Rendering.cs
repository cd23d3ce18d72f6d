// Stand-in for UnityEngine.Rendering's mesh buffer descriptions as the advanced Mesh API takes them.
namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16 = 0,
        UInt32 = 1
    }

    public enum VertexAttribute
    {
        Position = 0
    }

    public enum VertexAttributeFormat
    {
        Float32 = 0
    }

    public struct VertexAttributeDescriptor
    {
        /// <summary>
        /// Attribute and format are ignored in this stub, unlike Unity, which keeps them.
        /// </summary>
        public VertexAttributeDescriptor(VertexAttribute attribute = VertexAttribute.Position, VertexAttributeFormat format = VertexAttributeFormat.Float32, int dimension = 3)
        {
            this.dimension = dimension;
        }

        public int dimension { get; }
    }

    public struct SubMeshDescriptor
    {
        /// <summary>
        /// Topology is ignored here, unlike Unity, which keeps it.
        /// </summary>
        public SubMeshDescriptor(int indexStart, int indexCount, MeshTopology topology = MeshTopology.Triangles)
        {
            this.indexStart = indexStart;
            this.indexCount = indexCount;
        }

        public int indexStart { get; }
        public int indexCount { get; }
    }
}
