/*
 * Pause states the form reports for feature updates; Invalid, being first, is the default value.
 */
namespace Win10UpdatePatch
{
    public enum PausedFeatureStatus
    {
        Invalid,
        NotPaused,
        Paused,
        AutoResumed
    }
}
