// Stand-in for UnityEngine.Material, MaterialPropertyBlock and Shader: property stores that read back what was set.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly string[] s_Builtin = { "Standard", "Sprites/Default" };
        private static readonly Dictionary<string, Shader> s_InBuild = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();

        private Shader(string name)
        {
            this.name = name;
        }

        /// Null unless the shader is in the build: a built-in one or one the host registered.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            // Apart from shaders passed to Register, only the two names in s_Builtin are found
            // here, while Unity has many more built-in shaders.
            if (!s_InBuild.TryGetValue(name, out Shader shader) && Array.IndexOf(s_Builtin, name) >= 0)
            {
                shader = Register(name);
            }
            return shader;
        }

        /// Host: puts a shader of this name in the build, so Shader.Find finds it.
        public static Shader Register(string name)
        {
            if (!s_InBuild.TryGetValue(name, out Shader shader))
            {
                shader = new Shader(name);
                s_InBuild[name] = shader;
            }
            return shader;
        }

        /// Ids stay the same for the life of the program, as in Unity.
        public static int PropertyToID(string name)
        {
            if (!s_PropertyIds.TryGetValue(name, out int id))
            {
                id = s_PropertyIds.Count + 1;
                s_PropertyIds[name] = id;
            }
            return id;
        }

        internal static void Reset()
        {
            s_InBuild.Clear();
        }
    }

    /// Values by property id; immutable, so a copy never shares later changes.
    internal static class ShaderProperties
    {
        internal static ImmutableDictionary<int, object> Empty => ImmutableDictionary<int, object>.Empty;

        internal static float GetFloat(ImmutableDictionary<int, object> store, int id)
        {
            return store.TryGetValue(id, out object v) && v is float f ? f : 0f;
        }

        internal static Vector4 GetVector(ImmutableDictionary<int, object> store, int id)
        {
            store.TryGetValue(id, out object v);
            switch (v)
            {
                case Vector4 vector:
                    return vector;
                case Color c:
                    return new Vector4(c.r, c.g, c.b, c.a);
                default:
                    return default;
            }
        }
    }

    public class Material : Object
    {
        private Shader m_Shader;
        private ImmutableDictionary<int, object> m_Properties = ShaderProperties.Empty;
        internal Renderer m_Owner;

        /// For other stand-ins' built-in materials (the UI default, particles); no shader set.
        internal Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader ?? throw new ArgumentNullException(nameof(shader));
        }

        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            m_Shader = source.m_Shader;
            m_Properties = source.m_Properties;
            name = source.name;
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_Properties = m_Properties.SetItem(nameID, value); }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return ShaderProperties.GetFloat(m_Properties, nameID); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_Properties = m_Properties.SetItem(nameID, value); }

        public void SetVector(int nameID, Vector4 value) { m_Properties = m_Properties.SetItem(nameID, value); }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return ShaderProperties.GetVector(m_Properties, nameID); }
    }

    public sealed class MaterialPropertyBlock
    {
        internal ImmutableDictionary<int, object> m_Properties = ShaderProperties.Empty;

        public void SetFloat(string name, float value) { m_Properties = m_Properties.SetItem(Shader.PropertyToID(name), value); }

        public void SetColor(string name, Color value) { m_Properties = m_Properties.SetItem(Shader.PropertyToID(name), value); }
    }
}
