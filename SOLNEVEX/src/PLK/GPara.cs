namespace SOLNEVEX.PLK
{
    /// <summary>
    /// Decoded parameter set for one command record. MakeParameter fills only the fields that apply
    /// to the record's kind; every other field keeps its default of zero.
    /// </summary>
    public struct GPara
    {
        //加工区分
        /// <summary>
        /// <para>0010 移動（送り／速送り）</para>
        /// <para>0000 シーリングパターン</para>
        /// <para>0100 直線ｘ送り</para>
        /// <para>0100 直線ｙ送り</para>
        /// <para>0101 円弧cw</para>
        /// <para>0101 円弧ccw</para>
        /// <para>0110 押さえ</para>
        /// <para>0110 抜き上げ</para>
        /// <para>01xx ダミーパンチング</para>
        /// <para>xxxx 縫合工程</para>
        /// <para>1000 開始</para>
        /// <para>1001 終了</para>
        /// <para>1010 中断</para>
        /// <para>1011 小終了</para>
        /// <para>1100 パターン終了</para>
        /// <para>1101 終了</para>
        /// <para>1110 割込み</para>
        /// <para>1111 通路</para>
        /// </summary>
        public byte mincd;
        //ミシン運針数
        /// <summary>
        /// <para>000x.xxxx ミシン運針数／ミシン運針</para>
        /// <para>x000.0000 符号表示≡0例外これを使わない場合</para>
        /// </summary>
        public byte minme;
        //座標
        /// <summary>
        /// <para>xxxx.xxx0 座標位置補正</para>
        /// <para>xxxx.xxx1 座標位置補正</para>
        /// </summary>
        public byte mmecs;
        //自由曲線
        /// <summary>
        /// <para>xxxx.xxx0 つなぎ直線</para>
        /// <para>xxxx.xxx1 ＮＯＮつなぎ直線</para>
        /// </summary>
        public byte mtjof;
        /// <summary>
        /// <para>0000.0000 送り動作時、針運動</para>
        /// <para>1xxx.xxxx 送り動作時、針運動無し</para>
        /// </summary>
        public byte mtunagi;
        //座標平面
        /// <summary>
        /// <para>0000.00x0 基準側右側</para>
        /// <para>0000.00x1 基準側左側</para>
        /// </summary>
        public byte mzgzg;

        /// <summary>
        /// <para>xxxx.xxx0 テープオフセット解除</para>
        /// <para>xxxx.xxx1 テープオフセット無視して動作する。</para>
        /// </summary>
        public byte mttom;
        //基準位置
        /// <summary>
        /// <para>基準位置</para>
        /// <para>xxxx.xxx0 ｘ線に約す【工程０】生地を送る。／原点から生地通し直線で生地を送る。</para>
        /// <para>xxxx.xxx1 ｙ線に約す【工程０】生地を送る。／原点から生地通し直線で生地を送る。</para>
        /// <para>座標平面</para>
        /// <para>xxxx.xxx0 XY、XorY平面左右の変更</para>
        /// <para>xxxx.xxx0 XY、XorY平面左右の変更</para>
        /// </summary>
        public short mstln;
        //送り速度
        public short mswsp;

        /// <summary>
        /// <para>ｘ２００直線生地を送る。【工程０】</para>
        /// </summary>
        public short mlstx;
        /// <summary>
        /// <para>ｙ３４７直線生地を送る。【工程０】</para>
        /// </summary>
        public short mlsty;

        /// <summary>
        /// <para>＜ジグザグの半径＞</para>
        /// </summary>
        public short mzgic;
        /// <summary>
        /// <para>＜ジグザグの重複範囲＞</para>
        /// </summary>
        public short mzgwd;
        /// <summary>
        /// <para>＜ジグザグの三角形高＞</para>
        /// </summary>
        public short mzgpt;
        /// <summary>
        /// <para>曲線の半径</para>
        /// 　前後直線図形の交点からの円弧半径を指定します。
        /// </summary>
        public short mtjrl;
        /// <summary>
        /// <para>ミシン脚数</para>
        ///     0000～9999の範囲で定義下さい。定義値-1＝縫製動作脚数。
        ///     例えば定義値９９９９＝8999脚縫致します。
        /// </summary>
        public short mdstn;
        //曲線の中心位置
        public short mcont;
        /// <summary>
        /// <para>押さえ上げ時のタイマタイム値</para>
        ///     0.1[s]単位の値でタイマ時間を設定してください。
        ///     定義値0の場合は、タイマーの起動を行いません。
        ///     この命令実行後プログラムの流れを停止します。
        ///     メインスイッチを再投入のうえ、キー操作を行っ
        ///     てください。又、キーブザーを鳴動いたします。
        /// </summary>
        public short mstom;
        /// <summary>
        /// <para>テンション合流チェック脚数</para>
        /// </summary>
        public short metom;
        //押さえ上げ後のミシン運針数
        public short mktom;
        //テンションレギュレータ引戻し脚数
        /// <summary>
        /// <para>引戻し脚数</para>
        ///     テープカウンタによる引戻し脚数を設定するため
        ///     の変数です。0の場合は引戻しは行いません。正の
        ///     値を設定した場合は足踏テンションレギュレータ
        ///     のみ引戻しを実行し、負の値を設定した場合は電動。
        ///     テンションレギュレータの引戻し動作を実行致し
        ///     ます。
        /// </summary>
        public short mssti;
        //送り間ミシン停止値(押さえ上げ時)
        /// <summary>
        /// <para>送り間停止脚数</para>
        ///     送り動作中に、何脚目にミシンを停止させるかの脚数
        ///     を設定するための変数です。0の場合はミシンは停止
        ///     しません。
        /// </summary>
        public short mesti;
        //送り間ミシン停止値(押さえ抜き時)
        public short mksti;
        //代替ジャンプ動作に利用
        public GData jyknGData;

        //入力データをGPara型に変換
        private static GPara pbwkh1gt(GPara pPara, GData jyknGData)
        {
            // 変数初期化
            pPara.mincd = 0;
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            // Command2 to Command6 are copied one byte per field, so each of these short fields
            // ranges 0 to 255 and is never negative here.
            pPara.mdstn = jyknGData.Command2;
            pPara.mcont = jyknGData.Command3;
            pPara.mzgic = jyknGData.Command4;
            pPara.mzgwd = jyknGData.Command5;
            pPara.mzgpt = jyknGData.Command6;
            return pPara;
        }

        // 押さえ上（Ｈｔｕｒｈ１）
        private static GPara pbwktmgt(GPara pPara, GData jyknGData)
        {
            // 変数初期化
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            // Clears bits 5 to 7 and keeps the low five bits as the command kind. Example:
            // Command1 0x24 gives mincd 4, which MakeParameter then turns into 0x24 by setting bit
            // 5 again.
            pPara.mincd = (byte)(jyknGData.Command1 & ~0xe0);

            // All six timer and stop fields are zeroed first, so only the pair that matches the
            // command kind carries a value afterwards.
            pPara.mstom = 0;
            pPara.mssti = 0;
            pPara.metom = 0;
            pPara.mesti = 0;
            pPara.mktom = 0;
            pPara.mksti = 0;
            if (pPara.mincd == 4) // 押さえ上げ（H'6）
            {
                pPara.mstom = jyknGData.Command2;
                pPara.mssti = jyknGData.Command3;
            }
            else if (pPara.mincd == 5)//押さえ抜き
            {
                pPara.metom = jyknGData.Command2;
                pPara.mesti = jyknGData.Command3;
            }
            else if (pPara.mincd == 6)//抜き上げ
            {
                pPara.mktom = jyknGData.Command2;
                pPara.mksti = jyknGData.Command3;
            }
            return pPara;
        }

        //input data not found (Command0 = 1, Command1 = 1010 XXXX)
        //他データを参照せず、代替ジャンプにて対処する
        private static GPara pgp_nakagt(GPara pPara, GData jyknGData)
        {
            // 変数初期化
            pPara.mincd = 10;
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            return pPara;
        }

        //入力データをGPara型に変換
        private static GPara pbwkcdgt(GPara pPara, GData jyknGData)
        {
            // 変数初期化
            pPara.mincd = (byte)(jyknGData.Command1 & ~0xe0);
            pPara.minme = 0;
            pPara.mzgzg = 0;
            pPara.mtjof = 0;
            pPara.mmecs = 0;

            // xy送り設定代入
            pPara.mlstx = (short)((jyknGData.Command3 << 8) + jyknGData.Command2);
            pPara.mlsty = (short)((jyknGData.Command5 << 8) + jyknGData.Command4);

            return pPara;
        }

        /// <summary>
        /// Feed record (Command0 bit 7 set). The flag bits come from pbwkicdg first; then speed,
        /// stln and the XY feed are read from bytes 2 to 7.
        /// </summary>
        private static GPara pbwkidgt(GPara pPara, GData jyknGData)
        {
            pPara = pbwkicdg(pPara, jyknGData);
            pPara.mswsp = jyknGData.Command2;
            pPara.mstln = jyknGData.Command3;

            // xy送り設定代入
            pPara.mlstx = (short)((jyknGData.Command5 << 8) + jyknGData.Command4);
            pPara.mlsty = (short)((jyknGData.Command7 << 8) + jyknGData.Command6);

            return pPara;
        }


        // 加工区分、ミシン回数設定(input data Command0 = H'1)
        private static GPara pbwkicdg(GPara pPara, GData jyknGData)
        {
            // 加工区分設定代入
            if (GarveTix1.CDSTT == (byte)(jyknGData.Command0 & GarveTix1.CDSF_BIT))
            {
                pPara.mincd = 0x40;
            }
            else
            {
                pPara.mincd = 0;
            }

            // ミシン運針数設定代入
            pPara.minme = (byte)(jyknGData.Command0 & GarveTix1.CDME_BIT);
            // 座標平面設定代入
            pPara.mzgzg = (byte)(jyknGData.Command0 & GarveTix1.CDZG_BIT);
            // つなぎ直線設定代入
            pPara.mtunagi = (byte)(jyknGData.Command1 & GarveTix1.CDT1TNG_BIT);
            // オフセット無視設定代入
            pPara.mtjof = (byte)(jyknGData.Command1 & GarveTix1.CDT1_BIT);
            // 座標位置補正設定代入
            pPara.mmecs = (byte)(jyknGData.Command1 & GarveTix1.CDCS_BIT);

            return pPara;
        }

        /// <summary>
        /// ＪＡデータをＧＰａｒａ型データに変換する
        /// </summary>
        /// <param name="windt">ＪＡデータ</param>
        /// <returns>変換済みＧＰａｒａデータ</returns>

        public static GPara MakeParameter(GData windt)
        {
            // irtn records which path decoded the record: 1 for a table command, 2 for another
            // Command0 == 1 record, 0 for a feed record. It starts at 1, so a record that matches
            // no path still gets bit 5 in mincd.
            byte irtn = 1;

            GData jyknGData = windt;

            GPara pPara = new GPara();

            if (jyknGData.Command0 == 1)//コマンド内容をデコード
            {
                // Bits 5 to 7 of Command1 equal to 001 mark a table command; the low five bits
                // then choose the handler.
                if ((jyknGData.Command1 & 0xE0) == 32)
                {
                    irtn = 1;
                    // Any other low-five-bit value matches no case, which leaves pPara all zero
                    // apart from the bit 5 set below.
                    switch (jyknGData.Command1 & 0x1f)
                    {
                        case 0: // テーブルデータ送り設定
                            pPara = pbwkh1gt(pPara, jyknGData);
                            break;
                        case 4: // 押さえ上げ（H'1f04)
                        case 5: // 押さえ抜き（H'1f05)
                        case 6: // 抜き上げ  （H'1f06)
                            pPara = pbwktmgt(pPara, jyknGData);
                            break;
                        case 10: // input data not found (Command0 = 1, Command1 = 1010 」0000 」)
                            pPara = pgp_nakagt(pPara, jyknGData);
                            break;
                    }
                }
                else
                {
                    irtn = 2;
                    pPara = pbwkcdgt(pPara, jyknGData);
                }
            }
            else
            {
                // Command0 values other than 1 without bit 7 set fall through undecoded and come
                // back as 0x20 in mincd.
                if ((windt.Command0 & GarveTix1.CDID_BIT) == GarveTix1.CDIDO)//送り,・・
                {
                    irtn = 0;
                    pPara = pbwkidgt(pPara, jyknGData);
                }
            }
            
            if (irtn == 1)
            {
                // Setting bit 5 marks the result as a table command. Example: kind 4 becomes 0x24.
                pPara.mincd |= 
                    0x20;//テーブルデータのコマンドコード
            }
            return pPara;
        }
    }
}
