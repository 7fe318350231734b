/*
 * Splits a buffer into two-byte records, storing the first byte as the high half.
 */
namespace SOLNEVEX.PLK
{
	//対応データ
	public struct TaiouData
	{
		public byte Command0;
		public byte Command1;

		//バイトデータ2バイトを対応データの配列にいれて戻す。
		public static TaiouData[] FromByteArray(byte[] pData)
		{
            TaiouData[] taiouData = new TaiouData[pData.Length / 2];
            int index = 0;
			for (int i = 0; i < pData.Length / 2; i++)
			{
				taiouData[i].Command1 = pData[index++];
				taiouData[i].Command0 = pData[index++];
			}
			return taiouData;
		}

		//unsigned FullValue
		public ushort FullValue
		{
			get
			{
				return (ushort)(Command1 << 8 | Command0);
			}
		}

		//unsigned Value
		public ushort Value
		{
			get
			{
				ushort tmp = (ushort)(Command1 << 8 | Command0);
				// Only the low 14 bits are kept: bytes C1 23 give FullValue 0xC123 and Value
				// 0x0123.
				tmp = (ushort)(tmp & 0x3fff);
				return tmp;
			}
		}
	}
}
