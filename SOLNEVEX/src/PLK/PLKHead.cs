/*
 * Turns raw G-format bytes into typed structs. stHead_G reads a 64-byte header with multi-byte
 * fields stored high byte first, the reverse of the J header. GAData cuts a buffer into six-byte
 * records. GData cuts it into eight-byte records and reorders bytes according to the code in the
 * first two, so that its XValue and YValue properties, which treat the later byte of each pair as
 * high, read the intended file order. Each parser moves one running index through the buffer. The
 * header parser leaves its fields untouched on null or short input.
 */
using System;
namespace SOLNEVEX.PLK
{
	//1パートデータ、ヘッダ部
	public struct stHead_G
	{
		/// <summary>
		/// CopyFromByteArray allocates four bytes here only when the array is null, and writes
		/// indexes 0 to 3.
		/// </summary>
		public byte[] bytPatNo;			//１．品番
		/// <summary>
		/// Read from offsets 4 and 5, high byte first.
		/// </summary>
		public ushort ushGSize;			//２．Ｇファイルサイズ
		public sbyte sbyFlag1;			//(1).フラグ
		public sbyte sbyDataStatus;		//(2).データステータス
		public uint uinGADataSize;		//３．ＧＡデータのサイズ
		public sbyte none1;			//(1).NONE
		public sbyte yobi4;			//(2).予備４
		public sbyte none2;			//(3).NONE
		public sbyte yobi3;			//(4).予備３
		public int intDownCount;		//４．下ミシン運針数
		public int intUpCount;			//５．上ミシン運針数
		public int intNowDownCount;		//６．下運針率設定値
		public int intNowUpCount;		//７．上運針率設定値
		public byte[] bytFileName;		//８．ファイル名
		public ushort ush2hpPoint;		//９．２ｈｐ点数
		public short shtTableNo;		//１０．テーブル番号
		public ushort ushGADataCount;		//１２．ＧＡデータ数
		public ushort ushGASewCount;		//１３．ＧＡデータ縫製数
		public ushort ushGAMaxPitch;		//１４．ＧＡデータ最大ピッチ
		public short shtPfRevise;		//１５．プレフィード量
		public short shtXPlusMax;		//１６．Ｘ最大値(+)
		public short shtXMinusMax;		//１７．Ｘ最小値(-)
		public short shtYPlusMax;		//１８．Ｙ最大値(+)
		public short shtYMinusMax;		//１９．Ｙ最小値(-)
		//２１．バージョン番号
		public byte[] bytVersion;

		//バイトデータ64バイトをヘッダ部データにいれる
		/// <summary>
		/// バイトデータから１パートデータ、ヘッダ部へ変換
		/// </summary>
		/// <param name="pData"></param>
		public void CopyFromByteArray(byte[] pData)
		{
			// Null input returns with every field unchanged and no error.
			if (pData == null)
			{
				return;
			}
			else if(GarveTix1.G_HEADER_SIZE>pData.Length)
			{
                // Input shorter than GarveTix1.G_HEADER_SIZE is ignored too; the reads below reach
                // offset 63.
                return;
            }
			else
			{
                // Arrays are created only when null, so repeated calls overwrite the same arrays,
                // and struct copies that share them see the change.
                if (this.bytPatNo==null)
                {
                    this.bytPatNo = new byte[4];
                }
                if(this.bytFileName == null)
                {
                    this.bytFileName = new byte[8];
                }
                if (this.bytVersion==null)
                {
                    this.bytVersion = new byte[4];
                }
				// Field offsets follow from the order and sizes of the reads, so changing any read
				// moves every later field.
				int index = 0;
				//Patban
               
                this.bytPatNo[0] = pData[index];
				index++;
                this.bytPatNo[1] = pData[index];
				index++;
                this.bytPatNo[2] = pData[index];
				index++;
                this.bytPatNo[3] = pData[index];
				index++;

                // Big-endian: bytes 01 02 give 0x0102 = 258, whereas the J header would read the
                // same bytes as 0x0201.
                this.ushGSize = (ushort)(pData[index] << 8);
				index++;
                this.ushGSize += (ushort)pData[index];
				index++;

                this.sbyFlag1 = (sbyte)(pData[index]);
				index++;
                this.sbyDataStatus = (sbyte)(pData[index]);
				index++;
                
                // The most significant byte comes first, so 00 00 01 00 gives 256.
                this.uinGADataSize = (uint)(pData[index]) << 24;
				index++;
                this.uinGADataSize += (uint)(pData[index]) << 16;
				index++;
                this.uinGADataSize += (uint)(pData[index]) << 8;
				index++;
                this.uinGADataSize += (uint)(pData[index]);
				index++;
                
                this.none1 = (sbyte)(pData[index]);
				index++;
                this.yobi4 = (sbyte)(pData[index]);
				index++;
                this.none2 = (sbyte)(pData[index]);
				index++;
                this.yobi3 = (sbyte)(pData[index]);
				index++;

                // (pData[index] << 24) is an int shift, so a first byte of 0x80 or more gives a
                // negative count.
                this.intDownCount = (int)(pData[index] << 24);
				index++;
                this.intDownCount += (int)pData[index] << 16;
				index++;
                this.intDownCount += (int)pData[index] << 8;
				index++;
                this.intDownCount += (int)pData[index];
				index++;

                this.intUpCount = (int)(pData[index] << 24);
				index++;
                this.intUpCount += (int)pData[index] << 16;
				index++;
                this.intUpCount += (int)pData[index] << 8;
				index++;
                this.intUpCount += (int)pData[index];
				index++;

                this.intNowDownCount = (int)(pData[index] << 24);
				index++;
                this.intNowDownCount += (int)pData[index] << 16;
				index++;
                this.intNowDownCount += (int)pData[index] << 8;
				index++;
                this.intNowDownCount += (int)pData[index];
				index++;

                this.intNowUpCount = (int)(pData[index] << 24);
				index++;
                this.intNowUpCount += (int)pData[index] << 16;
				index++;
                this.intNowUpCount += (int)pData[index] << 8;
				index++;
                this.intNowUpCount += (int)pData[index];
				// The index is now 32; offsets 32 to 39 are copied raw into the eight-byte
				// bytFileName.
				index++;

                //FileName
                this.bytFileName[0] = pData[index];
				index++;
                this.bytFileName[1] = pData[index];
				index++;
                this.bytFileName[2] = pData[index];
				index++;
                this.bytFileName[3] = pData[index];
				index++;
                this.bytFileName[4] = pData[index];
				index++;
                this.bytFileName[5] = pData[index];
				index++;
                this.bytFileName[6] = pData[index];
				index++;
                this.bytFileName[7] = pData[index];
				index++;

                this.ush2hpPoint = (ushort)(pData[index] << 8);
				index++;
                this.ush2hpPoint += (ushort)pData[index];
				index++;

                // For signed fields, (short)(b << 8) wraps high bytes of 0x80 and above, and
                // adding the low byte finishes the value: FF 38 gives -256 + 56 = -200.
                this.shtTableNo = (short)(pData[index] << 8);
				index++;
                this.shtTableNo += (short)pData[index];
				index++;

                this.ushGADataCount = (ushort)(pData[index] << 8);
				index++;
                this.ushGADataCount += (ushort)pData[index];
				index++;
            
                this.ushGASewCount = (ushort)(pData[index] << 8);
				index++;
                this.ushGASewCount += (ushort)pData[index];
				index++;
            
                this.ushGAMaxPitch = (ushort)(pData[index] << 8);
				index++;
                this.ushGAMaxPitch += (ushort)pData[index];
				index++;

                this.shtPfRevise = (short)(pData[index] << 8);
				index++;
                this.shtPfRevise += (short)pData[index];
				index++;

                this.shtXPlusMax = (short)(pData[index] << 8);
				index++;
                this.shtXPlusMax += (short)pData[index];
				index++;

                this.shtXMinusMax = (short)(pData[index] << 8);
				index++;
                this.shtXMinusMax += (short)pData[index];
				index++;

                this.shtYPlusMax = (short)(pData[index] << 8);
				index++;
                this.shtYPlusMax += (short)pData[index];
				index++;

                this.shtYMinusMax = (short)(pData[index] << 8);
				index++;
                this.shtYMinusMax += (short)pData[index];
				index++;
                
                // Offsets 60 to 63 end the 64 bytes read.
                this.bytVersion[0] = pData[index];
				index++;
                this.bytVersion[1] = pData[index];
				index++;
                this.bytVersion[2] = pData[index];
				index++;
                this.bytVersion[3] = pData[index];
				index++;
			}
		}
	}

	//２．ＧＡ／ＧＢデータ部
	public struct GAData
	{
		public byte Control;	//送りコードとミシン運針指令
		/// <summary>
		/// A single byte here, where JAData carries a two-byte Z position.
		/// </summary>
		public byte ZPos;	//Ｚ位置指令
		public short XPos;	//Ｘ位置指令
		public short YPos;	//Ｙ位置指令

		//バイトデータ6バイトをＧＡ／ＧＢデータのＧＡデータの配列にいれて戻す。
		public static GAData[] FromByteArray(byte[] pData)
		{
            // One record per 6 bytes, as the G header counts GA data; a trailing part of fewer
            // than 6 bytes is dropped.
            GAData[] gaData = new GAData[pData.Length / GarveTix1.GA_DATA_SIZE];
            int index = 0;
			for (int i = 0; i < pData.Length / GarveTix1.GA_DATA_SIZE; i++)
			{
				// Left-to-right evaluation makes the first byte of each pair the high byte, so FE
				// 0C gives (short)0xFE0C = -500.
				gaData[i].Control = pData[index++];
				gaData[i].ZPos = pData[index++];
				gaData[i].XPos = (short)((pData[index++] << 8) + pData[index++]);
				gaData[i].YPos = (short)((pData[index++] << 8) + pData[index++]);
			}
			return gaData;
		}
	}

	//３．切断データ
	public struct GData
	{
		public byte Command0;
		public byte Command1;
		public byte Command2;
		public byte Command3;
		public byte Command4;
		public byte Command5;
		public byte Command6;
		public byte Command7;
        public override bool Equals(object obj)
        {
            // obj must be a boxed GData, or the cast throws; all eight bytes are compared.
            bool bRtn = true;
            GData gDt = (GData)obj;

            if (Command0 != gDt.Command0) bRtn = false;
            if (Command1 != gDt.Command1) bRtn = false;
            if (Command2 != gDt.Command2) bRtn = false;
            if (Command3 != gDt.Command3) bRtn = false;
            if (Command4 != gDt.Command4) bRtn = false;
            if (Command5 != gDt.Command5) bRtn = false;
            if (Command6 != gDt.Command6) bRtn = false;
            if (Command7 != gDt.Command7) bRtn = false;

            return bRtn;

        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// バイトデータからＧデータに変換　定義データからＧＡ／ＧＢコードへ
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
		public static GData[] FromByteArray(byte[] pData)
		{
            // One record per 8 bytes; a trailing part of fewer than 8 bytes is dropped.
            GData[] gData = new GData[pData.Length / GarveTix1.G_DATA_SIZE];
            int index = 0;
			for (int i = 0; i < pData.Length / GarveTix1.G_DATA_SIZE; i++)
			{
				gData[i].Command0 = pData[index++];
				gData[i].Command1 = pData[index++];

				// For code 0x0120 the two bytes after the code are swapped, so file byte 2 becomes
				// Pitch (Command3) and byte 3 becomes Speed (Command2), while bytes 4 to 7 keep
				// file order.
				if ((gData[i].Command0 == 1) && (gData[i].Command1 == (byte)0x20))
				{
					gData[i].Command3 = pData[index++];
					gData[i].Command2 = pData[index++];
					gData[i].Command4 = pData[index++];
					gData[i].Command5 = pData[index++];
					gData[i].Command6 = pData[index++];
					gData[i].Command7 = pData[index++];
				}
				else if ((gData[i].Command0 == 1) && (gData[i].Command1 == 0x1C || gData[i].Command1 == 0x19))
				{
					// For codes 0x011C and 0x0119 the X pair stays in file order, so XValue reads
					// it low byte first, while the Y pair is swapped so YValue reads it high byte
					// first.
					gData[i].Command2 = pData[index++];
					gData[i].Command3 = pData[index++];
					gData[i].Command4 = pData[index++];
					gData[i].Command5 = pData[index++];
					gData[i].Command7 = pData[index++];
					gData[i].Command6 = pData[index++];
				}
				else
				{
					gData[i].Command2 = pData[index++];
					gData[i].Command3 = pData[index++];
					// For any other code both pairs are swapped, so the file's high-byte-first
					// coordinates come out right: bytes 01 2C at offsets 4 and 5 set Command5 0x01
					// and Command4 0x2C, giving XValue 300.
					gData[i].Command5 = pData[index++];
					gData[i].Command4 = pData[index++];
					gData[i].Command7 = pData[index++];
					gData[i].Command6 = pData[index++];
				}
			}

			return gData;
		}

		//unsigned Code
		public ushort Code
		{
			get
			{
				return (ushort)((Command0 << 8) + Command1);
			}
			set
			{
				Command0 = (byte)(value >> 8 & 0xff);
				Command1 = (byte)(value & 0xff);
			}
		}

		//unsigned Speed
		public byte Speed
		{
			get
			{
				return Command2;
			}
			set
			{
				Command2 = value;
			}
		}

		//unsigned Pitch
		public byte Pitch
		{
			get
			{
				return Command3;
			}
			set
			{
				Command3 = value;
			}
		}

		//signed XValue
		public short XValue
		{
			get
			{
				// Command5 is the high byte, the reverse of JData where Command4 is high; the
				// swaps in FromByteArray depend on this pairing.
				return (short)((Command5 << 8) + Command4);
			}
			set
			{
				// This is the inverse of the getter: -500 stores Command5 0xFE and Command4 0x0C.
				Command5 = (byte)(value >> 8 & 0xff);
				Command4 = (byte)(value & 0xff);
			}
		}
        
        //signed YValue
        public short YValue
        {
            get
            {
                return (short)((Command7 << 8) + Command6);
            }
            set
            {
                Command7 = (byte)(value >> 8 & 0xff);
                Command6 = (byte)(value & 0xff);
            }
		}
	}
}
