using System;
using System.Runtime.InteropServices;
using System.Text;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// user32 functions that send messages to or capture the mouse for other windows.
	/// </summary>
	internal static class UnsafeNativeMethods {
		/// <summary>
		/// Sends a message with a Boolean wParam.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, bool wParam, int lParam);

		/// <summary>
		/// Sends a message with integer parameters.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

		/// <summary>
		/// Sends a message that fills a string buffer.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, StringBuilder lParam);

		/// <summary>
		/// Sends a message that fills a rectangle.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, int wParam, ref NativeMethods.RECT lParam);

		/// <summary>
		/// Sends a message with a string lParam.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, string lParam);

		/// <summary>
		/// Gets the bounding rectangle of a window in screen coordinates.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern bool GetWindowRect(HandleRef hWnd, ref NativeMethods.RECT rect);

		/// <summary>
		/// Captures the mouse for a window.
		/// </summary>
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern IntPtr SetCapture(HandleRef hWnd);
	} // UnsafeNativeMethods
} // ZenbeFen.WinForms.Controls
