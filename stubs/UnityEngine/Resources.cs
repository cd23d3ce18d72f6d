// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject: text files shipped under Resources/ beside the program.
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text);
        }

        /// Host side: a binary asset, such as a zip.
        public TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public string text => Encoding.UTF8.GetString(m_Bytes);

        public byte[] bytes => m_Bytes;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public static class Resources
    {
        /// A file Resources/&lt;path&gt;.* beside the program, loaded as text; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || !typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
