/*
 * Describes a header record as a sequential struct whose field order, types and two inline 8-byte
 * arrays fix its marshalled layout at 68 bytes.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SOLNEVEX.PLK;

/////////////
//ヘッダ情報//
/////////////
public struct stEDataHead
{
    public ushort ushPatNo;     //パターン番号
    public ushort ushAki2;

    public ushort ushBSize;    //フラグを抜かしたデータサイズ
    public sbyte sbyFlag1;      //フラグ情報１
    public sbyte none7;

    /// <summary>
    /// Two ushorts, an sbyte and a spacer sbyte come first, so this uint falls on byte 8, already
    /// 4-aligned, and no padding is inserted.
    /// </summary>
    public uint uinADataSize;   //終了コード直前迄のデータサイズ（フラグ情報を除く）

    public ushort ushGentenX;   //Ｘ始点
    public ushort ushGentenY;   //Ｙ始点
    public ushort ushDownCount;  //下降回数
    public ushort ushAki18;

    public ushort ushUPCount;    //上昇回数
    public ushort ushAki22;
    public ushort ushRateX;     //Ｘ倍率
    public ushort ushAki26;
    public ushort ushRateY;     //Ｙ倍率
    public ushort ushAki30;
    /// <summary>
    /// ByValArray with SizeConst 8 places the array's bytes inline in the marshalled header, not a
    /// reference to them.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] bytFileName;       // パターンファイル名

    public ushort ushAki40;
    public ushort ushAki42;
    public ushort ushAki44;

    public short shtTableNo;     //テーブル番号
    public ushort ushAki48;
    public short shtPocket;      //ポケット番号

    public ushort ushAki52;
    public ushort ushAki54;
    public ushort ushAki56;
    public ushort ushAki58;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
    public byte[] bytVersion;    // バージョン
};
