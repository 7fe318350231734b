/*
 * DXF data types: DxfData pairs a group code with its text value, and DxfPoint is a mutable
 * coordinate with Z and Weight. Ellipse and Line derive from DxfBase; each constructor stores its
 * geometry, sets the layer and starting and ending points, and then calls makeMinMax to fill the
 * bounding box. DrawImage maps drawing coordinates to screen coordinates by scaling around a given
 * center with Y flipped. Ellipse samples its arc into vertices once in the constructor, so drawing
 * just joins those points.
 */
namespace SOLNEVEX.Data.Dxf {
  public class DxfData {
    private int mGroup;
    private string mValue;

    /// <summary>
    /// Both values are fixed at construction; the class exposes only getters.
    /// </summary>
    public DxfData(int pGroup, string pValue) {
      mGroup = pGroup;
      mValue = pValue;
    }

    public int Group {
      get { return mGroup; }
    }

    public string Value {
      get { return mValue; }
    }
  }


  /// <summary>
  /// DXF描画時の構造体（座標値）
  /// </summary>
  public class DxfPoint {
    /// <summary>
    /// 値無し
    /// </summary>
    public static readonly DxfPoint Empty;

    /// <summary>
    /// Fields are public and mutable, so callers that share one instance see each other's changes.
    /// </summary>
    public float X;
    public float Y;
    public float Z;
    public float Weight;

    public DxfPoint() {
      this.X = 0;
      this.Y = 0;
      this.Z = 0;
      this.Weight = 0;
    }

    /// <summary>
    /// Z and Weight start at zero; only X and Y are set.
    /// </summary>
    public DxfPoint(float pX, float pY) {
      this.X = pX;
      this.Y = pY;
      this.Z = 0;
      this.Weight = 0;
    }

    /// <summary>
    /// Compares only X and Y, with exact float equality, so points that differ only in Z or Weight
    /// count as equal.
    /// </summary>
    public bool Equals(DxfPoint p) {
      return this.X == p.X && this.Y == p.Y;
    }

    /// <summary>
    /// Copies all four fields into an existing instance rather than creating a new one.
    /// </summary>
    public void CopyTo(DxfPoint p) {
      p.X = this.X;
      p.Y = this.Y;
      p.Z = this.Z;
      p.Weight = this.Weight;
    }
  }


  /// <summary>
  /// 楕円（データ）
  /// </summary>
  class Ellipse : DxfBase, IGetData {
    /// <summary>
    /// 中心点
    /// </summary>
    private DxfPoint mCenter;

    /// <summary>
    /// 長軸の第2端点
    /// </summary>
    private DxfPoint mEndPoint;

    /// <summary>
    /// 短軸の長さ（長軸に対する比率）
    /// </summary>
    private float mRatio;

    /// <summary>
    /// 開始パラメータ
    /// </summary>
    private float mBeginParam;

    /// <summary>
    /// 終了パラメータ
    /// </summary>
    private float mFinishParam;

    /// <summary>
    /// 長軸
    /// </summary>
    private float mLongAxis;

    /// <summary>
    /// 短軸
    /// </summary>
    private float mShortAxis;

    /// <summary>
    /// 長軸の傾き
    /// </summary>
    private float mSlope;

    /// <summary>
    /// 更新点数
    /// </summary>
    private int mDivision;

    /// <summary>
    /// 更新点
    /// </summary>
    private System.Collections.Generic.List<DxfPoint> mVertexes;

    /// <summary>
    /// 楕円クラスのインスタンスを作成する
    /// </summary>
    /// <param name="pCenter">中心点</param>
    /// <param name="pEndPoint">長軸の第2端点</param>
    /// <param name="pRatio">短軸の長さ（長軸に対する比率）</param>
    /// <param name="pBeginParam">開始パラメータ</param>
    /// <param name="pFinishParam">終了パラメータ</param>
    /// <param name="pDivision">分割する頂点数</param>
    /// <param name="pLayer">グループ名</param>
    public Ellipse(DxfPoint pCenter, DxfPoint pEndPoint, float pRatio, float pBeginParam, float pFinishParam, int pDivision, string pLayer) {
      this.mCenter = pCenter;
      this.mEndPoint = pEndPoint;
      this.mRatio = pRatio;
      this.mBeginParam = pBeginParam;
      this.mFinishParam = pFinishParam;
      // The major axis length is the length of the end-point vector, so EndPoint is taken as an
      // offset from the center; (3,4) gives 5, and a ratio of 0.5 gives a minor axis of 2.5.
      this.mLongAxis = (float)System.Math.Sqrt(System.Math.Pow(pEndPoint.X, 2) + System.Math.Pow(pEndPoint.Y, 2));
      this.mShortAxis = this.mLongAxis * pRatio;
      this.mSlope = Unit.Atan(pEndPoint.X, pEndPoint.Y);
      this.mDivision = pDivision;

      // The parameter range is split evenly; from 0 to 2π with Division 4 the step is π/2.
      float tDelta = (pFinishParam - pBeginParam) / pDivision;
      float tParam = pBeginParam;

      this.mVertexes = new System.Collections.Generic.List<DxfPoint>();
      DxfPoint pos;
      // The loop runs Division+1 times so both ends of the range are included; the 4-division
      // example yields five vertices, the first and last coinciding for a full ellipse.
      for (int i = 0; i <= pDivision; i++) {
        pos = new DxfPoint();
        // The point (long·cos t, short·sin t) on the unrotated ellipse is rotated by mSlope and
        // shifted by the center.
        pos.X = (float)(this.mLongAxis * System.Math.Cos(tParam) * System.Math.Cos(this.mSlope)
                        - this.mShortAxis * System.Math.Sin(tParam) * System.Math.Sin(this.mSlope) + pCenter.X);
        pos.Y = (float)(this.mLongAxis * System.Math.Cos(tParam) * System.Math.Sin(this.mSlope)
                        + this.mShortAxis * System.Math.Sin(tParam) * System.Math.Cos(this.mSlope) + pCenter.Y);
        mVertexes.Add(pos);
        tParam += tDelta;
      }

      this.mLayer = pLayer;
      // Starting and ending are new copies of the first and last sampled vertices.
      this.mStarting = new DxfPoint(mVertexes[0].X, this.mVertexes[0].Y);
      this.mEnding = new DxfPoint(mVertexes[mVertexes.Count - 1].X, this.mVertexes[this.mVertexes.Count - 1].Y);
      // makeMinMax must run after mLongAxis is set because the bounding box is derived from it.
      makeMinMax();
    }

    /// <summary>
    /// DXFイメージを作る
    /// </summary>
    /// <param name="pGraphics"></param>
    /// <param name="pCenter"></param>
    /// <param name="pDspRatio"></param>
    /// <param name="pColor"></param>
    public override void DrawImage(System.Drawing.Graphics pGraphics, System.Drawing.PointF pCenter, float pDspRatio, DrawColor pColor) {
      System.Drawing.PointF[] tDraw = new System.Drawing.PointF[this.mVertexes.Count];
      for (int i = 0; i < this.mVertexes.Count; i++) {
        // Vertices are scaled around pCenter, with Y subtracted so drawing Y up becomes screen Y
        // down.
        tDraw[i] = new System.Drawing.PointF(pCenter.X + this.mVertexes[i].X * pDspRatio, pCenter.Y - this.mVertexes[i].Y * pDspRatio);
      }

      // The smooth curve through the vertices is tried first; if DrawCurve throws, the same points
      // are joined with straight segments.
      try {
        pGraphics.DrawCurve(getDrawPen(pColor), tDraw);
      }
      catch (System.Exception) {
        pGraphics.DrawLines(getDrawPen(pColor), tDraw);
      }
    }

    /// <summary>
    /// 中心点
    /// </summary>
    public DxfPoint Center {
      get { return mCenter; }
    }

    /// <summary>
    /// 長軸の第2端点
    /// </summary>
    public DxfPoint EndPoint {
      get { return mEndPoint; }
    }

    /// <summary>
    /// 短軸の長さ（長軸に対する比率）
    /// </summary>
    public float Ratio {
      get { return mRatio; }
    }

    /// <summary>
    /// 開始パラメータ
    /// </summary>
    public float BeginParam {
      get { return mBeginParam; }
    }

    /// <summary>
    /// 終了パラメータ
    /// </summary>
    public float FinishParam {
      get { return mFinishParam; }
    }

    /// <summary>
    /// 分割数
    /// </summary>
    public int Division {
      get { return mDivision; }
    }

    /// <summary>
    /// 区画図形の外側の点の取得を行う
    /// </summary>
    protected override void makeMinMax() {
      // The box is a square extending the major axis length in every direction from the center,
      // which encloses the ellipse at any rotation, and also encloses partial arcs.
      mMin = new DxfPoint(mCenter.X - mLongAxis, mCenter.Y - mLongAxis);
      mMax = new DxfPoint(mCenter.X + mLongAxis, mCenter.Y + mLongAxis);
    }
  }

  /// <summary>
  /// 線分（データ）
  /// </summary>
  class Line : DxfBase, IGetData {
    /// <summary>
    /// 始点
    /// </summary>
    private DxfPoint mFirst;

    /// <summary>
    /// 終点
    /// </summary>
    private DxfPoint mLast;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="pFirst">始点</param>
    /// <param name="pLast">終点</param>
    /// <param name="pLayer">グループ名</param>
    public Line(DxfPoint pFirst, DxfPoint pLast, string pLayer) {
      this.mFirst = pFirst;
      this.mLast = pLast;
      this.mLayer = pLayer;
      // Starting and ending are separate copies of the end points, and DrawImage draws from these
      // copies.
      this.mStarting = new DxfPoint(mFirst.X, mFirst.Y);
      this.mEnding = new DxfPoint(mLast.X, mLast.Y);
      makeMinMax();
    }

    /// <summary>
    /// DXFイメージを作る
    /// </summary>
    /// <param name="pGraphics"></param>
    /// <param name="pCenter"></param>
    /// <param name="pDspRatio"></param>
    /// <param name="pColor"></param>
    public override void DrawImage(System.Drawing.Graphics pGraphics, System.Drawing.PointF pCenter, float pDspRatio, DrawColor pColor) {
      // Both ends are scaled around pCenter with Y flipped, as in Ellipse.DrawImage.
      System.Drawing.PointF tFId = new System.Drawing.PointF(pCenter.X + this.mStarting.X * pDspRatio, pCenter.Y - this.mStarting.Y * pDspRatio);
      System.Drawing.PointF tLId = new System.Drawing.PointF(pCenter.X + this.mEnding.X * pDspRatio, pCenter.Y - this.mEnding.Y * pDspRatio);
      pGraphics.DrawLine(getDrawPen(pColor), tFId, tLId);
    }

    /// <summary>
    /// 始点
    /// </summary>
    public DxfPoint First {
      get { return mFirst; }
    }

    /// <summary>
    /// 終点
    /// </summary>
    public DxfPoint Last {
      get { return mLast; }
    }

    /// <summary>
    /// 区画図形の外側の点の取得を行う
    /// </summary>
    protected override void makeMinMax() {
      // New points are created on each call, so earlier Min and Max objects are not modified.
      mMin = new DxfPoint();
      mMax = new DxfPoint();

      // Each axis is ordered independently; when both values are equal the else branch runs and
      // gives the same result.
      if (this.mFirst.X < this.mLast.X) {
        this.mMin.X = this.mFirst.X;
        this.mMax.X = this.mLast.X;
      }
      else {
        this.mMin.X = this.mLast.X;
        this.mMax.X = this.mFirst.X;
      }

      if (this.mFirst.Y < this.mLast.Y) {
        this.mMin.Y = this.mFirst.Y;
        this.mMax.Y = this.mLast.Y;
      }
      else {
        this.mMin.Y = this.mLast.Y;
        this.mMax.Y = this.mFirst.Y;
      }
    }
  }
}
