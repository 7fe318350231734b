using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElveMex.DragDrop
{
	/// <summary>
	/// DropされたときのEvent引数です
	/// </summary>
	/// <param name="sender">呼び出し元</param>
	/// <param name="e">Dropの情報</param>
	public delegate int DropedEventHandler(object sender,DragDropedEventArgs e);
	
	/// <summary>
	/// DragOverされたときのEvent引数です
	/// </summary>
	/// <param name="sender">呼び出し元</param>
	/// <param name="e">Dragされている位置</param>
	public delegate void OverEventHandler(object sender, Point e);

	/// <summary>
	/// ドロップを受け入れるれるクラスです。
	/// </summary>
	public class DragDropReceiver : IController
	{
		private List<Control> mAttachControls;
		private List<Type> mDragItemType;
		
		/// <summary>
		/// コンストラクタです
		/// </summary>
		/// <param name="pDragItemType">受け入れるドロップ項目のタイプリストです</param>
		public DragDropReceiver(List<Type> pDragItemType)
		{
			this.mAttachControls = new List<Control>();
			this.mDragItemType = pDragItemType;
			mDroppedEvent = null;
		}
		/// <summary>
		/// ドロップを受け入れるコントロールを追加します
		/// </summary>
		/// <param name="pCtl">コントロールです(フォームも可)</param>
		public void Attach(Control pCtl)
		{
			if(mAttachControls.Contains(pCtl) == false){
				this.mAttachControls.Add(pCtl);
				
				pCtl.AllowDrop = true;
				pCtl.DragOver += new DragEventHandler(dragOver);
				pCtl.DragDrop += new DragEventHandler(dragDrop);
			}
		}
		/// <summary>
		/// ドロップを受け入れるコントロールを削除します
		/// </summary>
		/// <param name="pCtl">コントロールです(フォームも可)</param>
		public void Detach(Control pCtl)
		{
			if (this.mAttachControls.Contains(pCtl) == true){
				this.mAttachControls.Remove(pCtl);
				
				pCtl.AllowDrop = false;
				// A new delegate over the same instance method compares equal, so this removes the
				// handler that Attach added.
				pCtl.DragOver -= new DragEventHandler(dragOver);
				pCtl.DragDrop -= new DragEventHandler(dragDrop);
			}
		}

		private DropedEventHandler mDroppedEvent;
		/// <summary>
		/// ドロップされた時のイベントです
		/// </summary>
		public event DropedEventHandler Droped
		{
			add{mDroppedEvent += value;}
			remove{mDroppedEvent -= value;}
		}
		
		/// <summary>
		/// ドロップ中なら
		/// </summary>
		private OverEventHandler mOverEvent;
		/// <summary>
		/// ドロップ中のイベントです
		/// </summary>
		public event OverEventHandler DragOver
		{
			add{mOverEvent += value;}
			remove{mOverEvent -= value;}
		}

		private void dragOver(object sender,DragEventArgs e)
		{
			
			// Ctrl is checked before Alt, so holding both chooses Copy. The sender only allows
			// Copy and Move, so Alt never yields Link there and falls through to Move.
			// Mono's X11 drag events carry no key state, so Ctrl is also read from the keyboard.
			if (checkDragData(e) == true){
				if (((e.KeyState & ((int)KeyState.Ctrl)) == ((int)KeyState.Ctrl) || (Control.ModifierKeys & Keys.Control) == Keys.Control)
				    && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy){
					//Copy
					e.Effect = DragDropEffects.Copy;
				}else if ((e.KeyState & ((int)KeyState.Alt)) == ((int)KeyState.Alt) 
				          && (e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link){
					//Link
					e.Effect = DragDropEffects.Link;
				}else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move){
					//Move
					e.Effect = DragDropEffects.Move;
				}else{
					//Default
					e.Effect = DragDropEffects.Move;
				}
			}else{
				//違うタイプのデータの場合は無視する
				e.Effect = DragDropEffects.None;
			}
			if (this.mOverEvent != null){
				Control ctl = (Control)sender;
				// The DragEventArgs X and Y values are screen coordinates, so they are converted
				// to the client coordinates of the control that raised the event.
				Point pos= ctl.PointToClient(new Point(e.X, e.Y));
                mOverEvent(sender,pos);
            }
		}
		private void dragDrop(object sender,DragEventArgs e)
		{
			if (checkDragData(e) == true){
				// The type was checked already, but the data is read again here because
				// checkDragData does not return the list.
				List<Control> ctls = e.Data.GetData(typeof(List<Control>)) as List<Control>;
				if (ctls == null){
					return;
				}
				if (this.mDroppedEvent != null){
					Control ctl = (Control)sender;
					Point pos= ctl.PointToClient(new Point(e.X, e.Y));
					DragDropedEventArgs arg = new DragDropedEventArgs(pos, ctls, e.Effect);
                    // The handler's int return value is ignored.
                    mDroppedEvent(sender,arg);
                }
			}
		}
		/// <summary>
		/// ドロップされたデータが受け入れ可能なタイプか確認します
		/// </summary>
		/// <param name="e">ドラッグイベントの引数</param>
		/// <returns>受け入れ可能ならtrue</returns>
		private bool checkDragData(DragEventArgs e)
		{
      		// Only a List<Control> payload is accepted, so data from other applications gets the
      		// effect None.
      		if (e.Data.GetDataPresent(typeof(List<Control>)) == false){
				return false;
		    }

      			List<Control> ctls = e.Data.GetData(typeof(List<Control>)) as List<Control>;
      			if (ctls == null){
      				return false;
      			}
				//中身タイプのチェック
				foreach(Control ctl in ctls){
        			   bool isOk = false;
        			   foreach(Type dataType in this.mDragItemType){
        			   	   // This compares exact types, so a subclass of an accepted type is
        			   	   // rejected. An empty item list passes, and so does any payload when the
        			   	   // type list is empty.
        			   	   if (ctl.GetType() == dataType){
        			   	   	   isOk = true;
        			   	   	   break;
        			   	   }
        			   }
        			   if(isOk == false){
        			   	   return false;
        			   	}
				}
				return true;
	}
	}
}
