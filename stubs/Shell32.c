/*
 * Stand-in for Windows' Shell32.dll (see README.md). SHFileOperation does the one operation the
 * program asks of it, FO_DELETE: it removes each path of pFrom (UTF-16, each path ended by a NUL
 * and the list by a second NUL; '\' is taken as a folder separator). SHObjectProperties would open
 * the Windows property sheet, which has no counterpart here: it does nothing and returns TRUE.
 */
#include <stdint.h>
#include <stdio.h>

#define FO_DELETE 3
#define MAX_PATH_BYTES 4096

typedef struct
{
	void *hwnd;
	uint32_t wFunc;
	const uint16_t *pFrom;
	const uint16_t *pTo;
	uint16_t fFlags;
	int32_t fAnyOperationsAborted;
	void *hNameMappings;
	const uint16_t *lpszProgressTitle;
} SHFILEOPSTRUCT;

/* Converts one NUL-ended UTF-16 path to UTF-8 with '/' separators; returns the next path. */
static const uint16_t *toPath(const uint16_t *pWide, char *pPath)
{
	size_t length = 0;
	while (0 != *pWide)
	{
		uint32_t code = *pWide++;
		if (0xD800 <= code && code < 0xDC00 && 0xDC00 <= *pWide && *pWide < 0xE000)
		{
			code = 0x10000 + ((code - 0xD800) << 10) + (*pWide++ - 0xDC00);
		}
		if ('\\' == code)
		{
			code = '/';
		}
		if (length + 4 >= MAX_PATH_BYTES)
		{
			continue;
		}
		if (code < 0x80)
		{
			pPath[length++] = (char)code;
		}
		else if (code < 0x800)
		{
			pPath[length++] = (char)(0xC0 | (code >> 6));
			pPath[length++] = (char)(0x80 | (code & 0x3F));
		}
		else if (code < 0x10000)
		{
			pPath[length++] = (char)(0xE0 | (code >> 12));
			pPath[length++] = (char)(0x80 | ((code >> 6) & 0x3F));
			pPath[length++] = (char)(0x80 | (code & 0x3F));
		}
		else
		{
			pPath[length++] = (char)(0xF0 | (code >> 18));
			pPath[length++] = (char)(0x80 | ((code >> 12) & 0x3F));
			pPath[length++] = (char)(0x80 | ((code >> 6) & 0x3F));
			pPath[length++] = (char)(0x80 | (code & 0x3F));
		}
	}
	pPath[length] = '\0';
	return pWide + 1;
}

int SHFileOperation(SHFILEOPSTRUCT *pFileOp)
{
	char path[MAX_PATH_BYTES];
	int result = 0;
	pFileOp->fAnyOperationsAborted = 0;
	if (FO_DELETE != pFileOp->wFunc || NULL == pFileOp->pFrom)
	{
		return 1;
	}
	for (const uint16_t *next = pFileOp->pFrom; 0 != *next; )
	{
		next = toPath(next, path);
		if (0 != remove(path))
		{
			result = 1;
		}
	}
	return result;
}

int SHObjectProperties(void *hwnd, uint32_t shopObjectType, const uint16_t *pszObjectName, const uint16_t *pszPropertyPage)
{
	return 1;
}
