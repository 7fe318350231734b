/*
 * Stand-in for Windows' comctl32.dll (see README.md). These functions only draw the image that
 * follows the cursor while thumbnails are dragged; the drag itself is Windows Forms' DoDragDrop.
 * Here no image is drawn: each one does nothing and reports success.
 */
#include <stdint.h>

int ImageList_BeginDrag(void *himlTrack, int iTrack, int dxHotspot, int dyHotspot)
{
	return 1;
}

int ImageList_DragEnter(void *hwndLock, int x, int y)
{
	return 1;
}

int ImageList_DragMove(int x, int y)
{
	return 1;
}

void ImageList_EndDrag(void)
{
}
