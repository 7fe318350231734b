/*
 * Shared base for the DXF entities: it stores the start and end points, a reversal flag, a layer
 * name and a bounding box. It also gives subclasses helpers for bulge-defined arcs, turn checks,
 * pens, brushes and drawing point lists. Subclasses fill the points and the box in their
 * constructors and implement DrawImage, and Block reads Min, Max and Starting when an entity is
 * added. The drawing helpers map a model point (x, y) to (center.X + x·ratio, center.Y − y·ratio).
 */
using System;
using System.Drawing;

namespace SOLNEVEX.Data.Dxf
{
    #region DXFBase
    public abstract class DxfBase		// #23084
    {
	#region Field
	protected DxfPoint mStarting;
	protected DxfPoint mEnding;

	protected bool mIsReversal;

	protected string mLayer;
	protected DxfPoint mMax;
	protected DxfPoint mMin;
	#endregion

	#region Constructor
	public DxfBase()
	{
		this.mStarting = null;
		this.mEnding = null;

		this.mIsReversal = false;

		this.mLayer = "";
		this.mMax = null;
		this.mMin = null;
	}
	#endregion

	#region Public method
	public abstract void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor);
    #endregion

    #region Property
    /// <summary>
    /// When mIsReversal is set, Starting and Ending swap the stored points, so a reversed entity
    /// reports its end as its start without changing its geometry.
    /// </summary>
    public DxfPoint Starting
	{
		get
		{
			if (false == mIsReversal)
			{
				return mStarting;
			}
			else
			{
				return mEnding;
			}
		}
	}
	public DxfPoint Ending
	{
		get
		{
			if (false == mIsReversal)
			{
				return mEnding;
			}
			else
			{
				return mStarting;
			}
		}
	}
	public bool IsReversal
	{
		get
		{
			return mIsReversal;
		}
		set
		{
			mIsReversal = value;
		}
	}

	public string Layer
	{
		get
		{
			return this.mLayer;
		}
	}
	public DxfPoint Max
	{
		get
		{
			return this.mMax;
		}
	}
	public DxfPoint Min
	{
		get
		{
			return this.mMin;
		}
	}
	#endregion

	#region Protected / Private method
	/// <summary>
	/// Always throws an ApplicationException and never returns.
	/// </summary>
	protected void DataError()
	{
		throw new System.ApplicationException("Move Value is Zero");
	}

	/// <summary>
	/// Returns the middle point of a bulged segment's arc. Bulge b gives the included angle
	/// 4·atan(b), and the radius is half the chord divided by sin(angle/2). The chord midpoint is
	/// then pushed sideways, to the side set by the sign of b, by the arc height; beyond 180° it is
	/// pushed by the diameter minus that height. Example: (0,0) to (2,0) with b = 1 gives angle π,
	/// radius 1 and result (1,−1). b must be nonzero for the sign factor b/|b|.
	/// </summary>
	protected DxfPoint makeArcVertex(DxfPoint after, DxfPoint before, double bulging)
	{
		DxfPoint		bulgingPoint = new DxfPoint();			// 中点から膨らみのポイントへのベクトル
		DxfPoint		middlePoint = new DxfPoint();			// 中点
		DxfPoint		vector = new DxfPoint();				// 始点から中点へのベクトル
		DxfPoint		result;

		double			angle = 0;			// 4倍角度
		double			halfLength = 0;		// 1/2の距離
		double			circleRadius = 0;	// 円の半径
		double			middleLength = 0;	// 中心と中点の距離
		double			lengthDifference = 0;// 円の半径と中心と中点の距離の差

		double			bulgingPointX = 0;
		double			bulgingPointY = 0;

		angle = 4.0 * Math.Atan(bulging);

		bulgingPointX = after.X - before.X;
		bulgingPointY = after.Y - before.Y;
		halfLength = Math.Sqrt((bulgingPointX * bulgingPointX) + (bulgingPointY * bulgingPointY)) / 2;
		circleRadius = Math.Abs(halfLength / Math.Sin(angle / 2));

		middlePoint.X = (after.X + before.X) / 2;
		middlePoint.Y = (after.Y + before.Y) / 2;

		middleLength = Math.Sqrt((circleRadius * circleRadius) - (halfLength * halfLength));
		lengthDifference = circleRadius - middleLength;

		vector.X = middlePoint.X - before.X;
		vector.Y = middlePoint.Y - before.Y;

		if (Math.Abs(angle) <= Math.PI)
		{
			bulgingPoint.X = (float)(((lengthDifference) / halfLength) * ((bulging / Math.Abs(bulging)) * vector.Y));
			bulgingPoint.Y = (float)(((lengthDifference) / halfLength) * ((-bulging / Math.Abs(bulging)) * vector.X));
		}
		else
		{
			bulgingPoint.X = (float)(((circleRadius * 2 - (lengthDifference)) / halfLength) * ((bulging / Math.Abs(bulging)) * vector.Y));
			bulgingPoint.Y = (float)(((circleRadius * 2 - (lengthDifference)) / halfLength) * ((-bulging / Math.Abs(bulging)) * vector.X));
		}

		result = new DxfPoint();
		result.X = middlePoint.X + bulgingPoint.X;
		result.Y = middlePoint.Y + bulgingPoint.Y;

		return result;
	}

	/// <summary>
	/// Same construction, but the midpoint moves by sqrt(r² − half²), opposite the bulge for arcs
	/// up to 180° and toward it beyond that; the previous example gives distance 0 and centre
	/// (1,0).
	/// </summary>
	protected DxfPoint makeArcCenter(DxfPoint after, DxfPoint before, double bulging)
	{
		DxfPoint		centerVector = new DxfPoint();			// 中点から中心へのベクトル
		DxfPoint		middlePoint = new DxfPoint();			// 中点
		DxfPoint		vector = new DxfPoint();				// 始点から中点へのベクトル
		DxfPoint		result;

		double			angle = 0;			// 4倍角度
		double			halfLength = 0;		// 1/2の距離
		double			circleRadius = 0;	// 円の半径
		double			middleLength = 0;	// 中心と中点の距離
		double			lengthDifference = 0;// 円の半径と中心と中点の距離の差

		double			bulgingPointX = 0;
		double			bulgingPointY = 0;

		angle = 4.0 * Math.Atan(bulging);

		bulgingPointX = after.X - before.X;
		bulgingPointY = after.Y - before.Y;
		halfLength = Math.Sqrt((bulgingPointX * bulgingPointX) + (bulgingPointY * bulgingPointY)) / 2;
		circleRadius = Math.Abs(halfLength / Math.Sin(angle / 2));

		middlePoint.X = (after.X + before.X) / 2;
		middlePoint.Y = (after.Y + before.Y) / 2;

		middleLength = Math.Sqrt((circleRadius * circleRadius) - (halfLength * halfLength));
		lengthDifference = circleRadius - middleLength;

		vector.X = middlePoint.X - before.X;
		vector.Y = middlePoint.Y - before.Y;

		if (Math.Abs(angle) <= Math.PI)
		{
			centerVector.X = (float)(((middleLength) / halfLength) * ((-bulging / Math.Abs(bulging)) * vector.Y));
			centerVector.Y = (float)(((middleLength) / halfLength) * ((bulging / Math.Abs(bulging)) * vector.X));
		}
		else
		{
			centerVector.X = (float)(((middleLength) / halfLength) * ((bulging / Math.Abs(bulging)) * vector.Y));
			centerVector.Y = (float)(((middleLength) / halfLength) * ((-bulging / Math.Abs(bulging)) * vector.X));
		}

		result = new DxfPoint();
		result.X = middlePoint.X + centerVector.X;
		result.Y = middlePoint.Y + centerVector.Y;

		return result;
	}

	/// <summary>
	/// The radius alone: for a chord of 2 and b = 1 it is 1 / |sin(π/2)| = 1.
	/// </summary>
	protected float makeArcRadius(DxfPoint after, DxfPoint before, float bulging)
	{
		double	angle = 0;			// 4倍角度
		double	halfLength = 0;		// 1/2の距離
		float	circleRadius = 0;	// 円の半径

		double bulgingPointX = 0;
		double bulgingPointY = 0;

		angle = 4.0 * Math.Atan(bulging);

		bulgingPointX = after.X - before.X;
		bulgingPointY = after.Y - before.Y;
		halfLength = Math.Sqrt((bulgingPointX * bulgingPointX) + (bulgingPointY * bulgingPointY)) / 2;
		circleRadius = (float)Math.Abs(halfLength / Math.Sin(angle / 2));

		return	circleRadius;
	}

	/// <summary>
	/// The law of cosines with c = |pMae + pUsr| gives cos = −(pMae·pUsr)/(a·b). The method returns
	/// true when this cosine is at or above the threshold: (1,0) then (0,1) gives 0, which is true,
	/// and (1,0) then (1,0) gives −1, which is false. Both vectors need a nonzero length.
	/// </summary>
	protected bool checkTurn(DxfPoint pMae, DxfPoint pUsr)
	{
		bool result;

		double a = Math.Sqrt(Math.Pow(pMae.X, 2) + Math.Pow(pMae.Y, 2));
		double b = Math.Sqrt(Math.Pow(pUsr.X, 2) + Math.Pow(pUsr.Y, 2));
		double c = Math.Sqrt(Math.Pow(pMae.X + pUsr.X, 2) + Math.Pow(pMae.Y + pUsr.Y, 2));

		double cos = (Math.Pow(a, 2) + (Math.Pow(b, 2) - Math.Pow(c, 2))) / (2 * a * b);

		if (-0.9659258262891 <= cos)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Each call returns a new Pen that the caller owns; values other than the three listed fall
	/// back to a black pen.
	/// </summary>
	protected Pen getDrawPen(DrawColor pColor)
	{
		Pen result = null;

		switch (pColor)
		{
		case DrawColor.Normal:
			result = new Pen(Color.White, 1);
			break;
		case DrawColor.BackImage:
			result = new Pen(Color.Gray, 1);
			break;
		case DrawColor.Selected:
			result = new Pen(Color.FromArgb(255, 0, 162, 232), 2);
			break;
		}
		return result ?? new Pen(Color.Black);
	}

	/// <summary>
	/// Returns shared stock brushes, which callers must not dispose.
	/// </summary>
	protected Brush getDrawBrush(DrawColor pColor)
	{
		Brush result = Brushes.Black;

		switch (pColor)
		{
		case DrawColor.Normal:
			result = Brushes.Black;
			break;
		case DrawColor.BackImage:
			result = Brushes.Gray;
			break;
		case DrawColor.Selected:
			result = Brushes.Yellow;
			break;
		}
		return result;
	}
	#endregion
		
	protected abstract void makeMinMax();

	/// <summary>
	/// Draws straight segments through the points, each mapped as (c.X + x*r, c.Y - y*r).
	/// </summary>
	protected void drawPoints(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor, System.Collections.Generic.List<DxfPoint> pPoints)
	{
		PointF[] tDraw = new PointF[pPoints.Count];
		for (int i = 0; i < pPoints.Count; i++)
		{
			tDraw[i] = new PointF(pCenter.X + pPoints[i].X * pDspRatio, pCenter.Y - pPoints[i].Y * pDspRatio);
		}
		// Fewer than two points draw nothing.
		if (1 < tDraw.Length)
		{
			pGraphics.DrawLines(getDrawPen(pColor), tDraw);
		}
	}

	/// <summary>
	/// Sets Min and Max to the box that holds all the points.
	/// </summary>
	protected void makeMinMax(System.Collections.Generic.List<DxfPoint> pPoints)
	{
		// Seeds from the first point, so the list must not be empty; an empty list throws on
		// pPoints[0].
		this.mMin = new DxfPoint(pPoints[0].X, pPoints[0].Y);
		this.mMax = new DxfPoint(pPoints[0].X, pPoints[0].Y);
		foreach (DxfPoint point in pPoints)
		{
			this.mMin.X = Math.Min(this.mMin.X, point.X);
			this.mMin.Y = Math.Min(this.mMin.Y, point.Y);
			this.mMax.X = Math.Max(this.mMax.X, point.X);
			this.mMax.Y = Math.Max(this.mMax.Y, point.Y);
		}
	}

	#region Constant
	protected int STITCH_RATIO = 10;
	public const int FEED_STITCH = 120;

	protected int INPUT_MAX = 299;
	protected float BULGING_MIN = 0.1f;

	private int MaxMoveValue = 20000;
	#endregion
    }
    #endregion
}
