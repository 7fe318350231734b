/*
 * Turns raw J-format bytes into typed structs. stHead_J reads an 80-byte header with multi-byte
 * fields stored low byte first. JAData and JData cut a buffer into sixteen-byte records. JData's
 * properties then read pairs of its raw bytes, high byte first, as codes and coordinates. Each
 * parser moves one running index through the buffer in field order. The header parser leaves its
 * fields untouched on null or short input. The record parsers need a non-null buffer and drop any
 * trailing bytes that do not fill a whole record.
 */
using System;
namespace SOLNEVEX.PLK
{
	//1パートデータ、ヘッダ部
	public struct stHead_J
	{
		/// <summary>
		/// CopyFromByteArray allocates this array only when it is null and writes elements 0 to 3,
		/// so an array assigned beforehand must hold at least four bytes.
		/// </summary>
		public byte[] bytPatNo;		//１．品番
		public uint uinJSize;		//２．Ｊファイルサイズ
		public uint uinJADataSize;		//３．ＪＡデータのサイズ
		/// <summary>
		/// Header offset 12, read as a signed byte, so stored values 0x80 to 0xFF come out as -128
		/// to -1, for example 0xFF reads as -1.
		/// </summary>
		public sbyte sbyFlag1;		// (1).フラグ
		public sbyte sbyDataStatus;	// (2).データステータス
		public byte ubyNone1;		// (3).NONE
		public byte ubyZthk;		// (4).Ｚ板厚
		/// <summary>
		/// Built from offsets 16 to 19, low byte first; a top byte of 0x80 or more wraps the sum
		/// into a negative int.
		/// </summary>
		public int intDownCount;		// ４．下ミシン運針数
		public int intUpCount;		// ５．上ミシン運針数
		public int intNowDownCount;		// ６．下運針率設定値
		public int intNowUpCount;		// ７．上運針率設定値
		public byte[] bytNone2;		// ８．NONE
		public ushort ush2hpPoint;		// ９．２ｈｐ点数
		public ushort ushTableNo;		// １０．テーブル番号
		public ushort ushGADataCount;		// １２．ＧＡデータ数
		public ushort ushGASewCount;	// １３．ＧＡデータ縫製数
		public ushort ushGAMaxPitch;		// １４．ＧＡデータ最大ピッチ
		public ushort ushDtpp;			// １５．どっこい送り
		/// <summary>
		/// Signed limits at offsets 52 to 59; a high byte of 0x80 or above makes them negative, as
		/// traced in CopyFromByteArray.
		/// </summary>
		public short shtXPlusMax;		// １６．Ｘ最大値(+)
		public short shtXMinusMax;		// １７．Ｘ最小値(-)
		public short shtYPlusMax;		// １８．Ｙ最大値(+)
		public short shtYMinusMax;		// １９．Ｙ最小値(-)
		/// <summary>
		/// Receives offsets 60 to 63; its size comes from GarveTix1.JHEADER_VER_SIZE when
		/// CopyFromByteArray allocates it.
		/// </summary>
		public byte[] bytVersion;		// ２１．バージョン番号
		/// <summary>
		/// Receives offsets 64 to 79 as raw bytes, with no text decoding or terminator trimming.
		/// </summary>
		public byte[] bytFileName;		// ２２．ファイル名

		//バイトデータ80バイトをヘッダ部データにいれる
		/// <summary>
		/// バイトデータから１パートデータ、ヘッダ部へ変換
		/// </summary>
		/// <param name="pData"></param>
		public void CopyFromByteArray(byte[] pData)
		{
			// A null buffer returns at once with every field left as it was and no error raised.
			if (pData == null)
			{
				return;
			}
			else if (GarveTix1.J_HEADER_SIZE > pData.Length)
			{
                // Input shorter than GarveTix1.J_HEADER_SIZE is ignored the same way; the reads
                // below reach offset 79, so they depend on that size covering 80 bytes.
                return;
            }
			else
			{
                // Arrays are created only when null, so a later call reuses and overwrites them.
                // Because copies of this struct share array references, an earlier copy sees the
                // new bytes too. Being a mutating struct method, a call on a temporary copy leaves
                // the original unchanged.
                if (this.bytPatNo==null)
                {
                    // Only indexes 0 to 3 are filled below, whatever length the constant gives.
                    this.bytPatNo = new byte[GarveTix1.JHEADER_PATNO_SIZE];
                }
                if (this.bytNone2 == null)
                {
                    this.bytNone2 = new byte[8];
                }
                if(this.bytFileName == null)
                {
                    this.bytFileName = new byte[16];
                }
                if (this.bytVersion==null)
                {
                    this.bytVersion = new byte[GarveTix1.JHEADER_VER_SIZE];
                }
                // The offset of each field is set by the sizes of every field read before it, so
                // adding, removing or resizing one read shifts all later fields.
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

				// Little-endian: the first byte is least significant, for example bytes 10 27 00
				// 00 give 0x2710 = 10000.
				this.uinJSize = (uint)(pData[index]);
				index++;
				this.uinJSize += (uint)(pData[index]) << 8;
				index++;
				this.uinJSize += (uint)(pData[index]) << 16;
				index++;
				this.uinJSize += (uint)(pData[index]) << 24;
				index++;

				this.uinJADataSize = (uint)(pData[index]);
				index++;
				this.uinJADataSize += (uint)(pData[index]) << 8;
				index++;
				this.uinJADataSize += (uint)(pData[index]) << 16;
				index++;
				this.uinJADataSize += (uint)(pData[index]) << 24;
				index++;

             
				// Casting to sbyte reinterprets the bits rather than clamping them.
				this.sbyFlag1 = (sbyte)(pData[index]);
				index++;
				this.sbyDataStatus = (sbyte)(pData[index]);
				index++;
				this.ubyNone1 = pData[index];
				index++;
				this.ubyZthk = pData[index];
				index++;

				// In the default unchecked context the << 24 term of a byte of 0x80 or higher
				// lands in the sign bit, so bytes 00 00 00 80 give int.MinValue.
				this.intDownCount = (int)(pData[index]);
				index++;
				this.intDownCount += (int)(pData[index]) << 8;
				index++;
				this.intDownCount += (int)(pData[index]) << 16;
				index++;
				this.intDownCount += (int)(pData[index]) << 24;
				index++;

				this.intUpCount = (int)(pData[index]);
				index++;
				this.intUpCount += (int)(pData[index]) << 8;
				index++;
				this.intUpCount += (int)(pData[index]) << 16;
				index++;
				this.intUpCount += (int)(pData[index]) << 24;
				index++;

				this.intNowDownCount = (int)(pData[index]);
				index++;
                this.intNowDownCount += (int)(pData[index]) << 8;
				index++;
                this.intNowDownCount += (int)(pData[index]) << 16;
				index++;
                this.intNowDownCount += (int)(pData[index]) << 24;
				index++;

                this.intNowUpCount = (int)(pData[index]);
				index++;
                this.intNowUpCount += (int)(pData[index]) << 8;
				index++;
                this.intNowUpCount += (int)(pData[index]) << 16;
				index++;
                this.intNowUpCount += (int)(pData[index]) << 24;
				// The index is now 32, and the next eight bytes are copied raw into bytNone2
				// without interpretation.
				index++;

                //NONE
                this.bytNone2[0] = pData[index];
				index++;
                this.bytNone2[1] = pData[index];
				index++;
                this.bytNone2[2] = pData[index];
				index++;
                this.bytNone2[3] = pData[index];
				index++;
                this.bytNone2[4] = pData[index];
				index++;
                this.bytNone2[5] = pData[index];
				index++;
                this.bytNone2[6] = pData[index];
				index++;
                this.bytNone2[7] = pData[index];
				index++;

                // Two-byte fields are little-endian as well; the high byte is shifted as an int
                // before the cast, so bytes 34 12 give 0x1234.
                this.ush2hpPoint = (ushort)(pData[index]);
				index++;
                this.ush2hpPoint += (ushort)(pData[index] << 8);
				index++;

                this.ushTableNo = (ushort)(pData[index]);
				index++;
                this.ushTableNo += (ushort)(pData[index] << 8);
				index++;

                this.ushGADataCount = (ushort)(pData[index]);
				index++;
                this.ushGADataCount += (ushort)(pData[index] << 8);
				index++;
            
                this.ushGASewCount = (ushort)(pData[index]);
				index++;
                this.ushGASewCount += (ushort)(pData[index] << 8);
				index++;
            
                this.ushGAMaxPitch = (ushort)(pData[index]);
				index++;
                this.ushGAMaxPitch += (ushort)(pData[index] << 8);
				index++;

                this.ushDtpp = (ushort)(pData[index]);
				index++;
                this.ushDtpp += (ushort)(pData[index] << 8);
				index++;

                // (short)(b << 8) wraps high bytes of 0x80 and above to negative, and adding the
                // low byte finishes the value: bytes 38 FF give 56 + (-256) = -200, which is
                // 0xFF38.
                this.shtXPlusMax = (short)(pData[index]);
				index++;
                this.shtXPlusMax += (short)(pData[index] << 8);
				index++;

                this.shtXMinusMax = (short)(pData[index]);
				index++;
                this.shtXMinusMax += (short)(pData[index] << 8);
				index++;

                this.shtYPlusMax = (short)(pData[index]);
				index++;
                this.shtYPlusMax += (short)(pData[index] << 8);
				index++;

                this.shtYMinusMax = (short)(pData[index]);
				index++;
                this.shtYMinusMax += (short)(pData[index] << 8);
				index++;
                
                // Offsets 60 to 63; writing index 3 needs the version array to hold at least four
                // bytes.
                this.bytVersion[0] = pData[index];
				index++;
                this.bytVersion[1] = pData[index];
				index++;
                this.bytVersion[2] = pData[index];
				index++;
                this.bytVersion[3] = pData[index];
				index++;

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
                this.bytFileName[8] = pData[index];
				index++;
                this.bytFileName[9] = pData[index];
				index++;
                this.bytFileName[10] = pData[index];
				index++;
                this.bytFileName[11] = pData[index];
				index++;
                this.bytFileName[12] = pData[index];
				index++;
                this.bytFileName[13] = pData[index];
				index++;
                this.bytFileName[14] = pData[index];
				index++;
                this.bytFileName[15] = pData[index];
				// The index ends at 80, the full length this method reads.
				index++;
			}
		}
	}

	//２．ＧＡ／ＧＢデータ部
	public struct JAData
	{
		public byte Control;	//送りコードとミシン運針指令
		public byte ExtensionCode;	//拡張指令
		public short ZPos;	//Ｚ位置指令
		public short XPos;	//Ｘ位置指令
		public short YPos;	//Ｙ位置指令
		public byte ZHeightValue;	//Ｚ高さ値
		public byte ZStrokeValue;	//Ｚ線速
		public byte ZStrokeTorqueCode;	//Ｚ線速トルクコード
		public byte ZTorqueValue;	//Ｚトルク値
		public byte OtherTensionCode;	//他テンションコード
		public byte TensionValue; //テンション
		public byte XYun;	//Ｘ移送率
		public byte YYun;	//Ｙ移送率


		//バイトデータ16バイトをＧＡ／ＧＢデータのＧＡデータの配列にいれて戻す。
		public static JAData[] FromByteArray(byte[] pData)
		{
            // The record count is the buffer length divided by GarveTix1.JA_DATA_SIZE, dropping
            // any remainder. Each pass consumes 16 bytes. A null buffer throws here, unlike the
            // header parser.
            JAData[] jaData = new JAData[pData.Length / GarveTix1.JA_DATA_SIZE];
            int index = 0;
            for (int i = 0; i < pData.Length / GarveTix1.JA_DATA_SIZE; i++)
			{
				jaData[i].Control = pData[index++];
				jaData[i].ExtensionCode = pData[index++];
				// C# evaluates operands left to right, so the first index++ picks the low byte and
				// the second the high byte: F4 01 gives 500, and 0C FE gives -500.
				jaData[i].ZPos = (short)((pData[index++]) + (pData[index++] << 8));
				jaData[i].XPos = (short)((pData[index++]) + (pData[index++] << 8));
				jaData[i].YPos = (short)((pData[index++]) + (pData[index++] << 8));
				// The last eight bytes of each record are single-byte fields copied as read.
				jaData[i].ZHeightValue = pData[index++];
				jaData[i].ZStrokeValue = pData[index++];
				jaData[i].ZStrokeTorqueCode = pData[index++];
				jaData[i].ZTorqueValue = pData[index++];
				jaData[i].OtherTensionCode = pData[index++];
				jaData[i].TensionValue = pData[index++];
				jaData[i].XYun = pData[index++];
				jaData[i].YYun = pData[index++];
			}
			return jaData;
		}
	}

	//３．切断データ
	public struct JData
	{
		public byte Command0;
		public byte Command1;
		public byte Command2;
		public byte Command3;
		public byte Command4;
		public byte Command5;
		public byte Command6;
		public byte Command7;
		public byte Command8;
		public byte Command9;
		public byte Command10;
		public byte Command11;
		public byte Command12;
		public byte Command13;
		public byte Command14;
		public byte Command15;

        public override bool Equals(object obj)
        {
            // obj must be a boxed JData: the cast throws InvalidCastException for any other type
            // and NullReferenceException for null. All sixteen bytes are compared, with no early
            // exit.
            bool bRtn = true;
            JData jDt = (JData)obj;

            if (Command0   !=jDt.Command0  ) bRtn = false;
            if (Command1   !=jDt.Command1  ) bRtn = false;
            if (Command2   !=jDt.Command2  ) bRtn = false;
            if (Command3   !=jDt.Command3  ) bRtn = false;
            if (Command4   !=jDt.Command4  ) bRtn = false;
            if (Command5   !=jDt.Command5  ) bRtn = false;
            if (Command6   !=jDt.Command6  ) bRtn = false;
            if (Command7   !=jDt.Command7  ) bRtn = false;
            if (Command8   !=jDt.Command8  ) bRtn = false;
            if (Command9   !=jDt.Command9  ) bRtn = false;
            if (Command10  !=jDt.Command10 ) bRtn = false;
            if (Command11  !=jDt.Command11 ) bRtn = false;
            if (Command12  !=jDt.Command12 ) bRtn = false;
            if (Command13  !=jDt.Command13 ) bRtn = false;
            if (Command14  !=jDt.Command14 ) bRtn = false;
            if (Command15  !=jDt.Command15 ) bRtn = false;

            return bRtn;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		//バイトデータから定義データに変換　定義データをＧＡ／ＧＢコードへ
		public static JData[] FromByteArray(byte[] pData)
		{
            // Each record consumes sixteen bytes, a trailing partial record is dropped, and a null
            // buffer throws.
            JData[] jData = new JData[pData.Length / GarveTix1.J_DATA_SIZE];
            int index = 0;
            for (int i = 0; i < pData.Length / GarveTix1.J_DATA_SIZE; i++)
			{
                jData[i].Command0 = pData[index++];
				jData[i].Command1 = pData[index++];
                
				// Every branch reads Command2 to Command15 in the same file order, so the code in
				// the first two bytes does not change this layout. In GData.FromByteArray, by
				// contrast, the code decides the byte order.
				if ((jData[i].Command0 == 1) && (jData[i].Command1 == 0x20))
				{
					jData[i].Command2 = pData[index++];
					jData[i].Command3 = pData[index++];
					jData[i].Command4 = pData[index++];
					jData[i].Command5 = pData[index++];
					jData[i].Command6 = pData[index++];
					jData[i].Command7 = pData[index++];
					jData[i].Command8 = pData[index++];
					jData[i].Command9 = pData[index++];
					jData[i].Command10 = pData[index++];
					jData[i].Command11 = pData[index++];
					jData[i].Command12 = pData[index++];
					jData[i].Command13 = pData[index++];
					jData[i].Command14 = pData[index++];
					jData[i].Command15 = pData[index++];
				}
				else if ((jData[i].Command0 == 1) && (jData[i].Command1 == 0x1C || jData[i].Command1 == 0x19))
				{
					jData[i].Command2 = pData[index++];
					jData[i].Command3 = pData[index++];
					jData[i].Command4 = pData[index++];
					jData[i].Command5 = pData[index++];
					jData[i].Command6 = pData[index++];
					jData[i].Command7 = pData[index++];
					jData[i].Command8 = pData[index++];
					jData[i].Command9 = pData[index++];
					jData[i].Command10 = pData[index++];
					jData[i].Command11 = pData[index++];
					jData[i].Command12 = pData[index++];
					jData[i].Command13 = pData[index++];
					jData[i].Command14 = pData[index++];
					jData[i].Command15 = pData[index++];
                }
				else
				{
					jData[i].Command2 = pData[index++];
					jData[i].Command3 = pData[index++];
					jData[i].Command4 = pData[index++];
					jData[i].Command5 = pData[index++];
					jData[i].Command6 = pData[index++];
					jData[i].Command7 = pData[index++];
					jData[i].Command8 = pData[index++];
					jData[i].Command9 = pData[index++];
					jData[i].Command10 = pData[index++];
					jData[i].Command11 = pData[index++];
					jData[i].Command12 = pData[index++];
					jData[i].Command13 = pData[index++];
					jData[i].Command14 = pData[index++];
					jData[i].Command15 = pData[index++];
				}
                
			}
			return jData;
		}

		//unsigned Code
		public ushort Code
		{
			get
			{
				// Command0 is the high byte, so Command0 0x01 and Command1 0x20 give Code 0x0120.
				return (ushort)((Command0 << 8) + Command1);
			}
			set
			{
				// The setter splits the value back high byte first, the inverse of the getter.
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
				// Command4 is the high byte and the int sum is cast to short, so Command4 0xFF and
				// Command5 0x38 read as -200.
				return (short)((Command4 << 8) + Command5);
			}
			set
			{
				// The shift of a negative value is arithmetic, but & 0xff keeps a single byte, so
				// -200 stores Command4 0xFF and Command5 0x38.
				Command4 = (byte)(value >> 8 & 0xff);
				Command5 = (byte)(value & 0xff);
			}
		}
		//signed YValue
		public short YValue
		{
			get
			{
				// Uses the same high-byte-first pairing as XValue, on Command6 and Command7.
				return (short)((Command6 << 8) + Command7);
			}
			set
			{
				Command6 = (byte)(value >> 8 & 0xff);
				Command7 = (byte)(value & 0xff);
			}
		}

		//unsigned ZHeight
        /// <summary>
        /// Ｚ高さ値
        /// </summary>
		public byte ZHeight
		{
			get
			{
				// ZHeight through YYun map Command8 to Command15 in order, the same sequence as
				// the last eight fields of JAData.
				return Command8;
			}
			set
			{
				Command8 = value;
			}
		}

		//unsigned ZStrokeValue
		/// <summary>
		/// Ｚ線速
		/// </summary>
		public byte ZStrokeValue
		{
			get
			{
				return Command9;
			}
			set
			{
				Command9 = value;
			}
		}
		//unsigned ZStrokeTorqueCode
		/// <summary>
		/// Ｚ線速トルクコード
		/// </summary>
		public byte ZStrokeTorqueCode
		{
			get
			{
				return Command10;
			}
			set
			{
				Command10 = value;
			}
		}
		//unsigned ZTorqueValue
		/// <summary>
		/// Ｚトルク値
		/// </summary>
		public byte ZTorqueValue
		{
			get
			{
				return Command11;
			}
			set
			{
				Command11 = value;
			}
		}

		//unsigned OtherTensionCode
		/// <summary>
		/// 他テンションコード
		/// </summary>
		public byte OtherTensionCode
		{
			get
			{
				return Command12;
			}
			set
			{
				Command12 = value;
			}
		}

		//unsigned TensionValue
		/// <summary>
		/// テンション
		/// </summary>
		public byte TensionValue
		{
			get
			{
				return Command13;
			}
			set
			{
				Command13 = value;
			}
		}
		//unsigned XYun
		/// <summary>
		/// Ｘ移送率
		/// </summary>
		public byte XYun
		{
			get
			{
				return Command14;
			}
			set
			{
				Command14 = value;
			}
		}
		//unsigned YYun
		/// <summary>
		/// Ｙ移送率
		/// </summary>
		public byte YYun
		{
			get
			{
				return Command15;
			}
			set
			{
				Command15 = value;
			}
		}
	}
}
