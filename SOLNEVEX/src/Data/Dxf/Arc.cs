/*
 * Models a circular arc or a full circle read from DXF data, stored as a center, a radius, and
 * begin and finish angles in degrees that run counterclockwise from begin to finish. The
 * constructor derives three points on the circle from those angles and sets the inherited start,
 * end and layer values. It then calls makeMinMax to fill the inherited bounding box. DrawImage
 * maps the arc onto a GDI+ canvas whose Y axis points down, so it turns the DXF angles into a
 * clockwise start angle and sweep; if DrawArc throws, it draws a path through the three derived
 * points instead. Angles are compared with exact float equality, so only a begin of exactly 0 with
 * a finish of exactly 360 counts as the full-circle form.
 */
using System;
using System.Drawing;

using SOLNEVEX.Data.Pattern;

namespace SOLNEVEX.Data.Dxf {
    /// <summary>DXFデータの円弧情報クラス</summary>
    class Arc : DxfBase, IGetData {
        #region 変数宣言
        //--------------------------------------------------
        // プロパティ
        //--------------------------------------------------
        private DxfPoint mCenter;                          //<円の中心
        /// <summary>
        /// Radius in DXF units; DrawImage scales it by the display ratio and draws nothing when the
        /// scaled size is not positive.
        /// </summary>
        private float mRadius;                             //<半径
        /// <summary>
        /// Begin angle in degrees, converted with Unit.Radians wherever a point on the circle is
        /// computed.
        /// </summary>
        private float mBeginAngle;                         //<開始角度
        /// <summary>
        /// Finish angle in degrees; a value below the begin angle means the arc runs upward through
        /// 0 degrees, e.g. 300 to 60 covers 120 degrees.
        /// </summary>
        private float mFinishAngle;                        //<終了角度
        //--------------------------------------------------
        private DxfPoint mBegin;                           //<開始点
        /// <summary>
        /// Point on the circle inside the arc: halfway between begin and finish for a partial arc,
        /// at 90 degrees for the 0-to-360 circle, and a quarter turn past the begin for equal
        /// angles.
        /// </summary>
        private DxfPoint mInput1;                          //<制御点1
        /// <summary>
        /// Second point on the circle: the finish point for a partial arc, which also becomes the
        /// end point; 270 degrees for the 0-to-360 circle, and a half turn past the begin for equal
        /// angles.
        /// </summary>
        private DxfPoint mInput2;                          //<制御点2
        //--------------------------------------------------
        #endregion

        #region ユーザ定義コンストラクタ
        /// <summary>開始点と終了点がある場合のコンストラクタ</summary>
        /// <param name="pCenter">円の中心</param>
        /// <param name="pRadius">半径</param>
        /// <param name="pBeginAngle">開始角度</param>
        /// <param name="pFinishAngle">終了角度</param>
        /// <param name="pLayer">レイヤ</param>
        public Arc(DxfPoint pCenter,
                          float pRadius,
                          float pBeginAngle,
                          float pFinishAngle,
                          string pLayer) {

            // The branches below derive points from these values, and makeMinMax at the end reads
            // the stored fields, so they are assigned first.
            mCenter = pCenter;
            mRadius = pRadius;
            mBeginAngle = pBeginAngle;
            mFinishAngle = pFinishAngle;
            // The begin point is (cx + r·cos(begin), cy + r·sin(begin)); with center (10,5),
            // radius 3 and begin 90 it is about (10,8). The same formula, at other angles, places
            // both control points.
            mBegin = new DxfPoint(
                        (float)(Math.Cos(Unit.Radians(pBeginAngle)) * pRadius) + pCenter.X,
                        (float)(Math.Sin(Unit.Radians(pBeginAngle)) * pRadius) + pCenter.Y);

            //--------------------------------------------------
            // 360度の場合(全周)の開始角度、終了角度の位置調整
            //--------------------------------------------------
            if(0.0f == pBeginAngle && 360.0f == pFinishAngle) {
                //--------------------------------------------------
                // 制御点1
                //--------------------------------------------------
                mInput1 = new DxfPoint(
                            (float)(Math.Cos(Unit.Radians(90.0f)) * pRadius) + pCenter.X,
                            (float)(Math.Sin(Unit.Radians(90.0f)) * pRadius) + pCenter.Y);
                //--------------------------------------------------
                // 制御点2
                //--------------------------------------------------
                mInput2 = new DxfPoint(
                            (float)(Math.Cos(Unit.Radians(270.0f)) * pRadius) + pCenter.X,
                            (float)(Math.Sin(Unit.Radians(270.0f)) * pRadius) + pCenter.Y);
                //--------------------------------------------------
                // 開始/終了点
                //--------------------------------------------------
                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                // In the 0-to-360 form the start and end coincide at the 0-degree point, so the
                // figure is closed, and the control points at 90 and 270 split it into two halves.
                mEnding = new DxfPoint(mBegin.X, mBegin.Y);
            //--------------------------------------------------
            // 開始角終了角が同じの場合
            //--------------------------------------------------
            } else if(pBeginAngle == pFinishAngle) {
                //--------------------------------------------------
                // 制御点1
                //--------------------------------------------------
                mInput1 = new DxfPoint(
                            (float)(Math.Cos(Unit.Radians(pBeginAngle + 90.0f)) * pRadius) + pCenter.X,
                            (float)(Math.Sin(Unit.Radians(pBeginAngle + 90.0f)) * pRadius) + pCenter.Y);
                //--------------------------------------------------
                // 制御点2
                //--------------------------------------------------
                mInput2 = new DxfPoint(
                            (float)(Math.Cos(Unit.Radians(pBeginAngle + 180.0f)) * pRadius) + pCenter.X,
                            (float)(Math.Sin(Unit.Radians(pBeginAngle + 180.0f)) * pRadius) + pCenter.Y);
                //--------------------------------------------------
                // 開始/終了点
                //--------------------------------------------------
                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                // Equal begin and finish angles are treated as a whole circle that starts and ends
                // at the begin point, which matches the 360-degree sweep DrawImage uses and the
                // full square makeMinMax gives for this case.
                mEnding = new DxfPoint(mBegin.X, mBegin.Y);
            } else {
                //--------------------------------------------------
                // 0度を跨がずに動いていく場合
                //--------------------------------------------------
                if(mBeginAngle < mFinishAngle) {
                    //--------------------------------------------------
                    // 制御点1
                    //--------------------------------------------------
                    mInput1 = new DxfPoint(
                                (float)(Math.Cos(Unit.Radians(pBeginAngle + ((pFinishAngle - pBeginAngle) / 2))) * pRadius) + pCenter.X,
                                (float)(Math.Sin(Unit.Radians(pBeginAngle + ((pFinishAngle - pBeginAngle) / 2))) * pRadius) + pCenter.Y);
                    //--------------------------------------------------
                    // 制御点2
                    //--------------------------------------------------
                    mInput2 = new DxfPoint(
                                (float)(Math.Cos(Unit.Radians(pFinishAngle)) * pRadius) + pCenter.X,
                                (float)(Math.Sin(Unit.Radians(pFinishAngle)) * pRadius) + pCenter.Y);
                //--------------------------------------------------
                // 0度を跨いで動いていく場合
                //--------------------------------------------------
                } else {
                    //--------------------------------------------------
                    // 制御点1
                    //--------------------------------------------------
                    mInput1 = new DxfPoint(
                                (float)(Math.Cos(Unit.Radians(pBeginAngle + (((pFinishAngle + 360.0f) - pBeginAngle) / 2))) * pRadius) + pCenter.X,
                                (float)(Math.Sin(Unit.Radians(pBeginAngle + (((pFinishAngle + 360.0f) - pBeginAngle) / 2))) * pRadius) + pCenter.Y);
                    //--------------------------------------------------
                    // 制御点2
                    //--------------------------------------------------
                    mInput2 = new DxfPoint(
                                (float)(Math.Cos(Unit.Radians(pFinishAngle + 360.0f)) * pRadius) + pCenter.X,
                                (float)(Math.Sin(Unit.Radians(pFinishAngle + 360.0f)) * pRadius) + pCenter.Y);
                }

                //--------------------------------------------------
                // 開始/終了点
                //--------------------------------------------------
                mStarting = new DxfPoint(mBegin.X, mBegin.Y);
                // For a partial arc the end point is copied from mInput2 at the finish angle. When
                // the arc wraps, the midpoint uses finish + 360: begin 300 and finish 60 give (420
                // − 300) / 2 = 60 past 300, the 0-degree point, and finish + 360 lands on the same
                // point as finish.
                mEnding = new DxfPoint(mInput2.X, mInput2.Y);
            }

            mLayer = pLayer;

            // Runs last because it reads the angles, center and radius stored above.
            makeMinMax();
        }
        #endregion

        #region IGetDataインターフェース継承
        /// <summary>画像作成</summary>
        /// <param name="pGraphics">グラフィック</param>
        /// <param name="pCenter">中心座標</param>
        /// <param name="pDspRatio">倍率</param>
        /// <param name="pColor">描画色</param>
        public override void DrawImage(Graphics pGraphics,
                                                PointF pCenter,
                                                float pDspRatio,
                                                DrawColor pColor) {
            //--------------------------------------------------
            // 弧の作成
            //--------------------------------------------------
            PointF vCartPoint = new PointF(pCenter.X, pCenter.Y);           //円の座標
            // The canvas Y axis points down, so the center's Y is subtracted from the origin while
            // X is added, and the radius is then taken off both to reach the top-left corner of
            // the bounding square. Origin (100,100), center (10,5), ratio 2 and radius 3 give
            // corner (114,84) and size 12 × 12.
            vCartPoint.X += mCenter.X * pDspRatio;
            vCartPoint.Y -= mCenter.Y * pDspRatio;
            vCartPoint.X -= mRadius * pDspRatio;
            vCartPoint.Y -= mRadius * pDspRatio;
            SizeF vCartSize = new SizeF(mRadius * 2.0f * pDspRatio,            //円のサイズ
                                       mRadius * 2.0f * pDspRatio);
            // GDI+ measures the start angle clockwise from the positive X axis and sweeps
            // clockwise for a positive sweep; with Y flipped, the DXF arc from begin to finish is
            // drawn clockwise starting from the mirror of the finish angle.
            float vAngleStart = 0.0f;                                       //開始角
            float vAngleBase = 0.0f;                                        //通過角
            RectangleF vCartRect = new RectangleF(vCartPoint, vCartSize);
            //--------------------------------------------------
            // 描画開始角/通過角計算
            //--------------------------------------------------
            if(mBeginAngle < mFinishAngle) {        // ０度を跨がずに動いて行く場合
                // Begin 30 and finish 120 give start 240 and sweep 90, which covers the screen
                // positions of DXF angles 120 down to 30. The 0-to-360 circle also lands here,
                // with start 0 and sweep 360.
                vAngleStart = 360.0f - mFinishAngle;
                vAngleBase = mFinishAngle - mBeginAngle;
            }else if(mBeginAngle == mFinishAngle) { // 開始角度と終了角度が同じ場合
                // The start is the begin angle itself here; with a 360-degree sweep it only sets
                // where the closed outline begins.
                vAngleStart = mBeginAngle;
                vAngleBase = 360.0f;
            }else {                                 // ０度を跨いで動いて行く場合
                // Wrapping example: begin 300 and finish 60 give start 300 and sweep 360 + 60 −
                // 300 = 120.
                vAngleStart = 360.0f - mFinishAngle;
                vAngleBase = 360.0f + mFinishAngle - mBeginAngle;
            }
            //--------------------------------------------------
            // 弧の描画
            //--------------------------------------------------
            if(0.0f < vCartRect.Width && 0.0f < vCartRect.Height) {
                // A zero or negative radius or display ratio gives a non-positive rectangle, so
                // nothing is drawn. Any exception from DrawArc, of whatever type, sends drawing to
                // the three-point path in the catch block.
                try {
                    pGraphics.DrawArc(getDrawPen(pColor), vCartRect, vAngleStart, vAngleBase);
                }catch {
                    // Fallback path of two segments through the control points, mapped to the
                    // image as the arc is.
                    drawPoints(pGraphics, pCenter, pDspRatio, pColor, new System.Collections.Generic.List<DxfPoint> { mBegin, mInput1, mInput2 });
                }
            }
        }
        #endregion

        #region プロパティ
        /// <summary>円の中心</summary>
        public DxfPoint Center { get { return mCenter; } }
        /// <summary>半径</summary>
        public float Radius { get { return mRadius; } }
        /// <summary>開始角度</summary>
        public float BeginAngle { get { return mBeginAngle; } }
        /// <summary>終了角度</summary>
        public float FinishAngle { get { return mFinishAngle; } }
        #endregion

        /// <summary>MinPoint、MaxPointを作成</summary>
        protected override void makeMinMax() {
            //--------------------------------------------------
            // 円の場合
            //--------------------------------------------------
            if((0.0f == mBeginAngle && 360.0f == mFinishAngle) ||
                mBeginAngle == mFinishAngle) {
                // Both circle forms get the full square around the center: center (10,5) and
                // radius 3 give (7,2) to (13,8).
                mMin = new DxfPoint(mCenter.X - mRadius, mCenter.Y - mRadius);
                mMax = new DxfPoint(mCenter.X + mRadius, mCenter.Y + mRadius);
                return;
            }
            //--------------------------------------------------
            // 弧の場合
            //--------------------------------------------------
            float vMinX = (float)(Math.Cos(Unit.Radians(mBeginAngle)) * mRadius) + mCenter.X;
            // The box starts as the single begin point and is widened by the sampling below.
            float vMinY = (float)(Math.Sin(Unit.Radians(mBeginAngle)) * mRadius) + mCenter.Y;

            float vMaxX = vMinX;
            float vMaxY = vMinY;
            float vTempX = 0.0f;
            float vTempY = 0.0f;
            //--------------------------------------------------
            // 終了角が開始角より小さい場合は終了角を+360度する
            //--------------------------------------------------
            for(float i = mBeginAngle; i < (mFinishAngle < mBeginAngle ? mFinishAngle + 360.0f : mFinishAngle); i++) {
                // Samples run at whole-degree steps from the begin angle up to, but not including,
                // the finish angle, with 360 added to the finish when it is below the begin. Begin
                // 350 and finish 10 sample 350 through 369, which is 20 points.
                vTempX = (float)(Math.Cos(Unit.Radians(i)) * mRadius) + mCenter.X;
                vTempY = (float)(Math.Sin(Unit.Radians(i)) * mRadius) + mCenter.Y;

                // Each sample can only widen the running box, so the result encloses the begin
                // point and every sampled point.
                vMinX = vTempX < vMinX ? vTempX : vMinX;
                vMinY = vTempY < vMinY ? vTempY : vMinY;
                vMaxX = vMaxX < vTempX ? vTempX : vMaxX;
                vMaxY = vMaxY < vTempY ? vTempY : vMaxY;
            }
            mMin = new DxfPoint(vMinX, vMinY);
            mMax = new DxfPoint(vMaxX, vMaxY);
        }
    }
}
