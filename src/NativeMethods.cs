using System;
using System.Runtime.InteropServices;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// Win32 constants and structures used by the <see cref="CheckedComboBox" />.
	/// </summary>
	internal static class NativeMethods {
		/// <summary>Sets the text of a window.</summary>
		public const int WM_SETTEXT = 0x000C;
		/// <summary>Sets or removes the read-only style of an edit control.</summary>
		public const int EM_SETREADONLY = 0x00CF;
		/// <summary>A nonsystem key is pressed.</summary>
		public const int WM_KEYDOWN = 0x0100;
		/// <summary>A key is pressed while ALT is held down, or F10.</summary>
		public const int WM_SYSKEYDOWN = 0x0104;
		/// <summary>A control sends a notification to its parent.</summary>
		public const int WM_COMMAND = 0x0111;
		/// <summary>A static or read-only edit control is about to be drawn.</summary>
		public const int WM_CTLCOLORSTATIC = 0x0138;
		/// <summary>Deletes a string from the list of a combo box.</summary>
		public const int CB_DELETESTRING = 0x0144;
		/// <summary>Removes all items from the list and edit control of a combo box.</summary>
		public const int CB_RESETCONTENT = 0x014B;
		/// <summary>Selects the default or the extended user interface of a combo box.</summary>
		public const int CB_SETEXTENDEDUI = 0x0155;
		/// <summary>Gets a string from a list box.</summary>
		public const int LB_GETTEXT = 0x0189;
		/// <summary>Gets the length of a string in a list box.</summary>
		public const int LB_GETTEXTLEN = 0x018A;
		/// <summary>Gets the rectangle that bounds a list box item.</summary>
		public const int LB_GETITEMRECT = 0x0198;
		/// <summary>The left mouse button is pressed.</summary>
		public const int WM_LBUTTONDOWN = 0x0201;
		/// <summary>The left mouse button is released.</summary>
		public const int WM_LBUTTONUP = 0x0202;
		/// <summary>The left mouse button is double-clicked.</summary>
		public const int WM_LBUTTONDBLCLK = 0x0203;
		/// <summary>Offset added to a message that Windows Forms reflects back to the control that sent it.</summary>
		public const int WM_REFLECT = 0x2000;
		/// <summary>The selection in the list of a combo box is about to change.</summary>
		public const int CBN_SELCHANGE = 1;
		/// <summary>A string in the list of a combo box is double-clicked.</summary>
		public const int CBN_DBLCLK = 2;
		/// <summary>A combo box receives the keyboard focus.</summary>
		public const int CBN_SETFOCUS = 3;
		/// <summary>The list of a combo box is about to be made visible.</summary>
		public const int CBN_DROPDOWN = 7;
		/// <summary>Keeps the current position.</summary>
		public const int SWP_NOMOVE = 0x0002;
		/// <summary>Keeps the current Z order.</summary>
		public const int SWP_NOZORDER = 0x0004;

		/// <summary>
		/// A null window handle, for calls that take an optional window.
		/// </summary>
		public static readonly HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);



		/// <summary>
		/// The Win32 RECT structure: a rectangle by its edges.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT {
			/// <summary>The x-coordinate of the upper-left corner.</summary>
			public int left;
			/// <summary>The y-coordinate of the upper-left corner.</summary>
			public int top;
			/// <summary>The x-coordinate of the lower-right corner.</summary>
			public int right;
			/// <summary>The y-coordinate of the lower-right corner.</summary>
			public int bottom;
		} // RECT

		/// <summary>
		/// Splits message parameters into words.
		/// </summary>
		public static class Util {
			/// <summary>
			/// Gets the low 16 bits of a value.
			/// </summary>
			/// <param name="n">The value.</param>
			/// <returns>The low word.</returns>
			public static int LOWORD(IntPtr n) {
				return (int) ((long) n & 0xffff);
			} // LOWORD

			/// <summary>
			/// Gets the high 16 bits of a 32-bit value.
			/// </summary>
			/// <param name="n">The value.</param>
			/// <returns>The high word.</returns>
			public static int HIWORD(IntPtr n) {
				return (int) (((long) n >> 16) & 0xffff);
			} // HIWORD
		} // Util
	} // NativeMethods
} // ZenbeFen.WinForms.Controls
