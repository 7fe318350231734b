/*
 * Stand-in for the maker's pattern conversion library plk_J1.dll (see README.md), which cannot be
 * had here. Only pd_jj2ja_Making, the one function a job reaches, is written, in its plainest
 * working form: each J block record becomes one JA stitch record.
 *  - A coordinate record (Command0 bit 0x80) becomes a sewing stitch (Control 1) when Command0
 *    bit 0x40 is set, else a feed (Control 3), moving by its big-endian X (Command4-5) and
 *    Y (Command6-7).
 *  - A control record becomes a record whose Control is its code, Command1 & 0x1F; the end code
 *    0x1F (31) closes the JA data.
 * It fills TECADD (JA records made) and J_DATA_CNT (J records read), and fails (returns -1) when
 * the J data has no end record.
 */
#include <stdint.h>
#include <string.h>

#define MAX_JBLOCKDATA_SIZE 20000
#define MAX_JASTITCHDATA_SIZE 20000

#define CDID_BIT 0x80
#define CDIDO 0x80
#define CDSF_BIT 0x40
#define CDSTT 0x40
#define CWAC_BIT 0x1F
#define CWEND 0x1F

#define JA_SEWING 1
#define JA_FEED 3

typedef struct
{
	uint8_t Control;
	uint8_t ExtensionCode;
	int16_t ZPos;
	int16_t XPos;
	int16_t YPos;
	uint8_t Values[8];
} JAData;

typedef struct
{
	uint8_t Command[16];
} JData;

typedef struct
{
	uint8_t ubyTome;
	uint8_t ubyNone;
	int16_t shtTaiouNo;
} TaiouJData;

typedef struct
{
	int16_t PosX;
	int16_t PosY;
} InPos;

typedef struct
{
	int16_t TECADD;
	int16_t J_DATA_CNT;
	int16_t Work[36];
} StrJDll;

int16_t pd_jj2ja_Making(JAData *pJAData, TaiouJData *pTaiou, const JData *pJData, InPos *pInPos,
	StrJDll *pDll, const uint8_t pVersion[4])
{
	int count = 0;
	for (int i = 0; i < MAX_JBLOCKDATA_SIZE && count < MAX_JASTITCHDATA_SIZE; i++)
	{
		const uint8_t *command = pJData[i].Command;
		JAData *record = &pJAData[count++];
		memset(record, 0, sizeof(*record));
		if (CDIDO == (command[0] & CDID_BIT))
		{
			record->Control = (CDSTT == (command[0] & CDSF_BIT)) ? JA_SEWING : JA_FEED;
			record->XPos = (int16_t)((command[4] << 8) | command[5]);
			record->YPos = (int16_t)((command[6] << 8) | command[7]);
		}
		else
		{
			record->Control = command[1] & CWAC_BIT;
			if (CWEND == record->Control)
			{
				pDll->TECADD = (int16_t)count;
				pDll->J_DATA_CNT = (int16_t)(i + 1);
				return 0;
			}
		}
	}
	return -1;
}
