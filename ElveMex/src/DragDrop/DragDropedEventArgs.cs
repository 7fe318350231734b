using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace ElveMex.DragDrop
{
	/// <summary>
	/// DropされたときのEventArgsクラスです
	/// </summary>
	public class DragDropedEventArgs
	{
		/// <summary>
		/// The receiver passes the drop point in the target control's client coordinates, while the
		/// sender passes the MouseMove point of the source control.
		/// </summary>
		private Point mDropLocation;
		/// <summary>
		/// This is the same list instance placed on the data object, not a copy, so handlers on
		/// both sides see the same controls.
		/// </summary>
		private List<Control> mDropedItem;
		private DragDropEffects mEffects;
		
		/// <summary>
		/// コンストラクタです
		/// </summary>
		/// <param name="pDropLocation">Dropされた位置:Control座標系</param>
		/// <param name="pDropedItem">Dragされたコントロールのリスト</param>
		/// <param name="pEffects">Dropのき効果</param>
		public DragDropedEventArgs(Point pDropLocation, List<Control> pDropedItem,DragDropEffects pEffects)
		{
			this.mDropLocation = pDropLocation;
			this.mDropedItem = pDropedItem;
			this.mEffects = pEffects;
		}
		/// <summary>
		/// Dropされた位置:Control座標系
		/// </summary>
		public Point Location
		{
			get
			{
				return this.mDropLocation;
			}
		}
		/// <summary>
		/// Dropされた位置:Control座標系:のX
		/// </summary>
		public int X
		{
			get
			{
				return this.mDropLocation.X;
			}
		}
		/// <summary>
		/// Dropされた位置:Control座標系:のY
		/// </summary>
		public int Y
		{
			get
			{
				return this.mDropLocation.Y;
			}
		}
		/// <summary>
		/// Dragされたコントロールのリスト
		/// </summary>
		public List<Control> DropedItem
		{
			get
			{
				return this.mDropedItem;
			}
		}
		/// <summary>
		/// Dropのき効果
		/// </summary>
		public DragDropEffects Effects
		{
			get
			{
				return this.mEffects;
			}
		}

    }
}
