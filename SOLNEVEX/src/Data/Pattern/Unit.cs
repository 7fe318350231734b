/*
 * Static helpers for angle conversion, a full-circle arctangent, and scaling between pattern data
 * units and drawing units, with 10 data units per millimetre and 4 drawing units per millimetre.
 */
using System;
using System.Drawing;

using ElveMex;

namespace SOLNEVEX.Data.Pattern {
    public class Unit {
        /// <summary>描画時の画像倍率</summary>
        public const float DrawRatioF = 4.0f;
        /// <summary>パターンのデータ単位から1mm変換するときの「1mmのデータ数」</summary>
        public const float PlkRatioF = 10.0f;
        /// <summary>度をラジアンに変換</summary>
        /// <param name="pAngle">度</param>
        /// <returns>ラジアン</returns>
        public static float Radians(float pAngle) {
            // Computes π·deg/180 in double and rounds it to float: 90 gives about 1.5708.
            return (float)(Math.PI * pAngle / 180.0);
        }
        /// <summary>ラジアンを度に変換</summary>
        /// <param name="pRadian">ラジアン</param>
        /// <returns>度</returns>
        public static float Degrees(float pRadian) {
            return (float)(pRadian * 180f / Math.PI);
        }
        /// <summary>アークタンジェント</summary>
        /// <param name="pX">X値</param>
        /// <param name="pY">Y値</param>
        /// <returns>角度(ラジアン、0～2π)</returns>
        public static float Atan(float pX, float pY) {
            // Takes X first and returns the angle of (pX, pY) from the positive X axis in the
            // range 0 to 2π; points on an axis are handled first, and the origin gives 0.
            float vAbsX = 0.0f;
            float vAbsY = 0.0f;
            float vResult = 0.0f;
            //--------------------------------------------------
            // 計算と条件判定
            //--------------------------------------------------
            if(0f == pX && 0f == pY) {
                vResult = 0.0f;
            } else if(0f < pX && 0f == pY) {
                vResult =  0.0f;
            } else if(0f == pX && 0f < pY) {
                vResult = (float)(Math.PI / 2);
            } else if(pX < 0f && 0f == pY) {
                vResult = (float)(Math.PI);
            } else if(0f == pX && pY < 0f) {
                vResult = (float)(Math.PI * 1.5);
            } else {

                vAbsX = Math.Abs(pX);
                vAbsY = Math.Abs(pY);

                if(0f < pX && 0f < pY) {
                    // Off the axes, the angle comes from atan(|y|/|x|) placed in the right
                    // quadrant: (−1, 1) gives π − π/4 = 3π/4, and (1, −1) gives 2π − π/4 = 7π/4.
                    vResult = (float)(Math.Atan(vAbsY / vAbsX));
                } else if(pX < 0f && 0f < pY) {
                    vResult = (float)(Math.PI - Math.Atan(vAbsY / vAbsX));
                } else if(pX < 0f && pY < 0f) {
                    vResult = (float)(Math.PI + Math.Atan(vAbsY / vAbsX));
                } else {
                    vResult = (float)(Math.PI * 2.0 - Math.Atan(vAbsY / vAbsX));
                }
            }

            return vResult;
        }
        /// <summary>Point(P.L.K.J.Data距離)をPoint(描画距離)に変換</summary>
        public static PointF PLKToDraw(PointF pPoint) {
            PointF vResult = new PointF();
            // Data to drawing divides by 10 and multiplies by 4, so 25 data units become 10.
            vResult.X = pPoint.X / Unit.PlkRatioF * Unit.DrawRatioF;
            vResult.Y = pPoint.Y / Unit.PlkRatioF * Unit.DrawRatioF;
            return vResult;
        }
        /// <summary>Size(P.L.K.J.Data距離)をSize(描画距離)に変換</summary>
        public static SizeF PLKToDraw(SizeF pSize) {
            SizeF vResult = new SizeF(pSize.Width / Unit.PlkRatioF * Unit.DrawRatioF,
                                      pSize.Height / Unit.PlkRatioF * Unit.DrawRatioF);
            return vResult;
        }
        /// <summary>Point(描画距離)をPoint(Data距離)に変換</summary>
        public static PointF DrawToPLK(PointF pPoint) {
            PointF vResult = new PointF();
            // Reverses PLKToDraw: 10 drawing units become 25 data units.
            vResult.X = pPoint.X * Unit.PlkRatioF / Unit.DrawRatioF;
            vResult.Y = pPoint.Y * Unit.PlkRatioF / Unit.DrawRatioF;
            return vResult;
        }
    }
}
