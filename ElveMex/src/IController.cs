using System.Windows.Forms;

namespace ElveMex
{
	/// <summary>
	/// Controller Interface
	/// </summary>
	interface IController
	{
		/// <summary>
		/// Mouse Event Attach
		/// </summary>
		/// <param name="pCtl">Target Control</param>
		void Attach(Control pCtl);
		/// <summary>
		/// Detach Mouse Event
		/// </summary>
		/// <param name="pCtl">Target Control</param>
		void Detach(Control pCtl);
	}
}
