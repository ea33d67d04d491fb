using System;
using System.Windows.Forms;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// Subclasses an existing window so its messages can be seen, changed or
	/// swallowed before the window procedure gets them.
	/// </summary>
	internal class CSubClasser : NativeWindow {
		/// <summary>
		/// Represents the method that pre-processes a window message.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message" /> to process.</param>
		/// <param name="bCallBaseWndProc">
		/// <b>true</b> to call the base window procedure. Otherwise, <b>false</b>.
		/// </param>
		public delegate void PreProcessMessagesEventHandler(ref Message m, ref bool bCallBaseWndProc);

		/// <summary>
		/// Occurs before the subclassed window processes a message.
		/// </summary>
		public event PreProcessMessagesEventHandler PreProcessMessages;



		/// <summary>
		/// Initializes a new instance of the <see cref="CSubClasser" /> class subclassing a window.
		/// </summary>
		/// <param name="ptrHandle">Handle to the window to subclass.</param>
		public CSubClasser(IntPtr ptrHandle) {
			base.AssignHandle(ptrHandle);
		} // constructor



		/// <summary>
		/// Removes the subclass; the window itself stays with its owner.
		/// </summary>
		public override void DestroyHandle() {
			base.ReleaseHandle();
		} // DestroyHandle

		/// <summary>
		/// Raises <see cref="PreProcessMessages" /> and then calls the base window
		/// procedure unless a handler cleared the flag.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message" /> to process.</param>
		protected override void WndProc(ref Message m) {
			bool bCallBaseWndProc = true;
			if (PreProcessMessages != null) PreProcessMessages(ref m, ref bCallBaseWndProc);
			if (bCallBaseWndProc) base.WndProc(ref m);
		} // WndProc
	} // CSubClasser
} // ZenbeFen.WinForms.Controls
