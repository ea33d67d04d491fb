using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Xunit;


namespace ZenbeFen.WinForms.Controls.Tests {
	/// <summary>
	/// A <see cref="CheckedComboBox" /> that keeps its text in Control's text field, as
	/// Mono has no WindowText, and reaches the protected members the tests need.
	/// </summary>
	internal class TestCheckedComboBox : CheckedComboBox {
		public const int CB_DELETESTRING = 0x0144;
		public const int CB_RESETCONTENT = 0x014B;

		/// <summary>
		/// Initializes a new instance holding the given items.
		/// </summary>
		/// <param name="arrItems">The items to add.</param>
		public TestCheckedComboBox(params object[] arrItems) {
			this.SetStyle(ControlStyles.CacheText, true);
			this.Items.AddRange(arrItems);
		} // constructor

		/// <summary>
		/// Sends a message with a wParam to <see cref="CheckedComboBox.WndProc" />.
		/// </summary>
		public void Send(int iMsg, int iWParam) {
			Message m = Message.Create(IntPtr.Zero, iMsg, (IntPtr) iWParam, IntPtr.Zero);
			this.WndProc(ref m);
		} // Send

		/// <summary>
		/// Replaces an item through <see cref="CheckedComboBox.SetItemCore" />.
		/// </summary>
		public void ReplaceItem(int index, object value) {
			this.SetItemCore(index, value);
		} // ReplaceItem

		/// <summary>
		/// Draws an item on a bitmap through <see cref="CheckedComboBox.OnDrawItem" /> and
		/// returns the pixels of its first columns.
		/// </summary>
		public string DrawToPixels(int index, int iColumns) {
			StringBuilder sbPixels = new StringBuilder();
			using (Bitmap bmp = new Bitmap(120, 17))
			using (Graphics g = Graphics.FromImage(bmp)) {
				g.Clear(Color.White);
				this.OnDrawItem(new DrawItemEventArgs(g, this.Font, new Rectangle(0, 0, 120, 17), index, DrawItemState.None));
				for (int y = 0; y < bmp.Height; y++)
					for (int x = 0; x < iColumns; x++) sbPixels.Append(bmp.GetPixel(x, y).ToArgb()).Append(',');
			} // using (...)
			return sbPixels.ToString();
		} // DrawToPixels
	} // TestCheckedComboBox

	/// <summary>
	/// A data-bound item with a display and a value member.
	/// </summary>
	public class NamedItem {
		private string _strName;
		private int _iId;

		/// <summary>
		/// Initializes a new instance of the <see cref="NamedItem" /> class.
		/// </summary>
		public NamedItem(string strName, int iId) {
			_strName = strName;
			_iId = iId;
		} // constructor

		/// <summary>
		/// Gets the display member.
		/// </summary>
		public string Name {
			get {
				return _strName;
			} // get
		} // Name

		/// <summary>
		/// Gets the value member.
		/// </summary>
		public int Id {
			get {
				return _iId;
			} // get
		} // Id
	} // NamedItem

	/// <summary>
	/// Tests of the <see cref="CheckedComboBox" /> jobs that run under Mono.
	/// </summary>
	public class CheckedComboBoxTests {

		#region Check State

		/// <summary>
		/// Job 1: check state by index, Indeterminate counting as checked.
		/// </summary>
		[Fact]
		public void CheckStateByIndex() {
			CheckedComboBox cb = new CheckedComboBox();
			cb.Items.AddRange(new object[] { "a", "b", "c" });
			cb.SetItemChecked(0, true);
			cb.SetItemCheckState(1, CheckState.Indeterminate);
			Assert.Equal(CheckState.Checked, cb.GetItemCheckState(0));
			Assert.True(cb.GetItemChecked(1));
			Assert.False(cb.GetItemChecked(2));
			cb.SetItemChecked(0, false);
			Assert.False(cb.GetItemChecked(0));
		} // CheckStateByIndex

		/// <summary>
		/// Job 1: an index outside Items and an undefined CheckState throw.
		/// </summary>
		[Fact]
		public void BadIndexOrStateThrows() {
			CheckedComboBox cb = new CheckedComboBox();
			cb.Items.Add("a");
			Assert.Throws<ArgumentOutOfRangeException>(() => cb.GetItemChecked(-1));
			Assert.Throws<ArgumentOutOfRangeException>(() => cb.GetItemCheckState(1));
			Assert.Throws<ArgumentOutOfRangeException>(() => cb.SetItemChecked(1, true));
			Assert.Throws<InvalidEnumArgumentException>(() => cb.SetItemCheckState(0, (CheckState) 3));
		} // BadIndexOrStateThrows

		/// <summary>
		/// Job 2: ItemCheck carries the index, the current and the new value.
		/// </summary>
		[Fact]
		public void ItemCheckCarriesIndexAndValues() {
			CheckedComboBox cb = new CheckedComboBox();
			cb.Items.AddRange(new object[] { "a", "b" });
			ItemCheckEventArgs iceSeen = null;
			cb.ItemCheck += (sender, e) => iceSeen = e;
			cb.SetItemCheckState(1, CheckState.Indeterminate);
			Assert.Equal(1, iceSeen.Index);
			Assert.Equal(CheckState.Unchecked, iceSeen.CurrentValue);
			Assert.Equal(CheckState.Indeterminate, iceSeen.NewValue);
		} // ItemCheckCarriesIndexAndValues

		/// <summary>
		/// Job 2: a handler restoring NewValue vetoes the change; no event when nothing changes.
		/// </summary>
		[Fact]
		public void ItemCheckVetoAndNoChange() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b");
			int iEvents = 0;
			cb.ItemCheck += (sender, e) => { iEvents++; e.NewValue = e.CurrentValue; };
			cb.SetItemChecked(0, true);
			Assert.Equal(1, iEvents);
			Assert.False(cb.GetItemChecked(0));
			Assert.Equal(string.Empty, cb.Text);
			cb.SetItemChecked(1, false);
			Assert.Equal(1, iEvents);
		} // ItemCheckVetoAndNoChange

		/// <summary>
		/// Job 3: CheckedItems and CheckedIndices hold checked and indeterminate items only.
		/// </summary>
		[Fact]
		public void CheckedItemsAndIndices() {
			CheckedComboBox cb = new CheckedComboBox();
			cb.Items.AddRange(new object[] { "a", "b", "c" });
			cb.SetItemChecked(0, true);
			cb.SetItemChecked(1, true);
			cb.SetItemChecked(1, false);
			cb.SetItemCheckState(2, CheckState.Indeterminate);
			object[] arrItems = cb.CheckedItems;
			int[] arrIndices = cb.CheckedIndices;
			Array.Sort(arrItems);
			Array.Sort(arrIndices);
			Assert.Equal(new object[] { "a", "c" }, arrItems);
			Assert.Equal(new int[] { 0, 2 }, arrIndices);
		} // CheckedItemsAndIndices

		#endregion // Check State



		#region Text And Style

		/// <summary>
		/// Job 4: Text joins the checked items in list order with the separator.
		/// </summary>
		[Fact]
		public void TextJoinsCheckedItemsInListOrder() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b", "c");
			cb.SetItemChecked(2, true);
			cb.SetItemCheckState(0, CheckState.Indeterminate);
			Assert.Equal("a | c", cb.Text);
			cb.CheckedItemsSeparator = ", ";
			Assert.Equal("a, c", cb.Text);
		} // TextJoinsCheckedItemsInListOrder

		/// <summary>
		/// Job 4: assigning Text is ignored in checked style and kept in DropDown style.
		/// </summary>
		[Fact]
		public void TextAssignmentOnlyOutsideCheckedStyle() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b");
			cb.SetItemChecked(1, true);
			cb.Text = "typed";
			Assert.Equal("b", cb.Text);
			cb.DropDownStyle = CheckedComboBoxStyle.DropDown;
			cb.Text = "typed";
			Assert.Equal("typed", cb.Text);
		} // TextAssignmentOnlyOutsideCheckedStyle

		/// <summary>
		/// Job 5: leaving checked style restores the earlier DrawMode and sets the base style;
		/// coming back makes it owner-drawn over a DropDown base and ignores DrawMode.
		/// </summary>
		[Fact]
		public void DropDownStyleSwitchesDrawModeAndBaseStyle() {
			CheckedComboBox cb = new CheckedComboBox();
			ComboBox cbBase = cb;
			Assert.Equal(CheckedComboBoxStyle.CheckedDropDownList, cb.DropDownStyle);
			cb.DrawMode = DrawMode.OwnerDrawVariable;
			Assert.Equal(DrawMode.OwnerDrawFixed, cb.DrawMode);
			Assert.Equal(ComboBoxStyle.DropDown, cbBase.DropDownStyle);
			cb.DropDownStyle = CheckedComboBoxStyle.DropDownList;
			Assert.Equal(DrawMode.Normal, cb.DrawMode);
			Assert.Equal(ComboBoxStyle.DropDownList, cbBase.DropDownStyle);
			cb.DrawMode = DrawMode.OwnerDrawVariable;
			cb.DropDownStyle = CheckedComboBoxStyle.CheckedDropDownList;
			Assert.Equal(DrawMode.OwnerDrawFixed, cb.DrawMode);
			Assert.Equal(ComboBoxStyle.DropDown, cbBase.DropDownStyle);
			cb.DropDownStyle = CheckedComboBoxStyle.Simple;
			Assert.Equal(DrawMode.OwnerDrawVariable, cb.DrawMode);
			Assert.Equal(ComboBoxStyle.Simple, cbBase.DropDownStyle);
		} // DropDownStyleSwitchesDrawModeAndBaseStyle

		/// <summary>
		/// Job 6: BackColor in checked style is the window colour until set.
		/// </summary>
		[Fact]
		public void BackColorInCheckedStyle() {
			CheckedComboBox cb = new CheckedComboBox();
			Assert.Equal(SystemColors.Window, cb.BackColor);
			cb.BackColor = Color.Red;
			Assert.Equal(Color.Red, cb.BackColor);
			cb.DropDownStyle = CheckedComboBoxStyle.DropDown;
			cb.BackColor = Color.Blue;
			Assert.Equal(Color.Blue, cb.BackColor);
		} // BackColorInCheckedStyle

		#endregion // Text And Style



		#region Drawing

		/// <summary>
		/// Job 7: checked, indeterminate (greyed) and unchecked items draw different check
		/// boxes, and the item text is drawn beside them.
		/// </summary>
		[Fact]
		public void DrawItemDrawsCheckStatesAndText() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b", "c", string.Empty);
			cb.ThreeDCheckBoxes = true;
			cb.SetItemChecked(0, true);
			cb.SetItemCheckState(1, CheckState.Indeterminate);
			string strChecked = cb.DrawToPixels(0, 15);
			string strIndeterminate = cb.DrawToPixels(1, 15);
			string strUnchecked = cb.DrawToPixels(2, 15);
			Assert.NotEqual(strChecked, strUnchecked);
			Assert.NotEqual(strIndeterminate, strChecked);
			Assert.NotEqual(strIndeterminate, strUnchecked);
			Assert.Equal(strUnchecked, cb.DrawToPixels(3, 15));
			Assert.NotEqual(cb.DrawToPixels(3, 120), cb.DrawToPixels(2, 120));
		} // DrawItemDrawsCheckStatesAndText

		/// <summary>
		/// Job 6: ThreeDCheckBoxes and UseTabStops change how items are drawn.
		/// </summary>
		[Fact]
		public void ThreeDCheckBoxesAndTabStopsChangeDrawing() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a\tb");
			string strFlat = cb.DrawToPixels(0, 120);
			cb.ThreeDCheckBoxes = true;
			string str3D = cb.DrawToPixels(0, 120);
			Assert.NotEqual(strFlat, str3D);
			cb.UseTabStops = true;
			Assert.NotEqual(str3D, cb.DrawToPixels(0, 120));
		} // ThreeDCheckBoxesAndTabStopsChangeDrawing

		#endregion // Drawing



		#region List Changes And Data Binding

		/// <summary>
		/// Job 8: CB_DELETESTRING and CB_RESETCONTENT forget the removed items' check states.
		/// </summary>
		[Fact]
		public void ListMessagesForgetRemovedStates() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b", "c");
			cb.SetItemChecked(0, true);
			cb.SetItemChecked(2, true);
			cb.Send(TestCheckedComboBox.CB_DELETESTRING, 0);
			Assert.False(cb.GetItemChecked(0));
			Assert.Equal("c", cb.Text);
			cb.Send(TestCheckedComboBox.CB_DELETESTRING, 3);
			Assert.True(cb.GetItemChecked(2));
			cb.Send(TestCheckedComboBox.CB_RESETCONTENT, 0);
			Assert.Empty(cb.CheckedItems);
			Assert.Equal(string.Empty, cb.Text);
		} // ListMessagesForgetRemovedStates

		/// <summary>
		/// Job 8: replacing an item drops its check state and keeps the others.
		/// </summary>
		[Fact]
		public void SetItemCoreKeepsStatesOfListedItems() {
			TestCheckedComboBox cb = new TestCheckedComboBox("a", "b", "c");
			cb.SetItemChecked(0, true);
			cb.SetItemChecked(1, true);
			cb.ReplaceItem(1, "x");
			Assert.Equal(new object[] { "a" }, cb.CheckedItems);
			Assert.Equal("a", cb.Text);
		} // SetItemCoreKeepsStatesOfListedItems

		/// <summary>
		/// Jobs 9 and 8: a bound list shows the display member, and a new BindingContext
		/// drops the states of items no longer in the list.
		/// </summary>
		[Fact]
		public void DataBindingShowsDisplayMember() {
			TestCheckedComboBox cb = new TestCheckedComboBox();
			ArrayList alItems = new ArrayList();
			alItems.Add(new NamedItem("one", 1));
			alItems.Add(new NamedItem("two", 2));
			alItems.Add(new NamedItem("three", 3));
			cb.BindingContext = new BindingContext();
			cb.DataSource = alItems;
			cb.DisplayMember = "Name";
			cb.ValueMember = "Id";
			cb.SetItemChecked(0, true);
			cb.SetItemChecked(2, true);
			Assert.Equal("one | three", cb.Text);
			alItems.RemoveAt(0);
			cb.BindingContext = new BindingContext();
			Assert.Equal("three", cb.Text);
			Assert.Equal(new object[] { alItems[1] }, cb.CheckedItems);
		} // DataBindingShowsDisplayMember

		#endregion // List Changes And Data Binding

	} // CheckedComboBoxTests
} // ZenbeFen.WinForms.Controls.Tests
