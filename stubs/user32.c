/* Stand-in for Windows' user32.dll, which does not exist under Mono on Linux: a plain stub, not a
   window manager. It exports only the two calls the controls make (SendMessage, ReleaseCapture).
   Each logs one line to stderr and returns TRUE; SendMessage does nothing else but remember its
   last handle, message and wParam, which tests read through LastMessage. */
#include <stdint.h>
#include <stdio.h>

static intptr_t last_hwnd, last_w;
static int last_msg;

intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t w, const void *l)
{
    (void)l;
    last_hwnd = hwnd; last_msg = msg; last_w = w;
    fprintf(stderr, "user32 stub: SendMessage(hwnd 0x%lx, msg 0x%x, wParam %ld)\n", (long)hwnd, msg, (long)w);
    return 1;
}

int ReleaseCapture(void)
{
    fprintf(stderr, "user32 stub: ReleaseCapture()\n");
    return 1;
}

void LastMessage(intptr_t *hwnd, int *msg, intptr_t *w)
{
    *hwnd = last_hwnd; *msg = last_msg; *w = last_w;
}
