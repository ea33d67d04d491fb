using System;
using System.Runtime.InteropServices;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// user32 functions that only repaint or move windows.
	/// </summary>
	internal static class SafeNativeMethods {
		/// <summary>
		/// Adds a rectangle to a window's update region.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern bool InvalidateRect(HandleRef hWnd, ref NativeMethods.RECT rect, bool erase);

		/// <summary>
		/// Changes the size, position and Z order of a window.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, int flags);
	} // SafeNativeMethods
} // ZenbeFen.WinForms.Controls
