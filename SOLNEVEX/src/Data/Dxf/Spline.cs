/*
 * Turns DXF spline data into a list of sampled points once, at construction, then uses the DxfBase
 * helpers for bounds and drawing. When there are control points, a positive degree and a positive
 * division, the B-spline is evaluated across its knot range with de Boor's algorithm. Otherwise
 * the fit points, or failing those the control points, are copied as they are. The vertex list is
 * never empty, so Starting and Ending can always index it.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SOLNEVEX.Data.Dxf
{
	#region Spline
	/// <summary>
	/// A B-spline sampled from its knots and control points in Division steps; with no control
	/// points it runs through its fit points. Flag bit 1 closes it.
	/// </summary>
	class Spline : DxfBase, IGetData
	{
		private int				mSplineFlag;
		private int				mKnotVectorNum;
		private int				mControlPointNum;
		private int				mFitPointNum;
		private List<float>		mKnotVector;
		private List<DxfPoint>	mControlPoint;
		private List<DxfPoint>	mFitPoint;
		private int				mDivision;
		private List<DxfPoint>	mVertexes;

		public Spline(int pSplineFlag, int pKnotVectorNum, int pControlPointNum, int pFitPointNum, List<float> pKnotVector,
					List<DxfPoint> pControlPoint, List<DxfPoint> pFitPoint, int pDivision, string pLayer)
		{
			this.mSplineFlag = pSplineFlag;
			this.mKnotVectorNum = pKnotVectorNum;
			this.mControlPointNum = pControlPointNum;
			this.mFitPointNum = pFitPointNum;
			this.mKnotVector = pKnotVector;
			this.mControlPoint = pControlPoint;
			this.mFitPoint = pFitPoint;
			this.mDivision = pDivision;
			this.mLayer = pLayer;

			// The degree comes from knot count = control points + degree + 1; for example, six
			// knots and three control points give degree 2.
			int degree = pKnotVector.Count - pControlPoint.Count - 1;
			this.mVertexes = new List<DxfPoint>();
			if (0 < pControlPoint.Count && 0 < degree && 0 < pDivision)
			{
				// Sampling runs from knot[degree] to knot[control point count], where the curve is
				// fully defined. With knots 0,0,0,1,1,1 that is 0 to 1, and the Division + 1
				// samples include both ends.
				float first = pKnotVector[degree];
				float last = pKnotVector[pControlPoint.Count];
				for (int i = 0; i <= pDivision; i++)
				{
					this.mVertexes.Add(deBoor(degree, first + (last - first) * i / pDivision));
				}
			}
			else
			{
				foreach (DxfPoint point in (0 < pFitPoint.Count) ? pFitPoint : pControlPoint)
				{
					this.mVertexes.Add(new DxfPoint(point.X, point.Y));
				}
			}
			if (0 == this.mVertexes.Count)
			{
				this.mVertexes.Add(new DxfPoint());
			}
			// A closed spline repeats its first point at the end, so the drawn path returns to the
			// start.
			if (1 == (1 & pSplineFlag))
			{
				this.mVertexes.Add(new DxfPoint(mVertexes[0].X, mVertexes[0].Y));
			}

			this.mStarting = new DxfPoint(mVertexes[0].X, mVertexes[0].Y);
			this.mEnding = new DxfPoint(mVertexes[mVertexes.Count - 1].X, mVertexes[mVertexes.Count - 1].Y);
			makeMinMax();
		}

		public override void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor)
		{
			drawPoints(pGraphics, pCenter, pDspRatio, pColor, this.mVertexes);
		}

		public int SplineFlag { get { return mSplineFlag; } }
		public int KnotVectorNum { get { return mKnotVectorNum; } }
		public int ControlPointNum { get { return mControlPointNum; } }
		public int FitPointNum { get { return mFitPointNum; } }
		public List<float> KnotVector { get { return mKnotVector; } }
		public List<DxfPoint> ControlPoint { get { return mControlPoint; } }
		public List<DxfPoint> FitPoint { get { return mFitPoint; } }
		public int Division { get { return mDivision; } }

		protected override void makeMinMax()
		{
			makeMinMax(this.mVertexes);
		}

		/// <summary>
		/// The point at parameter u, by de Boor's algorithm over the knot span that holds u.
		/// </summary>
		private DxfPoint deBoor(int pDegree, float u)
		{
			// Moves to the last span whose start knot is at most u, but stops at control point
			// count minus one, so u equal to the last knot still uses the final span.
			int span = pDegree;
			while (span < mControlPoint.Count - 1 && mKnotVector[span + 1] <= u)
			{
				span++;
			}

			DxfPoint[] d = new DxfPoint[pDegree + 1];
			for (int j = 0; j <= pDegree; j++)
			{
				d[j] = new DxfPoint(mControlPoint[j + span - pDegree].X, mControlPoint[j + span - pDegree].Y);
			}
			for (int r = 1; r <= pDegree; r++)
			{
				// j counts down so that d[j - 1] still holds the previous level when d[j] is
				// blended. For X values 60, 65, 70 at u 0.5, the first level gives 62.5 and 67.5,
				// and the second gives 65.
				for (int j = pDegree; j >= r; j--)
				{
					float left = mKnotVector[j + span - pDegree];
					float right = mKnotVector[j + 1 + span - r];
					// A zero-length knot span gives alpha 0 instead of a division by zero.
					float alpha = (right == left) ? 0 : (u - left) / (right - left);
					d[j].X = (1 - alpha) * d[j - 1].X + alpha * d[j].X;
					d[j].Y = (1 - alpha) * d[j - 1].Y + alpha * d[j].Y;
				}
			}
			return d[pDegree];
		}
	}
	#endregion
}
