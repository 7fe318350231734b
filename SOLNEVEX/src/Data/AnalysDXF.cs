/*
 * Turns a flat list of DXF group-code/value records into shape objects, then chains those shapes,
 * layer by layer, into numbered Block objects whose members meet end to end. GetBlocks walks the
 * records from the ENTITIES section on. It hands each group-0 entity to a create method, which
 * reads that entity's records, shifts its coordinates by an insert offset and moves the shared
 * index, passed by ref, onto the next entity. INSERT records go through getBlock and getBlock_sub,
 * which find the named definition in the BLOCKS section, parse its entities with the insert offset
 * and the INSERT's layer, and recurse for nested INSERTs while mNestingNum tracks the depth. The
 * chaining step seeds a block with a layer's first remaining shape, then keeps attaching any
 * same-layer shape whose rounded start or end meets the chain's open end, marking it reversed when
 * it must be followed backwards. Dispose clears the record list passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SOLNEVEX.Data.Dxf;

namespace SOLNEVEX.Data
{
    /// <summary>
    /// DXF解析クラス
    /// </summary>
    public class AnalysDXF : IDisposable
    {
        #region わかんないとこ

        /// <summary>
        /// The record list received by the constructor, held by reference rather than copied, so it
        /// is the caller's own list; every parse method indexes into it, and Dispose clears it,
        /// which empties the caller's list too.
        /// </summary>
        private List<DxfData> mDxfData;
        /// <summary>
        /// INSERT expansion depth: GetBlocks resets it to 0, and getBlock increments it on entry
        /// and decrements it before a normal return, so it counts the getBlock calls currently on
        /// the stack.
        /// </summary>
        private int mNestingNum;

        private const int LayerNumMax = 15;
        private const int BlockNumMax = 250;
        /// <summary>
        /// getBlock expands a block name only while the depth is at most this value; the top-level
        /// INSERT runs at depth 1, so nested INSERTs are followed through depth 5, and a
        /// sixth-level INSERT yields an empty list while its records are still consumed.
        /// </summary>
        private const int NestingMax = 5;

        /// <summary>
        /// In this file these two values are read only by createSpline, as its 1000 and 2000
        /// thresholds on the last group-40 value.
        /// </summary>
        private const float ArcRadiusMax = 1000.0F;
        private const float DistanceMax = 2000.0F;
        #endregion

        /// <summary>
        /// Only stores the list reference; no parsing happens until GetBlocks is called.
        /// </summary>
        public AnalysDXF(List<DxfData> pData)
        {
            this.mDxfData = pData;
        }

        /// <summary>
        /// Returns 0 on success. Otherwise it returns at once with the first non-zero code from a
        /// parse step, and pBlocks keeps whatever the caller passed. pResolution scales the point
        /// count of top-level splines only. pDigits is the number of decimal places used to round
        /// every endpoint before the exact equality tests, so with pDigits 2 an end at 10.004 and a
        /// start at 9.996 both round to 10.00 and are joined.
        /// </summary>
        public int GetBlocks(int pResolution, int pDigits, ref List<Block> pBlocks)
        {
            List<DxfBase> dxfs = new List<DxfBase>();
            List<Block> blocks = new List<Block>();

            // Set by the group-2 record naming the ENTITIES section and never reset afterwards, so
            // every record from there to the end of the list is examined.
            bool isAnalys = false;
            int error = 0;
            // The counter is instance state, so it is reset here before any INSERT expansion.
            mNestingNum = 0;

            #region DXFの図形を読み込む
            // The loop header has no increment, so each case must move i itself. It does so either
            // with i++ or through a create method, which takes i by ref and moves it onto the
            // group-0 record that ends the entity, so that record is dispatched on the next pass.
            for (int i = 0; i < mDxfData.Count; )
            {
                if (2 == mDxfData[i].Group && "ENTITIES" == mDxfData[i].Value)
                {
                    isAnalys = true;
                }

                if (false == isAnalys)
                {
                    i++;
                    continue;
                }
                // In DXF only group-0 records open a new entity; any other record reached here
                // belongs to an entity type the switch does not handle and is stepped over.
                if (0 != mDxfData[i].Group)
                {
                    i++;
                    continue;
                }
                int err = 0;

                // Top-level entities get an empty layer override, so each keeps the layer from its
                // own group-8 record, and a zero insert offset, so coordinates are used as
                // written.
                switch (mDxfData[i].Value)
                {
                    case "POINT":
                        dxfs.Add(createDot(mDxfData, ref i, "", new DxfPoint(0, 0)));
                        break;

                    case "LINE":
                        // Every create call that takes err follows this pattern: a non-null shape
                        // is added; otherwise a non-zero err ends GetBlocks with that code before
                        // any blocks are built.
                        Line lin = createLine(mDxfData, ref i, "", new DxfPoint(0, 0), ref err);
                        if (null != lin) dxfs.Add(lin);
                        else if (0 != err)
                        {
                            error = err;
                            return error;
                        }
                        break;

                    case "CIRCLE":
                    case "ARC":
                        // CIRCLE and ARC share one parser. A circle has no angle records, so it
                        // keeps the 0 and 360 defaults and becomes a full arc. An arc whose start
                        // and end angles are equal comes back null with err still 0, so it is
                        // dropped without stopping the parse.
                        Arc arc = createArc(mDxfData, ref i, "", new DxfPoint(0, 0), ref err);
                        if (null != arc)
                        {
                            dxfs.Add(arc);
                        }
                        else if (0 != err)
                        {
                            error = err;
                            return error;  //処理継続不可
                        }
                        break;

                    case "ELLIPSE":
                        dxfs.Add(createEllipse(mDxfData, ref i, "", new DxfPoint(0, 0)));
                        break;

                    case "LWPOLYLINE":
                        LWPolyline lwp = createLwPolyline(mDxfData, ref i, "", new DxfPoint(0, 0), ref err);
                        if (null != lwp)
                        {
                            dxfs.Add(lwp);
                        }
                        else if (0 != err)
                        {
                            error = err;
                            return error;  //処理継続不可
                        }
                        break;

                    case "SPLINE":
                        // Top-level splines use the caller's pResolution, whereas splines inside
                        // block definitions are built with a fixed 3 by getBlock_sub.
                        dxfs.Add(createSpline(mDxfData, ref i, "", new DxfPoint(0, 0), pResolution));
                        break;

                    case "POLYLINE":
                        Polyline ply = createPolyline(mDxfData, ref i, "", new DxfPoint(0, 0), ref err);
                        if (null != ply)
                        {
                            dxfs.Add(ply);
                        }
                        else if (0 != err)
                        {
                            error = err;
                            return error;  //処理継続不可
                        }
                        break;

                    case "INSERT":
                        // レイヤー名を探る
                        string layername = "";
                        // Looks ahead from the record after INSERT to the next group-0 record for
                        // the group-8 layer name; if several appear the last wins, and if none
                        // appears the name stays empty. This name is forced onto every shape the
                        // block expands to, including shapes from nested INSERTs, because getBlock
                        // and getBlock_sub pass it down unchanged.
                        for (int j = i + 1; j < mDxfData.Count; j++)
                        {
                            if (8 == mDxfData[j].Group)
                            {
                                layername = mDxfData[j].Value;
                            }
                            if (0 == mDxfData[j].Group)
                            {
                                break;
                            }
                        }
                        List<DxfBase> lb = new List<DxfBase>();
                        // getBlock starts at the INSERT record and returns with i on the next
                        // group-0 record; the expanded shapes already carry the insert offset and
                        // join dxfs like ordinary entities.
                        error = getBlock(mDxfData, ref i, layername, new DxfPoint(0, 0), 0, ref lb);
                        if (0 != error)
                        {
                            return error;  //処理継続不可
                        }
                        dxfs.AddRange(lb);

                        break;

                    default:
                        i++;
                        break;

                }
            }

            #endregion

            #region 図形情報からブロックデータ作成
            // レイヤー名一覧
            List<String> dxfLayers = new List<string>();

            // Layer names are collected in order of first appearance, which fixes the order of
            // chaining: all blocks of the first-listed layer are built before any of the next.
            foreach (DxfBase dxf in dxfs)
            {
                if (false == dxfLayers.Contains(dxf.Layer))
                {
                    dxfLayers.Add(dxf.Layer);
                }
            }

            bool isNearlyConnect = false;
            bool isNearlyConnectNext = false;
            bool isLayer = true;
            // startPosi holds the rounded start of the block's first shape and nowPosi the rounded
            // open end of the chain being grown; datastart and dataend are reused buffers for the
            // candidate's rounded endpoints.
            DxfPoint startPosi = new DxfPoint();
            DxfPoint nowPosi = new DxfPoint();
            DxfPoint datastart = new DxfPoint();
            DxfPoint dataend = new DxfPoint();
            // Each new block gets the next number, starting from 1, in creation order across all
            // layers.
            int layerCnt = 1;
            // Each pass starts one block from the first remaining shape on the layer at the head
            // of dxfLayers. When that layer has no shapes left, Find returns null and the layer is
            // dropped from the head. For example, with layers A then B, once every A shape is in a
            // block the next pass removes A and the pass after that starts a block on B.
            while (0 < dxfs.Count)
            {
                DxfBase dxfbase = dxfs.Find(b => b.Layer == dxfLayers[0]);

                if (null == dxfbase)
                {
                    if (0 < dxfLayers.Count)
                    {
                        dxfLayers.RemoveAt(0);
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }


                // Endpoints are rounded to pDigits here and at every comparison below, so the
                // exact == tests match points that differ only by less than the rounding step.
                startPosi.X = (float)Math.Round(dxfbase.Starting.X, pDigits);  //ブロック開始位置
                startPosi.Y = (float)Math.Round(dxfbase.Starting.Y, pDigits);
                nowPosi.X = (float)Math.Round(dxfbase.Ending.X, pDigits);    //ブロック終了位置
                nowPosi.Y = (float)Math.Round(dxfbase.Ending.Y, pDigits);

                // The seed shape goes into a new block and is removed from dxfs so it cannot be
                // matched again; the chaining below always extends the last block in the list,
                // which is this one.
                Block bloc = new Block(Block.BLOCK_WIDTH, Block.BLOCK_HEIGHT, layerCnt++);
                bloc.AddData(dxfbase);
                bloc.Layer = dxfbase.Layer;
                blocks.Add(bloc);
                dxfs.Remove(dxfbase);

                // Scans the remaining shapes with i. Whenever a shape is attached, it is removed
                // and i is reset to 0 so the whole list is rechecked against the new open end. The
                // block is finished when a full pass attaches nothing and i reaches dxfs.Count.
                for (int i = 0; ; )
                {
                    if (dxfs.Count <= i)
                    {
                        //登録データがない場合
                        break;
                    }
                    if (0 == dxfs.Count)
                    {
                        break;
                    }

                    // Only shapes on the block's own layer can join it; shapes of other layers
                    // stay in dxfs for later blocks.
                    if (bloc.Layer != dxfs[i].Layer)
                    {
                        //レイヤー名が異なる場合
                        i++;
                        continue;
                    }

                    if (false == isLayer)
                    {
                        if (nowPosi.X == Math.Round(dxfs[i].Starting.X, pDigits)
                            && nowPosi.Y == Math.Round(dxfs[i].Starting.Y, pDigits))
                        {
                            //現在のY位置と登録データの開始位置がが同じ
                            nowPosi.X = (float)Math.Round(dxfs[i].Ending.X, pDigits);   //現在の位置を終了位置に更新する
                            nowPosi.Y = (float)Math.Round(dxfs[i].Ending.Y, pDigits);
                            blocks[blocks.Count - 1].AddData(dxfs[i]);
                            dxfs.RemoveAt(i);
                            i = 0;
                            continue;
                        }
                        else
                        {
                            if (true == isNearlyConnect)
                            {
                                break;
                            }
                            if (true == isNearlyConnectNext)
                            {
                                //次データを繋がり判定用に流用
                                i++;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        datastart.X = (float)Math.Round(dxfs[i].Starting.X, pDigits);
                        datastart.Y = (float)Math.Round(dxfs[i].Starting.Y, pDigits);
                        dataend.X = (float)Math.Round(dxfs[i].Ending.X, pDigits);
                        dataend.Y = (float)Math.Round(dxfs[i].Ending.Y, pDigits);

                        // The candidate starts where the chain ends, so it is appended in its
                        // stored direction and the open end moves to its end point.
                        if (nowPosi.X == datastart.X && nowPosi.Y == datastart.Y)
                        {
                            nowPosi.X = dataend.X;
                            nowPosi.Y = dataend.Y;
                            blocks[blocks.Count - 1].AddData(dxfs[i]);
                            dxfs.RemoveAt(i);
                            i = 0;
                            continue;
                        }
                        else if (nowPosi.X == dataend.X && nowPosi.Y == dataend.Y)
                        {
                            nowPosi.X = datastart.X;
                            nowPosi.Y = datastart.Y;
                            dxfs[i].IsReversal = true;
                            blocks[blocks.Count - 1].AddData(dxfs[i]);
                            dxfs.RemoveAt(i);
                            i = 0;
                            continue;
                        }
                        else if ((startPosi.X == datastart.X) && (startPosi.Y == datastart.Y) && (1 == blocks[blocks.Count - 1].Data.Count))
                        {
                            //ブロックの始めデータしかないものはデータを反転
                            blocks[blocks.Count - 1].Data[0].IsReversal = true;
                            //開始座標も変更するー
                            blocks[blocks.Count - 1].StartPosition = new DxfPoint(
                                                                        blocks[blocks.Count - 1].Data[0].Starting.X,
                                                                        blocks[blocks.Count - 1].Data[0].Starting.Y);

                            nowPosi.X = dataend.X;
                            nowPosi.Y = dataend.Y;
                            blocks[blocks.Count - 1].AddData(dxfs[i]);
                            dxfs.RemoveAt(i);
                            i = 0;
                            continue;
                        }
                        else if ((startPosi.X == dataend.X) && (startPosi.Y == dataend.Y) && (1 == blocks[blocks.Count - 1].Data.Count))
                        {
                            //ブロックの始めデータしかないものはデータを反転
                            blocks[blocks.Count - 1].Data[0].IsReversal = true;
                            //開始座標も変更するー
                            blocks[blocks.Count - 1].StartPosition = new DxfPoint(
                                                                        blocks[blocks.Count - 1].Data[0].Starting.X,
                                                                        blocks[blocks.Count - 1].Data[0].Starting.Y);

                            nowPosi.X = datastart.X;
                            nowPosi.Y = datastart.Y;
                            dxfs[i].IsReversal = true;
                            blocks[blocks.Count - 1].AddData(dxfs[i]);
                            dxfs.RemoveAt(i);
                            i = 0;
                            continue;
                        }
                        else
                        {
                            //うーんつながってないんで次のデータにいきましょうー
                            i++;
                            continue;
                        }
                    }   //isLayer
                }
            }

            #region テスト

            //レイヤー名一覧
            List<String> blockLayer = new List<string>();

            //レイヤー名取得
            foreach (Block block in blocks)
            {
                if (false == blockLayer.Contains(block.Layer))
                {
                    blockLayer.Add(block.Layer);
                }
            }
            
            foreach (string layer in blockLayer)
            {
                int layerBlockCount = 0;
                foreach (Block block in blocks)
                {
                    if (layer == block.Layer)
                    {
                        ++layerBlockCount;
                    }

                }
            }
            #endregion

            #endregion

            #region 戻り値のセット
            // Reached only when parsing succeeded; the caller's reference is replaced by the new
            // list.
            pBlocks = blocks;
            #endregion

            // error is 0 here, because every non-zero assignment above is followed by an immediate
            // return.
            return error;
        }

        #region 図形ごとにデータ格納処理

        /// <summary>
        /// Dotデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Dot createDot(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert)
        {
            float x = 0.0F;
            float y = 0.0F;
            string layer = "";
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 10:
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                }
            }
            // A non-empty pLayerName, passed in for block contents, overrides the entity's own
            // layer; every create method ends with this same rule.
            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new Dot(new DxfPoint(x, y), layer);
        }

        /// <summary>
        /// Lineデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Line createLine(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            float x1 = 0.0F, y1 = 0.0F;
            float x2 = 0.0F, y2 = 0.0F;
            string layer = "";
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 10:
                        x1 = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y1 = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 11:
                        x2 = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 21:
                        y2 = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 9:
                        break;
                }
            }
            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new Line(new DxfPoint(x1, y1), new DxfPoint(x2, y2), layer);
        }

        /// <summary>
        /// Arcデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Arc createArc(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            float x = 0.0F, y = 0.0F;
            // These defaults turn an entity with no angle records, such as a CIRCLE, into a full
            // 0-to-360 turn.
            float rad = 0.0F, sta = 0.0F, end = 360.0F;
            double sta_check = 0.0, end_check = 360.0;
            string layer = "";
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 10:
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 40:
                        rad = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 50:
                        sta = (float)Convert.ToDouble(pDxfdata[i].Value);
                        sta_check = Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 51:
                        end = (float)Convert.ToDouble(pDxfdata[i].Value);
                        end_check = Convert.ToDouble(pDxfdata[i].Value);
                        break;
                }
            }

            // Compares the parsed double values. For example, 50=90 with 51=90 returns null, and
            // callers drop the shape because their err is left at 0. A CIRCLE's defaults of 0 and
            // 360 differ, so it passes.
            if (sta_check == end_check)
            {
                //開始終了角度が同じならreturn
                return null;
            }

            if ("" != pLayerName)
            {
                layer = pLayerName;
            }
            return new Arc(new DxfPoint(x, y), rad, sta, end, layer);
        }

        /// <summary>
        /// Ellipseデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Ellipse createEllipse(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert)
        {
            float x = 0.0F, y = 0.0F;
            float longradian_x = 0.0F, longradian_y = 0.0F;
            float ratio = 0.0F, beginParam = 0.0F, finishParam = 0.0F;
            string layer = "";
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 10:
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 11:
                        longradian_x = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 21:
                        longradian_y = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 40:
                        ratio = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 41:
                        beginParam = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 42:
                        finishParam = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                }
            }
            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new Ellipse(new DxfPoint(x, y), new DxfPoint(longradian_x, longradian_y), ratio, beginParam, finishParam, 36, layer);
        }

        /// <summary>
        /// LWPolylineデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private LWPolyline createLwPolyline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            int v_num = 0;
            bool isClosed = false;
            float x = 0.0F, y = 0.0F;
            List<Vertex> vlist = new List<Vertex>();
            bool isVertexX = false;
            float bulge = 0.0F;
            string layer = "";

            #region データ格納処理
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 90:
                        v_num = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                    case 70:
                        if (1 == (1 & Convert.ToInt32(pDxfdata[i].Value)))
                        {
                            isClosed = true;
                        }
                        break;
                    case 10:
                        // Each group 10 after the first starts a new vertex, so the vertex built
                        // so far is flushed and its fields are reset; the last vertex is flushed
                        // after the loop. Example: 10=0, 20=0, 10=5, 20=0, 42=0.5 yields (0,0)
                        // with bulge 0, then (5,0) with bulge 0.5.
                        if (true == isVertexX)
                        {
                            vlist.Add(new Vertex(new DxfPoint(x, y), bulge, 0));
                            x = 0;
                            y = 0;
                            bulge = 0;
                        }
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        isVertexX = true;
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 42:
                        bulge = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                }
            }
            vlist.Add(new Vertex(new DxfPoint(x, y), bulge, 0));
            #endregion

            #region 図形を面で認識して長さを計算する処理
            for (int v_cnt = 0; v_cnt < vlist.Count - 1; v_cnt++)
            {
                double square_X = Math.Pow(vlist[v_cnt + 1].Point.X - vlist[v_cnt].Point.X, 2);
                double square_Y = Math.Pow(vlist[v_cnt + 1].Point.Y - vlist[v_cnt].Point.Y, 2);
                double v_len = Math.Sqrt(square_X + square_Y);
            }
            #endregion

            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new LWPolyline(v_num, isClosed, vlist, layer);
        }

        /// <summary>
        /// Polylineデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Polyline createPolyline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, ref int pError)
        {
            int polylineFlag = 0;
            float x = 0.0F, y = 0.0F;
            float bulge = 0.0F;
            int v_mark = 0;
            List<Vertex> vlist = new List<Vertex>();
            string layer = "";

            #region PolyLine 前処理
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                //重複して番号が入っていたら終了
                if (0 == pDxfdata[i].Group && "VERTEX" == pDxfdata[i].Value)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 70:
                        polylineFlag = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                }
            }
            #endregion

            #region データ格納処理
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                // Each group-0 record closes the vertex whose records came before it. The first
                // one reached follows the first VERTEX, so no empty vertex is produced at the
                // start. The layer is taken from group-8 records among the vertices.
                if (0 == pDxfdata[i].Group)
                {
                    vlist.Add(new Vertex(new DxfPoint(x, y), bulge, v_mark));
                    x = 0.0F;
                    y = 0.0F;
                    bulge = 0.0F;
                    v_mark = 0;
                    if ("VERTEX" != pDxfdata[i].Value)
                    {
                        pIndex = i;
                        break;
                    }
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 10:
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        break;
                    case 42:
                        bulge = (float)Convert.ToDouble(pDxfdata[i].Value);
                        break;
                    case 70:
                        // Each vertex keeps its own group-70 flags alongside its point and bulge.
                        v_mark = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                }
            }
            #endregion

            #region 図形を面で認識して長さを計算する処理
            for (int v_cnt = 0; v_cnt < vlist.Count - 1; v_cnt++)
            {
                double square_X = Math.Pow(vlist[v_cnt + 1].Point.X - vlist[v_cnt].Point.X, 2);
                double square_Y = Math.Pow(vlist[v_cnt + 1].Point.Y - vlist[v_cnt].Point.Y, 2);
                double v_len = Math.Sqrt(square_X + square_Y);
            }
            #endregion

            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new Polyline(polylineFlag, vlist, layer);
        }

        /// <summary>
        /// Splineデータ格納処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pInsert">データの挿入位置</param>
        /// <returns>作成したデータ</returns>
        private Spline createSpline(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, int pResolution)
        {
            int method_num = 0;
            int n = 0;
            int c_num = 0;
            int f_num = 0;
            List<float> k = new List<float>();
            List<DxfPoint> sp = new List<DxfPoint>();
            List<DxfPoint> fp = new List<DxfPoint>();
            float x = 0.0F, y = 0.0F;
            float nx = 0.0F, ny = 0.0F;
            string layer = "";
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                switch (pDxfdata[i].Group)
                {
                    case 8:
                        layer = pDxfdata[i].Value;
                        break;
                    case 70:
                        method_num = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                    case 72:
                        n = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                    case 73:
                        c_num = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                    case 74:
                        f_num = Convert.ToInt32(pDxfdata[i].Value);
                        break;
                    case 40:
                        k.Add((float)Convert.ToDouble(pDxfdata[i].Value));
                        break;
                    case 10:
                        x = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 20:
                        y = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        sp.Add(new DxfPoint(x, y));
                        x = 0.0F;
                        y = 0.0F;
                        break;
                    case 11:
                        nx = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.X);
                        break;
                    case 21:
                        ny = (float)(Convert.ToDouble(pDxfdata[i].Value) + pInsert.Y);
                        fp.Add(new DxfPoint(nx, ny));
                        nx = 0.0F;
                        ny = 0.0F;
                        break;
                }
            }

            #region 分解点数設定
            // res starts at 20 times pResolution and rises with n. The k checks run after it, so
            // any that matches replaces the n-based value, even a larger one. Example with
            // pResolution 3: n of 12 gives 90, then a last k of 600 passes the 100 and 500 checks
            // and sets 150; n of 250 gives 270, but a last k of 150 brings it down to 90.
            int res = pResolution * 20;
            if (10 < n) res = pResolution * 30;
            if (50 < n) res = pResolution * 50;
            if (100 < n) res = pResolution * 60;
            if (150 < n) res = pResolution * 70;
            if (200 < n) res = pResolution * 90;

            // A SPLINE with no group-40 record leaves k empty, and this index then throws
            // ArgumentOutOfRangeException.
            if (100 < k[k.Count - 1]) res = pResolution * 30;
            if (500 < k[k.Count - 1]) res = pResolution * 50;
            if (ArcRadiusMax < k[k.Count - 1]) res = pResolution * 60;
            if (1500 < k[k.Count - 1]) res = pResolution * 70;
            if (DistanceMax < k[k.Count - 1]) res = pResolution * 90;
            #endregion

            if ("" != pLayerName)
            {
                layer = pLayerName;
            }

            return new Spline(method_num, n, c_num, f_num, k, sp, fp, res, layer);
        }

        #endregion

        #region ブロックデータ読込

        /// <summary>
        /// ブロック読み込み開始処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pIndex">データのインデックス</param>
        /// <param name="pLayerName">レイヤー名</param>
        /// <param name="pInsert">挿入位置</param>
        /// <param name="pAngle">回転角度</param>
        /// <param name="pDataList">データ格納リスト</param>
        /// <returns>エラー情報</returns>
        private int getBlock(List<DxfData> pDxfdata, ref int pIndex, string pLayerName, DxfPoint pInsert, float pAngle, ref List<DxfBase> pDataList)
        {
            List<DxfBase> datas;
            int error = 0;
            ++mNestingNum;

            #region データ格納処理
            datas = new List<DxfBase>();
            for (int i = pIndex + 1; i < pDxfdata.Count; i++)
            {
                if (0 == pDxfdata[i].Group)
                {
                    pIndex = i;
                    break;
                }
                // The depth was already incremented above, so the top-level INSERT is checked as
                // depth 1 against NestingMax.
                if (2 == pDxfdata[i].Group && NestingMax >= mNestingNum)
                {
                    DxfPoint pos = new DxfPoint();
                    float angle = 0.0F;

                    // This scan starts at the name record, so groups 10, 20 and 50 placed before
                    // the name are not read; it stops at the next group-0 record, as the outer
                    // loop does. Example: a parent offset of (90,40) and an insert point of (5,5)
                    // give (95,45), which is how nested offsets accumulate.
                    for (int j = i; ; )
                    {
                        if (10 == pDxfdata[j].Group)
                        {
                            pos.X = (float)(Convert.ToDouble(pDxfdata[j].Value) + pInsert.X);
                        }
                        if (20 == pDxfdata[j].Group)
                        {
                            pos.Y = (float)(Convert.ToDouble(pDxfdata[j].Value) + pInsert.Y);
                        }
                        if (50 == pDxfdata[j].Group)
                        {
                            angle = (float)(Convert.ToDouble(pDxfdata[j].Value) + pAngle);
                        }
                        if (0 == pDxfdata[j].Group)
                        {
                            break;
                        }
                        ++j;
                    }

                    List<DxfBase> add;
                    add = new List<DxfBase>();
                    error = getBlock_sub(pDxfdata, "BLOCKS", pDxfdata[i].Value, pLayerName, pos, angle, ref add);
                    if (0 != error)
                    {
                        return error;
                    }
                    datas.AddRange(add);
                }
            }
            #endregion
            // Restores the depth so sibling INSERTs at the same level are checked at the same
            // depth.
            --mNestingNum;

            #region 戻り値のセット
            pDataList = datas;
            #endregion

            return error;
        }

        /// <summary>
        /// ブロックデータ読込処理
        /// </summary>
        /// <param name="pDxfdata">DXFデータ</param>
        /// <param name="pSection">セクション名</param>
        /// <param name="pBlockName">ブロック名</param>
        /// <param name="pLayerName">レイヤー名</param>
        /// <param name="pInsert">挿入位置</param>
        /// <param name="pAngle">回転角度</param>
        /// <param name="pDataList">データ格納リスト</param>
        /// <returns>エラー情報</returns>
        private int getBlock_sub(List<DxfData> pDxfdata, string pSection, String pBlockName, string pLayerName, DxfPoint pInsert, float pAngle, ref List<DxfBase> pDataList)
        {
            bool blockFlg = false;
            bool insertFlg = false;
            bool oppositeFlg = false;
            List<DxfBase> datas = new List<DxfBase>();
            DxfPoint pos = new DxfPoint();
            float angle = 0;
            int error = 0;

            for (int i = 0; i < pDxfdata.Count; )
            {
                #region データと一致したときにデータを読込
                if (true == insertFlg)
                {
                    //一致したときにデータを読み込む
                    // Only a group-0 record starts an entity, as in the ENTITIES section.
                    switch (0 == pDxfdata[i].Group ? pDxfdata[i].Value : "")
                    {
                        case "POINT":
                            datas.Add(createDot(pDxfdata, ref i, pLayerName, pos));
                            break;

                        case "LINE":
                            int err = 0;
                            Line lin = createLine(pDxfdata, ref i, pLayerName, pos, ref err);
                            if (null != lin) datas.Add(lin);
                            else if (0 != err)
                            {
                                return err;
                            }
                            break;

                        case "CIRCLE":
                        case "ARC":
                            int err2 = 0;
                            Arc arc = createArc(pDxfdata, ref i, pLayerName, pos, ref err2);
                            if (null != arc)
                            {
                                datas.Add(arc);
                            }
                            else if (0 != err2)
                            {
                                return err2;  //処理継続不可
                            }
                            break;

                        case "ELLIPSE":
                            datas.Add(createEllipse(pDxfdata, ref i, pLayerName, pos));
                            break;

                        case "LWPOLYLINE":
                            int err3 = 0;
                            LWPolyline lwp = createLwPolyline(pDxfdata, ref i, pLayerName, pos, ref err3);
                            if (null != lwp)
                            {
                                datas.Add(lwp);
                            }
                            else if (0 != err3)
                            {
                                return err3;  //処理継続不可
                            }
                            break;

                        case "SPLINE":
                            // Splines inside block definitions always use a resolution of 3,
                            // whatever the caller passed to GetBlocks.
                            datas.Add(createSpline(pDxfdata, ref i, pLayerName, pos, 3));
                            break;

                        case "POLYLINE":
                            int err4 = 0;
                            Polyline ply = createPolyline(pDxfdata, ref i, pLayerName, pos, ref err4);
                            if (null != ply)
                            {
                                datas.Add(ply);
                            }
                            else if (0 != err4)
                            {
                                return err4;  //処理継続不可
                            }
                            break;

                        case "INSERT":
                            List<DxfBase> add;
                            add = new List<DxfBase>();
                            // Nested INSERTs receive this block's pos and angle, so getBlock adds
                            // pos to the nested insert point and the offsets accumulate; each
                            // nesting level rescans the record list from the start.
                            error = getBlock(pDxfdata, ref i, pLayerName, pos, angle, ref add);
                            if (0 != error)
                            {
                                return error;
                            }
                            datas.AddRange(add);
                            break;

                        default:
                            ++i;
                            break;
                    }
                    // The create methods leave i on the next group-0 record, so an ENDBLK right
                    // after an entity is caught here and stops the scan.
                    if (0 == pDxfdata[i].Group)
                    {
                        if ("ENDBLK" == pDxfdata[i].Value)
                        {
                            break;
                        }
                    }
                }
                #endregion

                else
                {
                    // Outside the matched block each pass advances one record before the header
                    // checks below look at the new record.
                    ++i;
                }

                #region データが一致した後の向き設定
                if (true == oppositeFlg && false == insertFlg)
                {
                    //一致したらこっちが動く
                    if ((2 == pDxfdata[i].Group) && (pBlockName == pDxfdata[i].Value))
                    {
                        insertFlg = true;
                        pos.X = pInsert.X;
                        pos.Y = pInsert.Y;
                        angle = pAngle;
                        for (int j = i; ; )
                        {
                            if (10 == pDxfdata[j].Group)
                            {
                                // The offset is the insert point minus the block's base point from
                                // groups 10 and 20 of its header, so a definition drawn around its
                                // base lands on the insert point. Example: an insert at (100,50)
                                // with a base of (10,10) gives pos (90,40), and a block line end
                                // at (10,10) becomes (100,50).
                                pos.X = (float)(pInsert.X - Convert.ToDouble(pDxfdata[j].Value));
                            }
                            if (20 == pDxfdata[j].Group)
                            {
                                pos.Y = (float)(pInsert.Y - Convert.ToDouble(pDxfdata[j].Value));
                            }
                            if (50 == pDxfdata[j].Group)
                            {
                                // angle becomes twice pAngle minus the header's group-50 value;
                                // for example, pAngle 30 and a header value of 0 give 60. In this
                                // file angle reaches only nested INSERTs through getBlock, as the
                                // create methods take no angle.
                                angle = (float)(pAngle - Convert.ToDouble(pDxfdata[j].Value) + pAngle);
                            }
                            if (0 == pDxfdata[j].Group)
                            {
                                break;
                            }
                            ++j;
                        }
                    }
                    // The first entity or ENDBLK record closes the header, so group-2 records
                    // inside a block's entities, such as a nested INSERT's block name, are never
                    // taken for the block's own name.
                    switch (0 == pDxfdata[i].Group ? pDxfdata[i].Value : "")
                    {
                        case "POINT":
                        case "LINE":
                        case "CIRCLE":
                        case "ARC":
                        case "ELLIPSE":
                        case "LWPOLYLINE":
                        case "SPLINE":
                        case "POLYLINE":
                        case "INSERT":
                        case "ENDBLK":
                            oppositeFlg = false;
                            break;

                        default:
                            break;
                    }
                }

                // After the section name has been seen, each group-0 BLOCK record opens a header,
                // and the flag is set only while no header is open.
                if (true == blockFlg && false == oppositeFlg)
                {
                    //データ一致したら向き判定をする
                    if ((0 == pDxfdata[i].Group) && ("BLOCK" == pDxfdata[i].Value))
                    {
                        oppositeFlg = true;
                    }
                }
                #endregion

                #region データ一致
                // blockFlg stays set for the rest of the scan once the section's group-2 name
                // appears.
                if ((2 == pDxfdata[i].Group) && (pSection == pDxfdata[i].Value))
                {
                    //指定したblock_nameとデータ部のblock_nameが
                    //一致したらflagをtrue
                    blockFlg = true;
                }
                #endregion
            }
            // Holds every shape of the matched definition, already shifted and relabelled, or
            // nothing if no definition matched.
            pDataList = datas;

            return error;
        }
        #endregion

        /// <summary>
        /// Clears the list given to the constructor, which is the caller's own list, and drops the
        /// reference; the null-conditional makes a second call do nothing more. After Dispose,
        /// GetBlocks reads mDxfData.Count and throws NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            this.mDxfData?.Clear();
            this.mDxfData = null;
        }
    }
}
