/// <summary>
/// What SingletonMono calls on its instance: set-up once when first found or created, and the merge
/// of a second copy that awoke later.
/// </summary>
public interface ISingleton
{
    void OnSingletonInit();

    void MergeDoubleLoaded(ISingleton newInstance);
}
