/* Stand-in for Windows' user32.dll, built as libuser32.so for Mono: the three calls that
   Graphics makes. There is no window manager to ask here, so each one only reports success. */

void *SetParent(void *child, void *newParent)
{
    return newParent;
}

int MoveWindow(void *window, int x, int y, int width, int height, int repaint)
{
    return 1;
}

int HideCaret(void *window)
{
    return 1;
}
