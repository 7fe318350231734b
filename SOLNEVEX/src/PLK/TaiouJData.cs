/*
 * Splits a buffer into four-byte records of ubyTome, ubyNone and shtTaiouNo. shtTaiouNo is stored
 * low byte first, so the bytes FF FF give -1.
 */
using System;
namespace SOLNEVEX.PLK
{
	//対応データ
	public struct TaiouJData
	{
		public byte ubyTome;	//止め
		public byte ubyNone;	//未使用
		public short shtTaiouNo; //対応番号

		//バイトデータ４バイトを対応データの配列にいれて戻す。
		public static TaiouJData[] FromByteArray(byte[] pData)
		{
            TaiouJData[] taiouData = new TaiouJData[pData.Length / GarveTix1.J_TAIOU_DATA_SIZE];
            int index = 0;
            for (int i = 0; i < pData.Length / GarveTix1.J_TAIOU_DATA_SIZE; i++)
			{
				taiouData[i].ubyTome = pData[index++];
				taiouData[i].ubyNone = pData[index++];
                taiouData[i].shtTaiouNo = (short)(pData[index++] + (pData[index++]<<8));
			}
			return taiouData;
		}
	}
}
