/*
 * A DXF point entity whose start, end, minimum and maximum are all its single coordinate, drawn as
 * a small filled dot.
 */
using System.Drawing;

namespace SOLNEVEX.Data.Dxf
{
	#region Dot
	class Dot : DxfBase, IGetData		// #23084
	{
		#region Field
		private DxfPoint	mPoint;
		#endregion
		#region Constructor
		public Dot(DxfPoint pPoint, string pLayer)
		{
			this.mPoint = pPoint;
			this.mLayer = pLayer;

			// Separate copies, so Starting and Ending do not follow later changes to the point
			// object.
			this.mStarting = new DxfPoint(mPoint.X, mPoint.Y);
			this.mEnding = new DxfPoint(mPoint.X, mPoint.Y);

			makeMinMax();
		}
		#endregion
		#region Public method
		public override void DrawImage(Graphics pGraphics, PointF pCenter,float pDspRatio, DrawColor pColor)
		{
			// Y is subtracted so that model y points up on the screen; the dot is a 4-pixel circle
			// centred on the mapped point.
			PointF dot = new PointF(pCenter.X + (this.mPoint.X * pDspRatio), pCenter.Y - (this.mPoint.Y * pDspRatio));
			pGraphics.FillEllipse(getDrawBrush(pColor), dot.X - 2, dot.Y - 2, 4, 4);
		}
#endregion
#region Property
		public DxfPoint Point
		{
			get
			{
				return mPoint;
			}
		}
		#endregion
#region Private method
		protected override void makeMinMax()
		{
			this.mMin = new DxfPoint(this.mPoint.X, this.mPoint.Y);
			this.mMax = new DxfPoint(this.mPoint.X, this.mPoint.Y);
		}
#endregion
	}
	#endregion
}
