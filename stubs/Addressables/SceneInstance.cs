// Stand-in for Addressables' SceneInstance: a scene an Addressables load brings in, activated at once or on ActivateAsync.
namespace UnityEngine.ResourceManagement.ResourceProviders
{
    internal sealed class SceneLoad
    {
        public AsyncOperation operation;
    }

    public struct SceneInstance
    {
        internal SceneLoad m_Load;

        public AsyncOperation ActivateAsync()
        {
            m_Load.operation.allowSceneActivation = true;
            return m_Load.operation;
        }
    }
}
