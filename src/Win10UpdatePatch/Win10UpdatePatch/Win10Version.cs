/*
 * Windows versions the form can detect; NonWin10, being first, is the default value.
 */
namespace Win10UpdatePatch
{
    public enum Win10Version
    {
        NonWin10,
        UnknownWin10,
        Win10CBB1607,
        Win10CBB1703,
        Win10CBB1709,
        Win10SAC1803Later
    }
}
