// Stand-in for UnityEngine.Mesh (the buffer API WaveformRenderer uses, data kept and its ranges checked), Graphics and GraphicsBuffer: nothing drawn.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Unity.Collections;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0,
        LineStrip = 4
    }

    public sealed class Mesh : Object
    {
        private Bounds m_Bounds;
        private VertexAttributeDescriptor[] m_Layout = new VertexAttributeDescriptor[0];
        private byte[] m_VertexData = new byte[0];
        private IndexFormat m_IndexFormat;
        private byte[] m_IndexData = new byte[0];
        private readonly List<SubMeshDescriptor> m_SubMeshes = new List<SubMeshDescriptor>();

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        public void SetVertexBufferParams(int vertexCount, params VertexAttributeDescriptor[] attributes)
        {
            m_Layout = (VertexAttributeDescriptor[])attributes.Clone();
            m_VertexData = new byte[vertexCount * Stride()];
        }

        /// Counts and starts are in elements of T; the bytes must fit the buffer the params made.
        public void SetVertexBufferData<T>(NativeArray<T> data, int dataStart, int meshBufferStart, int count) where T : struct
        {
            CopyInto(data, dataStart, meshBufferStart, count, m_VertexData, "SetVertexBufferData");
        }

        public void SetIndexBufferParams(int indexCount, IndexFormat format)
        {
            m_IndexFormat = format;
            m_IndexData = new byte[indexCount * (format == IndexFormat.UInt16 ? 2 : 4)];
        }

        public void SetIndexBufferData<T>(NativeArray<T> data, int dataStart, int meshBufferStart, int count) where T : struct
        {
            CopyInto(data, dataStart, meshBufferStart, count, m_IndexData, "SetIndexBufferData");
        }

        public void SetSubMesh(int index, SubMeshDescriptor desc)
        {
            if (index < 0 || index > m_SubMeshes.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            int indexCount = m_IndexData.Length / (m_IndexFormat == IndexFormat.UInt16 ? 2 : 4);
            if (desc.indexStart < 0 || desc.indexStart + desc.indexCount > indexCount)
            {
                throw new ArgumentException("SetSubMesh: index range is outside the index buffer");
            }
            // An index equal to the count adds a submesh here, while Unity rejects any index at or
            // past subMeshCount. The bounds are also left as they are, where Unity's default
            // update flags recalculate them.
            if (index == m_SubMeshes.Count)
            {
                m_SubMeshes.Add(desc);
            }
            else
            {
                m_SubMeshes[index] = desc;
            }
        }

        /// The positions written into the vertex buffer: the first attribute, three floats a vertex.
        public Vector3[] vertices
        {
            get
            {
                // Takes the first twelve bytes of each vertex as its position whatever the layout
                // says, while Unity reads the Position attribute at its own offset and in its own
                // format.
                int stride = Stride();
                var positions = new Vector3[stride == 0 ? 0 : m_VertexData.Length / stride];
                for (int i = 0; i < positions.Length; i++)
                {
                    int at = i * stride;
                    positions[i] = new Vector3(BitConverter.ToSingle(m_VertexData, at), BitConverter.ToSingle(m_VertexData, at + 4), BitConverter.ToSingle(m_VertexData, at + 8));
                }
                return positions;
            }
        }

        private int Stride()
        {
            int stride = 0;
            foreach (VertexAttributeDescriptor a in m_Layout)
            {
                stride += Size(a);
            }
            return stride;
        }

        private static int Size(VertexAttributeDescriptor a)
        {
            // Counts four bytes per component whatever the attribute's format, while Unity sizes
            // each attribute by its format, so Float16 or UNorm8 attributes take fewer bytes
            // there.
            return 4 * a.dimension;
        }

        private static void CopyInto<T>(NativeArray<T> data, int dataStart, int bufferStart, int count, byte[] buffer, string method) where T : struct
        {
            int size = Unsafe.SizeOf<T>();
            if (dataStart < 0 || bufferStart < 0 || count < 0 || dataStart + count > data.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count), method + ": the range is outside the source array");
            }
            if ((bufferStart + count) * size > buffer.Length)
            {
                throw new ArgumentException(method + ": the data is larger than the mesh buffer");
            }
            ReadOnlySpan<byte> bytes = MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data.m_Array, dataStart, count));
            bytes.CopyTo(new Span<byte>(buffer, bufferStart * size, count * size));
        }
    }

    public static class Graphics
    {
        /// Draws for one frame in Unity; nothing is drawn here.
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            if (mesh == null)
            {
                throw new ArgumentNullException(nameof(mesh));
            }
        }
    }

    /// Only named by `using static` in the scripts.
    public sealed class GraphicsBuffer
    {
    }
}
