using System;
using System.Collections.Generic;
using System.Drawing;

namespace SOLNEVEX.Data.Dxf
{
	#region Vertex
	/// <summary>
	/// One polyline vertex: its point, the bulge of the segment that starts at it, and its flags.
	/// </summary>
	public class Vertex
	{
		private DxfPoint	mPoint;
		private float		mBulging;
		private int			mVertexFlag;

		public Vertex(DxfPoint pPoint, float pBulging, int pVertexFlag)
		{
			this.mPoint = pPoint;
			this.mBulging = pBulging;
			this.mVertexFlag = pVertexFlag;
		}

		public DxfPoint Point { get { return mPoint; } }
		public float Bulging { get { return mBulging; } }
		public int VertexFlag { get { return mVertexFlag; } }
	}
	#endregion

	#region Polyline
	/// <summary>
	/// A polyline: straight segments, and an arc where a vertex has a bulge. Flag bit 1 closes it;
	/// vertices flagged 16 are spline frame points and are not drawn.
	/// </summary>
	class Polyline : DxfBase, IGetData
	{
		private const int ARC_DIVISION = 16;
		private const int SPLINE_FRAME_POINT = 16;

		private int				mPolylineFlag;
		private List<Vertex>	mVertexes;
		private List<DxfPoint>	mPath;

		public Polyline(int pPolylineFlag, List<Vertex> pVertexes, string pLayer)
		{
			this.mPolylineFlag = pPolylineFlag;
			this.mVertexes = pVertexes;
			this.mLayer = pLayer;

			List<Vertex> drawn = pVertexes.FindAll(v => SPLINE_FRAME_POINT != (SPLINE_FRAME_POINT & v.VertexFlag));
			this.mPath = new List<DxfPoint>();
			if (0 < drawn.Count)
			{
				this.mPath.Add(new DxfPoint(drawn[0].Point.X, drawn[0].Point.Y));
			}
			int segments = (1 == (1 & pPolylineFlag)) ? drawn.Count : drawn.Count - 1;
			for (int i = 0; i < segments; i++)
			{
				DxfPoint before = drawn[i].Point;
				DxfPoint after = drawn[(i + 1) % drawn.Count].Point;
				if (0 != drawn[i].Bulging && !before.Equals(after))
				{
					DxfPoint center = makeArcCenter(after, before, drawn[i].Bulging);
					float radius = makeArcRadius(after, before, drawn[i].Bulging);
					double start = Math.Atan2(before.Y - center.Y, before.X - center.X);
					double sweep = 4.0 * Math.Atan(drawn[i].Bulging);
					for (int s = 1; s < ARC_DIVISION; s++)
					{
						double angle = start + sweep * s / ARC_DIVISION;
						this.mPath.Add(new DxfPoint((float)(center.X + radius * Math.Cos(angle)), (float)(center.Y + radius * Math.Sin(angle))));
					}
				}
				this.mPath.Add(new DxfPoint(after.X, after.Y));
			}
			if (0 == this.mPath.Count)
			{
				this.mPath.Add(new DxfPoint());
			}

			this.mStarting = new DxfPoint(mPath[0].X, mPath[0].Y);
			this.mEnding = new DxfPoint(mPath[mPath.Count - 1].X, mPath[mPath.Count - 1].Y);
			makeMinMax();
		}

		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor)
		{
			drawPoints(pGraphics, pCenter, pDspRatio, pColor, this.mPath);
		}

		public int PolylineFlag { get { return mPolylineFlag; } }
		public List<Vertex> Vertexes { get { return mVertexes; } }

		protected override void makeMinMax()
		{
			makeMinMax(this.mPath);
		}
	}
	#endregion

	#region LWPolyline
	/// <summary>
	/// A lightweight polyline; it is drawn as a polyline that is closed when IsClosed is set.
	/// </summary>
	class LWPolyline : Polyline
	{
		private int		mVertexNum;
		private bool	mIsClosed;

		public LWPolyline(int pVertexNum, bool pIsClosed, List<Vertex> pVertexes, string pLayer)
			: base(pIsClosed ? 1 : 0, pVertexes, pLayer)
		{
			this.mVertexNum = pVertexNum;
			this.mIsClosed = pIsClosed;
		}

		public int VertexNum { get { return mVertexNum; } }
		public bool IsClosed { get { return mIsClosed; } }
	}
	#endregion
}
