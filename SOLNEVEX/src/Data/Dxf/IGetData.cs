using System.Drawing;

namespace SOLNEVEX.Data.Dxf
{
	/// <summary>
	/// A DXF shape that draws itself onto a graphics at a centre and scale.
	/// </summary>
	interface IGetData
	{
		void DrawImage(Graphics pGraphics, PointF pCenter, float pDspRatio, DrawColor pColor);
	}
}
