// Stand-in for Unity's art objects (textures): blank placeholders that keep their state.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
