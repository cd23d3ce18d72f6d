// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer and SpriteRenderer: materials and state kept, nothing drawn.
using System;
using System.Collections.Immutable;

namespace UnityEngine
{
    /// A component in Unity; a Behaviour here for its enabled flag.
    public class Renderer : Behaviour
    {
        private Material[] m_Materials;
        private ImmutableDictionary<int, object> m_Block = ShaderProperties.Empty;

        internal virtual string defaultShader => "Standard";

        internal virtual string defaultMaterial => "Default-Material";

        /// A renderer the host gave no material has one blank slot of the default material.
        private Material[] Slots()
        {
            if (m_Materials == null)
            {
                m_Materials = new[] { new Material(Shader.Find(defaultShader)) { name = defaultMaterial } };
            }
            return m_Materials;
        }

        private Material Instance(int index)
        {
            Material[] slots = Slots();
            Material m = slots[index];
            if (m != null && m.m_Owner != this)
            {
                m = new Material(m) { name = m.name + " (Instance)", m_Owner = this };
                slots[index] = m;
            }
            return m;
        }

        public Material sharedMaterial
        {
            get { return Slots().Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (Slots().Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        /// This renderer's own copy of the first material, made on first access as in Unity.
        public Material material
        {
            get { return Slots().Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] slots = Slots();
                for (int i = 0; i < slots.Length; i++)
                {
                    Instance(i);
                }
                return (Material[])slots.Clone();
            }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException(nameof(properties));
            }
            properties.m_Properties = m_Block;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block = properties == null ? ShaderProperties.Empty : properties.m_Properties;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public void SetBlendShapeWeight(int index, float value)
        {
            // Any index from 0 up is stored, since this stub has no mesh and so no count of blend
            // shapes to check against; Unity checks the index against the mesh's blend shapes
            // instead.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            m_BlendShapeWeights[index] = value;
        }

        private readonly System.Collections.Generic.Dictionary<int, float> m_BlendShapeWeights = new System.Collections.Generic.Dictionary<int, float>();

        /// The weight last set on the blend shape, 0 until then as in a mesh's rest pose.
        public float GetBlendShapeWeight(int index)
        {
            return m_BlendShapeWeights.TryGetValue(index, out float value) ? value : 0f;
        }
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;

        internal override string defaultShader => "Sprites/Default";

        internal override string defaultMaterial => "Sprites-Default";

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
