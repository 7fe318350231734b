/*
 * Gathers the constants, native entry points and struct layouts used to exchange pattern data with
 * plk_J1.dll. GarveTix1 holds record and buffer sizes, bit masks with the codes that fit inside
 * them, and negative short codes. Its four imports take the same five ref arguments, so the
 * caller's structs are passed by address and anything the DLL writes into them is visible after
 * the call. StrJDll, StrDll and InPos contain only Int16 fields in the default sequential order,
 * so declaration order is their binary layout. PLKTecMessage gives message codes explicit values
 * with gaps between them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SOLNEVEX.Step;

namespace SOLNEVEX.PLK
{
    public static class GarveTix1
    {
        /// <summary>
        /// Being const, this string is copied into every calling assembly at compile time, so
        /// changing it needs those callers rebuilt too.
        /// </summary>
        public const string STR_DataVersion = "X199";

        public const int MAX_JBLOCKDATA_SIZE = 20000;
        public const int MAX_JASTITCHDATA_SIZE = 20000;
        public const int MAX_INPOS_SIZE = 300;
        public const int J_FILENAME_LEN = 16;

        public const int JHEADER_PATNO_SIZE = 4;
        public const int JHEADER_OLD_PATNAME = 8;
        public const int JHEADER_PATNAME_SIZE = 16;
        public const int JHEADER_VER_SIZE = 4;

        public const int J_DATA_SIZE = 16;
        public const int JA_DATA_SIZE = 16;
        public const int J_TAIOU_DATA_SIZE = 4;
        public const int J_HEADER_SIZE = 80;

        public const int MAX_GBLOCKDATA_SIZE = 5000;
        public const int MAX_GASTITCHDATA_SIZE = 20000;
        public const int G_DATA_SIZE = 8;
        public const int GA_DATA_SIZE = 6;
        public const int G_TAIOU_DATA_SIZE = 2;
        public const int G_HEADER_SIZE = 64;

        /// <summary>
        /// EB records are the size of G records, half of J's 16, and EB and G headers are both 64
        /// bytes.
        /// </summary>
        public const int EB_DATA_SIZE = 8;
        public const int EBA_DATA_SIZE = 4;
        public const int EB_TAIOU_DATA_SIZE = 2;
        public const int EB_HEADER_SIZE = 64;

        public const int OLD_A_DATA_SIZE = 4;
        public const int DEF_StitchLength_MAX = 200;
        public const int FEED_STITCH = 120;

        /// <summary>
        /// The code mask keeps the low five bits and the speed mask keeps bits 5 and 6; for a byte
        /// 0x4A, 0x4A &amp; 0x1F gives 0x0A and 0x4A &amp; 0x60 gives 0x40.
        /// </summary>
        public const byte BYT_GAData_CodeMask = 0x1F;
        public const byte BYT_GAData_SpeedMask = 0x60;

        /// <summary>
        /// These negative values share the short type returned by the four imports below.
        /// </summary>
        public const short DGXDLL_CDCHK_TRIMIN = -1;
        public const short DGXDLL_CDCHK_DSTPTRIM = -2;
        public const short DGXDLL_CDCHK_2HPEXIST = -3;
        public const short DGXDLL_CDCHK_2HPIN = -4;
        public const short DGXDLL_CDCHK_FUN_MIX = -5;
        public const short DGXDLL_CDCHK_FUN_H = -6;
        public const short DGXDLL_CDCHK_FUN_L = -7;
        public const short DGXDLL_CDCHK_FUNLSTT = -8;
        public const short DGXDLL_CDCHK_SAME = -9;

        public const int INT_DF_A_DATA = 16;
        public const int INT_DF_BA_DATA = 32;

        public const byte CWNHU = 0x01;
        /// <summary>
        /// CWAB_BIT selects the top three bits, and CWBC_BIT and CWAC_BIT select the low five; for
        /// 0x27, 0x27 &amp; 0xe0 gives 0x20 (equal to CWBCD) and 0x27 &amp; 0x1F gives 0x07.
        /// </summary>
        public const byte CWAB_BIT = 0xe0;
        public const byte CWBCD = 0x20;
        public const byte CWACD = 0x00;
        public const byte CWBC_CD = 0x20;
        public const byte CWBC_BIT = 0x1F;
        public const byte CWHZ1 = 0;
        /// <summary>
        /// Several of these codes share a value with a later one (CWMAE and CWSTP are both 0x04,
        /// CWZET and CWFN3 both 0x0a), so a bare value does not tell which name it came from.
        /// </summary>
        public const byte CWMAE = 0x04;
        public const byte CWUSR = 0x05;
        public const byte CWKSN = 0x06;
        public const byte CWZET = 0x0a;
        public const byte CWAC_BIT = 0x1F;
        public const byte CWTRM = 0x02;
        public const byte CWSTP = 0x04;
        public const byte CWRVS = 0x05;
        public const byte CWORG = 0x06;
        public const byte CWBST = 0x07;
        public const byte CWLNK = 0x08;
        public const byte CWFN2 = 0x09;
        public const byte CWFN3 = 0x0a;
        public const byte CWFN4 = 0x0b;
        public const byte CWEND = 0x1f;

        /// <summary>
        /// CDID_BIT, CDSF_BIT and CDME_BIT cover disjoint bits 0x80, 0x40 and 0x3c, leaving the low
        /// two bits; for 0xD4, masking gives 0x80 (CDIDO), 0x40 (CDSTT) and 0x14 (CDSPL).
        /// </summary>
        public const byte CDID_BIT = 0x80;
        public const byte CDIDO = 0x80;
        public const byte CDNID = 0x00;

        public const byte CDSF_BIT = 0x40;
        public const byte CDFED = 0x00;
        public const byte CDSTT = 0x40;

        /// <summary>
        /// The CDME values step by 4 from 0x00 to 0x1c, so all eight possible values of this
        /// four-bit field are named.
        /// </summary>
        public const byte CDME_BIT = 0x3c;
        public const byte CDMNN = 0x00;
        public const byte CDTEN = 0x04;
        public const byte CDP_P = 0x08;
        public const byte CDCRC = 0x0c;
        public const byte CDARC = 0x10;
        public const byte CDSPL = 0x14;
        public const byte CDFLD = 0x18;
        public const byte CDFL2 = 0x1c;

        public const byte CFIDO = 0;
        public const byte CFCDB = 1;
        public const byte CFCDA = 2;

        public const byte CDZG_BIT = 0x2;
        public const byte CDZIG = 0x2;
        public const byte CDNZG = 0x0;

        /// <summary>
        /// CDT1_BIT spans bits 3 to 6, and its named values step by 8 (0x00, 0x08, 0x10, 0x18).
        /// </summary>
        public const byte CDT1_BIT = 0x78;
        public const byte CDNOR = 0x00;
        public const byte CDPAR = 0x08;
        public const byte CDINV = 0x10;
        public const byte CDOFF = 0x18;

        public const byte CDT1TNG_BIT = 0x80;
        public const byte CDT1TNG_FED = 0x00;
        public const byte CDT1TNG_SEW = 0x80;

        /// <summary>
        /// CDCS_BIT keeps the low three bits, inside which CDCST, CDCSE and CDCSK fall.
        /// </summary>
        public const byte CDCS_BIT = 0x07;
        public const byte CDCST = 0x01;
        public const byte CDCSE = 0x00;
        public const byte CDCSK = 0x02;

        public const byte CTNON = 0;

        /// <summary>
        /// These masks work on a 16-bit word, and ABTM_BIT selects its top two bits.
        /// </summary>
        public const ushort ABTM_BIT = 0xC000;
        public const ushort ABNON = 0x0000;
        public const ushort ABMAE = 0x4000;
        public const ushort ABUSR = 0x8000;
        public const ushort ABKSN = 32768;

        /// <summary>
        /// Each import uses the default calling convention; ref struct arguments go as addresses,
        /// and a byte[] goes as a pointer to its first element.
        /// </summary>
        [DllImport("plk_J1.dll")]
        public static extern short fnTest3(ref JAData JADat, ref TaiouJData JATaio, ref JData JDat, ref InPos InPos, ref StrJDll sjDll, byte[] dVer);

        [DllImport("plk_J1.dll")]
        public static extern short pd_jj2ja_Making(ref JAData JADat, ref TaiouJData JATaio, ref JData JDat, ref InPos InPos, ref StrJDll sjDll, byte[] dVer);
        /// <summary>
        /// OriginData is the address of one byte, so passing an array's first element hands the
        /// native side the start of that array; allByteCnt is a C# long, so 8 bytes are passed by
        /// address.
        /// </summary>
        [DllImport("plk_J1.dll")]
        public static extern short pd_gg2jj_byte(ref JAData JADat, ref TaiouJData JATaio, ref JData JDat, ref InPos InPos, ref StrJDll sjDll, ref byte OriginData, ref long allByteCnt);
        [DllImport("plk_J1.dll")]
        public static extern short pd_eb2jj_byte(ref JAData JADat, ref TaiouJData JATaio, ref JData JDat, ref InPos InPos, ref StrJDll sjDll, ref byte OriginData, ref long allByteCnt);
    }
    /// <summary>
    /// Its 38 Int16 fields in declaration order make a 76-byte block, and inserting, removing or
    /// reordering a field shifts every later offset the DLL sees.
    /// </summary>
    public struct StrJDll
    {
        public Int16 TECADD;
        public Int16 J_DATA_CNT;
        public Int16 gamdfedext;
        public Int16 gthpoint;
        public Int16 gtpoinno;
        public Int16 gasetcnt;
        public Int16 ganwstch;
        public Int16 gasetcde;
        public Int16 gabdtcde;
        public Int16 gtextcod;
        public Int16 gtextpar;
        public Int16 gazigwdt;
        public Int16 gazigich;
        public Int16 gaf_stch;
        public Int16 gae_stch;
        public Int16 gahenkan;
        public Int16 gagncnt;
        public Int16 gaprivct;
        public Int16 gapardis;
        public Int16 gadirec;
        public Int16 gaangle;
        public Int16 gascalex;
        public Int16 gascaley;
        public Int16 gaenxmov;
        public Int16 gaenymov;
        public Int16 gasrt_bt;
        public Int16 gaend_bt;
        public Int16 garep_bt;
        public Int16 gasbt_tp;
        public Int16 gaebt_tp;
        public Int16 garbt_tp;
        public Int16 ga_A_CNT;
        public Int16 ga_2BYTE_CNT;
        public Int16 gazdata;
        public Int16 gs_maeusr;
        public Int16 gs_kugiri;
        public Int16 gs_speed;
        public Int16 gs_code;
    }
    /// <summary>
    /// It matches StrJDll except that B_DATA_CNT replaces J_DATA_CNT and gabmodfy follows
    /// gamdfedext, which makes 39 fields and 78 bytes.
    /// </summary>
    public struct StrDll
    {
        public Int16 TECADD;
        public Int16 B_DATA_CNT;
        public Int16 gamdfedext;
        public Int16 gabmodfy;
        public Int16 gthpoint;
        public Int16 gtpoinno;
        public Int16 gasetcnt;
        public Int16 ganwstch;
        public Int16 gasetcde;
        public Int16 gabdtcde;
        public Int16 gtextcod;
        public Int16 gtextpar;
        public Int16 gazigwdt;
        public Int16 gazigich;
        public Int16 gaf_stch;
        public Int16 gae_stch;
        public Int16 gahenkan;
        public Int16 gagncnt;
        public Int16 gaprivct;
        public Int16 gapardis;
        public Int16 gadirec;
        public Int16 gaangle;
        public Int16 gascalex;
        public Int16 gascaley;
        public Int16 gaenxmov;
        public Int16 gaenymov;
        public Int16 gasrt_bt;
        public Int16 gaend_bt;
        public Int16 garep_bt;
        public Int16 gasbt_tp;
        public Int16 gaebt_tp;
        public Int16 garbt_tp;
        public Int16 ga_A_CNT;
        public Int16 ga_2BYTE_CNT;
        public Int16 gazdata;
        public Int16 gs_maeusr;
        public Int16 gs_kugiri;
        public Int16 gs_speed;
        public Int16 gs_code;
    }

    /// <summary>
    /// It holds two shorts, X then Y, for 4 bytes in all.
    /// </summary>
    public struct InPos
    {
        public short PosX;
        public short PosY;
    }
}

/// <summary>
/// The values are explicit and have gaps (52 to 54, 93 to 107), so new members need their own
/// numbers, and casting an unlisted int gives a value with no name.
/// </summary>
public enum PLKTecMessage
{
    MSG_TEC_ETC = 51,
    MSG_TEC_OVR = 55,
    MSG_TEC_OVER = 56,
    MSG_TEC_LMT = 57,
    MSG_TEC_SMALL = 58,
    MSG_TEC_LONG = 59,
    MSG_TEC_2PSS = 60,
    MSG_TEC_SAVE = 61,
    MSG_TEC_FDLONG = 62,
    MSG_TEC_SKPJG = 63,
    MSG_TEC_SPLOV = 64,
    MSG_TEC_HOME2 = 65,
    MSG_TEC_DTTYPE = 66,
    MSG_TEC_SPLDAT = 67,
    MSG_TEC_IMGMAK = 68,
    MSG_TEC_2HPHOME = 69,
    MSG_TEC_SPLIN = 70,
    MSG_TEC_NDLCLR = 71,
    MSG_TEC_INTRIM = 72,
    MSG_TEC_SAMECD = 73,
    MSG_TEC_IN2HP = 74,
    MSG_TEC_INEND = 75,
    MSG_TEC_ARCCRC = 76,
    MSG_TEC_KASANE = 77,
    MSG_TEC_HOMESAVE = 78,
    MSG_TEC_HOMESAVE2 = 79,
    MSG_TEC_READLONG = 80,
    MSG_TEC_2HPHMTJ = 81,
    MSG_TEC_ETC2 = 82,
    MSG_TEC_DSTPTRIM1 = 83,
    MSG_TEC_DSTPTRIM2 = 84,
    MSG_TEC_ICHOMETJ = 85,
    MSG_TEC_ICHOMETEC = 86,
    MSG_TEC_ENZGZG = 87,
    MSG_TEC_TENERR = 88,
    MSG_TEC_BDTERR = 89,
    MSG_TEC_ARCROF = 90,
    MSG_TEC_ICHMHPMTJ = 91,
    MSG_TEC_ICHMHPMTEC = 92,
    MSG_TEC_SPLFLD_OVER = 108,
    MSG_STITCH_OVER = 232,
    MSG_DXF_PITCH_OVER = 300,
}
