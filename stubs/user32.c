/*
 * Stand-in for Windows' user32.dll (see README.md). The program only asks it for the desktop
 * window, the lock window of the image that follows the cursor while thumbnails are dragged;
 * no such image is drawn here (see comctl32.c), so there is no window to give.
 */

void *GetDesktopWindow(void)
{
	return 0;
}
