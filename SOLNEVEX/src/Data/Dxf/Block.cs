/*
 * A WinForms control that holds a group of DXF entities and shows them through a cached bitmap
 * that it paints itself. AddData keeps a running bounding box and its midpoint, and the
 * DrawBlockImage overloads read them to choose a scale and an offset before each entity draws
 * itself through drawBlockImage. The block made by the parameterless constructor holds the
 * IDMaker.GetOrgID value and is drawn as a red cross in a frame instead of its entities. OnPaint
 * only copies the cached bitmap, so a DrawBlockImage overload that fills it must run before the
 * control paints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SOLNEVEX.Data.Dxf
{
	#region Block
	public class Block : UserControl		// #23084
	{
	#region Field
		/// <summary>
		/// Cached rendering copied by OnPaint; it is replaced or cleared by the DrawBlockImage
		/// overloads and released by ImageDispose and on disposal.
		/// </summary>
		private Bitmap			mImage;

		/// <summary>
		/// Taken from the first entity's Starting when it is added, so it reflects that entity's
		/// IsReversal at that moment.
		/// </summary>
		private DxfPoint		mStartPosition;		

		private int				mID;
		private int				mNumber = -1;

		private List<DxfBase>	mData;

		/// <summary>
		/// Midpoint of mMin and mMax, recomputed by every AddData call; the drawing overloads
		/// offset by it so the box centre lands at the image centre.
		/// </summary>
		private DxfPoint		mCenter;
		private string			mLayer;
		private DxfPoint		mMin;
		private DxfPoint		mMax;

		private bool			mIsSelected;
		private Point			mInitLocat;

		private bool			mIsDispCode;

		public const int		BLOCK_WIDTH = 70;
		public const int		BLOCK_HEIGHT = 70;
		public const int		NEEDLE_POINT = 7;

		public const int		DSP2HP_POINT = 12;
#endregion
#region Constructor
		/// <summary>
		/// Origin block: a ±17.5 box around (0,0) that the first AddData replaces, the GetOrgID
		/// value as its ID, number 0, and a 70×70 control.
		/// </summary>
		public Block()
		{
			mMin = new DxfPoint(-17.5f, -17.5f);
			mMax = new DxfPoint(17.5f, 17.5f);
			mCenter = new DxfPoint(0, 0);

			mID = IDMaker.GetOrgID();

			mNumber = 0;
			block(BLOCK_WIDTH, BLOCK_HEIGHT);
		}

		/// <summary>
		/// Numbered block with a fresh IDMaker.GetID value; its bounds stay at zero until the first
		/// AddData.
		/// </summary>
		public Block(int pWidth, int pHeight, int pNum)
		{
			mMin = new DxfPoint();
			mMax = new DxfPoint();
			mCenter = new DxfPoint();
			mID = IDMaker.GetID();
			mNumber = pNum;
			block(pWidth, pHeight);
		}
#endregion
#region Public method
		public void AddData(DxfBase pData)
		{
			mData.Add(pData);

			// The first entity seeds the bounds, so the constructor's starting values never widen
			// the box.
			if (1 == mData.Count)
			{
				mStartPosition = new DxfPoint(pData.Starting.X, pData.Starting.Y);
				mMin.X = pData.Min.X;
				mMin.Y = pData.Min.Y;
				mMax.X = pData.Max.X;
				mMax.Y = pData.Max.Y;
			}

			if (pData.Min.X < mMin.X)
			{
				mMin.X = pData.Min.X;
			}
			if (pData.Min.Y < mMin.Y)
			{
				mMin.Y = pData.Min.Y;
			}
			if (mMax.X < pData.Max.X)
			{
				mMax.X = pData.Max.X;
			}
			if (mMax.Y < pData.Max.Y)
			{
				mMax.Y = pData.Max.Y;
			}

			// Example: boxes (0,0)-(10,4) and (-2,1)-(6,8) give min (-2,0), max (10,8) and centre
			// (4,4).
			mCenter.X = mMin.X + (mMax.X - mMin.X) / 2f;
			mCenter.Y = mMin.Y + (mMax.Y - mMin.Y) / 2f;
		}

		/// <summary>
		/// Makes a pWidth×pHeight thumbnail; any block other than the origin block is scaled to
		/// fit, framed, numbered in red, and outlined in red when selected.
		/// </summary>
		public void DrawBlockImage(float pWidth, float pHeight)
		{
			PointF	center = new PointF();

			float	width = 0;
			float	height = 0;
			float	ratio = 1.0f;

			if (IDMaker.GetOrgID() == this.mID)
			{
				if (null != mImage)
				{
					mImage.Dispose();
				}

				mImage = DxfBitmap.GetBitmap(BLOCK_WIDTH, BLOCK_HEIGHT);

				using (Graphics graphics = Graphics.FromImage(mImage))
				{
					graphics.Clear(Color.Transparent);
					// 原点の絵 
					graphics.DrawLine(Pens.Red, (mImage.Width / 2) - 10, (mImage.Height / 2), (mImage.Width / 2) + 10, (mImage.Height / 2));
					graphics.DrawLine(Pens.Red, (mImage.Width / 2), (mImage.Height / 2) - 10, (mImage.Width / 2), (mImage.Height / 2) + 10);
					graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
				}
			}
			else
            {
				width = mMax.X - mMin.X;
				height = mMax.Y - mMin.Y;

				// The scale comes only from the larger side of the box. A 100×50 box in 70×70 is
				// shrunk by 0.7; a fitting 10×5 box would grow by 7, which is capped to 2.
				if ((pWidth < width ) ||( pHeight < height))
				{
					if (height < width)
					{
						ratio = (pWidth / width);
					}
					else
					{
						ratio = (pHeight / height);
					}
				}
				else
                {
					if (height < width)
					{
						ratio = (pWidth / width);
					}
					else
					{
						ratio = (pHeight / height);
					}

					if (2 < ratio)
					{
						ratio = 2.0f;
					}
				}
				// A 10% margin turns those ratios into 0.63 and 1.8, which gives sizes of 63×31.5
				// and 18×9.
				ratio *= 0.90f;

				width *= ratio;
				height *= ratio;

				// A box with zero extent, such as a single Dot, still gets a side of 1, so the
				// bitmap size stays positive.
				if (width <= 0)
				{
					width = 1;
				}
				if (height <= 0)
				{
					height = 1;
				}

				if (((0 != width) && (0 != height)))
				{
					// Entities are drawn first on a bitmap slightly larger than their scaled box,
					// and that bitmap is then centred on mImage; an mImage that already has the
					// requested size is cleared and reused.
					using (Bitmap orgImage = DxfBitmap.GetBitmap((width + 5), (height + 5)))
					{
						if ((null != mImage) && (pWidth == mImage.Width) && (pHeight == mImage.Height))
						{
							using (Graphics tempGraphics = Graphics.FromImage(mImage))
							{
								tempGraphics.Clear(Color.Transparent);
							}
						}
						else
						{
							if (null != mImage)
							{
								mImage.Dispose();
							}
							mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
						}
						// An entity point at mCenter maps to the middle of orgImage, because the
						// entity code adds x·ratio to center.X and subtracts y·ratio from
						// center.Y.
						center.X = (orgImage.Width / 2) - (mCenter.X * ratio);
						center.Y = (orgImage.Height / 2) + (mCenter.Y * ratio);

						using (Graphics orgGraphics = Graphics.FromImage(orgImage))
						{
							drawBlockImage(orgGraphics, center, ratio, DrawColor.Normal);
						}

						using (Graphics graphics = Graphics.FromImage(mImage))
						{
							float startX = (pWidth - orgImage.Width) / 2f;
							float startY = (pHeight - orgImage.Height) / 2f;

							graphics.DrawImage(orgImage, startX, startY, orgImage.Width, orgImage.Height);
							graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
							Font serif = new Font("MS UI Gothic", 10, FontStyle.Bold);
							graphics.DrawString(mNumber.ToString(), serif, Brushes.Red, 2f, 2f);
							serif.Dispose();
						}
					}
				}
				else
				{
					if ((null == mImage) || (pWidth != mImage.Width) || (pHeight != mImage.Height))
					{
						if (null != mImage)
						{
							mImage.Dispose();
						}
						mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
					}

					using (Graphics graphics = Graphics.FromImage(mImage))
					{
						Font serif = new Font("MS UI Gothic", 5);
						graphics.DrawString("NO IMAGE", serif, Brushes.Red, 0f, 0f);
						serif.Dispose();
						graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
					}
				}

				if (true == mIsSelected)
				{
					using (Graphics graphics = Graphics.FromImage(mImage))
					{
						Pen		pen = new Pen(Color.Red, 2);
						Rectangle rectangle = new Rectangle(1, 1, Width-2, Height-2);
						graphics.DrawRectangle(pen, rectangle);
						pen.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Draws at a scale the caller gives, with the block centre at the centre of the image; the
		/// entities use the Selected or Normal colours according to mIsSelected.
		/// </summary>
		public void DrawBlockImage(float pWidth, float pHeight, float pDspRatio, DrawColor pColor)
		{
			PointF	center = new PointF();

			float	width = 0;
			float	height = 0;

			width = (mMax.X - mMin.X);
			height = (mMax.Y - mMin.Y);

			if (width <= 0)
			{
				width = 1;
			}
			if (height <= 0)
			{
				height = 1;
			}

			if ((0 != width) && (0 != height))
			{
				width += 10;
				height += 10;

				// The bitmap is cleared before drawing, so nothing from an earlier rendering shows
				// through.
				if (null == mImage || (null != mImage) && (pWidth != mImage.Width) || (pHeight != mImage.Height))
				{
					if (null != mImage)
					{
						mImage.Dispose();
					}
					mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
				}

				center.X = (pWidth / 2) - (mCenter.X * (pDspRatio));
				center.Y = (pHeight / 2) + (mCenter.Y * (pDspRatio));

				using (Graphics graphics = Graphics.FromImage(mImage))
				{
					graphics.Clear(Color.Transparent);

					if (mIsSelected)
					{
						drawBlockImage(graphics, center, pDspRatio, DrawColor.Selected);
					}
					else
					{
						drawBlockImage(graphics, center, pDspRatio, DrawColor.Normal);
					}
				}
			}
			else
			{
				if ((null == mImage) || (pWidth != mImage.Width) || (pHeight != mImage.Height))
				{
					if (null != mImage)
					{
						mImage.Dispose();
					}
					mImage = DxfBitmap.GetBitmap(pWidth, pHeight);
				}

				if (DrawColor.BackImage == pColor )
				{
					using (Graphics graphics = Graphics.FromImage(mImage))
					{
						Font serif = new Font("MS UI Gothic", 5);
						graphics.DrawString("NO IMAGE", serif, Brushes.Red, 0f, 0f);
						serif.Dispose();
						graphics.DrawRectangle(Pens.Black, new Rectangle(0, 0, mImage.Width - 1, mImage.Height - 1));
					}
				}
			}
		}

		/// <summary>
		/// Draws in the BackImage colours onto a bitmap that the caller supplies and keeps; mImage
		/// is not touched.
		/// </summary>
		public void DrawBlockImage(Bitmap pImage, PointF pCenter, float pDspRatio)
		{
			using (Graphics graphics = Graphics.FromImage(pImage))
			{
				drawBlockImage(graphics, pCenter, pDspRatio, DrawColor.BackImage);
			}
		}

		/// <summary>
		/// Returns a new block of the same kind at the same Location; with pIDCopy it takes this
		/// block's ID, otherwise it keeps the ID its constructor drew.
		/// </summary>
		public Block Clone(int pWidth, int pHeight, bool pIDCopy)
		{
			DxfBase data = null;

			Block orgData;
			if (IDMaker.GetOrgID() == this.mID)
			{
				orgData = new Block();
			}
			else
            {
				orgData = new Block(pWidth, pHeight, this.mNumber);
			}

			if (true == pIDCopy)
			{
				orgData.mID = this.mID;
			}

			orgData.Location = new Point(this.Location.X, this.Location.Y);

			// Entities are matched by type name and rebuilt through their constructors; vertex,
			// knot and point lists get new DxfPoint objects, and AddData then rebuilds the bounds.
			foreach (DxfBase pData in mData)
			{
				if (pData.GetType().Name == typeof(Arc).Name)
				{
					Arc _pData = (Arc)pData;
					data = new Arc(_pData.Center, _pData.Radius, _pData.BeginAngle, _pData.FinishAngle, pData.Layer );
				}
				else if (pData.GetType().Name == typeof(Dot).Name)
				{
					Dot _pData = (Dot)pData;
					data = new Dot(_pData.Point, pData.Layer);
				}
				else if (pData.GetType().Name == typeof(Ellipse).Name)
				{
					Ellipse _pData = (Ellipse)pData;
					data = new Ellipse(_pData.Center, _pData.EndPoint, _pData.Ratio, _pData.BeginParam, _pData.FinishParam, _pData.Division, pData.Layer);
				}
				else if (pData.GetType().Name == typeof(Line).Name)
				{
					Line _pData = (Line)pData;
					data = new Line(_pData.First, _pData.Last, pData.Layer);
				}
				else if (pData.GetType().Name == typeof(LWPolyline).Name)
				{
					LWPolyline _pData = (LWPolyline)pData;
					List<Vertex> vertexes = new List<Vertex>();
					foreach (Vertex vertex in _pData.Vertexes)
					{
						vertexes.Add(new Vertex(new DxfPoint(vertex.Point.X, vertex.Point.Y), vertex.Bulging, vertex.VertexFlag));
					}
					data = new LWPolyline(_pData.VertexNum, _pData.IsClosed, vertexes, pData.Layer);
				}
				else if (pData.GetType().Name == typeof(Polyline).Name)
				{
					Polyline _pData = (Polyline)pData;
					List<Vertex> vertexes = new List<Vertex>();
					foreach (Vertex vertex in _pData.Vertexes)
					{
						vertexes.Add(new Vertex(new DxfPoint(vertex.Point.X, vertex.Point.Y), vertex.Bulging, vertex.VertexFlag));
					}
					data = new Polyline(_pData.PolylineFlag, vertexes, pData.Layer);
				}
				else if (pData.GetType().Name == typeof(Spline).Name)
				{
					Spline _pData = (Spline)pData;

					List<float> knotVector = new List<float>();
					foreach (var vector in _pData.KnotVector)
					{
						knotVector.Add(vector);
					}

					var controlPoint = new List<DxfPoint>();
					foreach (var point in _pData.ControlPoint)
					{
						controlPoint.Add(new DxfPoint(point.X, point.Y));
					}
					var fitPoint = new List<DxfPoint>();
					foreach (var point in _pData.FitPoint)
					{
						fitPoint.Add(new DxfPoint(point.X, point.Y));
					}

					data = new Spline(_pData.SplineFlag, _pData.KnotVectorNum, _pData.ControlPointNum, _pData.FitPointNum, knotVector, controlPoint, fitPoint, _pData.Division, pData.Layer);
				}

				// Reversal is copied before AddData so that the clone's start position matches the
				// source's.
				data.IsReversal = pData.IsReversal;
				orgData.AddData(data);
			}

			return orgData;
		}

		/// <summary>
		/// After this call Image returns null until a DrawBlockImage overload runs again.
		/// </summary>
		public void ImageDispose()
		{
			if (null != mImage)
            {
				mImage.Dispose();
            }
			mImage = null;

		}

		public Bitmap Image
		{
			get { return mImage; }
		}
#endregion
#region Property for Signal file
		/// <summary>
		/// This returns the live list; entities added to it directly skip the bounds update that
		/// AddData performs.
		/// </summary>
		public List<DxfBase> Data
		{
			get
			{
				return this.mData;
			}
		}

		public string Layer
		{
			set
			{
				this.mLayer = value;
			}
			get
			{
				return this.mLayer;
			}
		}

		/// <summary>
		/// Max, Min and Center return the block's own point objects, so changing them changes the
		/// bounds used for drawing.
		/// </summary>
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

		public DxfPoint Center
		{
			get
			{
				return this.mCenter;
			}
		}
		#endregion
#region Property
		public bool IsSelected
		{
			get
			{
				return this.mIsSelected;
			}
			set
			{
				this.mIsSelected = value;
			}
		}

		public int ID
		{
			get
			{
				return mID;
			}
		}

		public Point InitLocat
		{
			get
			{
				return this.mInitLocat;
			}
			set
			{
				this.mInitLocat = value;
			}
		}

		public DxfPoint StartPosition
		{
			set
			{
				this.mStartPosition = value;
			}
			get
			{
				return this.mStartPosition;
			}
		}

		public bool IsDispCode
		{
			set
			{
				this.mIsDispCode = value;
			}
		}

		public int Number
		{
			get
            {
				return mNumber;
            }
		}
#endregion
#region Override Event
		/// <summary>
		/// Draws the cached bitmap unscaled at the top-left corner.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			e.Graphics.DrawImage(mImage, 0, 0);
		}
#endregion
#region User Event
		private void sizeChanged(object sender, EventArgs e)
		{
		}

		private void locationChanged(object sender, EventArgs e)
		{
		}
#endregion
#region Private method
		private void block(int pWidth, int pHeight)
		{
			addUserEvent();

			this.Size = new Size(pWidth, pHeight);

			mData = new List<DxfBase>();
			mIsSelected = false;
			mInitLocat = Point.Empty;

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Frees the bitmap and drops the entity list and the bounds, after which AddData and the
		/// drawing methods cannot be used.
		/// </summary>
		private void Block_Disposed(object sender, EventArgs e)
		{
			if (null != mImage)
			{
				mImage.Dispose();
			}
			mImage = null;
			mStartPosition = null;

			if (null != mData)
			{
				mData.Clear();
			}
			mData = null;

			mCenter = null;

			mMin = null;
			mMax = null;
		}

		#region　ユーザーイベントを追加	
		private void addUserEvent()
		{
			this.Disposed += new System.EventHandler(Block_Disposed);
		}
		#endregion	

		/// <summary>
		/// List order is draw order, so later entities paint over earlier ones.
		/// </summary>
		private void drawBlockImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor)
        {
			foreach (DxfBase pData in mData)
			{
				pData.DrawImage(pGraphics, pCenter, pDspRatio, pColor);
			}
		}

#endregion
	}
	#endregion
}
