/* Stand-in for the terminal's user32, which this machine lacks: prints each message posted to it. */
#include <stdio.h>

int PostMessage(int hwnd, unsigned msg, int wParam, int lParam)
{
    printf("PostMessage %d %u %d %d\n", hwnd, msg, wParam, lParam);
    fflush(stdout);
    return hwnd != 0;
}
