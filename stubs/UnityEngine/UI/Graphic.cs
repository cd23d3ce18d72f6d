// Stand-in for UnityEngine.UI.Graphic: the base of UI elements, with colour, material and raycast flag; no drawing.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [DisallowMultipleComponent]
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        [SerializeField] private bool m_RaycastTarget = true;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform => transform as RectTransform;

        // Until one is set, the material shared by all UI elements (one per play session).
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : s_DefaultMaterial ??= new Material { name = "Default UI Material" }; }
            set { m_Material = value; }
        }

        // What the canvas draws with: the material, no mask modifies it here.
        public virtual Material materialForRendering => material;

        internal static void Reset()
        {
            s_DefaultMaterial = null;
        }
    }
}
