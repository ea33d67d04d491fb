using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;


namespace ZenbeFen.WinForms.Controls {
	/// <summary>
	/// Represents a checked combo box <see cref="T:System.Windows.Forms.Control" />.
	/// </summary>
	public class CheckedComboBox : ComboBox {
		private const int _ciDefaultCheckSize = 13;
		private const string _cstrDefaultCheckedItemsSeparator = " | ";
		private CheckedComboBoxStyle _enStyle;
		private DrawMode _enOriginalDrawMode;
		private ItemCheckEventHandler _ehItemCheck;
		private bool _bFlatCheckBoxes = true;
		private bool _bUseTabStops = false;
		private string _strCheckedItemsSeparator = _cstrDefaultCheckedItemsSeparator;
		private Color _clrBackColor = Color.Empty;
		private bool _bKillNextSelect = false;
		private bool _bSkipRemoveCheckedItems = false;
		private bool _bInternalUpdateText = false;
		private Hashtable _htCheckedItems = new Hashtable();
		private CSubClasser _pDropDownSubClass = null;
		private CSubClasser _pEditSubClass = null;



		/// <summary>
		/// Initializes a new instance of the <see cref="CheckedComboBox" /> class.
		/// </summary>
		public CheckedComboBox() {
			this.SetCheckedComboBoxStyle();
		} // constructor



		/// <summary>
		/// Occurs when an item's check state changes.
		/// </summary>
		[Category("Behavior")]
		[Description("Occurs when an Item's check state is changed.")]
		public event ItemCheckEventHandler ItemCheck {
			add {
				_ehItemCheck += value;
			}
			remove {
				_ehItemCheck -= value;
			}
		} // event ItemCheck

		/// <summary>
		/// Gets or sets a symbol to separate checked items in the text box.
		/// </summary>
		[Description("Gets or sets a symbol to separate checked items in the textbox.")]
		[DefaultValue(_cstrDefaultCheckedItemsSeparator)]
		[Category("Appearance")]
		public string CheckedItemsSeparator {
			get {
				return _strCheckedItemsSeparator;
			} // get
			set {
				_strCheckedItemsSeparator = value;
				if (IsCheckedStyle) this.InternalUpdateText();
			}
		} // CheckedItemsSeparator

		/// <summary>
		/// Gets or sets a value specifying the style of the checked combo box.
		/// </summary>
		[Category("Behavior")]
		[Description("Gets or sets a value specifying the style of the checked combo box.")]
		[DefaultValue(CheckedComboBoxStyle.CheckedDropDownList)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new CheckedComboBoxStyle DropDownStyle {
			get {
				return _enStyle;
			}
			set {
				if (_enStyle != value) {
					// Moving into or out of checked style changes the native style and drawing, so
					// the handle is recreated only when one side of the change is
					// CheckedDropDownList.
					bool bRecreate = 
						((_enStyle == CheckedComboBoxStyle.CheckedDropDownList) ||
						(value == CheckedComboBoxStyle.CheckedDropDownList));
					_enStyle = value;
					switch (_enStyle) {
						case CheckedComboBoxStyle.CheckedDropDownList :
							this.SetCheckedComboBoxStyle();
							break;
						case CheckedComboBoxStyle.DropDownList :
							base.DrawMode = _enOriginalDrawMode;
							base.DropDownStyle = ComboBoxStyle.DropDownList;
							break;
						case CheckedComboBoxStyle.Simple :
							base.DrawMode = _enOriginalDrawMode;
							base.DropDownStyle = ComboBoxStyle.Simple;
							break;
						default :
							base.DrawMode = _enOriginalDrawMode;
							base.DropDownStyle = ComboBoxStyle.DropDown;
							break;
					} // switch (_enStyle)
					if (bRecreate) this.InternalRecreateHandle();
				} // if (_enStyle != value)
			} // set
		} // DropDownStyle

		/// <summary>
		/// Gets or sets a value indicating whether your code or the operating system will handle drawing elements in the list.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")]
		[Category("Behavior")]
		[DefaultValue(DrawMode.OwnerDrawFixed)]
		public new DrawMode DrawMode {
			get {
				return base.DrawMode;
			} // get
			set {
				// In checked style the draw mode stays OwnerDrawFixed; assignments are ignored
				// because the check boxes are drawn by OnDrawItem.
				if (!IsCheckedStyle) base.DrawMode = value;
			} // set
		} // DrawMode

		/// <summary>
		/// <para>
		/// Gets or sets the background color for the control.
		/// </para>
		/// <para>
		/// If disabled draws as a ComboBox with DropDown style.
		/// </para>
		/// </summary>
		public override Color BackColor {
			get {
				if (IsCheckedStyle && this.Enabled) {
					// With no colour set, checked style shows the window colour instead of the
					// base default.
					if (!this.ShouldSerializeBackColor()) return SystemColors.Window;
					return _clrBackColor;
				} // if (IsCheckedStyle && this.Enabled)
				return base.BackColor;
			} // get
			set {
				if (IsCheckedStyle) {
					if (_clrBackColor != value) {
						_clrBackColor = value;
						this.InternalInvalidate();
					} // if (_clrBackColor != value)
				} else base.BackColor = value;
			} // set
		} // BackColor

		/// <summary>
		/// <para>
		/// Gets or sets the text associated with this control.
		/// </para>
		/// <para>
		/// Use <see cref="CheckedItemsSeparator" /> to select a symbol
		/// between checked items.
		/// </para>
		/// <para>
		/// <b>Text</b> represents a property that your application code cannot
		/// set. To change a control's displayed text, modify the checked items
		/// collection, by accessing the <see cref="CheckedItems" />, <see cref="CheckedIndices" />
		/// properties, and by calling the <see cref="SetItemChecked" />, 
		/// <see cref="SetItemCheckState" /> methods.
		/// </para>
		/// </summary>
		[Bindable(true)]
		[Localizable(true)]
		public override string Text {
			get {
				if (IsCheckedStyle) return InternalControlText;
				return base.Text;
			} // get
			set {
				// In checked style the text always comes from the checked items, so assignments
				// are ignored.
				if (!IsCheckedStyle) base.Text = value;
			} // set
		} // Text

		/// <summary>
		/// <para>
		/// Gets an unordered collection of checked item indexes.
		/// </para>
		/// <para>
		/// The unordered collection may contain -1 for checked items that aren't
		/// currently in the <b>Items</b> collection.
		/// </para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int[] CheckedIndices {
			get {
				ArrayList alIndices = new ArrayList();
				// The table is keyed by the item object, so duplicate items that compare equal
				// share one check state and one index, and Hashtable enumeration order makes the
				// result unordered.
				foreach (DictionaryEntry objItem in _htCheckedItems) {
					if ((CheckState) objItem.Value != CheckState.Unchecked) {
						// IndexOf returns -1 for a checked item that is no longer in Items.
						alIndices.Add(base.Items.IndexOf(objItem.Key));
					} // if ((CheckState) objItem.Value != CheckState.Unchecked)
				} // foreach
				return (int[]) alIndices.ToArray(typeof(int));
			} // get
		} // CheckedIndices

		/// <summary>
		/// <para>
		/// Gets an unordered collection of checked items.
		/// </para>
		/// <para>
		/// The unordered collection may contain checked items that aren't
		/// currently in the <b>Items</b> collection.
		/// </para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] CheckedItems {
			get {
				ArrayList alCheckedItems = new ArrayList();
				foreach (DictionaryEntry objItem in _htCheckedItems) {
					if ((CheckState) objItem.Value != CheckState.Unchecked) {
						alCheckedItems.Add(objItem.Key);
					} // if ((CheckState) objItem.Value != CheckState.Unchecked)
				} // foreach
				return alCheckedItems.ToArray();
			} // get
		} // CheckedItems

		/// <summary>
		/// Gets or sets a value indicating whether the internal checkboxes will be flat or 3D.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether the check boxes display as Flat or Normal in appearance.")]
		[Category("Appearance")]
		public bool ThreeDCheckBoxes {
			get {
				return !_bFlatCheckBoxes;
			} // get
			set {
				// The stored flag is the inverse of the property, so equal values mean the
				// property is actually changing.
				if (_bFlatCheckBoxes == value) {
					_bFlatCheckBoxes = !value;
					if (IsCheckedStyle) this.InternalInvalidate();
				} // if (_bFlatCheckBoxes == value)
			} // set
		} // ThreeDCheckBoxes

		/// <summary>
		/// Gets or sets a value indicating whether the combo box
		/// can recognize and expand tab characters when drawing its strings.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether the CheckedComboBox can recognize and expand tab characters when drawing its items.")]
		[Category("Behavior")]
		public bool UseTabStops {
			get {
				return _bUseTabStops;
			} // get
			set {
				if (_bUseTabStops != value) {
					_bUseTabStops = value;
					if (IsCheckedStyle) this.InternalInvalidate();
				} // if (_bUseTabStops != value)
			} // set
		} // UseTabStops



		#region CheckedComboBox Public Methods

		/// <summary>
		/// Returns a value indicating whether the item at the specified index is checked.
		/// </summary>
		/// <param name="index">The zero-based index of the item to return the check state for.</param>
		/// <returns>
		/// <b>true</b> if the item at the specified index is checked or indeterminate;
		/// otherwise, <b>false</b>.
		/// </returns>
		public bool GetItemChecked(int index) {
			return (this.GetItemCheckState(index) != CheckState.Unchecked);
		} // GetItemChecked

		/// <summary>
		/// Retrieves the check state of the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to return the check state for.</param>
		/// <returns>
		/// One of the CheckState values indicating the checked state of the
		/// item at the specified index.
		/// </returns>
		public CheckState GetItemCheckState(int index) {
			if ((index < 0) || (index >= base.Items.Count)) 
				throw new ArgumentOutOfRangeException("index");
			object objItem = base.Items[index];
			// Items never checked have no entry in the table and count as unchecked.
			if (!_htCheckedItems.ContainsKey(objItem)) return CheckState.Unchecked;
			return (CheckState) _htCheckedItems[objItem];
		} // GetItemCheckState

		/// <summary>
		/// Checks or unchecks the checked list box item at the specified index using
		/// a Boolean value.
		/// </summary>
		/// <param name="index">The zero-based index of the item to set in a checked state.</param>
		/// <param name="value">
		/// <b>true</b> to check the item; otherwise, <b>false</b>.
		/// </param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <para><paramref name="index" /> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index" /> is greater than the number of items in the control.</para>
		/// </exception>
		public void SetItemChecked(int index, bool value) {
			this.SetItemCheckState(index, (value? CheckState.Checked: CheckState.Unchecked));
		} // SetItemChecked

		/// <summary>
		/// Sets the check state of the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to set in a checked state.</param>
		/// <param name="value"> One of the <see cref="T:System.Windows.Forms.CheckState" /> values.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <para><paramref name="index" /> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index" /> is greater than the number of items in the control.</para>
		/// </exception>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The assigned value is not one of the 
		/// <see cref="T:System.Windows.Forms.CheckState" /> values.
		/// </exception>
		public void SetItemCheckState(int index, CheckState value) {
			if ((index < 0) || (index >= base.Items.Count)) 
				throw new ArgumentOutOfRangeException("index");
			// Only the three defined CheckState values are accepted, because the value is stored
			// and later cast back from the table.
			if (!Enum.IsDefined(typeof(CheckState), value))
				throw new InvalidEnumArgumentException("value", (int) value, typeof(CheckState));
			CheckState enLast = this.GetItemCheckState(index);
			if (value != enLast) {
				ItemCheckEventArgs ice = new ItemCheckEventArgs(index, value, enLast);
				this.OnItemCheck(ice);
				// A handler may change NewValue; the stored state and text are updated only if the
				// final value still differs from the old one, so a handler can veto the change by
				// restoring the old value.
				if (ice.NewValue != enLast) {
					_htCheckedItems[base.Items[index]] = ice.NewValue;
					if (IsCheckedStyle) {
						this.InternalUpdateText();
						this.InvalidateItem(index);
					} // if (IsCheckedStyle)
				} // if (ice.NewValue != enLast)
			} // if (value != enLast)
		} // SetItemCheckState

		#endregion // Public Methods



		#region Base Class Event Overrides

		/// <summary>
		/// Raises the <see cref="E:HandleCreated" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing event</param>
		/// <exception cref="T:System.ObjectDisposedException">
		/// The control has already been disposed. This exception is thrown when you
		/// change properties that require the handle to be recreated. 
		/// For more information, see <see cref="P:System.Windows.Forms.Control.IsDisposed" />
		/// </exception>
		protected override void OnHandleCreated(EventArgs e) {
			base.OnHandleCreated(e);
			if (IsCheckedStyle) {
				// The extended UI lets the down-arrow key open the list, and the edit window is
				// made read-only so typing cannot replace the checked-items text.
				UnsafeNativeMethods.SendMessage(new HandleRef(this, base.Handle), NativeMethods.CB_SETEXTENDEDUI, true, 0);
				if (InternalEditHandle != IntPtr.Zero) {
					UnsafeNativeMethods.SendMessage(new HandleRef(this, InternalEditHandle), NativeMethods.EM_SETREADONLY, -1, 0);
					// Assigning the current BackColor to the base makes the edit window start with
					// the checked-style colour before any WM_CTLCOLORSTATIC arrives.
					base.BackColor = this.BackColor;
					_pEditSubClass = new CSubClasser(InternalEditHandle);
					_pEditSubClass.PreProcessMessages += new CSubClasser.PreProcessMessagesEventHandler(this.OnEditWndProc);
				} // if (IntPtr.Zero != InternalEditHandle)
				// The text is rebuilt after the edit window is subclassed, so the WM_SETTEXT goes
				// through OnEditWndProc with the internal flag set.
				this.InternalUpdateText();
				if (InternalDropDownHandle != IntPtr.Zero) {
					_pDropDownSubClass = new CSubClasser(InternalDropDownHandle);
					_pDropDownSubClass.PreProcessMessages += new CSubClasser.PreProcessMessagesEventHandler(this.OnDropDownWndProc);
				} // if (InternalDropDownHandle != IntPtr.Zero)
			} // if (IsCheckedStyle)
		} // OnHandleCreated

		/// <summary>
		/// Raises the HandleDestroyed event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing event</param>
		protected override void OnHandleDestroyed(EventArgs e) {
			// Subclassers are removed before the base destroys the handles; a recreated handle
			// gets new subclassers in OnHandleCreated.
			if (_pEditSubClass != null) {
				_pEditSubClass.DestroyHandle();
				_pEditSubClass = null;
			} // if (null != _pEditSubClass)
			if (_pDropDownSubClass != null) {
				_pDropDownSubClass.DestroyHandle();
				_pDropDownSubClass = null;
			} // if (null != _pDropDownSubClass)
			base.OnHandleDestroyed(e);
		} // OnHandleDestroyed

		/// <summary>
		/// Raises the <see cref="E:DrawItem" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.DrawItemEventArgs" /> containing event data.</param>
		protected override void OnDrawItem(DrawItemEventArgs e) {
			if (!IsCheckedStyle) {
				base.OnDrawItem(e);
				return;
			} // if (!IsCheckedStyle)
			if (e.Index >= 0) {
				object objAux;
				// Indexes past base.Items come only from the native list, so the text is read
				// through LB_GETTEXTLEN and LB_GETTEXT with room for the terminator.
				if (e.Index < base.Items.Count) {
					objAux = base.Items[e.Index];
					if (IsDataBounded) {
						objAux = base.FilterItemOnProperty(objAux, base.DisplayMember);
					} // if (IsDataBounded)
				} else {
					int iTextLength = (int) UnsafeNativeMethods.SendMessage(new HandleRef(this, InternalDropDownHandle), NativeMethods.LB_GETTEXTLEN, e.Index, 0);
					StringBuilder strItemText = new StringBuilder(iTextLength + 1);
					UnsafeNativeMethods.SendMessage(new HandleRef(this, InternalDropDownHandle), NativeMethods.LB_GETTEXT, e.Index, strItemText);
					objAux = strItemText.ToString();
				} // else
				string strText = (objAux != null)? objAux.ToString(): string.Empty;
				Rectangle rc = e.Bounds;
				int iWndBorder = 1;
				int iItemHeight = Font.Height + (2 * iWndBorder);
				// The check box is centred in a row of font height plus two border pixels, but is
				// moved up if it would pass the item bottom; for a 15-pixel font the row is 17,
				// giving an offset of (17 - 13) / 2 = 2.
				int iCheckTopOffset = Math.Max((iItemHeight - _ciDefaultCheckSize) / 2, 0);
				if (iCheckTopOffset + _ciDefaultCheckSize > rc.Height) {
					iCheckTopOffset = rc.Height - _ciDefaultCheckSize;
				} // if (iCheckTopOffset + _ciDefaultCheckSize > rc.Height)
				Rectangle rcCheck = new Rectangle(rc.X + iWndBorder, rc.Y + iCheckTopOffset, _ciDefaultCheckSize, _ciDefaultCheckSize);
				if (RightToLeft == RightToLeft.Yes) rcCheck.X = rc.X + rc.Width - _ciDefaultCheckSize - iWndBorder;
				ButtonState buttonState = ButtonState.Normal;
				if (_bFlatCheckBoxes) buttonState |= ButtonState.Flat;
				if (e.Index < base.Items.Count) {
					switch (this.GetItemCheckState(e.Index)) {
						case CheckState.Checked :
							buttonState |= ButtonState.Checked;
							break;
						case CheckState.Indeterminate :
							// An indeterminate item is drawn checked and greyed.
							buttonState |= ButtonState.Checked | ButtonState.Inactive;
							break;
						default:
							break;
					} // switch (this.GetItemCheckState(e.Index))
				} // if (e.Index < base.Items.Count)
				ControlPaint.DrawCheckBox(e.Graphics, rcCheck, buttonState);
				Rectangle rcText = new Rectangle(rc.X + _ciDefaultCheckSize + (iWndBorder * 2), rc.Y, rc.Width - (_ciDefaultCheckSize + (iWndBorder * 2)), rc.Height);
				if (RightToLeft == RightToLeft.Yes) rcText.X = rc.X;
				Color clrBkgnd = BackColor;
				Color clrFore = ForeColor;
				if (!this.Enabled && (Parent != null)) {
					clrBkgnd = Parent.BackColor;
				} // if (!this.Enabled && (null != Parent))
				using (Brush brushFillBkgnd = new SolidBrush(clrBkgnd))
					e.Graphics.FillRectangle(brushFillBkgnd, rcText);
				Rectangle rcTextLayout = new Rectangle(rcText.X + 1, rcText.Y + iWndBorder, rcText.Width - 1, rcText.Height - (iWndBorder * 2));
				using (StringFormat sf = new StringFormat()) {
					if (_bUseTabStops) {
						// Tab stops are 3.6 font heights apart; the first is shortened by the
						// 15-pixel check column, so for a 15-pixel font the stops are 54 pixels
						// with the first at 39, and text columns line up with the item's left
						// edge.
						float fTabStop = 3.6f * Font.Height;
						float[] fTabs = new float[15];
						for (int i = 1; i < fTabs.Length; i++) fTabs[i] = fTabStop;
						float fIndent = -1 * (_ciDefaultCheckSize + (iWndBorder * 2));
						fTabs[0] = (Math.Abs(fIndent) < fTabStop)? fTabStop + fIndent: fTabStop;
						sf.SetTabStops(0.0f, fTabs);
					} // if (_bUseTabStops)
					if (RightToLeft == RightToLeft.Yes) sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
					sf.FormatFlags |= StringFormatFlags.NoWrap;
					using (SolidBrush brushText = new SolidBrush(clrFore))
						e.Graphics.DrawString(strText, Font, brushText, rcTextLayout, sf);
				} // using (StringFormat sf = new StringFormat())
				// The focus frame is drawn around selected items too, so the highlighted row stays
				// visible without a highlight fill.
				if (((e.State & DrawItemState.Focus) == DrawItemState.Focus) &&
					((e.State & DrawItemState.NoFocusRect) != DrawItemState.NoFocusRect) ||
					((e.State & DrawItemState.Selected) == DrawItemState.Selected) ) {
					ControlPaint.DrawFocusRectangle(e.Graphics, rcText, clrFore, clrBkgnd);
				} // if (...)
			} // if (e.Index >= 0)
		} // OnDrawItem

		/// <summary>
		/// Raises the <see cref="E:BackColorChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing event data.</param>
		protected override void OnBackColorChanged(EventArgs e) {
			base.OnBackColorChanged(e);
			if (IsCheckedStyle) {
				// Colour changes before the handle exists need no native resize; OnHandleCreated
				// applies the state.
				if (base.IsHandleCreated) {
					this.InternalUpdateDropDownHeight();
					base.Invalidate();
				} // if (IsHandleCreated)
			} // if (IsCheckedStyle)
		} // OnBackColorChanged

		/// <summary>
		/// Raises the <see cref="E:ForeColorChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing event data.</param>
		protected override void OnForeColorChanged(EventArgs e) {
			base.OnForeColorChanged(e);
			if (IsCheckedStyle) {
				if (base.IsHandleCreated) {
					this.InternalUpdateDropDownHeight();
					base.Invalidate();
				} // if (IsHandleCreated)
			} // if (IsCheckedStyle)
		} // OnForeColorChanged

		/// <summary>
		/// Raises the <see cref="E:ItemCheck" /> event.
		/// </summary>
		/// <param name="ice">An <see cref="T:System.Windows.Forms.ItemCheckEventArgs" /> containing event data.</param>
		protected virtual void OnItemCheck(ItemCheckEventArgs ice) {
			// Handlers are not called while this control or any parent is disposing, so a check
			// change during teardown raises no event.
			if ((_ehItemCheck != null) && (IsAlive)) {
				_ehItemCheck(this, ice);
			} // if ((_ehItemCheck != null) && (IsAlive))
		} // OnItemCheck

		/// <summary>
		/// Raises the <see cref="E:Click" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing data related to this event.</param>
		protected override void OnClick(EventArgs e) {
			_bKillNextSelect = false;
			base.OnClick(e);
		} // OnClick

		/// <summary>
		/// Raises the <see cref="E:KeyPress" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs" /> containing data related to this event.</param>
		protected override void OnKeyPress(KeyPressEventArgs e) {
			// Space toggles the highlighted item only while the list is open; otherwise the base
			// handles the key.
			if (e.KeyChar == ' ' && base.DroppedDown && IsCheckedStyle)
				this.SetCheckStateOnSelChange();
			else base.OnKeyPress(e);
		} // OnKeyPress

		/// <summary>
		/// Replaces the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to replace.</param>
		/// <param name="value">The new value of the item at the specified index.</param>
		protected override void SetItemCore(int index, object value) {
			// The flag stops CB_DELETESTRING and CB_RESETCONTENT from clearing check states while
			// the base rebuilds the entry; the finally block always prunes stale entries and
			// clears the flag, even when the base throws.
			try {
				_bSkipRemoveCheckedItems = true;
				base.SetItemCore(index, value);
			} finally {
				this.UpdateCheckedItemsConsistency();
				_bSkipRemoveCheckedItems = false;
			} // try .. finally
		} // SetItemCore

		/// <summary>
		/// Refreshes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to refresh.</param>
		protected override void RefreshItem(int index) {
			try {
				_bSkipRemoveCheckedItems = true;
				base.RefreshItem(index);
			} finally {
				this.UpdateCheckedItemsConsistency();
				_bSkipRemoveCheckedItems = false;
			} // try .. finally
		} // RefreshItem

		/// <summary>
		/// Raises the <see cref="E:BindingContextChanged" /> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs" /> containing data related to this event.</param>
		protected override void OnBindingContextChanged(EventArgs e) {
			try {
				_bSkipRemoveCheckedItems = true;
				base.OnBindingContextChanged(e);
			} finally {
				this.UpdateCheckedItemsConsistency();
				_bSkipRemoveCheckedItems = false;
			} // try .. finally
		} // OnBindingContextChanged

		#endregion // Base Class Event Overrides



		#region Helper Methods

		/// <summary>
		/// Gets a value indicating whether the 
		/// <see cref="P:System.Windows.Forms.ComboBox.DropDownStyle" /> property
		/// is set to <see cref="F:ZenbeFen.WinForms.Controls.CheckedComboBoxStyle.CheckedDropDownList" />.
		/// </summary>
		/// <value>
		/// <b>true</b> if the 
		/// <see cref="P:System.Windows.Forms.ComboBox.DropDownStyle" /> property
		/// is set to <see cref="F:ZenbeFen.WinForms.Controls.CheckedComboBoxStyle.CheckedDropDownList" />;
		/// otherwise, <b>false</b>.
		/// </value>
		private bool IsCheckedStyle {
			get {
				return _enStyle == CheckedComboBoxStyle.CheckedDropDownList;
			} // get
		} // IsCheckedStyle

		/// <summary>
		/// Gets a value indicating whether the instance of <b>CheckedComboBox</b> is alive.
		/// </summary>
		/// <value>
		/// <b>true</b> if the instance of <b>CheckedComboBox</b> is alive; 
		/// otherwise, <b>false</b>.
		/// </value>
		private bool IsAlive {
			get {
				// Disposing is checked on every ancestor, because a form being torn down disposes
				// children after it starts.
				bool bIsAlive = !base.IsDisposed; // Disposed & Finalization bits don't seem to be reset in the AppDomain
				if (bIsAlive) {
					Control pParent = this;
					while (pParent != null) {
						if (pParent.Disposing) {
							bIsAlive = false;
							break;
						} // if (pParent.Disposing)
						pParent = pParent.Parent;
					} // while
				} // if (bIsAlive)
				return bIsAlive;
			} // get
		} // IsAlive

		/// <summary>
		/// Gets a value indicating whether the combo box is data bounded.
		/// </summary>
		/// <value>
		/// <b>true</b> if <see cref="P:System.Windows.Forms.ListControl.DataManager" />,
		/// <see cref="P:System.Windows.Forms.ListControl.DisplayMember" /> and <see cref="P:System.Windows.Forms.ListControl.ValueMember" />
		/// have been assigned; otherwise, <b>false</b>.
		/// </value>
		private bool IsDataBounded {
			get {
				return (
					(DataManager != null) && 
					(this.DisplayMember != null) && (this.DisplayMember != string.Empty) && 
					(this.ValueMember != null) && (this.ValueMember != string.Empty)
					);
			} // get
		} // IsDataBounded

		/// <summary>
		/// Setups the instance with default values to be shown as an 'owner drawn - check list' combo box.
		/// </summary>
		private void SetCheckedComboBoxStyle() {
			// The current draw mode is saved so leaving checked style can restore it; checked
			// style is owner-drawn with a DropDown base style, so an edit window exists to show
			// the joined text.
			_enStyle = CheckedComboBoxStyle.CheckedDropDownList;
			_enOriginalDrawMode = base.DrawMode;
			base.DrawMode = DrawMode.OwnerDrawFixed;
			base.DropDownStyle = ComboBoxStyle.DropDown;
		} // SetCheckedComboBoxStyle

		/// <summary>
		/// Recreates the handle used by the control if the handle already exists.
		/// </summary>
		private void InternalRecreateHandle() {
			if (base.IsHandleCreated) base.RecreateHandle();
		} // InternalRecreateHandle

		/// <summary>
		/// Invalidates the whole visible area of the instance when using the 'owner drawn' style.
		/// </summary>
		/// <remarks>
		/// It's probably because we're using an 'owner drawn - fixed size' style, but, when
		/// we need to refresh all items properties that are not valid for an 'owner drawn - variable'
		/// we must refresh the complete control instead of refreshing one only item (with Invalidate)
		/// or instead of forcing .NET Framework to recalculate all items properties (with Refresh).
		/// Chances are that the .NET Framework retrieves only visible item properties using 'owner drawn' styles,
		/// so message flooding caused by auto layout (in docked controls) is minimized.
		/// </remarks>
		private void InternalInvalidate() {
			if (IsCheckedStyle && (Items != null) && (Items.Count > 0)) Invalidate();
		} // InternalInvalidate

		/// <summary>
		/// Invalidates the specified item.
		/// </summary>
		/// <param name="index">Item index.</param>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// <para><paramref name="index" /> is less than zero.</para>
		/// <para>-or-</para>
		/// <para><paramref name="index" /> is greater than the number of items in the control.</para>
		/// </exception>
		private void InvalidateItem(int index) {
			if ((index < 0) || (index >= Items.Count)) 
				throw new ArgumentOutOfRangeException("index");
			if (base.IsHandleCreated && base.DroppedDown) {
				NativeMethods.RECT rcItem = new NativeMethods.RECT();
				UnsafeNativeMethods.SendMessage(new HandleRef(this, InternalDropDownHandle), NativeMethods.LB_GETITEMRECT, index, ref rcItem);
				SafeNativeMethods.InvalidateRect(new HandleRef(this, InternalDropDownHandle), ref rcItem, false);
			} // if (base.IsHandleCreated && base.DroppedDown)
		} // InvalidateItem

		/// <summary>
		/// Gets the bounding rectangle of a window.
		/// </summary>
		/// <param name="ptrHandle">Handle to the window.</param>
		/// <returns>
		/// The window rectangle in screen coordinates, or <see cref="F:System.Drawing.Rectangle.Empty" />
		/// if the handle is zero.
		/// </returns>
		private Rectangle GetRectFromHandle(IntPtr ptrHandle) {
			Rectangle rc = Rectangle.Empty;
			if (IntPtr.Zero != ptrHandle) {
				NativeMethods.RECT rcWindow = new NativeMethods.RECT();
				UnsafeNativeMethods.GetWindowRect(new HandleRef(this, ptrHandle), ref rcWindow);
				rc = Rectangle.FromLTRB(rcWindow.left, rcWindow.top, rcWindow.right, rcWindow.bottom);
			} // if (IntPtr.Zero != ptrHandle)
			return rc;
		} // GetRectFromHandle

		/// <summary>
		/// Determines whether the <see cref="P:System.Windows.Forms.Control.BackColor" />
		/// property should be persisted.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the <see cref="P:System.Windows.Forms.Control.BackColor" />
		/// property should be persisted; otherwise, <b>false</b>.
		/// </returns>
		private bool ShouldSerializeBackColor() {
			if (IsCheckedStyle) return _clrBackColor != Color.Empty;
			return InternalRawBackColor != Color.Empty;
		} // ShouldSerializeBackColor

		/// <summary>
		/// Updates the internal dropdown list height to avoid non-fully visible items.
		/// </summary>
		private void InternalUpdateDropDownHeight() {
			if (InternalDropDownHandle != IntPtr.Zero) {
				int iItemsCount = (Items == null)? 0: Items.Count;
				// The list holds between one row and MaxDropDownItems rows, plus one border pixel
				// each side; for ItemHeight 15 and 20 items with MaxDropDownItems 8 the height is
				// 15 * 8 + 2 = 122.
				int iDropDownItems = Math.Min(Math.Max(iItemsCount, 1), this.MaxDropDownItems);
				SafeNativeMethods.SetWindowPos(new HandleRef(this, InternalDropDownHandle),
					NativeMethods.NullHandleRef, 0, 0, DropDownWidth, ItemHeight * iDropDownItems + (1 * 2),
					NativeMethods.SWP_NOZORDER | NativeMethods.SWP_NOMOVE
					);
			} // if (InternalDropDownHandle != IntPtr.Zero)
		} // InternalUpdateDropDownHeight

		/// <summary>
		/// Toggles the check state of the current combo box selected item.
		/// </summary>
		/// <remarks>
		/// If the current selected index is lower than zero or greater or equal
		/// than the items count, nothing happens.
		/// </remarks>
		private void SetCheckStateOnSelChange() {
			int iSelIndex = this.SelectedIndex;
			if ((iSelIndex >= 0) && (iSelIndex < base.Items.Count)) {
				this.AccessibilityNotifyClients(AccessibleEvents.Focus, iSelIndex);
				this.AccessibilityNotifyClients(AccessibleEvents.Selection, iSelIndex);
				// The kill flag, set by navigation keys or focus, stops this selection from
				// toggling; it is then cleared so the next selection toggles again.
				if (!_bKillNextSelect) {
					CheckState enLast = this.GetItemCheckState(iSelIndex);
					CheckState enItemCheckState = (enLast != CheckState.Unchecked? CheckState.Unchecked: CheckState.Checked);
					this.SetItemCheckState(iSelIndex, enItemCheckState);
				} // if (!_bKillNextSelect)
				_bKillNextSelect = false;
			} // if ((iSelIndex >= 0) && (iSelIndex < base.Items.Count))
		} // SetCheckStateOnSelChange

		/// <summary>
		/// Updates the combo box text with all previously checked items listed in it.
		/// </summary>
		private void InternalUpdateText() {
			// This flag must be set before the text is written, because the WM_SETTEXT sent below
			// is otherwise rejected by OnEditWndProc and the edit window would keep showing stale
			// text.
			_bInternalUpdateText = true;
			string strText = this.GetCheckedItemsAsString();
			InternalControlText = strText;
			if (InternalEditHandle != IntPtr.Zero)
				UnsafeNativeMethods.SendMessage(new HandleRef(this, InternalEditHandle), NativeMethods.WM_SETTEXT, IntPtr.Zero, strText);
		} // InternalUpdateText

		/// <summary>
		/// Return all checked items in the combo box list as a string.
		/// </summary>
		/// <returns>
		/// A string with all checked items in the combo box list separated by
		/// the character in <see cref="_strCheckedItemsSeparator" />.
		/// </returns>
		private string GetCheckedItemsAsString() {
			StringBuilder sbCheckedItems = new StringBuilder();
			// The Items loop, not the table, sets the order, so the text follows list order; an
			// item checked but no longer in Items is left out, and with no checked items the text
			// is empty.
			if (this.CheckedItems.Length > 0) {
				foreach (object objItem in base.Items) {
					if (_htCheckedItems.ContainsKey(objItem) && (CheckState) _htCheckedItems[objItem] != CheckState.Unchecked) {
						if (sbCheckedItems.Length > 0) 	sbCheckedItems.Append(_strCheckedItemsSeparator);
						if (IsDataBounded) {
							sbCheckedItems.Append(this.FilterItemOnProperty(objItem, this.DisplayMember));
						} else 	sbCheckedItems.Append(objItem);
					} // if ((CheckState) _htCheckedItems[objItem] != CheckState.Unchecked)
				} // foreach
			} // if (this.CheckedItems.Length > 0)
			return sbCheckedItems.ToString();
		} // GetCheckedItemsAsString

		/// <summary>
		/// Updates all previously checked items informations with the 
		/// combo box list items after list changes. 
		/// </summary>
		private void UpdateCheckedItemsConsistency() {
			// A copy of the keys is walked so entries can be removed from the table during the
			// loop.
			if (IsAlive && (_htCheckedItems.Keys.Count > 0)) {
				bool bChanged = false;
				lock(_htCheckedItems.SyncRoot) {
					object[] arrKeys = new object[_htCheckedItems.Keys.Count];
					_htCheckedItems.Keys.CopyTo(arrKeys, 0);
					foreach (object objItem in arrKeys) {
						if (!base.Items.Contains(objItem)) {
							_htCheckedItems.Remove(objItem);
							bChanged = true;
						} // if (!base.Items.Contains(objItem))
					} // foreach
				} // lock(_htCheckedItems.SyncRoot)
				if (bChanged && IsCheckedStyle) this.InternalUpdateText();
			} // if (IsAlive && (_htCheckedItems.Keys.Count > 0))
		} // UpdateCheckedItemsConsistency

		#endregion // Helper Methods



		#region Reflection Helpers

		/// <summary>
		/// <para>
		/// Gets the 'private' control's editHandle value using reflection.
		/// </para>
		/// <para>
		/// Used when this instance is using a style with an edit window
		/// - <b>DropDownList</b> is the only style not using an edit window.
		/// </para>
		/// </summary>
		private IntPtr InternalEditHandle {
			get {
				object objAux = CReflector.GetField(this, "editHandle");
				// The field is zero for styles without an edit window, and a null is treated the
				// same way.
				if (objAux != null) return (IntPtr) objAux; 
				return IntPtr.Zero;
			} // get
		} // InternalEditHandle

		/// <summary>
		/// Gets the 'private' control's dropDownHandle value using reflection.
		/// </summary>
		private IntPtr InternalDropDownHandle {
			get {
				return (IntPtr) CReflector.GetField(this, "dropDownHandle");
			} // get
		} // InternalDropDownHandle

		/// <summary>
		/// <para>
		/// Gets or sets the control text value using reflection.
		/// </para>
		/// </summary>
		private string InternalControlText {
			get {
				// Without CacheText the window text is the only copy, so it is read from the
				// window.
				if (!this.GetStyle(ControlStyles.CacheText)) return InternalWindowText;
				return (InternalText != null)? InternalText: string.Empty;
			} // get
			set {
				if (value == null) value = string.Empty;
				// The setter writes and raises TextChanged only when the text really changes.
				if (value != InternalControlText) {
					if (this.GetStyle(ControlStyles.CacheText)) InternalText = value;
					InternalWindowText = value;
					this.OnTextChanged(EventArgs.Empty);
				} // if (value != InternalControlText)
			} // set
		} // InternalControlText

		/// <summary>
		/// Gets or sets the 'private' control's WindowText value using reflection.
		/// </summary>
		private string InternalWindowText {
			get {
				return (string) CReflector.GetProperty(this, "WindowText");
			} // get
			set {
				CReflector.SetProperty(this, "WindowText", value);
			} // set
		} // InternalWindowText

		/// <summary>
		/// Gets or sets the 'private' control's text value using reflection.
		/// </summary>
		private string InternalText {
			get {
				return (string) CReflector.GetField(this, "text");
			} // get
			set {
				CReflector.SetField(this, "text", value);
			} // set
		} // InternalText

		/// <summary>
		/// Gets or sets the mouseEvents flag value using reflection.
		/// </summary>
		private bool InternalMouseEvents {
			get {
				return (bool) CReflector.GetField(this, "mouseEvents");
			} // get
			set {
				CReflector.SetField(this, "mouseEvents", value);
			} // set
		} // InternalMouseEvents

		/// <summary>
		/// Gets or sets the mousePressed flag value using reflection.
		/// </summary>
		private bool InternalMousePressed {
			get {
				return (bool) CReflector.GetField(this, "mousePressed");
			} // get
			set {
				CReflector.SetField(this, "mousePressed", value);
			} // set
		} // InternalMousePressed

		/// <summary>
		/// Gets or sets the mouseInEdit flag value using reflection.
		/// </summary>
		private bool InternalMouseInEdit {
			get {
				return (bool) CReflector.GetField(this, "mouseInEdit");
			} // get
			set {
				CReflector.SetField(this, "mouseInEdit", value);
			} // set
		} // InternalMouseInEdit

		/// <summary>
		/// Gets or sets the 'protected' control's CaptureInternal value using reflection.
		/// </summary>
		private bool InternalCaptureInternal {
			get {
				return (bool) CReflector.GetProperty(this, "CaptureInternal");
			} // get
			set {
				CReflector.SetProperty(this, "CaptureInternal", value);
			} // set
		} // InternalCaptureInternal

		/// <summary>
		/// Gets or sets the 'protected' control's ValidationCancelled value using reflection.
		/// </summary>
		private bool InternalValidationCancelled {
			get {
				return (bool) CReflector.GetProperty(this, "ValidationCancelled");
			} // get
			set {
				CReflector.SetProperty(this, "ValidationCancelled", value);
			} // set
		} // InternalValidationCancelled

		/// <summary>
		/// Gets or sets the 'protected' control's RawBackColor value using reflection.
		/// </summary>
		private Color InternalRawBackColor {
			get {
				return (Color) CReflector.GetProperty(this, "RawBackColor");
			} // get
			set {
				CReflector.SetProperty(this, "RawBackColor", value);
			} // set
		} // InternalRawBackColor

		#endregion // Reflection Helpers



		#region Window Message Pre-Processors

		/// <summary>
		/// Subclass function for the edit control of a <b>ComboBox</b>.
		/// </summary>
		/// <param name="m">
		/// The Windows <see cref="T:System.Windows.Forms.Message" /> to process.
		/// </param>
		/// <param name="bCallBaseWndProc">
		/// <b>true</b> to call the base control procedure. Otherwise, <b>false</b>.
		/// </param>
		private void OnEditWndProc(ref Message m, ref bool bCallBaseWndProc) {
			switch (m.Msg) {
				// A read-only edit window asks for static colours, which would paint it grey; the
				// custom BackColor is pushed into the base for the duration of the call and reset
				// to Color.Empty afterwards, so the base property never keeps the value.
				case NativeMethods.WM_CTLCOLORSTATIC: {
					if (this.Enabled) {
						try {
							base.BackColor = this.BackColor;
							m.Result = (IntPtr) CReflector.InvokeMethod(this, "InitializeDCForWmCtlColor", m.WParam, m.Msg);
							bCallBaseWndProc = false;
						} finally { 
							base.BackColor = Color.Empty;
						} // try .. finally
					} // if (this.Enabled)
					break;
				} // WM_CTLCOLORSTATIC
				// The edit window receives WM_SETTEXT both from InternalUpdateText and from any
				// other source; only the text this control composes from the checked items may
				// reach the edit window, so every other WM_SETTEXT is swallowed with a zero
				// result.
				case NativeMethods.WM_SETTEXT: {
					//
					// Check if the WM_SETTEXT message is because of the 
					// control has changed the control text internally or
					// because of a programmer's SET operation over the
					// CheckedComboBox .Text property value. In this later
					// case, never allow to change the control's text value.
					//
					if (!_bInternalUpdateText) m.Result = IntPtr.Zero;
					bCallBaseWndProc = _bInternalUpdateText;
					// The flag is consumed by exactly one WM_SETTEXT; InternalUpdateText sets it
					// just before sending, so the next message is the one it allows through.
					_bInternalUpdateText = false;
					break;
				} // WM_SETTEXT
			} // switch (m.Msg)
		} // OnEditWndProc

		/// <summary>
		/// Subclass function for the list box control of a <b>ComboBox</b>.
		/// </summary>
		/// <param name="m">
		/// The Windows <see cref="T:System.Windows.Forms.Message" /> to process.
		/// </param>
		/// <param name="bCallBaseWndProc">
		/// <b>true</b> to call the base control procedure. Otherwise, <b>false</b>.
		/// </param>
		private void OnDropDownWndProc(ref Message m, ref bool bCallBaseWndProc) {
			switch (m.Msg) {
				case NativeMethods.WM_KEYDOWN:
				case NativeMethods.WM_SYSKEYDOWN: {
					if (this.DroppedDown) WmReflectVKeyToItem(ref m);
					break;
				} // WM_KEYDOWN, WM_SYSKEYDOWN
				// Button-down in the list is swallowed so the native list does not close or select
				// on its own; the mouse state flags are set here so the button-up handler can tell
				// a full click inside the list.
				case NativeMethods.WM_LBUTTONDOWN:
				case NativeMethods.WM_LBUTTONDBLCLK: {
					// Only the left mouse button is/can be checking an item in a CheckedComboBox.

					InternalMousePressed = true;
					InternalMouseEvents = true;
					this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 
						NativeMethods.Util.LOWORD(m.LParam), 
						NativeMethods.Util.HIWORD(m.LParam), 0));
					
					m.Result = IntPtr.Zero;
					bCallBaseWndProc = false;
					break;
				} // WM_LBUTTONDOWN, WM_LBUTTONDBLCLK
				case NativeMethods.WM_LBUTTONUP: {
					// Only the left mouse button is/can be checking an item in a CheckedComboBox.

					NativeMethods.RECT rcDropDown = new NativeMethods.RECT();
					UnsafeNativeMethods.GetWindowRect(new HandleRef(this, InternalDropDownHandle), ref rcDropDown);
					// The rectangle is in client coordinates, width and height taken from the
					// screen rectangle, because the button-up lParam holds client coordinates.
					Rectangle rc = new Rectangle(0, 0, rcDropDown.right - rcDropDown.left, rcDropDown.bottom - rcDropDown.top);
					Point pt = new Point((int)(long) m.LParam);
					if (this.InternalMouseEvents && !this.InternalValidationCancelled) {
						InternalMouseEvents = false;
						if (this.InternalMousePressed) {
							// Releasing outside the list closes it without toggling; releasing
							// inside raises Click and toggles the selected item.
							if (!rc.Contains(pt)) {
								InternalMousePressed = false;
								InternalMouseInEdit = false;
								this.OnMouseLeave(EventArgs.Empty);
								// Setting and clearing capture at once releases any mouse capture
								// still held by the control.
								InternalCaptureInternal = true;
								InternalCaptureInternal = false;
								this.DroppedDown = false;
							} else {
								InternalMousePressed = false;
								this.OnClick(EventArgs.Empty);

								this.SetCheckStateOnSelChange();
							} // if (!rc.Contains(pt)) .. else
						} // if (this.InternalMousePressed)
					} // if (this.InternalMouseEvents && !this.InternalValidationCancelled)
					this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 
						NativeMethods.Util.LOWORD(m.LParam), 
						NativeMethods.Util.HIWORD(m.LParam), 0));
					m.Result = IntPtr.Zero;
					bCallBaseWndProc = false;
					break;
				} // WM_LBUTTONUP
			} // switch (m.Msg)
		} // OnDropDownWndProc

		/// <summary>
		/// Handles specific virtual keyboard messages like for example the arrow keys,
		/// sent to a combo box dropdown list.
		/// </summary>
		/// <param name="m">
		/// The Windows <see cref="T:System.Windows.Forms.Message" /> to process.
		/// </param>
		private void WmReflectVKeyToItem(ref Message m) {
			// The low word of wParam holds the virtual key code.
			int iVKey = ((int) m.WParam) & 0xffff;
			switch ((Keys) iVKey) {
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.End: 
				case Keys.Home: 
				case Keys.Left: 
				case Keys.Up: 
				case Keys.Right: 
				case Keys.Down: {
					// If the user presses any arrow key, just move the focus, don't add the toggle.
					_bKillNextSelect = true;
					break;
				} // Arrow keys case list
				case Keys.Space: {
					// The space key toggles the selected item, as a click does.
					_bKillNextSelect = false;
					SetCheckStateOnSelChange();
					break;
				} // Space key
				default: {
					_bKillNextSelect = false;
					break;
				} // default
			} // switch ((Keys) iVKey)
		} // WmReflectVKeyToItem

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The window message to process.</param>
		protected override void WndProc(ref Message m) {
			int iMsg = m.Msg;
			switch (iMsg) {
				// Clearing the list also forgets every check state, unless the clear belongs to a
				// refresh, item replacement or binding change, where UpdateCheckedItemsConsistency
				// later removes only the entries whose items are gone.
				case NativeMethods.CB_RESETCONTENT: { // 0x014B
					// The CB_RESETCONTENT message removes all items from the list box and edit control of a combo box.
					if (!_bSkipRemoveCheckedItems) {
						_htCheckedItems.Clear();
						if (IsCheckedStyle) this.InternalUpdateText();
					} // if (!_bSkipRemoveCheckedItems)
					break;
				} // case NativeMethods.CB_RESETCONTENT
				// The item is looked up before the base procedure deletes it, so base.Items still
				// holds it at this index; an out-of-range index leaves the check table unchanged.
				case NativeMethods.CB_DELETESTRING: {
					if (!_bSkipRemoveCheckedItems) {
						int index = m.WParam.ToInt32();
						if ((index >= 0) && (index < base.Items.Count)) {
							_htCheckedItems.Remove(base.Items[index]);
							if (IsCheckedStyle) this.InternalUpdateText();
						} // if ((index >= 0) && (index < base.Items.Count))
					} // if (!_bSkipRemoveCheckedItems)
					break;
				} // case NativeMethods.CB_DELETESTRING
				// In checked style the parent's colour handling is skipped; OnEditWndProc paints
				// the read-only edit window instead.
				case NativeMethods.WM_CTLCOLORSTATIC: {
					if (IsCheckedStyle && base.Enabled) {
						m.Result = IntPtr.Zero;
						return;
					} // if (IsCheckedStyle && this.Enabled)
					break;
				}
				case NativeMethods.WM_REFLECT + NativeMethods.WM_COMMAND: {
					if (IsCheckedStyle) {
						this.WmReflectCommand(ref m);
						return;
					} // if (IsCheckedStyle)
					break;
				} // case NativeMethods.WM_REFLECT + NativeMethods.WM_COMMAND
				case NativeMethods.WM_COMMAND: {
					// Used to capture combobox selected index changes.
					if (IsCheckedStyle && base.IsHandleCreated) {
						iMsg = ((int) m.WParam) >> 0x10;
						switch (iMsg) {
							// Gaining focus arms the kill flag so the selection notification that
							// comes with focus does not toggle an item; returning after the base
							// procedure keeps the flag past the reset at the end of this method.
							case NativeMethods.CBN_SETFOCUS:
								_bKillNextSelect = true;
								base.WndProc(ref m);
								return;
							// While the list is dropped down, a selection change captures the
							// mouse on the list window so the following button-up arrives at
							// OnDropDownWndProc, which does the toggling; returning here keeps the
							// base class from handling the change as a normal selection.
							case NativeMethods.CBN_SELCHANGE:
							case NativeMethods.CBN_DBLCLK: {
								if ((InternalDropDownHandle != IntPtr.Zero) && base.DroppedDown && !_bKillNextSelect)
									UnsafeNativeMethods.SetCapture(new HandleRef(this, InternalDropDownHandle));
								m.Result = IntPtr.Zero;
								return;
							} // CBN_SELCHANGE, CBN_DBLCLK
						} // switch (iMsg)
					} // if (IsCheckedStyle && base.IsHandleCreated)
					break;
				} // case NativeMethods.WM_COMMAND
			} // switch (iMsg)
			// The kill flag is cleared after every message that reaches the base procedure, so it
			// suppresses a toggle only within the message that set it or in a handler that
			// returned early.
			base.WndProc(ref m);
			_bKillNextSelect = false;
		} // WndProc

		/// <summary>
		/// Handles the reflected dropdown notification and passes all other
		/// WM_REFLECT_COMMAND messages to the base class.
		/// </summary>
		/// <param name="m">
		/// The Windows <see cref="T:System.Windows.Forms.Message" /> to process.
		/// </param>
		private void WmReflectCommand(ref Message m) {
			int nMsg = (((int) m.WParam) >> 16);
			switch (nMsg) {
				// On drop-down the list is resized so no row is cut off; other reflected commands
				// go to the base procedure.
				case NativeMethods.CBN_DROPDOWN: {
					OnDropDown(EventArgs.Empty);
					this.InternalUpdateDropDownHeight();
					m.Result = IntPtr.Zero;
					break;
				} // NativeMethods.CBN_DROPDOWN
				default: {
					base.WndProc(ref m);
					break;
				} // default
			} // switch (nMsg)
		} // WmReflectCommand

		#endregion // Window Message Pre-Processors
		
	} // CheckedComboBox
} // ZenbeFen.WinForms.Controls
