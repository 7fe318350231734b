using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SOLNEVEX.Data
{
	/// <summary>
	/// Makes the bitmaps that thumbnails and DXF pieces are drawn on.
	/// </summary>
	public static class DxfBitmap
	{
		/// <summary>
		/// A new 32bpp ARGB bitmap of the given size, at least one pixel each way.
		/// </summary>
		public static Bitmap GetBitmap(float width, float height)
		{
			return new Bitmap(Math.Max(1, (int)width), Math.Max(1, (int)height), PixelFormat.Format32bppArgb);
		}
	}
}
