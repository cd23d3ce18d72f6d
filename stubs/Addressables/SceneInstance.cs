// Stand-in for Addressables' SceneInstance: the scene an Addressables load brought in, activated at once or on ActivateAsync.
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    internal sealed class SceneLoad
    {
        public AsyncOperation operation;
        public Scene scene;
    }

    public struct SceneInstance
    {
        internal SceneLoad m_Load;

        /// Valid once the scene is in; with activateOnLoad false, after ActivateAsync completes.
        public Scene Scene => m_Load?.scene ?? default;

        public AsyncOperation ActivateAsync()
        {
            m_Load.operation.allowSceneActivation = true;
            return m_Load.operation;
        }
    }
}
