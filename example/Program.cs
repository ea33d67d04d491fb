using System;
using System.Windows.Forms;


namespace ZenbeFen.WinForms.Controls.Example {
	/// <summary>
	/// Checks the items of a <see cref="CheckedComboBox" /> whose indexes are given on the
	/// command line and prints what the control reports.
	/// </summary>
	internal static class Program {
		/// <summary>
		/// Fills the control, checks the given indexes and prints the checked items and the text.
		/// </summary>
		/// <param name="args">Zero-based indexes of the items to check.</param>
		private static void Main(string[] args) {
			CheckedComboBox cb = new CheckedComboBox();
			cb.Items.AddRange(new object[] { "Red", "Green", "Blue", "Yellow" });
			cb.ItemCheck += new ItemCheckEventHandler(OnItemCheck);
			foreach (string strIndex in args) {
				try {
					cb.SetItemChecked(int.Parse(strIndex), true);
				} catch (ArgumentOutOfRangeException ex) {
					// The control checks the index itself; its message is shown and the next index is tried.
					Console.WriteLine("Index " + strIndex + ": " + ex.Message);
				} // try .. catch
			} // foreach
			Console.WriteLine("CheckedItems: " + string.Join(", ", cb.CheckedItems));
			Console.WriteLine("CheckedIndices: " + string.Join(", ", cb.CheckedIndices));
			Console.WriteLine("Text: " + cb.Text);
		} // Main

		/// <summary>
		/// Prints an item check as the control raises it.
		/// </summary>
		/// <param name="sender">The control.</param>
		/// <param name="e">The index, current and new value of the item.</param>
		private static void OnItemCheck(object sender, ItemCheckEventArgs e) {
			Console.WriteLine("ItemCheck: index " + e.Index + ", " + e.CurrentValue + " -> " + e.NewValue);
		} // OnItemCheck
	} // Program
} // ZenbeFen.WinForms.Controls.Example
