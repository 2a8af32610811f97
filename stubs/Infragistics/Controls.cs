// Stand-in for the Infragistics labels, buttons, editors, progress/scroll/status bars and tool tips
// AlnoTia uses: each derives from the nearest Windows Forms control and keeps its behaviour;
// the vendor's look settings are kept as data (colours, image, alignment shown where the base can).
// Written from the callers, no vendor code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    // shows an Appearance on a plain control
    internal static class Look
    {
        public static void Apply(Control c, Appearance a, ImageList list = null)
        {
            if (a == null) return;
            if (!a.BackColor.IsEmpty) { try { c.BackColor = a.BackColor; } catch (ArgumentException) { } }
            if (!a.ForeColor.IsEmpty) c.ForeColor = a.ForeColor;
            Font f = a.FontData.Apply(c.Font);
            if (f != null && f != c.Font) c.Font = f;
            Image img = a.GetImage(list);
            if (c is Label l) { if (img != null) l.Image = img; if (a.TextHAlign != HAlign.Default || a.TextVAlign != VAlign.Default) l.TextAlign = a.TextAlign; }
            else if (c is ButtonBase b) { if (img != null) b.Image = img; }
        }

        public static Appearance Watch(Control c, Appearance a, Func<ImageList> list)
        {
            if (a != null) { a.Changed += (s, e) => Apply(c, a, list()); Apply(c, a, list()); }
            return a;
        }
    }

    public interface UltraControlBase
    {
        DefaultableBoolean UseFlatMode { get; set; }
        DefaultableBoolean UseOsThemes { get; set; }
    }
}

namespace Infragistics.Win.Misc
{
    using Infragistics.Win;

    public interface ControlBase
    {
        Appearance Appearance { get; set; }
        Appearance HotTrackAppearance { get; set; }
        Color BackColorInternal { get; set; }
        Size ImageSize { get; set; }
        DefaultableBoolean UseHotTracking { get; set; }
    }

    public class UltraLabel : Label, ControlBase, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        Appearance _appearance;
        public UltraLabel() { AutoSize = false; Appearance = new Appearance(); }
        public Appearance Appearance { get => _appearance; set => _appearance = Look.Watch(this, value, () => ImageList); }
        // the list the appearance's image index points into (kept here: the base control's own list would draw by its ImageIndex)
        ImageList _images;
        public new ImageList ImageList { get => _images; set { _images = value; Look.Apply(this, _appearance, value); } }
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public Size ImageSize { get; set; }
        public DefaultableBoolean UseHotTracking { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public UIElementBorderStyle BorderStyleInner { get; set; }
        public UIElementBorderStyle BorderStyleOuter { get; set; }
        public bool WrapText { get; set; } = true;
        public new Size Padding { get => new Size(base.Padding.Left, base.Padding.Top); set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height); }
        // an auto-sized label fits its image as well as its text
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size s = base.GetPreferredSize(proposedSize);
            return new Size(Math.Max(s.Width, ImageSize.Width), Math.Max(s.Height, ImageSize.Height));
        }
        // a line taller than the label shows cut at its edges; Mono's Label draws no line that does not fit whole
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Text.Length == 0) return;
            Rectangle r = new Rectangle(base.Padding.Left, base.Padding.Top, ClientSize.Width - base.Padding.Horizontal, ClientSize.Height - base.Padding.Vertical);
            int a = (int)TextAlign, i = 0;
            while (a > 1) { a >>= 1; i++; }
            using (var sf = new StringFormat(StringFormatFlags.LineLimit) { Alignment = (StringAlignment)(i % 4), LineAlignment = (StringAlignment)(i / 4) })
            using (var b = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                e.Graphics.MeasureString(Text, Font, r.Size, sf, out int chars, out int lines);
                if (lines > 0) return;
                sf.FormatFlags = WrapText ? 0 : StringFormatFlags.NoWrap;
                e.Graphics.DrawString(Text, Font, b, r, sf);
            }
        }
    }

    public class UltraButton : Button, ControlBase, UltraControlBase, ISupportInitialize
    {
        public UltraButton() { Appearance = new Appearance(); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        Appearance _appearance;
        public Appearance Appearance { get => _appearance; set => _appearance = Look.Watch(this, value, () => ImageList); }
        // the list the appearance's image index points into (kept here: the base control's own list would draw by its ImageIndex)
        ImageList _images;
        public new ImageList ImageList { get => _images; set { _images = value; Look.Apply(this, _appearance, value); } }
        /// <summary>
        /// Both HotTrackAppearance and PressedAppearance are only stored, because Look watches only
        /// Appearance. Hovering over or pressing the button keeps its normal look, unlike
        /// Infragistics, which switches to these appearances.
        /// </summary>
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public Appearance PressedAppearance { get; set; } = new Appearance();
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public Size ImageSize { get; set; }
        public DefaultableBoolean UseHotTracking { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; }
        public bool AcceptsFocus { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool ShowFocusRect { get; set; }
        public bool ShowOutline { get; set; }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    using Infragistics.Win;

    public enum NumericType { Integer, Double, Decimal }

    public class DefaultEditorOwnerSettings
    {
        public Type DataType { get; set; }
        public string MaskInput { get; set; }
        public IValueList ValueList { get; set; }
    }

    public class DefaultEditorOwner : IEditorOwner
    {
        public DefaultEditorOwner(DefaultEditorOwnerSettings settings) { Settings = settings; }
        public DefaultEditorOwnerSettings Settings { get; }
    }

    public class EditorButtonBase
    {
        public string Key { get; set; }
        public EmbeddableEditorBase Editor { get; internal set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UIElementButtonStyle ButtonStyle { get; set; }
    }
    public class EditorButton : EditorButtonBase { public EditorButton() { } public EditorButton(string key) { Key = key; } }
    public class AutoRepeatEditorButton : EditorButtonBase { public AutoRepeatEditorButton(string key) { Key = key; } public int Interval { get; set; } }

    public class EditorButtonsCollection : List<EditorButtonBase> { }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButtonBase button) { Button = button; }
        public EditorButtonBase Button { get; }
    }
    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class UltraTextEditor : TextBox, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        Appearance _appearance;
        public UltraTextEditor() { Appearance = new Appearance(); TextChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty); }
        public Appearance Appearance { get => _appearance; set => _appearance = Look.Watch(this, value, () => null); }
        public EditorButtonsCollection ButtonsLeft { get; } = new EditorButtonsCollection();
        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
        public event EditorButtonEventHandler EditorButtonClick;
        public event EventHandler ValueChanged;
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public new Infragistics.Win.UIElementBorderStyle BorderStyle { get; set; }
        public System.Windows.Forms.ScrollBars Scrollbars { get => ScrollBars; set => ScrollBars = value; }
        public object Value { get => Text; set => Text = value?.ToString() ?? ""; }
        // the buttons are not drawn; a double click stands for a click on the first one
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Right buttons win over left ones, so with buttons on both sides a double click
            // reports ButtonsRight[0]. In Infragistics each drawn button raises EditorButtonClick
            // for itself when it is clicked.
            EditorButtonBase b = ButtonsRight.Count > 0 ? ButtonsRight[0] : ButtonsLeft.Count > 0 ? ButtonsLeft[0] : null;
            if (b != null) EditorButtonClick?.Invoke(this, new EditorButtonEventArgs(b));
        }
    }

    public class UltraComboEditor : ComboBox, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        Appearance _appearance;
        readonly ValueListItemsCollection _items = new ValueListItemsCollection();
        public UltraComboEditor()
        {
            // each combo keeps its own position in a list that others show too
            BindingContext = new BindingContext();
            Appearance = new Appearance();
            SelectedIndexChanged += (s, e) => { SelectionChanged?.Invoke(this, EventArgs.Empty); ValueChanged?.Invoke(this, EventArgs.Empty); };
            TextChanged += (s, e) => { if (SelectedIndex < 0) ValueChanged?.Invoke(this, EventArgs.Empty); };
        }
        public Appearance Appearance { get => _appearance; set => _appearance = Look.Watch(this, value, () => null); }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool AlwaysInEditMode { get; set; }
        /// <summary>
        /// Read-only is shown by disabling the combo, so it also greys out and takes no focus or
        /// mouse input. Disabling it elsewhere also makes ReadOnly read true. In Infragistics a
        /// read-only editor stays enabled and only refuses edits.
        /// </summary>
        public bool ReadOnly { get => !Enabled; set => Enabled = !value; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public new Infragistics.Win.DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown;
            set => base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public ValueListItemsCollection ValueListItems => _items;
        public event EventHandler SelectionChanged;
        public event EventHandler ValueChanged;
        // the value of the chosen item (its ValueMember), else the text typed
        public virtual object Value
        {
            get
            {
                if (SelectedIndex >= 0 && DataSource != null && !string.IsNullOrEmpty(ValueMember)) return SelectedValue;
                if (SelectedItem is ValueListItem it) return it.DataValue;
                return Text;
            }
            set
            {
                if (DataSource != null && !string.IsNullOrEmpty(ValueMember)) { SelectedIndex = IndexOfValue(value, o => FilterItemOnProperty(o, ValueMember)); return; }
                int i = IndexOfValue(value, o => (o as ValueListItem)?.DataValue);
                if (i >= 0) { SelectedIndex = i; return; }
                Text = value?.ToString() ?? "";
            }
        }
        // the item whose value equals the one given; numbers of different types match by value (1 and (short)1)
        int IndexOfValue(object value, Func<object, object> valueOf)
        {
            for (int i = 0; value != null && i < Items.Count; i++)
            {
                object v = valueOf(Items[i]);
                if (Equals(v, value) || (Numero(v) && Numero(value) && Convert.ToDouble(v) == Convert.ToDouble(value))) return i;
            }
            return -1;
        }
        static bool Numero(object o) => o is short || o is int || o is long || o is byte || o is sbyte || o is ushort || o is uint || o is ulong || o is float || o is double || o is decimal;
        // choosing an item shows its text, also when the same item was chosen before and the text emptied
        public override int SelectedIndex
        {
            get => base.SelectedIndex;
            set
            {
                base.SelectedIndex = value;
                if (value >= 0 && value < Items.Count && Text != GetItemText(Items[value])) Text = GetItemText(Items[value]);
            }
        }
    }

    public class UltraCheckEditor : CheckBox, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        Appearance _appearance;
        public UltraCheckEditor() { Appearance = new Appearance(); CheckedChanged += (s, e) => CheckedValueChanged?.Invoke(this, EventArgs.Empty); }
        public new Appearance Appearance { get => _appearance; set => _appearance = Look.Watch(this, value, () => null); }
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public object Value { get => Checked; set => Checked = value is bool b ? b : value != null && value != DBNull.Value && Convert.ToBoolean(value); }
        public event EventHandler CheckedValueChanged;
        public event CheckEditor.BeforeCheckStateChangedHandler BeforeCheckStateChanged;
        protected override void OnClick(EventArgs e)
        {
            var c = new CancelEventArgs();
            BeforeCheckStateChanged?.Invoke(this, c);
            if (!c.Cancel) base.OnClick(e);
        }
    }

    public class UltraDateTimeEditor : DateTimePicker, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public UltraDateTimeEditor() { Format = DateTimePickerFormat.Short; }
        public Appearance Appearance { get; set; } = new Appearance();
        public UIElementButtonStyle ButtonStyle { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        public bool SpinWrap { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public DateTime DateTime { get => base.Value; set => base.Value = value; }
        // the mask the value is edited with ("dd/mm/yyyy hh:mm", ...): shown as a custom format
        public string MaskInput
        {
            get => _mask;
            set { _mask = value; CustomFormat = ToFormat(value); Format = DateTimePickerFormat.Custom; }
        }
        string _mask;
        // mask to format: "{LOC}" dropped, mm is the month in the date part and minutes after hh, hh is 24-hour without tt
        static string ToFormat(string mask)
        {
            if (mask == null) return null;
            string m = mask.Replace("{LOC}", "");
            int sp = m.IndexOf(' ');
            // For "{LOC}dd/mm/yyyy hh:mm" the date part is "dd/mm/yyyy" and the time part "
            // hh:mm", which gives "dd/MM/yyyy HH:mm". A mask without "/" is all time, so "hh:mm
            // tt" stays as it is. Infragistics edits the value through the mask itself instead of
            // a picker format.
            string date = m.Contains("/") ? (sp < 0 ? m : m.Substring(0, sp)) : "", time = m.Substring(date.Length);
            date = date.Replace("mm", "MM");
            if (!time.Contains("tt")) time = time.Replace("hh", "HH");
            return date + time;
        }
        public new object Value
        {
            get => base.Value;
            // Null and DBNull leave the shown date unchanged, since the picker always holds a
            // date; Infragistics accepts a null Value and shows the editor empty.
            set { if (value is DateTime d) base.Value = d; else if (value != null && value != DBNull.Value) base.Value = Convert.ToDateTime(value); }
        }
    }

    public class UltraNumericEditor : NumericUpDown, UltraControlBase
    {
        NumericType _type;
        public UltraNumericEditor() { Minimum = decimal.MinValue; Maximum = decimal.MaxValue; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public string FormatString { get; set; }
        public string MaskInput { get; set; }
        public bool Nullable { get; set; }
        public char PromptChar { get; set; }
        /// <summary>
        /// DecimalPlaces becomes 2 for Double and Decimal whatever MaskInput or FormatString say,
        /// since neither is read in this stub; in Infragistics the mask decides the digits.
        /// </summary>
        public NumericType NumericType { get => _type; set { _type = value; DecimalPlaces = value == NumericType.Integer ? 0 : 2; } }
        public object MaxValue { get => Maximum; set => Maximum = Convert.ToDecimal(value); }
        public object MinValue { get => Minimum; set => Minimum = Convert.ToDecimal(value); }
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public new object Value
        {
            get => _type == NumericType.Double ? (object)(double)base.Value : _type == NumericType.Integer ? (object)(int)base.Value : base.Value;
            // Nullable is only stored here: a null or DBNull Value becomes 0 and is then clamped
            // into Minimum..Maximum, never null. In Infragistics a nullable editor can hold null.
            set { decimal d = value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value); base.Value = Math.Max(Minimum, Math.Min(Maximum, d)); }
        }
        protected override void OnValidating(CancelEventArgs e)
        {
            var a = new BeforeExitEditModeEventArgs(false, true);
            BeforeExitEditMode?.Invoke(this, a);
            e.Cancel = a.Cancel;
            base.OnValidating(e);
        }
    }

    public class UltraPictureBox : PictureBox, UltraControlBase
    {
        public UltraPictureBox() { SizeMode = PictureBoxSizeMode.CenterImage; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Color BorderShadowColor { get; set; }
        /// <summary>
        /// ImageTransparentColor and BorderShadowColor are kept but never applied, so the image is
        /// drawn as given; Infragistics draws the transparent colour see-through.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public ScaleImage ScaleImage { get => SizeMode == PictureBoxSizeMode.Zoom ? ScaleImage.Always : ScaleImage.Never; set => SizeMode = value == ScaleImage.Never ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Zoom; }
        public new object Image { get => base.Image; set => base.Image = value as Image; }
        public new bool AutoSize { get => base.AutoSize; set => base.AutoSize = value; }
    }

    // radio buttons built from its items, one per item
    public class UltraOptionSet : Panel, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        int _checked = -1;
        public UltraOptionSet()
        {
            Items.Changed += (s, e) => Build();
        }
        public Appearance Appearance { get; set; } = new Appearance();
        public new UIElementBorderStyle BorderStyle { get; set; }
        public Point ItemOrigin { get; set; }
        public int ItemSpacingHorizontal { get; set; }
        public int ItemSpacingVertical { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public OptionSetItems Items { get; } = new OptionSetItems();
        public event EventHandler ValueChanged;
        public int CheckedIndex
        {
            get => _checked;
            set { _checked = value; for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value; }
        }
        void Build()
        {
            Controls.Clear();
            int y = ItemOrigin.Y;
            for (int i = 0; i < Items.Count; i++)
            {
                int k = i;
                var rb = new RadioButton { Text = Items[i].DisplayText, Location = new Point(ItemOrigin.X, y), AutoSize = true, Checked = i == _checked };
                rb.CheckedChanged += (s, e) => { if (rb.Checked && _checked != k) { _checked = k; ValueChanged?.Invoke(this, EventArgs.Empty); } };
                Controls.Add(rb);
                y += rb.PreferredSize.Height + ItemSpacingVertical;
            }
        }
        public class OptionSetItems : IEnumerable
        {
            readonly List<ValueListItem> _l = new List<ValueListItem>();
            internal event EventHandler Changed;
            public ValueListItem this[int i] => _l[i];
            public int Count => _l.Count;
            public ValueListItem Add(object dataValue, string displayText) { var it = new ValueListItem(dataValue, displayText); _l.Add(it); Changed?.Invoke(this, EventArgs.Empty); return it; }
            public void AddRange(ValueListItem[] items) { _l.AddRange(items); Changed?.Invoke(this, EventArgs.Empty); }
            public IEnumerator GetEnumerator() => _l.GetEnumerator();
        }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    using Infragistics.Win;

    public enum EditAsType { UseSpecifiedMask, String, Integer, Double, DateTime }
    public enum MaskMode { Raw, IncludeLiterals, IncludePromptChars, IncludeBoth }

    public class UltraMaskedEdit : MaskedTextBox, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public EditAsType EditAs { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        // edited as a date, the value is the date shown (DBNull when the text is none)
        public object Value
        {
            get => EditAs != EditAsType.DateTime ? Text : DateTime.TryParse(Text, out DateTime d) ? (object)d : DBNull.Value;
            set => Text = value?.ToString() ?? "";
        }
    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    using Infragistics.Win;

    public class ProgressBarEditor : EmbeddableEditorBase { public ProgressBarEditor(IEditorOwner owner) : base(owner) { } }

    public class UltraProgressBar : ProgressBar, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance FillAppearance { get; set; } = new Appearance();
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    using Infragistics.Win;

    public enum ScrollBarArrowStyle { None, BothAtLeftTop, BothAtRightBottom, MultipleArrowsAtEachEnd, OneAtEachEnd, OppositeEnds, RaisedSoftWithDarkBackground, ResizableFlat, ScrollBar, Separate, Standard, StandardProportional, Style3, ThemedArrows, Thin, ThumbproofStyle, VariableThumbSize, Windows7 }

    public class ScrollBarLook
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance AppearanceHorizontal { get; set; } = new Appearance();
        public Appearance AppearanceVertical { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public Appearance ButtonAppearanceHorizontal { get; set; } = new Appearance();
        public Appearance ButtonAppearanceVertical { get; set; } = new Appearance();
        public ScrollBarArrowStyle ScrollBarArrowStyle { get; set; }
        public Appearance ThumbAppearance { get; set; } = new Appearance();
        public Appearance ThumbAppearanceHorizontal { get; set; } = new Appearance();
        public Appearance ThumbAppearanceVertical { get; set; } = new Appearance();
        public Appearance TrackAppearance { get; set; } = new Appearance();
        public Appearance TrackAppearanceHorizontal { get; set; } = new Appearance();
        public Appearance TrackAppearanceVertical { get; set; } = new Appearance();
    }

    public class ScrollBarInfo
    {
        readonly UltraScrollBar _bar;
        internal ScrollBarInfo(UltraScrollBar bar) { _bar = bar; }
        public bool AutoDisable { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool Enabled { get => _bar.Enabled; set => _bar.Enabled = value; }
        public int Maximum { get => _bar.Maximum; set => _bar.Maximum = value; }
        public Orientation Orientation { get => _bar.Orientation; set => _bar.Orientation = value; }
        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();
        public bool SetFocusOnClick { get; set; }
    }

    // a horizontal or vertical WinForms scroll bar, as ScrollBarInfo.Orientation says
    public class UltraScrollBar : UserControl, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        ScrollBar _bar = new HScrollBar { Dock = DockStyle.Fill };
        public UltraScrollBar()
        {
            ScrollBarInfo = new ScrollBarInfo(this);
            Hook();
        }
        void Hook()
        {
            _bar.Scroll += (s, e) => Scroll?.Invoke(this, e);
            _bar.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
            Controls.Add(_bar);
        }
        internal Orientation Orientation
        {
            get => _bar is VScrollBar ? Orientation.Vertical : Orientation.Horizontal;
            set
            {
                if (value == Orientation) return;
                ScrollBar old = _bar;
                _bar = value == Orientation.Vertical ? (ScrollBar)new VScrollBar() : new HScrollBar();
                _bar.Dock = DockStyle.Fill;
                _bar.Minimum = old.Minimum; _bar.Maximum = old.Maximum; _bar.SmallChange = old.SmallChange; _bar.LargeChange = old.LargeChange; _bar.Value = old.Value;
                Controls.Remove(old); old.Dispose();
                Hook();
            }
        }
        public ScrollBarInfo ScrollBarInfo { get; }
        public AlphaBlendMode AlphaBlendMode { get; set; }
        public bool AutoDisable { get; set; }
        public Size NonAutoSize { get; set; }
        public string StyleSetName { get; set; }
        public bool UseAppStyling { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public int Minimum { get => _bar.Minimum; set => _bar.Minimum = value; }
        public int Maximum { get => _bar.Maximum; set => _bar.Maximum = value; }
        public int SmallChange { get => _bar.SmallChange; set => _bar.SmallChange = value; }
        public int LargeChange { get => _bar.LargeChange; set => _bar.LargeChange = value; }
        public int Value { get => _bar.Value; set => _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, value)); }
        public new event ScrollEventHandler Scroll;
        public event EventHandler ValueChanged;
        public void Initialize(int minimum, int maximum, int smallChange, int largeChange)
        {
            _bar.Minimum = minimum; _bar.Maximum = maximum; _bar.SmallChange = smallChange; _bar.LargeChange = largeChange;
            if (_bar.Value < minimum || _bar.Value > maximum) _bar.Value = minimum;
        }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    using Infragistics.Win;

    public enum ViewStyle { Standard, Office2007 }

    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        readonly ToolStripStatusLabel _label = new ToolStripStatusLabel();
        public UltraStatusBar() { Items.Add(_label); }
        public Appearance Appearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
        public UIElementBorderStyle BorderStylePanel { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public override string Text { get => _label.Text; set => _label.Text = value; }
    }
}

namespace Infragistics.Win.UltraWinToolTip
{
    using Infragistics.Win;

    public class UltraToolTipInfo
    {
        public UltraToolTipInfo() { }
        /// <summary>
        /// The image and enabled arguments are dropped, so no icon shows and a tip created as
        /// disabled still appears once it has text; Infragistics honours both.
        /// </summary>
        public UltraToolTipInfo(string text, ToolTipImage image, string title, DefaultableBoolean enabled) { ToolTipText = text; ToolTipTitle = title; }
        string _text;
        internal Action<string> Shown;
        public string ToolTipText { get => _text; set { _text = value; Shown?.Invoke(value); } }
        /// <summary>
        /// The title is stored but never passed to the ToolTip, so tips show their text alone;
        /// Infragistics shows the title above the text.
        /// </summary>
        public string ToolTipTitle { get; set; }
    }
    public enum ToolTipImage { Default, None, Info, Warning, Error }

    // tool tips through a plain ToolTip
    public class UltraToolTipManager : Component
    {
        readonly ToolTip _tip = new ToolTip();
        readonly Dictionary<Control, UltraToolTipInfo> _infos = new Dictionary<Control, UltraToolTipInfo>();
        public UltraToolTipManager() { }
        public UltraToolTipManager(IContainer container) { container.Add(this); }
        public Appearance Appearance { get; set; } = new Appearance();
        public Control ContainingControl { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            if (!_infos.TryGetValue(control, out var info)) SetUltraToolTip(control, info = new UltraToolTipInfo());
            return info;
        }
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            _infos[control] = info;
            if (info != null) info.Shown = t => _tip.SetToolTip(control, t);
            _tip.SetToolTip(control, info?.ToolTipText);
        }
        protected override void Dispose(bool disposing) { if (disposing) _tip.Dispose(); base.Dispose(disposing); }
    }
}
