using System;
using System.Windows.Forms;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// Specifies the <see cref="CheckedComboBox" /> style.
	/// </summary>
	public enum CheckedComboBoxStyle {
		/// <summary>
		/// The text portion is editable and the list portion is always visible.
		/// </summary>
		Simple = (int) ComboBoxStyle.Simple,
		/// <summary>
		/// The text portion is editable and the user must click the arrow button to display the list portion.
		/// </summary>
		DropDown = (int) ComboBoxStyle.DropDown,
		/// <summary>
		/// The user cannot directly edit the text portion and must click the arrow button to display the list portion.
		/// </summary>
		DropDownList = (int) ComboBoxStyle.DropDownList,
		/// <summary>
		/// The list portion shows a check box before each item and the read-only text portion lists the checked items.
		/// </summary>
		CheckedDropDownList
	} // CheckedComboBoxStyle
} // ZenbeFen.WinForms.Controls
