/*
 * Stand-in for Windows' user32 off Windows, built as libuser32.so beside each program. It holds only
 * the call CustomPaperSizeForm makes: SendMessage(WM_GETTITLEBARINFOEX) fills TITLEBARINFOEX with a
 * fixed layout in screen coordinates (no window manager tells the real one): the title bar
 * left 24, top 0, right 424, bottom 24 (after a 24-pixel system menu) and the close button
 * left 400, top 0, right 424, bottom 24. Any other message is left unanswered (0).
 */
#include <stdint.h>
#include <string.h>

#define WM_GETTITLEBARINFOEX 0x033F
#define CCHILDREN_TITLEBAR 5
#define CLOSE_BUTTON 5

typedef struct {
    int32_t left, top, right, bottom;
} RECT;

typedef struct {
    uint32_t cbSize;
    RECT rcTitleBar;
    uint32_t rgstate[CCHILDREN_TITLEBAR + 1];
    RECT rgrect[CCHILDREN_TITLEBAR + 1];
} TITLEBARINFOEX;

intptr_t SendMessage(void *hwnd, int32_t msg, intptr_t wparam, TITLEBARINFOEX *info)
{
    (void)hwnd;
    (void)wparam;
    if (msg != WM_GETTITLEBARINFOEX || info == NULL) {
        return 0;
    }
    memset(info->rgstate, 0, sizeof info->rgstate);
    memset(info->rgrect, 0, sizeof info->rgrect);
    info->rcTitleBar = (RECT){24, 0, 424, 24};
    info->rgrect[CLOSE_BUTTON] = (RECT){400, 0, 424, 24};
    return 1;
}
