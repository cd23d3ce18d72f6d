namespace Code.Core.Native
{
    /// <summary>
    /// Marker for a platform implementation that a NativeModule chooses on first use.
    /// </summary>
    public interface INativeImp
    {
    }
}
