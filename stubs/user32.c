/*
 * Stand-in for Windows' user32.dll (see README.md). The program only asks it for the desktop
 * window, as the lock window of the drag image, and to switch a window's redrawing off and on;
 * neither has a counterpart here, so both do nothing.
 */
#include <stdint.h>

void *GetDesktopWindow(void)
{
	return 0;
}

intptr_t SendMessage(void *hWnd, int32_t msg, int32_t wParam, int32_t lParam)
{
	return 0;
}
