/* Stand-in for Windows' user32.dll: GetKeyState for VK_SHIFT, the one key Win10UpdatePatch asks,
   read from the keyboard of the X display. */
#include <X11/Xlib.h>
#include <X11/keysym.h>

#define VK_SHIFT 0x10

static int IsDown(Display *display, const char *keys, KeySym keysym)
{
    KeyCode code = XKeysymToKeycode(display, keysym);
    return code != 0 && (keys[code / 8] & (1 << (code % 8))) != 0;
}

short GetKeyState(int nVirtKey)
{
    char keys[32];
    short state = 0;
    Display *display = XOpenDisplay(NULL);
    if (display == NULL)
    {
        return 0;
    }
    XQueryKeymap(display, keys);
    if (nVirtKey == VK_SHIFT && (IsDown(display, keys, XK_Shift_L) || IsDown(display, keys, XK_Shift_R)))
    {
        state = (short)0x8000;
    }
    XCloseDisplay(display);
    return state;
}
