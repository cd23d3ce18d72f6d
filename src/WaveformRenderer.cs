using Runningtap;
using Unity.Collections;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Rendering;
using System.Linq;

internal sealed class WaveformRenderer : MonoBehaviour
{
    [SerializeField] private AnalyzeAudio _input = null;
    [SerializeField] private Material _material = null;

    private NativeSlice<float> _frenquence;
    private Mesh _mesh;

    /// <summary>
    /// The vertex and index buffers are both sized from this once, in InitializeMesh.
    /// </summary>
    const int VertexCount = 2048;

    #region Monobehaviour functions

    void Start()
        => InitializeMesh();

    private void Update()
    {
        // Copy the spectrum data into a native array.
        var dataArray = new NativeArray<float>(_input.AudioBandBuffer, Allocator.Temp);
        _frenquence = new NativeSlice<float>(dataArray);

        UpdateMesh(_frenquence);

        // Without a MeshRenderer, the line shows only on frames where DrawMesh is called.
        Graphics.DrawMesh(_mesh, transform.localToWorldMatrix,
                          _material, gameObject.layer);
    }

    private void OnDestroy()
    {
        // Dispose the allocated mesh object.
        if (_mesh != null) Destroy(_mesh);
    }

    #endregion

    #region Mesh update functions

    // Initialize the mesh object.
    // It will be reused every frame.
    void InitializeMesh()
    {
        _mesh = new Mesh();
        // Culling uses these fixed bounds rather than the vertices, which change every frame.
        // Vertex x stays within 0..1.
        _mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 10);

        // Create and assign the vertex buffer.
        // (Position only, No UV, No normal, No vertex color)
        using (var vertices = CreateVertexArray(default))
        {
            var layout = new[]
            {
                new VertexAttributeDescriptor
                  (VertexAttribute.Position, VertexAttributeFormat.Float32, 3)
            };

            // One Float32 ×3 position attribute matches float3, 12 bytes per vertex.
            _mesh.SetVertexBufferParams(vertices.Length, layout);
            _mesh.SetVertexBufferData(vertices, 0, 0, vertices.Length);
        }

        // Create and assign the index buffer (line strip)
        using (var indices = CreateIndexArray())
        {
            // LineStrip joins consecutive indices, so indices 0..VertexCount-1 draw one continuous
            // line.
            var submesh = new SubMeshDescriptor(0, indices.Length,MeshTopology.LineStrip);

            // UInt32 matches the int elements of the index array.
            _mesh.SetIndexBufferParams(indices.Length, IndexFormat.UInt32);
            _mesh.SetIndexBufferData(indices, 0, 0, indices.Length);
            _mesh.SetSubMesh(0, submesh);
        }
    }

    // Update the vertex buffer by copying the spectrum data.
    void UpdateMesh(NativeSlice<float> source)
    {
        using (var vertices = CreateVertexArray(source))
        {
            // Only vertex data is rewritten, so the array must keep the VertexCount length set in
            // InitializeMesh.
            _mesh.SetVertexBufferData(vertices, 0, 0, vertices.Length);
        }
    }

    #endregion

    #region Misc subroutines

    // Create an index array as a temporary object.
    NativeArray<int> CreateIndexArray()
        => new NativeArray<int>((Enumerable.Range(0, VertexCount)).ToArray(), Allocator.Temp);

    // Create a vertex array from the source spectrum data.
    NativeArray<float3> CreateVertexArray(NativeSlice<float> source)
    {
        // Leaving the memory uninitialized is acceptable because the two loops below write every
        // element.
        var vertices = new NativeArray<float3>(VertexCount, Allocator.Temp, NativeArrayOptions.UninitializedMemory);

        // Length of source that can be rendered.
        var validLength = math.min(source.Length, VertexCount);

        // Convert the spectrum data into vertices.
        for (var i = 0; i < validLength; i++)
        {
            // x spans 0..1 over the valid samples. Five samples give x = 0, 0.25, 0.5, 0.75, 1.
            var x = (float)i / (validLength - 1);
            vertices[i] = math.float3(x, source[i], 0);
        }

        // Fill the rest with the last sample.
        var last = validLength == 0 ? float3.zero : vertices[validLength - 1];
        for (var i = validLength; i < VertexCount; i++) vertices[i] = last;

        return vertices;
    }

    #endregion
}
