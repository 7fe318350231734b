/*
 * Starts a drag from attached controls once the left button has moved past the system drag size,
 * and sends a List<Control> of the type that DragDropReceiver reads back. Mouse events on each
 * attached control update mMouseDown, which arms the drag. mouseMove checks the control's type,
 * asks the BeginDrag handler for the items and image, builds a comctl32 drag image, and calls
 * DoDragDrop on the owner. While the drag runs, the owner's QueryContinueDrag handler moves that
 * image and cancels on the right button. After a result other than None, the Droped event is
 * raised with that effect.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElveMex.DragDrop
{
	/// <summary>
	/// BeginDragが専用のイベント引数です
	/// </summary>
	/// <param name="sender">呼び出し元</param>
	/// <param name="pDragItems">OUT:ドラッグ項目リスト(順序保証)</param>
	/// <param name="pDragImage">IN/OUT:ドラッグ画像(Nullでなければセット済み。Null on element)</param>
	public delegate void BeginDragEventHandler(object sender,out List<Control> pDragItems,ref Bitmap pDragImage);

	/// <summary>
	/// ドラッグの送信するクラスです
	/// </summary>
	public class DragDropSender : IController
	{
		private IList<Control> mAttachControls;
		/// <summary>
		/// Press position in the pressed control's client coordinates; Point.Empty means no drag is
		/// armed, so a press exactly at (0,0) does not arm one.
		/// </summary>
		private Point mMouseDown;
		private Control mOwner;
		/// <summary>
		/// Exact runtime types that may be dragged; subclasses of a listed type do not match,
		/// because isEnableDragDrop compares with ==.
		/// </summary>
		private List<Type> mDragItemTypes;
		/// <summary>
		/// When set, it takes priority over both the BeginDrag image and the control capture.
		/// </summary>
		private Bitmap mDragImage;
		
		/// <summary>
		/// コンストラクタです。表示画像はマウスダウン時のコントロールの物になります
		/// </summary>
		/// <param name="pDragItemType">ドラッグ可能なタイプ</param>
		/// <param name="pOwner">ドラッグ操作をするクラスを親要素にすること</param>
		public DragDropSender(Type pDragItemType,Control pOwner)
		{
			this.mDragItemTypes = new List<Type>();
			this.mDragItemTypes.Add(pDragItemType);
			dragDropSender(pOwner);
			this.mDragImage = null;
		}
		/// <summary>
		/// コンストラクタです。表示画像はpDragImage引数で指定したものになります
		/// </summary>
		/// <param name="pDragItemType">ドラッグ可能なタイプ</param>
		/// <param name="pOwner">ドラッグ操作をするクラスを親要素にすること</param>
		/// <param name="pDragImage">ドラッグ中の画像はnullでない場合はこれが表示されます</param>
		public DragDropSender(Type pDragItemType,Control pOwner,Bitmap pDragImage)
		{
			this.mDragItemTypes = new List<Type>();
			this.mDragItemTypes.Add(pDragItemType);
			dragDropSender(pOwner);
			this.mDragImage = pDragImage;
		}
		/// <summary>
		/// コンストラクタです。表示画像はマウスダウン時のコントロールの物になります
		/// </summary>
		/// <param name="pDragItemTypes">ドラッグ可能なタイプのリスト</param>
		/// <param name="pOwner">ドラッグ操作をするクラスを親要素にすること</param>
		public DragDropSender(List<Type> pDragItemTypes,Control pOwner)
		{
			this.mDragItemTypes = pDragItemTypes;
			dragDropSender(pOwner);
		}
		/// <summary>
		/// コンストラクタです。表示画像はpDragImage引数で指定したものになります
		/// </summary>
		/// <param name="pDragItemTypes">ドラッグ可能なタイプのリスト</param>
		/// <param name="pOwner">ドラッグ操作をするクラスを親要素にすること</param>
		/// <param name="pDragImage">ドラッグ中の画像はnullでない場合はこれが表示されます</param>
		public DragDropSender(List<Type> pDragItemTypes,Control pOwner,Bitmap pDragImage)
		{
			this.mDragItemTypes = pDragItemTypes;
			dragDropSender(pOwner);
			this.mDragImage = pDragImage;
		}
		
		private void dragDropSender(Control pOwner)
		{
			this.mOwner = pOwner;
			this.mAttachControls = new List<Control>();
			mDroppedEvent = null;
			
			// DoDragDrop is called on mOwner, so the source-side drag events fire on the owner
			// rather than on the attached controls.
			this.mOwner.GiveFeedback += new GiveFeedbackEventHandler(this.giveFeedback);
			this.mOwner.QueryContinueDrag += new QueryContinueDragEventHandler(this.queryContinueDrag);
		}
		
		/// <summary>
		/// ドラッグするコントロールを追加します
		/// </summary>
		/// <param name="pCtl">マウスダウン時、コントロール内であればドラッグする対象として認識します
		/// コントロール内にならなければドラッグは開始しません</param>
		public void Attach(Control pCtl)
		{
			// Attaching a control twice would subscribe its handlers twice, so duplicates are
			// skipped.
			if (this.mAttachControls.Contains(pCtl) == false)
			{
				this.mAttachControls.Add(pCtl);
				
				pCtl.MouseDown += new MouseEventHandler(mouseDown);
				pCtl.MouseUp += new MouseEventHandler(mouseUp);
				pCtl.MouseMove += new MouseEventHandler(mouseMove);
			}
		}
		/// <summary>
		/// ドラッグするコントロールを削除します
		/// </summary>
		/// <param name="pCtl">ドラッグ対象から外すコントロール</param>
		public void Detach(Control pCtl)
		{
			if (this.mAttachControls.Contains(pCtl) == true)
			{
				this.mAttachControls.Remove(pCtl);
				
				pCtl.MouseDown -= new MouseEventHandler(mouseDown);
				pCtl.MouseUp -= new MouseEventHandler(mouseUp);
				pCtl.MouseMove -= new MouseEventHandler(mouseMove);
			}
		}

		/// <summary>
		/// Dropされている側にわたされる画像を指定します。nullをセットするとコントロールのキャプチャ画像が転送されます
		/// </summary>
		public Bitmap DragImage
		{
			get { return this.mDragImage; }
			set { this.mDragImage = value; }
		}

		private void mouseUp(object sender, MouseEventArgs e)
		{
			//マウスUpで終了
			this.mMouseDown = Point.Empty;
		}
		private void mouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button arms a drag; any other button clears a press that was armed
			// earlier.
			if (e.Button == MouseButtons.Left)
			{
				//マウスダウンした位置をキープ
				this.mMouseDown = new Point(e.X, e.Y);
			}
			else
			{
				this.mMouseDown = Point.Empty;
			}
		}
		private void mouseMove(object sender, MouseEventArgs e)
		{
			if (this.mMouseDown.IsEmpty)
			{
				return;
			}

			// This check uses the control under the mouse, which can differ from the items the
			// BeginDrag handler returns.
			if (this.isEnableDragDrop(sender) == false)
			{
				//ドロップ出来ない項目はマウススクロールを切って終わり
				this.mMouseDown = Point.Empty;
				return;
			}


			//マウスをクリックしたまま「DragSize」で指定した範囲を超えたらドラッグ開始
			Rectangle rect = new Rectangle(this.mMouseDown.X - SystemInformation.DragSize.Width / 2,
						this.mMouseDown.Y - SystemInformation.DragSize.Height / 2,
						SystemInformation.DragSize.Width,
						SystemInformation.DragSize.Height);

			// With a 4x4 drag size and a press at (10,10), the box spans x and y 8 to 11, so a
			// move to x=12 starts the drag.
			if (!rect.Contains(e.X, e.Y))
			{
				Control ctl = (Control)sender;
				
				//ここからドロップ
				List<Control> ctls = null;//送られるオブジェクト
				Bitmap dragImage = null;//通知される画像
				if(this.mBeginDragEvent != null){
					this.mBeginDragEvent(sender, out ctls, ref dragImage);
					// If any returned item has a type that is not allowed, the drag is abandoned
					// but mMouseDown stays set, so the next move tries again; an empty list passes
					// this check.
					foreach(Control c in ctls){
						if(isEnableDragDrop(c) == false){
							return;
						}
					}
				}else{
					//今回はそのままオブジェクトを送信します
					List<Control> l = new List<Control>();
					l.Add(ctl);
					ctls = l;
				}

				Bitmap img = null;
				// The control's own appearance is captured only when neither the field nor the
				// handler supplied an image.
				if(this.mDragImage == null && dragImage == null){
					//あんしん画像コピーです
					Rectangle r = ctl.Bounds;
					img = new Bitmap(r.Width, r.Height);
					ctl.DrawToBitmap(img, new Rectangle(0,0,r.Width,r.Height)); 
				}else if(this.mDragImage != null){
					//画像優先しないとイベントで画像を作る能力が無意味になってしまいます
					img = this.mDragImage;
				}else if(dragImage != null){
					img = dragImage;
				}
				// An image list holds images of at most 256x256, so a larger image is scaled down.
				ImageList il = new ImageList()
				{
					ImageSize = new Size(Math.Min(img.Width, 256), Math.Min(img.Height, 256)),
				};
				il.Images.Add(img);
				
				// The hotspot is the centre of the list image, so a 300x100 capture becomes
				// 256x100 with its hotspot at (128,50).
				Win32API.ImageList_BeginDrag(il.Handle, 0, il.ImageSize.Width / 2, il.ImageSize.Height / 2);
				IntPtr handle = Win32API.GetDesktopWindow(); // 作成したフォームのハンドル 
				// The image is locked to the desktop window and placed at the cursor, so it can be
				// drawn over any window during the drag.
				Win32API.ImageList_DragEnter(handle, Cursor.Position.X, Cursor.Position.Y);
				
				//ドロップ可能な効果指定
				DragDropEffects allowedEffects = DragDropEffects.Copy | DragDropEffects.Move;
				
				//ドロップ開始。ドロップされた場合はその処理が終了してから以下に。
				// Cleared before the drag, because Mono dispatches pending mouse moves inside
				// DoDragDrop and one would otherwise start a second drag.
				this.mMouseDown = Point.Empty;
				// Blocks until the drop or cancel and returns the effect chosen by the target,
				// such as the one DragDropReceiver sets in its DragOver handler.
				DragDropEffects effect = mOwner.DoDragDrop(ctls, allowedEffects);

				Win32API.ImageList_EndDrag();
				il.Dispose();
				// Only the capture made above belongs to this drag; the other images stay with
				// whoever gave them.
				if (this.mDragImage == null && dragImage == null)
				{
					img.Dispose();
				}
				//ドロップされたのなら
				if (effect != DragDropEffects.None)
				{
					//ドロップされた側の処理を呼び出す
					if (this.mDroppedEvent != null)
					{
						// The location is the mouse-move position in the dragged control's
						// coordinates, not where the items were dropped.
						DragDropedEventArgs arg = new DragDropedEventArgs(new Point(e.X, e.Y),ctls,effect); 
						this.mDroppedEvent(sender, arg);
					}
					effect = DragDropEffects.None;
				}
				
				//おしまい
				this.mMouseDown = Point.Empty;
			}
		}

		/// <summary>
		/// Every branch returns without setting a cursor, so the default drag cursors stay in use.
		/// </summary>
		private void giveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				return;
			}
			if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				return;
			}
			if ((e.Effect & DragDropEffects.Link) == DragDropEffects.Link)
			{
				return;
			}
		}

		private void queryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// The right button cancels the drag even while the left button is still held.
			if ((e.KeyState & (int)KeyState.MouseRight) == (int)KeyState.MouseRight)
			{
				//右クリックはドラッグ操作をキャンセルします
				e.Action = DragAction.Cancel;
			}
			
			// Called repeatedly during the drag, this keeps the desktop drag image under the
			// cursor.
			Win32API.ImageList_DragMove(Cursor.Position.X, Cursor.Position.Y);
		}

		private BeginDragEventHandler mBeginDragEvent;
		/// <summary>
		/// BeginDropイベントです
		/// </summary>
		public event BeginDragEventHandler BeginDrag
		{
			add { mBeginDragEvent += value; }
			remove { mBeginDragEvent -= value; }
		}
		private DropedEventHandler mDroppedEvent;
		/// <summary>
		/// Dropされた時のイベントです
		/// </summary>
		public event DropedEventHandler Droped
		{
			add { mDroppedEvent += value; }
			remove { mDroppedEvent -= value; }
		}


		/// <summary>
		/// Takes the object itself, not a Type, and matches its runtime type against each allowed
		/// type in turn.
		/// </summary>
		private bool isEnableDragDrop(object pData){
			Type type = pData.GetType();//Drop可能かの種類チェック用
			foreach(Type t in this.mDragItemTypes){
				if(type == t){
					return true;
				}
			}
			return false;
		}
	}
}
