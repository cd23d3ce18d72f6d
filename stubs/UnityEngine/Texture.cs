// Stand-in for Unity's art objects (textures, sprites, materials): blank placeholders that keep their state.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }
}
