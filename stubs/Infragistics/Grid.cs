// Stand-in for the Infragistics grid AlnoTia uses: UltraGrid on DataGridView. The layout,
// bands, columns, rows and cells are plain data classes over the grid's data source (DataTable,
// DataView, DataSet + member, with child bands from the DataSet relations); the DataGridView shows
// the first band, a second view at its bottom the second band's rows under the active row, and their
// events raise the grid events the code handles. Written from the callers, no vendor code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    public enum AllowAddNew { Default, No, Yes, TemplateOnBottom, TemplateOnTop }
    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowColSizing { Default, None, Free, Synchronized }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowGroupMoving { Default, NotAllowed, WithinBand }
    public enum AllowGroupSwapping { Default, NotAllowed, WithinBand }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum ButtonDisplayStyle { OnMouseEnter, Always, OnCellActivate, OnRowActivate }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
    public enum ChildRow { First, Last }
    public enum SiblingRow { First, Last, Next, Previous }
    public enum ClippingOverride { Default, Yes, No }
    public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }
    public enum ColumnSizingArea { Default, HeadersOnly, CellsOnly, EntireColumn }
    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, DropDownValidate, Button, DropDownCalendar, Date, DateTime, Editor }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum LabelPosition { Default, None, Left, Top, Right, Bottom, LabelOnly, LabelBorder }
    public enum RefreshRow { None, FireInitializeRow, ReloadData, RefreshDisplay }
    public enum RowConnectorStyle { Default, None, Dotted, Dashed, Solid, Inset, Raised }
    public enum RowFilterMode { Default, AllRowsInBand, SiblingRowsOnly }
    public enum RowLayoutLabelStyle { Separate, WithCellData }
    public enum RowSelectorHeaderStyle { Default, None, SeparateElement, ExtendFirstColumn, ColumnChooserButton }
    public enum RowSizing { Default, Fixed, Free, Synchronized, AutoFixed, AutoFree }
    public enum RowSizingArea { Default, RowSelectorsOnly, RowBordersOnly, EntireRow }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill, MinimumExtent }
    public enum ScrollStyle { Deferred, Immediate }
    public enum Scrollbars { Default, None, Horizontal, Vertical, Both, Automatic }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum SortIndicator { Default, None, Ascending, Descending, Disabled }
    public enum TabNavigation { NextCell, NextControl, NextRow, NextControlOnLastCell }
    public enum UpdateMode { OnRowChange, OnCellChange, OnUpdate, OnRowChangeOrLostFocus, OnCellChangeOrLostFocus }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum UltraGridAction { NextCellByTab, PrevCellByTab, NextRow, PrevRow, ExitEditMode, EnterEditMode }
    public enum FilterComparisionOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like }
    public enum Nullable { Automatic, Null, EmptyString, Nothing, Disallow }

    /// <summary>
    /// Of these settings only AllowUpdate, AllowDelete, AllowAddNew, RowSelectors, SelectTypeRow
    /// and CellClickAction reach the first band's view, and only AllowUpdate reaches the second
    /// band's; the appearances, borders, spacing, sizing and the rest are kept but change nothing
    /// on screen, unlike Infragistics.
    /// </summary>
    public class UltraGridOverride
    {
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public AllowGroupMoving AllowGroupMoving { get; set; }
        public AllowGroupSwapping AllowGroupSwapping { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCardArea { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public int CellPadding { get; set; }
        public int CellSpacing { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public ColumnSizingArea ColumnSizingArea { get; set; }
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public HeaderClickAction HeaderClickAction { get; set; }
        public Appearance RowAppearance { get; set; } = new Appearance();
        public RowFilterMode RowFilterMode { get; set; }
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        public Appearance RowSelectorHeaderAppearance { get; set; } = new Appearance();
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public int RowSelectorWidth { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public RowSizingArea RowSizingArea { get; set; }
        public int RowSizingAutoMaxLines { get; set; }
        public int RowSpacingBefore { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public Appearance SelectedCellAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();

        internal void CopyFrom(UltraGridOverride o)
        {
            foreach (var p in typeof(UltraGridOverride).GetProperties()) if (p.CanWrite) p.SetValue(this, p.GetValue(o));
        }
    }

    public class ValueListsCollection : IEnumerable
    {
        readonly List<ValueList> _l = new List<ValueList>();
        /// <summary>
        /// A missing key gives null from the indexer and Add takes a key already present, where
        /// Infragistics throws in both cases.
        /// </summary>
        public ValueList Add(string key) { var v = new ValueList(key); _l.Add(v); return v; }
        public ValueList this[string key] => _l.Find(v => v.Key == key);
        public ValueList this[int index] => _l[index];
        public int Count => _l.Count;
        public bool Exists(string key) => _l.Exists(v => v.Key == key);
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    /// <summary>
    /// Besides Bands, Override and AutoFitStyle, the layout's settings (appearance, border, scroll
    /// bars, row connectors, tab navigation, view style) are stored only and do not change the
    /// view, unlike Infragistics.
    /// </summary>
    public class UltraGridLayout
    {
        public UltraGridLayout() { Bands = new BandsCollection(this); BandsSerializer = new BandsSerializer(this); }
        internal UltraGridBase Grid;
        public Appearance Appearance { get; set; } = new Appearance();
        public AutoFitStyle AutoFitStyle { get => _fit; set { _fit = value; Grid?.ShowLayout(); } }
        AutoFitStyle _fit;
        public BandsCollection Bands { get; }
        public BandsSerializer BandsSerializer { get; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Color RowConnectorColor { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public Scrollbars Scrollbars { get; set; }
        public TabNavigation TabNavigation { get; set; }
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public ViewStyle ViewStyle { get; set; }
        public UltraGridBase ControlForGridDisplay => Grid;

        // takes the other layout's settings and band/column settings (used for printing copies)
        public void CopyFrom(UltraGridLayout other)
        {
            // Only these three settings, the overrides and the bands are copied, with each
            // column's visibility, width, cell appearance, format and header, where the
            // Infragistics layout copy takes all of its settings.
            Appearance = other.Appearance; AutoFitStyle = other.AutoFitStyle; BorderStyle = other.BorderStyle;
            Override.CopyFrom(other.Override);
            Bands.Clear();
            foreach (UltraGridBand b in other.Bands)
            {
                var nb = new UltraGridBand(b.Key, b.ParentIndex) { Hidden = b.Hidden, ColHeadersVisible = b.ColHeadersVisible };
                nb.Override.CopyFrom(b.Override);
                foreach (UltraGridColumn c in b.Columns)
                    nb.Columns.Add(new UltraGridColumn(c.Key) { Hidden = c.Hidden, Width = c.Width, CellAppearance = c.CellAppearance, Format = c.Format }).Header.CopyFrom(c.Header);
                Bands.Add(nb);
            }
        }
    }

    public class BandsSerializer
    {
        readonly UltraGridLayout _layout;
        internal BandsSerializer(UltraGridLayout layout) { _layout = layout; }
        public void Add(UltraGridBand band) => _layout.Bands.Add(band);
    }

    public class BandEnumerator : IEnumerator, IDisposable
    {
        readonly List<UltraGridBand> _l; int _i = -1;
        internal BandEnumerator(List<UltraGridBand> l) { _l = l; }
        public UltraGridBand Current => _l[_i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++_i < _l.Count;
        public void Reset() => _i = -1;
        public void Dispose() { }
    }

    public class BandsCollection : IEnumerable
    {
        readonly UltraGridLayout _layout;
        readonly List<UltraGridBand> _l = new List<UltraGridBand>();
        internal BandsCollection(UltraGridLayout layout) { _layout = layout; }
        public int Count => _l.Count;
        public UltraGridBand this[int index] => _l[index];
        /// <summary>
        /// A key not among the bands gives null here, where Infragistics throws.
        /// </summary>
        public UltraGridBand this[string key] => _l.Find(b => b.Key == key);
        public bool Exists(string key) => _l.Exists(b => b.Key == key);
        internal void Add(UltraGridBand b) { b.Layout = _layout; b.Index = _l.Count; _l.Add(b); }
        internal void Clear() => _l.Clear();
        public BandEnumerator GetEnumerator() => new BandEnumerator(_l);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Conditions put here are kept but never applied, so every row stays in view, unlike
    /// Infragistics, which filters the band's rows.
    /// </summary>
    public class ColumnFilter
    {
        public FilterConditionsCollection FilterConditions { get; } = new FilterConditionsCollection();
    }
    public class FilterCondition
    {
        public FilterCondition(FilterComparisionOperator op, object value) { ComparisionOperator = op; CompareValue = value; }
        public FilterComparisionOperator ComparisionOperator { get; }
        public object CompareValue { get; }
    }
    public class FilterConditionsCollection : List<FilterCondition>
    {
        public FilterCondition Add(FilterComparisionOperator op, object value) { var c = new FilterCondition(op, value); base.Add(c); return c; }
    }
    public class ColumnFiltersCollection
    {
        readonly Dictionary<string, ColumnFilter> _d = new Dictionary<string, ColumnFilter>();
        public ColumnFilter this[string key] => _d.TryGetValue(key, out var f) ? f : _d[key] = new ColumnFilter();
    }

    public class SortedColumnsCollection : IEnumerable
    {
        readonly UltraGridBand _band;
        readonly List<UltraGridColumn> _l = new List<UltraGridColumn>();
        internal SortedColumnsCollection(UltraGridBand band) { _band = band; }
        public int Count => _l.Count;
        public UltraGridColumn this[int i] => _l[i];
        public int Add(string key, bool descending) => Add(_band.Columns[key], descending);
        public int Add(UltraGridColumn col, bool descending)
        {
            col.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            _l.Remove(col); _l.Add(col);
            RefreshSort(false);
            return _l.Count - 1;
        }
        public void Clear() { _l.Clear(); RefreshSort(false); }
        public void RefreshSort(bool regroup)
        {
            // Only the first band's sort reaches the data, through DataView.Sort; sorting a child
            // band changes nothing, unlike Infragistics, and the regroup argument is not used.
            if (_band.Layout?.Grid != null && _band.Index == 0) _band.Layout.Grid.ApplySort(SortString());
        }
        internal string SortString() => string.Join(", ", _l.Select(c => "[" + c.Key + "]" + (c.SortIndicator == SortIndicator.Descending ? " DESC" : "")));
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class UltraGridBand
    {
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key; ParentIndex = parentIndex;
            Columns = new ColumnsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
        }
        public string Key { get; internal set; }
        public int ParentIndex { get; }
        public int Index { get; internal set; }
        public UltraGridLayout Layout { get; internal set; }
        public ColumnsCollection Columns { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        /// <summary>
        /// ColHeadersVisible is honoured for the first band only, since the second band's view
        /// always shows its headers; Hidden and HeaderVisible are kept but hide nothing in either
        /// view, unlike Infragistics.
        /// </summary>
        public bool ColHeadersVisible { get; set; } = true;
        public ColumnFiltersCollection ColumnFilters { get; } = new ColumnFiltersCollection();
        public bool HeaderVisible { get; set; }
        public bool Hidden { get; set; }
        public LabelPosition RowLayoutLabelPosition { get; set; }
        public RowLayoutLabelStyle RowLayoutLabelStyle { get; set; }
        public SortedColumnsCollection SortedColumns { get; }
        public UltraGridBand ParentBand => ParentIndex >= 0 && Layout != null && ParentIndex < Layout.Bands.Count ? Layout.Bands[ParentIndex] : null;
        internal DataTable Table;
        internal DataRelation Relation;   // from the parent band's table
    }

    public class ColumnEnumerator : IEnumerator, IDisposable
    {
        readonly List<UltraGridColumn> _l; int _i = -1;
        internal ColumnEnumerator(List<UltraGridColumn> l) { _l = l; }
        public UltraGridColumn Current => _l[_i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++_i < _l.Count;
        public void Reset() => _i = -1;
        public void Dispose() { }
    }

    public class ColumnsCollection : IEnumerable
    {
        readonly UltraGridBand _band;
        readonly List<UltraGridColumn> _l = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand band) { _band = band; }
        public int Count => _l.Count;
        public UltraGridColumn this[int index] => _l[index];
        public UltraGridColumn this[string key] => _l.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("Key not found: " + key, nameof(key));
        public UltraGridColumn this[object keyOrIndex] => keyOrIndex is int i ? this[i] : keyOrIndex is UltraGridColumn c ? c : this[keyOrIndex.ToString()];
        public bool Exists(string key) => _l.Exists(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public UltraGridColumn Add(string key) => Add(new UltraGridColumn(key));
        public UltraGridColumn Add(string key, string caption) { var c = Add(new UltraGridColumn(key)); c.Header.Caption = caption; return c; }
        internal UltraGridColumn Add(UltraGridColumn c) { c.Band = _band; c.Index = _l.Count; if (c.Header.VisiblePosition < 0) c.Header.VisiblePosition = _l.Count; _l.Add(c); return c; }
        public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) Add(c); }
        internal void KeepOnly(DataColumnCollection cols)
        {
            _l.RemoveAll(c => !cols.Contains(c.Key));
            for (int i = 0; i < _l.Count; i++) _l[i].Index = i;
        }
        public ColumnEnumerator GetEnumerator() => new ColumnEnumerator(_l);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class HeaderBase
    {
        internal UltraGridColumn Column;
        string _caption; int _pos = -1;
        public Appearance Appearance { get; set; } = new Appearance();
        public string Caption { get => _caption ?? Column?.Key; set { _caption = value; Column?.Show(); } }
        public int VisiblePosition { get => _pos; set { _pos = value; Column?.Show(); } }
        internal void CopyFrom(HeaderBase h) { _caption = h._caption; _pos = h._pos; Appearance = h.Appearance; }
    }
    public class ColumnHeader : HeaderBase { }

    public class UltraGridColumn
    {
        bool _hidden; int _width; IValueList _valueList; ColumnStyle _style;
        public UltraGridColumn(string key) { Key = key; Header.Column = this; }
        public UltraGridColumn(string key, int index, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key)
        {
            _hidden = hidden; SortIndicator = sortIndicator;
        }
        public string Key { get; }
        public int Index { get; internal set; }
        public UltraGridBand Band { get; internal set; }
        public ColumnHeader Header { get; } = new ColumnHeader();
        public bool Hidden { get => _hidden; set { _hidden = value; Show(); } }
        public int Width { get => _width; set { _width = value; Show(); } }
        /// <summary>
        /// AutoSizeMode, ButtonDisplayStyle, CellAppearance, MaskInput and the mask modes are
        /// stored but not used by the view, where Infragistics applies them.
        /// </summary>
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        Activation _cellActivation;
        public Activation CellActivation { get => _cellActivation; set { _cellActivation = value; Show(); } }
        /// <summary>
        /// The column's editor only serves as a cell's fallback when Text looks for a value list;
        /// it does not change how the column's cells are shown or edited, unlike Infragistics.
        /// </summary>
        public EmbeddableEditorBase Editor { get; set; }
        public string Format { get; set; }
        public string MaskInput { get; set; }
        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDataMode { get; set; }
        public Infragistics.Win.UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }
        /// <summary>
        /// Setting SortIndicator alone sorts nothing here; only SortedColumns.Add sets it and
        /// sorts, where in Infragistics setting it sorts the column.
        /// </summary>
        public SortIndicator SortIndicator { get; set; }
        public object DefaultCellValue { get; set; }
        public Type DataType { get; internal set; }
        public ColumnStyle Style { get => _style; set { _style = value; Show(); } }
        public IValueList ValueList { get => _valueList; set { _valueList = value; Show(); } }
        internal void Show() { if (Band?.Index == 0) Band.Layout?.Grid?.ShowColumn(this); }
    }

    public class CellUIElement
    {
        internal CellUIElement(Rectangle r) { RectInsideBorders = r; }
        public Rectangle RectInsideBorders { get; }
        public Rectangle Rect => RectInsideBorders;
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn col) { Row = row; Column = col; }
        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        /// <summary>
        /// The cell's Appearance and Activation are kept only, so they neither colour the cell nor
        /// make it read-only, unlike Infragistics.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        public Activation Activation { get; set; }
        EmbeddableEditorBase _editor;
        public EmbeddableEditorBase Editor { get => _editor ?? Column.Editor; set { _editor = value; Row.Grid?.ShowCellEditor(this); } }
        internal bool HasOwnEditor => _editor != null;
        public bool Activated
        {
            get => Row.Grid?.ActiveCell == this;
            set { if (value && Row.Grid != null) Row.Grid.ActiveCell = this; }
        }
        /// <summary>
        /// Setting Selected neither selects nor deselects the cell in the view.
        /// </summary>
        public bool Selected { get; set; }
        public object Value
        {
            get
            {
                DataGridViewCell c = Row.Grid?.ViewCell(this);
                if (c != null && (c.IsInEditMode || Row.Data == null)) return c.IsInEditMode ? c.EditedFormattedValue : c.Value;
                return Row.Data != null && Row.Data.Table.Columns.Contains(Column.Key) && Row.Data.RowState != DataRowState.Deleted && Row.Data.RowState != DataRowState.Detached
                    ? Row.Data[Column.Key] : c?.Value;
            }
            set
            {
                if (Row.Data != null && Row.Data.Table.Columns.Contains(Column.Key)) Row.Data[Column.Key] = value ?? DBNull.Value;
                else { DataGridViewCell c = Row.Grid?.ViewCell(this); if (c != null) c.Value = value; }
            }
        }
        // the text shown: a value list's display text where the column has one
        public string Text
        {
            get
            {
                object v = Value;
                IValueList vl = (Editor?.ValueList) ?? Column.ValueList;
                if (vl is ValueList l) foreach (ValueListItem it in l.ValueListItems) if (Equals(it.DataValue, v) || (it.DataValue != null && v != null && it.DataValue.ToString() == v.ToString())) return it.DisplayText;
                return v == null || v == DBNull.Value ? "" : v.ToString();
            }
        }
        /// <summary>
        /// Cancels whatever edit the view's current cell has, whichever cell this is called on,
        /// where Infragistics cancels this cell's pending change.
        /// </summary>
        public void CancelUpdate() => Row.Grid?.CancelCellEdit();
        /// <summary>
        /// Gives null for any cell of the second band as well as for one out of sight, unlike
        /// Infragistics; the scroll region arguments of the overloads are not used.
        /// </summary>
        public CellUIElement GetUIElement() => Row.Grid?.CellElement(this);
        public CellUIElement GetUIElement(object rowScrollRegion, object colScrollRegion) => GetUIElement();
        public CellUIElement GetUIElement(object rowScrollRegion) => GetUIElement();
    }

    public class CellsCollection : IEnumerable
    {
        readonly UltraGridRow _row;
        readonly Dictionary<UltraGridColumn, UltraGridCell> _d = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal CellsCollection(UltraGridRow row) { _row = row; }
        public UltraGridCell this[UltraGridColumn col] => _d.TryGetValue(col, out var c) ? c : _d[col] = new UltraGridCell(_row, col);
        public UltraGridCell this[string key] => this[_row.Band.Columns[key]];
        public UltraGridCell this[int index] => this[_row.Band.Columns[index]];
        public int Count => _row.Band.Columns.Count;
        public bool Exists(string key) => _row.Band.Columns.Exists(key);
        public IEnumerator GetEnumerator() { foreach (UltraGridColumn c in _row.Band.Columns) yield return this[c]; }
        internal IEnumerable<UltraGridCell> Made => _d.Values;
    }

    public class UltraGridChildBand
    {
        internal UltraGridChildBand(UltraGridRow row, UltraGridBand band) { Band = band; Rows = new RowsCollection(row.Grid, band, row); }
        public UltraGridBand Band { get; }
        public RowsCollection Rows { get; }
    }
    public class ChildBandsCollection : IEnumerable
    {
        readonly List<UltraGridChildBand> _l = new List<UltraGridChildBand>();
        internal ChildBandsCollection(UltraGridRow row)
        {
            if (row.Grid == null) return;
            foreach (UltraGridBand b in row.Grid.DisplayLayout.Bands) if (b.ParentIndex == row.Band.Index) _l.Add(new UltraGridChildBand(row, b));
        }
        public int Count => _l.Count;
        public UltraGridChildBand this[int i] => _l[i];
        public UltraGridChildBand this[string key] => _l.Find(c => c.Band.Key == key);
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class UltraGridRow
    {
        internal UltraGridRow(UltraGridBase grid, UltraGridBand band, DataRow data, UltraGridRow parent, object item)
        {
            Grid = grid; Band = band; Data = data; ParentRow = parent; ListObject = item;
            Cells = new CellsCollection(this);
        }
        internal UltraGridBase Grid;
        internal DataRow Data;
        public UltraGridBand Band { get; }
        public UltraGridRow ParentRow { get; }
        public object ListObject { get; internal set; }
        public CellsCollection Cells { get; }
        /// <summary>
        /// Row Appearance is stored but not painted; of the row's appearances only the row
        /// selector's image is drawn.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        Activation _activation;
        // a row that may not be edited is read-only in the view
        public Activation Activation { get => _activation; set { _activation = value; Grid?.ShowRowActivation(this); } }
        /// <summary>
        /// Hidden and Selected are plain flags: the row stays in view and its selection there is
        /// unchanged, unlike Infragistics.
        /// </summary>
        public bool Hidden { get; set; }
        public bool Selected { get; set; }
        bool _expanded;
        /// <summary>
        /// Expanding or collapsing only raises AfterRowExpanded or AfterRowCollapsed; nothing opens
        /// on screen and no Before event is raised, unlike Infragistics.
        /// </summary>
        public bool Expanded { get => _expanded; set { if (_expanded == value) return; _expanded = value; Grid?.RaiseExpanded(this, value); } }
        public bool IsExpanded => Expanded;
        public void ExpandAll() { Expanded = true; foreach (UltraGridChildBand cb in ChildBands) cb.Rows.ExpandAll(true); }
        public void CollapseAll() { Expanded = false; foreach (UltraGridChildBand cb in ChildBands) cb.Rows.CollapseAll(true); }
        public ChildBandsCollection ChildBands => new ChildBandsCollection(this);
        public RowsCollection ParentCollection => ParentRow == null ? Grid.Rows : ParentRow.ChildBands[Band.Key]?.Rows;
        public int Index => ParentCollection?.IndexOf(this) ?? -1;
        public bool IsActiveRow => Grid?.ActiveRow == this;
        public bool Activated => IsActiveRow;
        public bool HasChild() => ChildBands.Count > 0 && ChildBands[0].Rows.Count > 0;
        public UltraGridRow GetChild(ChildRow which)
        {
            foreach (UltraGridChildBand cb in ChildBands)
                if (cb.Rows.Count > 0) return which == ChildRow.First ? cb.Rows[0] : cb.Rows[cb.Rows.Count - 1];
            return null;
        }
        public UltraGridRow GetSibling(SiblingRow which)
        {
            RowsCollection rc = ParentCollection; int i = rc.IndexOf(this);
            int j = which == SiblingRow.First ? 0 : which == SiblingRow.Last ? rc.Count - 1 : which == SiblingRow.Next ? i + 1 : i - 1;
            return j >= 0 && j < rc.Count && j != i ? rc[j] : null;
        }
        public bool Activate() { if (Grid == null) return false; Grid.ActiveRow = this; return true; }
        /// <summary>
        /// Always returns true, whether or not the data took the changes, where Infragistics
        /// returns false when the update does not happen.
        /// </summary>
        public bool Update() { Grid?.UpdateData(); Data?.EndEdit(); return true; }
        public bool Delete() => Delete(true);
        public bool Delete(bool displayPrompt)
        {
            if (Grid != null && !Grid.RaiseBeforeRowsDeleted(new[] { this }, displayPrompt)) return false;
            Data?.Delete();
            Grid?.RaiseAfterRowsDeleted();
            return true;
        }
        /// <summary>
        /// Only FireInitializeRow does anything here; ReloadData and RefreshDisplay leave the row
        /// as it is, unlike Infragistics.
        /// </summary>
        public void Refresh(RefreshRow action) { if (action == RefreshRow.FireInitializeRow) Grid?.RaiseInitializeRow(this, true); }
    }

    public class UltraGridRowArray : IEnumerable
    {
        readonly UltraGridRow[] _a;
        internal UltraGridRowArray(UltraGridRow[] a) { _a = a; }
        public UltraGridRow this[int i] => _a[i];
        public int Length => _a.Length;
        public int Count => _a.Length;
        public IEnumerator GetEnumerator() => _a.GetEnumerator();
    }

    // the rows of one band under one parent row (or the top band), read from the data each time
    public class RowsCollection : IEnumerable
    {
        readonly UltraGridBase _grid;
        readonly UltraGridBand _band;
        readonly UltraGridRow _parent;
        internal RowsCollection(UltraGridBase grid, UltraGridBand band, UltraGridRow parent) { _grid = grid; _band = band; _parent = parent; }
        public UltraGridBand Band => _band;
        List<UltraGridRow> Items => _grid == null || _band == null ? new List<UltraGridRow>() : _grid.RowsOf(_band, _parent);
        public int Count => Items.Count;
        public UltraGridRow this[int index] => Items[index];
        public int IndexOf(UltraGridRow r) => Items.IndexOf(r);
        public bool Contains(UltraGridRow r) => Items.Contains(r);
        public void ExpandAll(bool recursive) { foreach (var r in Items) { r.Expanded = true; if (recursive) foreach (UltraGridChildBand cb in r.ChildBands) cb.Rows.ExpandAll(true); } }
        public void CollapseAll(bool recursive) { foreach (var r in Items) { r.Expanded = false; if (recursive) foreach (UltraGridChildBand cb in r.ChildBands) cb.Rows.CollapseAll(true); } }
        public void Refresh(RefreshRow action) => Refresh(action, false);
        /// <summary>
        /// The recursive argument is not used, so child rows get no InitializeRow from here, unlike
        /// Infragistics with recursive set.
        /// </summary>
        public void Refresh(RefreshRow action, bool recursive)
        {
            if (action == RefreshRow.FireInitializeRow || action == RefreshRow.ReloadData)
                foreach (var r in Items) _grid.RaiseInitializeRow(r, true);
            _grid?.Invalidate();
        }
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable
    {
        readonly List<UltraGridRow> _l;
        internal SelectedRowsCollection(List<UltraGridRow> l) { _l = l; }
        public int Count => _l.Count;
        public UltraGridRow this[int i] => _l[i];
        public bool Contains(UltraGridRow r) => _l.Contains(r);
        /// <summary>
        /// Clear and Add change only the rows' Selected flags and this list, which is rebuilt on
        /// each read of Selected.Rows; the view's selection stays as it is, where in Infragistics
        /// they select rows on screen.
        /// </summary>
        public void Clear() { foreach (var r in _l) r.Selected = false; _l.Clear(); }
        public void Add(UltraGridRow r) { r.Selected = true; _l.Add(r); }
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class Selected
    {
        readonly UltraGridBase _grid;
        readonly List<UltraGridRow> _rows;
        internal Selected(UltraGridBase grid) { _grid = grid; }
        internal Selected(List<UltraGridRow> rows) { _rows = rows; }
        /// <summary>
        /// Only rows are offered, no selected cells or columns as in Infragistics.
        /// </summary>
        public SelectedRowsCollection Rows => new SelectedRowsCollection(_rows ?? _grid.SelectedGridRows());
    }

    // ---- events ----
    public class InitializeLayoutEventArgs : EventArgs { public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; } public UltraGridLayout Layout { get; } }
    public class InitializeRowEventArgs : EventArgs { public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; } public UltraGridRow Row { get; } public bool ReInitialize { get; } }
    public class RowEventArgs : EventArgs { public RowEventArgs(UltraGridRow row) { Row = row; } public UltraGridRow Row { get; } }
    public class CancelableRowEventArgs : CancelEventArgs { public CancelableRowEventArgs(UltraGridRow row) { Row = row; } public UltraGridRow Row { get; } }
    public class CellEventArgs : EventArgs { public CellEventArgs(UltraGridCell cell) { Cell = cell; } public UltraGridCell Cell { get; } }
    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
        public UltraGridCell Cell { get; }
        public object NewValue { get; }
    }
    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = new UltraGridRowArray(rows); DisplayPromptMsg = displayPromptMsg; }
        public UltraGridRowArray Rows { get; }
        public bool DisplayPromptMsg { get; set; }
    }
    public class BeforeRowInsertEventArgs : CancelEventArgs
    {
        public BeforeRowInsertEventArgs(UltraGridBand band, UltraGridRow parentRow) { Band = band; ParentRow = parentRow; }
        public UltraGridBand Band { get; }
        public UltraGridRow ParentRow { get; }
    }
    public class BeforeSelectChangeEventArgs : CancelEventArgs
    {
        public BeforeSelectChangeEventArgs(Type type, Selected newSelections) { Type = type; NewSelections = newSelections; }
        public Type Type { get; }
        public Selected NewSelections { get; }
    }
    public class AfterSelectChangeEventArgs : EventArgs { public AfterSelectChangeEventArgs(Type type) { Type = type; } public Type Type { get; } }
    public class AfterColPosChangedEventArgs : EventArgs { public AfterColPosChangedEventArgs(ColumnHeader[] headers) { ColumnHeaders = headers; } public ColumnHeader[] ColumnHeaders { get; } }
    public class RowScrollRegion { }
    public class ColScrollRegion { }
    public class RowScrollRegionEventArgs : EventArgs { public RowScrollRegionEventArgs(RowScrollRegion r) { RowScrollRegion = r; } public RowScrollRegion RowScrollRegion { get; } }
    public class ColScrollRegionEventArgs : EventArgs { public ColScrollRegionEventArgs(ColScrollRegion r) { ColScrollRegion = r; } public ColScrollRegion ColScrollRegion { get; } }

    /// <summary>
    /// Printing uses only PageHeader, PageFooter and PageHeaderHeight; fitting to pages, clipping,
    /// the appearances, borders and footer height are not used, unlike Infragistics.
    /// </summary>
    public class LogicalPageLayoutInfo
    {
        public ClippingOverride ClippingOverride { get; set; }
        public int FitWidthToPages { get; set; }
        public string PageFooter { get; set; }
        public Appearance PageFooterAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle PageFooterBorderStyle { get; set; }
        public int PageFooterHeight { get; set; }
        public string PageHeader { get; set; }
        public Appearance PageHeaderAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle PageHeaderBorderStyle { get; set; }
        public int PageHeaderHeight { get; set; }
    }
    public class CancelablePrintPreviewEventArgs : CancelEventArgs
    {
        public CancelablePrintPreviewEventArgs(LogicalPageLayoutInfo info, PrintDocument doc, UltraGridLayout layout) { DefaultLogicalPageLayoutInfo = info; PrintDocument = doc; PrintLayout = layout; }
        public LogicalPageLayoutInfo DefaultLogicalPageLayoutInfo { get; }
        public PrintDocument PrintDocument { get; }
        public UltraGridLayout PrintLayout { get; }
    }
    public class CancelableLogicalPrintPageEventArgs : CancelEventArgs
    {
        public CancelableLogicalPrintPageEventArgs(LogicalPageLayoutInfo info, int page) { LogicalPageLayoutInfo = info; LogicalPageNumber = page; }
        public LogicalPageLayoutInfo LogicalPageLayoutInfo { get; }
        public int LogicalPageNumber { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
    public delegate void BeforeRowInsertEventHandler(object sender, BeforeRowInsertEventArgs e);
    public delegate void BeforeSelectChangeEventHandler(object sender, BeforeSelectChangeEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);
    public delegate void ColScrollRegionEventHandler(object sender, ColScrollRegionEventArgs e);
    public delegate void InitializePrintPreviewEventHandler(object sender, CancelablePrintPreviewEventArgs e);
    public delegate void InitializeLogicalPrintPageEventHandler(object sender, CancelableLogicalPrintPageEventArgs e);

    // The grid: a DataGridView showing the first band of its data source.
    public class UltraGridBase : DataGridView, UltraControlBase
    {
        object _source; string _member;
        readonly Dictionary<object, UltraGridRow> _rows = new Dictionary<object, UltraGridRow>();
        UltraGridRow _active;
        bool _binding;
        readonly HashSet<UltraGridRow> _inited = new HashSet<UltraGridRow>();

        public UltraGridBase()
        {
            DisplayLayout = new UltraGridLayout { Grid = this };
            AllowUserToAddRows = false;
            AllowUserToResizeRows = false;
            RowHeadersWidth = 24;
            SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            BackgroundColor = SystemColors.Window;
        }

        public UltraGridLayout DisplayLayout { get; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public AlphaBlendMode AlphaBlendMode { get; set; }
        public ImageList ImageList { get; set; }
        public UpdateMode UpdateMode { get; set; }
        public RowScrollRegion ActiveRowScrollRegion { get; } = new RowScrollRegion();
        public ColScrollRegion ActiveColScrollRegion { get; } = new ColScrollRegion();
        public Selected Selected => new Selected(this);

        // a member the grid picked itself (a DataSet's first table) is no member for the next source
        bool _picked;
        public new object DataSource { get => _source; set => SetDataBinding(value, _picked ? null : _member); }
        public new string DataMember { get => _member; set => SetDataBinding(_source, value); }

        public void SetDataBinding(object dataSource, string dataMember)
        {
            // a DataSet without a member shows its first table
            _picked = dataSource is DataSet set && string.IsNullOrEmpty(dataMember) && set.Tables.Count > 0;
            if (_picked) dataMember = ((DataSet)dataSource).Tables[0].TableName;
            // a list of plain values (numbers, texts) shows as one column, Value
            Type plain = (dataSource as Array)?.GetType().GetElementType();
            if (plain != null && (plain.IsPrimitive || plain == typeof(string)))
            {
                var t = new DataTable();
                t.Columns.Add("Value", plain);
                foreach (object o in (Array)dataSource) t.Rows.Add(o);
                dataSource = t;
            }
            _source = dataSource; _member = dataMember;
            _rows.Clear(); _inited.Clear(); _active = null;
            _binding = true;
            try
            {
                base.DataSource = null;
                // the old member names no list of the new source (a view out of sight would bind the two later)
                base.DataMember = "";
                // the list columns put in place of the bound ones are not the view's own: they go with the old source
                Columns.Clear();
                base.DataSource = dataSource;
                base.DataMember = dataMember ?? "";
            }
            finally { _binding = false; }
            // no data, no layout to initialize
            if (!BuildBands()) return;
            InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
            ShowLayout();
            foreach (UltraGridRow r in Rows) { RaiseInitializeRow(r, false); foreach (UltraGridChildBand cb in r.ChildBands) foreach (UltraGridRow c in cb.Rows) RaiseInitializeRow(c, false); }
            // the second band's view makes its first row current, and so the active row, as it is filled
            ShowChildRows(ActiveRow?.ParentRow ?? ActiveRow);
        }

        // bands from the bound table and the DataSet relations below it
        bool BuildBands()
        {
            DataTable top = TopTable();
            if (top == null) return false;
            var old = new List<UltraGridBand>();
            foreach (UltraGridBand b in DisplayLayout.Bands) old.Add(b);
            DisplayLayout.Bands.Clear();
            var queue = new List<(DataTable t, int parent, DataRelation rel)> { (top, -1, null) };
            for (int q = 0; q < queue.Count; q++)
            {
                var (t, parent, rel) = queue[q];
                int idx = DisplayLayout.Bands.Count;
                // a band laid out for another table is no band of this one
                UltraGridBand band = idx < old.Count && (old[idx].Table == null || old[idx].Key == (rel?.RelationName ?? t.TableName)) ? old[idx] : new UltraGridBand(rel?.RelationName ?? t.TableName, parent);
                if (band.ParentIndex != parent) { var nb = new UltraGridBand(band.Key, parent); foreach (UltraGridColumn c in band.Columns) nb.Columns.Add(c); band = nb; }
                band.Key = rel?.RelationName ?? t.TableName;
                band.Table = t; band.Relation = rel;
                DisplayLayout.Bands.Add(band);
                // the band takes the table's columns; a layout column the table lacks goes, one it has keeps its settings
                band.Columns.KeepOnly(t.Columns);
                foreach (DataColumn dc in t.Columns)
                {
                    UltraGridColumn col = band.Columns.Exists(dc.ColumnName) ? band.Columns[dc.ColumnName] : band.Columns.Add(dc.ColumnName);
                    col.DataType = dc.DataType;
                }
                foreach (DataRelation r in t.ChildRelations) if (queue.Count < 16) queue.Add((r.ChildTable, idx, r));
            }
            return true;
        }

        DataTable TopTable()
        {
            switch (_source)
            {
                case DataTable t: return t;
                case DataView v: return v.Table;
                case DataSet ds: return string.IsNullOrEmpty(_member) ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : ds.Tables.Contains(_member) ? ds.Tables[_member] : null;
                case BindingSource bs: return (bs.List as DataView)?.Table;
            }
            return null;
        }

        // the band-0 data in the order the view shows it
        IEnumerable<(object item, DataRow row)> TopItems()
        {
            if (!_binding && base.DataSource != null && BindingContext != null)
            {
                CurrencyManager cm = null;
                try { cm = (CurrencyManager)BindingContext[base.DataSource, _member ?? ""]; } catch (ArgumentException) { }
                if (cm != null)
                {
                    foreach (object o in cm.List) yield return (o, (o as DataRowView)?.Row);
                    yield break;
                }
            }
            DataTable t = TopTable();
            if (t != null) foreach (DataRowView v in (_source as DataView) ?? t.DefaultView) yield return (v, v.Row);
        }

        UltraGridRow RowFor(UltraGridBand band, DataRow data, object item, UltraGridRow parent)
        {
            object key = (object)data ?? item;
            if (!_rows.TryGetValue(key, out var r) || r.Band != band) _rows[key] = r = new UltraGridRow(this, band, data, parent, item);
            r.ListObject = item;
            return r;
        }

        internal List<UltraGridRow> RowsOf(UltraGridBand band, UltraGridRow parent)
        {
            var list = new List<UltraGridRow>();
            if (parent == null)
            {
                if (band.Index != 0) return list;
                foreach (var (item, row) in TopItems()) if (row == null || row.RowState != DataRowState.Deleted) list.Add(RowFor(band, row, item, null));
                return list;
            }
            if (band.Relation == null || parent.Data == null || parent.Data.RowState == DataRowState.Deleted || parent.Data.RowState == DataRowState.Detached) return list;
            foreach (DataRow c in parent.Data.GetChildRows(band.Relation)) list.Add(RowFor(band, c, c, parent));
            return list;
        }

        public new RowsCollection Rows => new RowsCollection(this, DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null, null);

        UltraGridRow RowOfView(int index)
        {
            if (index < 0 || index >= base.Rows.Count || DisplayLayout.Bands.Count == 0) return null;
            DataGridViewRow vr = base.Rows[index];
            if (vr.IsNewRow) return null;
            object item = vr.DataBoundItem;
            return item == null ? null : RowFor(DisplayLayout.Bands[0], (item as DataRowView)?.Row, item, null);
        }

        int ViewIndexOf(UltraGridRow r)
        {
            if (r == null || r.Band.Index != 0) return -1;
            for (int i = 0; i < base.Rows.Count; i++)
            {
                object item = base.Rows[i].DataBoundItem;
                if (item == r.ListObject || (r.Data != null && (item as DataRowView)?.Row == r.Data)) return i;
            }
            return -1;
        }

        internal DataGridViewCell ViewCell(UltraGridCell cell)
        {
            int i = ViewIndexOf(cell.Row);
            if (i < 0 || !Columns.Contains(cell.Column.Key)) return null;
            return base.Rows[i].Cells[cell.Column.Key];
        }

        public UltraGridRow ActiveRow
        {
            get
            {
                if (_active != null && _active.Data != null && (_active.Data.RowState == DataRowState.Detached || _active.Data.RowState == DataRowState.Deleted)) _active = null;
                return _active ?? (CurrentCell != null ? RowOfView(CurrentCell.RowIndex) : null);
            }
            set
            {
                // A second-band row has no row in this view, so setting it moves no current cell
                // and its own view's current row is left as it is, unlike Infragistics, which
                // makes it current on screen.
                int i = ViewIndexOf(value);
                if (i >= 0)
                {
                    int c = CurrentCell?.ColumnIndex ?? FirstVisibleColumn();
                    if (c >= 0) CurrentCell = base.Rows[i].Cells[c];
                }
                SetActive(value);
            }
        }
        int FirstVisibleColumn() { foreach (DataGridViewColumn c in Columns) if (c.Visible) return c.Index; return -1; }

        void SetActive(UltraGridRow r)
        {
            if (r == _active) return;
            _active = r;
            if (r != null && r.Band.Index == 0) ShowChildRows(r);
            if (r != null) AfterRowActivate?.Invoke(this, EventArgs.Empty);
        }

        public UltraGridCell ActiveCell
        {
            get
            {
                if (CurrentCell == null) return null;
                UltraGridRow r = RowOfView(CurrentCell.RowIndex);
                string key = Columns[CurrentCell.ColumnIndex].DataPropertyName;
                if (string.IsNullOrEmpty(key)) key = Columns[CurrentCell.ColumnIndex].Name;
                return r != null && r.Band.Columns.Exists(key) ? r.Cells[key] : null;
            }
            set
            {
                if (value == null) { CurrentCell = null; return; }
                DataGridViewCell c = ViewCell(value);
                if (c != null && c.Visible) CurrentCell = c;
                SetActive(value.Row);
            }
        }

        public UltraGridRow GetRow(ChildRow which)
        {
            RowsCollection rc = Rows;
            return rc.Count == 0 ? null : which == ChildRow.First ? rc[0] : rc[rc.Count - 1];
        }

        // The selection before the change: what Selected reports while BeforeSelectChange runs.
        List<UltraGridRow> _selezionePrima = new List<UltraGridRow>();
        bool _inSelectChange;

        internal List<UltraGridRow> SelectedGridRows()
        {
            if (_inSelectChange) return new List<UltraGridRow>(_selezionePrima);
            var l = new List<UltraGridRow>();
            foreach (DataGridViewRow vr in SelectedRows) { var r = RowOfView(vr.Index); if (r != null) l.Add(r); }
            l.Sort((a, b) => ViewIndexOf(a).CompareTo(ViewIndexOf(b)));
            return l;
        }

        // writes the edit in progress back to the data; the view's row for new entries, not typed in, is dropped
        public void UpdateData()
        {
            if (IsCurrentCellInEditMode) EndEdit();
            if (_children?.DataSource != null)
            {
                _children.EndEdit();
                _children.BindingContext[_children.DataSource].EndCurrentEdit();
            }
            if (base.DataSource != null && BindingContext != null)
            {
                try
                {
                    BindingManagerBase bm = BindingContext[base.DataSource, _member ?? ""];
                    if (CurrentRow?.IsNewRow != false && bm.Count > 0 && bm.Current is DataRowView v && v.IsNew) bm.CancelCurrentEdit();
                    // the active row's changes pass BeforeRowUpdate, as when the row is left; a cancel keeps them pending
                    else if (RaiseBeforeRowUpdate(CurrentRow != null ? RowOfView(CurrentRow.Index) : null)) bm.EndCurrentEdit();
                }
                catch (ArgumentException) { }
            }
        }

        public bool PerformAction(UltraGridAction action)
        {
            if (CurrentCell == null) return false;
            int r = CurrentCell.RowIndex, c = CurrentCell.ColumnIndex;
            int step = action == UltraGridAction.PrevCellByTab ? -1 : 1;
            if (action == UltraGridAction.NextRow || action == UltraGridAction.PrevRow) { r += action == UltraGridAction.NextRow ? 1 : -1; }
            else if (action == UltraGridAction.ExitEditMode) return EndEdit();
            else if (action == UltraGridAction.EnterEditMode) return BeginEdit(true);
            else
            {
                do { c += step; if (c >= ColumnCount) { c = 0; r++; } else if (c < 0) { c = ColumnCount - 1; r--; } }
                while (r >= 0 && r < RowCount && !Columns[c].Visible);
            }
            if (r < 0 || r >= RowCount) return false;
            CurrentCell = base.Rows[r].Cells[c];
            return true;
        }

        internal void CancelCellEdit() { if (IsCurrentCellInEditMode) base.CancelEdit(); }

        internal void ShowRowActivation(UltraGridRow r)
        {
            int i = ViewIndexOf(r);
            if (i >= 0) base.Rows[i].ReadOnly = r.Activation == Activation.NoEdit || r.Activation == Activation.Disabled;
        }

        internal CellUIElement CellElement(UltraGridCell cell)
        {
            DataGridViewCell c = ViewCell(cell);
            if (c == null) return null;
            Rectangle r = GetCellDisplayRectangle(c.ColumnIndex, c.RowIndex, true);
            return r.IsEmpty ? null : new CellUIElement(r);
        }

        internal void ApplySort(string sort)
        {
            DataView v = null;
            if (base.DataSource != null && BindingContext != null)
                try { v = ((CurrencyManager)BindingContext[base.DataSource, _member ?? ""]).List as DataView; } catch (ArgumentException) { }
            v = v ?? (_source as DataView) ?? TopTable()?.DefaultView;
            if (v != null) v.Sort = sort;
        }

        // ---- the second band: the rows under the active top row, in a view of their own at the bottom ----
        DataGridView _children;
        UltraGridRow _childParent;

        /// <summary>
        /// Bands past the second are never shown, and the second band's rows are not nested under
        /// their parent row as in Infragistics but listed in a view over the lower half of the
        /// grid, for the active top row only.
        /// </summary>
        void ShowChildRows(UltraGridRow parent)
        {
            UltraGridBand b = DisplayLayout.Bands.Count > 1 ? DisplayLayout.Bands[1] : null;
            if (_children == null)
            {
                if (b?.Relation == null) return;
                _children = new DataGridView { AllowUserToAddRows = false, AllowUserToResizeRows = false, RowHeadersWidth = 24, BackgroundColor = SystemColors.Window, BindingContext = new BindingContext() };
                _children.CurrentCellChanged += (s, e) => ChildActivated();
                _children.CellValueChanged += (s, e) => { UltraGridCell c = ChildCell(e.RowIndex, e.ColumnIndex); if (c != null) { AfterCellUpdate?.Invoke(this, new CellEventArgs(c)); RaiseInitializeRow(c.Row, true); } };
                _children.CurrentCellDirtyStateChanged += (s, e) =>
                {
                    UltraGridCell c = _children.IsCurrentCellDirty && _children.CurrentCell != null ? ChildCell(_children.CurrentCell.RowIndex, _children.CurrentCell.ColumnIndex) : null;
                    if (c != null) CellChange?.Invoke(this, new CellEventArgs(c));
                };
                _children.DataError += (s, e) => e.ThrowException = false;
                // its list's changes are taken on this thread; a view bound while out of sight makes its columns later, when it binds
                _children.DataBindingComplete += (s, e) => { TakeListChangesOnOwnThread(_children); ShowChildLayout(); };
                Controls.Add(_children);
                PlaceChildRows();
            }
            _childParent = parent;
            _children.DataSource = b?.Relation != null && parent?.ListObject is DataRowView v ? v.CreateChildView(b.Relation) : null;
            _children.Visible = _children.DataSource != null;
            // (Visible reads false too while the grid itself is out of sight)
            if (_children.DataSource != null) ShowChildLayout();
        }

        // the second band's layout on the columns its view has
        void ShowChildLayout()
        {
            UltraGridBand b = DisplayLayout.Bands.Count > 1 ? DisplayLayout.Bands[1] : null;
            if (b == null) return;
            foreach (UltraGridColumn c in b.Columns)
            {
                if (!_children.Columns.Contains(c.Key)) continue;
                DataGridViewColumn vc = _children.Columns[c.Key];
                vc.Visible = !c.Hidden;
                vc.HeaderText = c.Header.Caption;
                if (c.Width > 0) vc.Width = c.Width;
                vc.ReadOnly = c.CellActivation == Activation.NoEdit || c.CellActivation == Activation.Disabled;
            }
            DefaultableBoolean upd = b.Override.AllowUpdate != DefaultableBoolean.Default ? b.Override.AllowUpdate : DisplayLayout.Override.AllowUpdate;
            _children.ReadOnly = upd == DefaultableBoolean.False;
        }

        void PlaceChildRows() => _children?.SetBounds(0, ClientSize.Height / 2, ClientSize.Width, ClientSize.Height - ClientSize.Height / 2);

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PlaceChildRows();
        }

        UltraGridRow ChildViewRow(int index)
        {
            DataRow d = index >= 0 && index < _children.Rows.Count ? (_children.Rows[index].DataBoundItem as DataRowView)?.Row : null;
            return d == null ? null : RowFor(DisplayLayout.Bands[1], d, d, _childParent);
        }

        UltraGridCell ChildCell(int row, int col)
        {
            UltraGridRow r = ChildViewRow(row);
            return r != null && col >= 0 && r.Band.Columns.Exists(_children.Columns[col].Name) ? r.Cells[_children.Columns[col].Name] : null;
        }

        // a row chosen in the second band becomes the grid's active row
        void ChildActivated()
        {
            UltraGridRow r = _children.CurrentCell != null ? ChildViewRow(_children.CurrentCell.RowIndex) : null;
            if (r == null || r == _active) return;
            if (_active != null) BeforeRowDeactivate?.Invoke(this, new CancelEventArgs());
            BeforeRowActivate?.Invoke(this, new RowEventArgs(r));
            SetActive(r);
            AfterCellActivate?.Invoke(this, EventArgs.Empty);
        }

        // ---- showing the layout on the DataGridView columns ----
        internal void ShowLayout()
        {
            if (DisplayLayout.Bands.Count == 0) return;
            foreach (UltraGridColumn c in DisplayLayout.Bands[0].Columns) ShowColumn(c);
            var ordered = new List<UltraGridColumn>();
            foreach (UltraGridColumn c in DisplayLayout.Bands[0].Columns) if (Columns.Contains(c.Key)) ordered.Add(c);
            ordered.Sort((a, b) => a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition));
            for (int i = 0; i < ordered.Count; i++) { try { Columns[ordered[i].Key].DisplayIndex = i; } catch (InvalidOperationException) { } catch (ArgumentOutOfRangeException) { } }
            // ExtendLastColumn is treated as None here, where Infragistics widens the last column
            // to fill the width.
            AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            ColumnHeadersVisible = DisplayLayout.Bands[0].ColHeadersVisible;
            UltraGridOverride o = DisplayLayout.Override, bo = DisplayLayout.Bands[0].Override;
            DefaultableBoolean upd = bo.AllowUpdate != DefaultableBoolean.Default ? bo.AllowUpdate : o.AllowUpdate;
            ReadOnly = upd == DefaultableBoolean.False;
            DefaultableBoolean del = bo.AllowDelete != DefaultableBoolean.Default ? bo.AllowDelete : o.AllowDelete;
            AllowUserToDeleteRows = del != DefaultableBoolean.False;
            AllowAddNew add = bo.AllowAddNew != AllowAddNew.Default ? bo.AllowAddNew : o.AllowAddNew;
            AllowUserToAddRows = add == AllowAddNew.TemplateOnBottom || add == AllowAddNew.TemplateOnTop;
            DefaultableBoolean sel = bo.RowSelectors != DefaultableBoolean.Default ? bo.RowSelectors : o.RowSelectors;
            RowHeadersVisible = sel != DefaultableBoolean.False;
            SelectType st = bo.SelectTypeRow != SelectType.Default ? bo.SelectTypeRow : o.SelectTypeRow;
            MultiSelect = st != SelectType.Single && st != SelectType.None;
            CellClickAction cca = bo.CellClickAction != CellClickAction.Default ? bo.CellClickAction : o.CellClickAction;
            if (cca == CellClickAction.RowSelect) SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            if (DisplayLayout.Bands[0].SortedColumns.Count > 0) ApplySort(DisplayLayout.Bands[0].SortedColumns.SortString());
        }

        internal void ShowColumn(UltraGridColumn c)
        {
            if (!Columns.Contains(c.Key)) return;
            DataGridViewColumn vc = Columns[c.Key];
            // a column with a value list shows a combo of its items
            if (c.ValueList is ValueList vl && !(vc is DataGridViewComboBoxColumn) && c.Style != ColumnStyle.Editor)
            {
                var cb = new DataGridViewComboBoxColumn
                {
                    CellTemplate = new ListCell(), Name = vc.Name, DataPropertyName = vc.DataPropertyName, DisplayMember = "DisplayText", ValueMember = "DataValue",
                    DataSource = vl.ValueListItems.Cast<ValueListItem>().ToList(), DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                };
                int at = vc.Index;
                Columns.RemoveAt(at); Columns.Insert(at, cb);
                vc = cb;
            }
            else if (c.ValueList is UltraDropDown dd && !(vc is DataGridViewComboBoxColumn) && dd.DataSource != null)
            {
                // without a ValueMember the list's first column is the value; without a DisplayMember the value is shown
                string value = dd.ValueMember ?? (dd.DisplayLayout.Bands.Count > 0 && dd.DisplayLayout.Bands[0].Columns.Count > 0 ? dd.DisplayLayout.Bands[0].Columns[0].Key : null);
                var cb = new DataGridViewComboBoxColumn
                {
                    CellTemplate = new ListCell(), Name = vc.Name, DataPropertyName = vc.DataPropertyName, DisplayMember = dd.DisplayMember ?? value, ValueMember = value,
                    DataSource = dd.DataSource, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing,
                };
                int at = vc.Index;
                Columns.RemoveAt(at); Columns.Insert(at, cb);
                vc = cb;
            }
            vc.Visible = !c.Hidden;
            if (c.CellActivation == Activation.NoEdit || c.CellActivation == Activation.Disabled) vc.ReadOnly = true;
            vc.HeaderText = c.Header.Caption;
            if (c.Width > 0) vc.Width = c.Width;
            if (c.Format != null) vc.DefaultCellStyle.Format = c.Format;
        }

        // a cell editor with a value list becomes a combo cell, a check editor a check box cell
        internal void ShowCellEditor(UltraGridCell cell)
        {
            int i = ViewIndexOf(cell.Row);
            if (i < 0 || !Columns.Contains(cell.Column.Key)) return;
            int ci = Columns[cell.Column.Key].Index;
            DataGridViewCell old = base.Rows[i].Cells[ci];
            DataGridViewCell neu;
            if (cell.Editor?.ValueList is ValueList vl)
            {
                // This combo lists display texts only, so a choice stores the display text as the
                // value, where Infragistics stores the item's DataValue.
                var items = vl.ValueListItems.Cast<ValueListItem>().Select(it => it.DisplayText).ToList();
                string cur = old.Value?.ToString();
                if (cur != null && !items.Contains(cur)) items.Add(cur);
                neu = new DataGridViewComboBoxCell { DataSource = items };
            }
            else if (cell.Editor is CheckEditor)
            {
                // the check box keeps the kind of value the cell holds: bool, "True"/"False" or "S"/"N"
                var cb = new DataGridViewCheckBoxCell();
                if (old.Value is string sv) { bool sn = sv == "S" || sv == "N"; cb.ValueType = typeof(string); cb.TrueValue = sn ? "S" : "True"; cb.FalseValue = sn ? "N" : "False"; }
                neu = cb;
            }
            else if (old is DataGridViewTextBoxCell) return;
            else neu = new DataGridViewTextBoxCell();
            if (old.GetType() == neu.GetType() && !(neu is DataGridViewComboBoxCell)) return;
            if (IsCurrentCellInEditMode && CurrentCell == old) EndEdit();
            try { base.Rows[i].Cells[ci] = neu; } catch (InvalidOperationException) { }
        }

        // ---- events of the grid, raised from the DataGridView's own ----
        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event EventHandler AfterCellActivate;
        public event CellEventHandler AfterCellListCloseUp;
        public event CellEventHandler AfterCellUpdate;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event ColScrollRegionEventHandler AfterColRegionScroll;
        /// <summary>
        /// AfterColRegionSize and AfterRowRegionSize are declared but never raised in this stub.
        /// </summary>
        public event ColScrollRegionEventHandler AfterColRegionSize;
        public event EventHandler AfterEnterEditMode;
        public event EventHandler AfterRowActivate;
        public event RowEventHandler AfterRowCollapsed;
        public event RowEventHandler AfterRowExpanded;
        public event RowEventHandler AfterRowInsert;
        public event RowScrollRegionEventHandler AfterRowRegionScroll;
        public event RowScrollRegionEventHandler AfterRowRegionSize;
        public event RowEventHandler AfterRowResize;
        public event EventHandler AfterRowsDeleted;
        public event CancelEventHandler BeforeCellDeactivate;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CancelEventHandler BeforeEnterEditMode;
        public event RowEventHandler BeforeRowActivate;
        public event CancelEventHandler BeforeRowDeactivate;
        public event BeforeRowInsertEventHandler BeforeRowInsert;
        public event CancelableRowEventHandler BeforeRowUpdate;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event BeforeSelectChangeEventHandler BeforeSelectChange;
        public event CellEventHandler CellChange;
        public event CellEventHandler CellListSelect;
        public event InitializeLogicalPrintPageEventHandler InitializeLogicalPrintPage;
        public event InitializePrintPreviewEventHandler InitializePrintPreview;

        internal void RaiseExpanded(UltraGridRow r, bool expanded) => (expanded ? AfterRowExpanded : AfterRowCollapsed)?.Invoke(this, new RowEventArgs(r));
        internal void RaiseInitializeRow(UltraGridRow r, bool re) { _inited.Add(r); InitializeRow?.Invoke(this, new InitializeRowEventArgs(r, re)); }

        // rows the data gains after binding are initialized as they come
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            if (_binding || DisplayLayout.Bands.Count == 0) return;
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
            {
                UltraGridRow r = RowOfView(i);
                if (r != null && !_inited.Contains(r)) RaiseInitializeRow(r, false);
            }
        }

        internal bool RaiseBeforeRowsDeleted(UltraGridRow[] rows, bool prompt)
        {
            var e = new BeforeRowsDeletedEventArgs(rows, prompt);
            BeforeRowsDeleted?.Invoke(this, e);
            if (e.Cancel) return false;
            if (e.DisplayPromptMsg && MessageBox.Show(this, "Delete " + rows.Length + " row(s)?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return false;
            return true;
        }
        internal void RaiseAfterRowsDeleted() => AfterRowsDeleted?.Invoke(this, EventArgs.Empty);

        // A change of the bound list made on another thread (the SD import deletes the imported files' rows from its
        // worker) is taken on the view's own thread, so that painting never meets a row half removed: Mono's view
        // takes the list's changes in a private handler, which is put behind one that invokes it on that thread.
        static readonly System.Reflection.PropertyInfo ListManager = typeof(DataGridView).GetProperty("DataManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        static readonly System.Reflection.MethodInfo ListChangedOf = typeof(DataGridView).GetMethod("OnListChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        readonly Dictionary<DataGridView, KeyValuePair<CurrencyManager, ListChangedEventHandler>> _listHooks = new Dictionary<DataGridView, KeyValuePair<CurrencyManager, ListChangedEventHandler>>();

        void TakeListChangesOnOwnThread(DataGridView view)
        {
            if (_listHooks.TryGetValue(view, out var old)) old.Key.ListChanged -= old.Value;
            _listHooks.Remove(view);
            if (!(ListManager?.GetValue(view) is CurrencyManager cm) || ListChangedOf == null) return;
            var own = (ListChangedEventHandler)Delegate.CreateDelegate(typeof(ListChangedEventHandler), view, ListChangedOf);
            cm.ListChanged -= own;
            ListChangedEventHandler hook = (s, a) =>
            {
                if (ListManager.GetValue(view) != s) return;
                if (view.InvokeRequired) view.Invoke(own, s, a); else own(s, a);
            };
            cm.ListChanged += hook;
            _listHooks[view] = new KeyValuePair<CurrencyManager, ListChangedEventHandler>(cm, hook);
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            TakeListChangesOnOwnThread(this);
            if (_binding) return;
            ShowLayout();
            foreach (UltraGridRow r in new List<UltraGridRow>(_rows.Values))
            {
                if (r.Activation != Activation.AllowEdit) ShowRowActivation(r);
                foreach (UltraGridCell c in new List<UltraGridCell>(r.Cells.Made)) if (c.HasOwnEditor) ShowCellEditor(c);
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (_binding) return;
            UltraGridRow r = CurrentCell != null ? RowOfView(CurrentCell.RowIndex) : null;
            if (r != null && r != _active)
            {
                BeforeRowActivate?.Invoke(this, new RowEventArgs(r));
                SetActive(r);
            }
            if (CurrentCell != null) AfterCellActivate?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRowValidating(DataGridViewCellCancelEventArgs e)
        {
            base.OnRowValidating(e);
            if (_binding || e.Cancel) return;
            UltraGridRow r = RowOfView(e.RowIndex);
            if (r == null) return;
            if (!RaiseBeforeRowUpdate(r)) { e.Cancel = true; return; }
            var c = new CancelEventArgs();
            BeforeRowDeactivate?.Invoke(this, c);
            e.Cancel = c.Cancel;
        }

        // BeforeRowUpdate for a row whose changes are not committed yet (or whose cell just changed: Mono's view may
        // have written the value through already); false when the handler cancels
        bool RaiseBeforeRowUpdate(UltraGridRow r, bool changed = false)
        {
            if (r?.Data == null || !changed && !r.Data.HasVersion(DataRowVersion.Proposed)) return true;
            var u = new CancelableRowEventArgs(r);
            BeforeRowUpdate?.Invoke(this, u);
            return !u.Cancel;
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            _editing = null;
            base.OnCellBeginEdit(e);
            if (e.Cancel) return;
            var c = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, c);
            e.Cancel = c.Cancel;
            if (!c.Cancel) AfterEnterEditMode?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (_binding || e.Cancel || e.RowIndex < 0) return;
            var d = new CancelEventArgs();
            BeforeCellDeactivate?.Invoke(this, d);
            if (d.Cancel) { e.Cancel = true; return; }
            DataGridViewCell vc = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (!vc.IsInEditMode || Equals(vc.FormattedValue, e.FormattedValue)) return;
            UltraGridCell cell = CellOfView(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            // NewValue is the editor's formatted value (text for a text cell), not the value
            // converted to the column's type as Infragistics passes it.
            var u = new BeforeCellUpdateEventArgs(cell, e.FormattedValue);
            BeforeCellUpdate?.Invoke(this, u);
            if (u.Cancel) { e.Cancel = true; CancelCellEdit(); }
        }

        UltraGridCell CellOfView(int row, int col)
        {
            UltraGridRow r = RowOfView(row);
            if (r == null || col < 0) return null;
            string key = Columns[col].DataPropertyName;
            if (string.IsNullOrEmpty(key)) key = Columns[col].Name;
            return r.Band.Columns.Exists(key) ? r.Cells[key] : null;
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (_binding || e.RowIndex < 0) return;
            UltraGridCell cell = CellOfView(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;
            // a row updated on each cell change is committed through BeforeRowUpdate too
            if ((UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus) && RaiseBeforeRowUpdate(cell.Row, true)) (cell.Row.ListObject as IEditableObject)?.EndEdit();
            AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
            RaiseInitializeRow(cell.Row, true);
        }

        // Mono never reports an edit in progress (no CurrentCellDirtyStateChanged): the editing control's
        // own changes, typed text or a choice from the list, raise the grid's cell change events
        Control _editing;

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            e.Control.TextChanged -= CellEdited;
            if (e.Control is ComboBox box) { box.SelectedIndexChanged -= CellEdited; box.SelectedIndexChanged += CellEdited; }
            else e.Control.TextChanged += CellEdited;
            _editing = e.Control;
        }

        void CellEdited(object sender, EventArgs e)
        {
            if (_binding || CurrentCell == null || sender != _editing) return;
            UltraGridCell cell = CellOfView(CurrentCell.RowIndex, CurrentCell.ColumnIndex);
            if (cell == null) return;
            CellChange?.Invoke(this, new CellEventArgs(cell));
            if (CurrentCell is DataGridViewComboBoxCell)
            {
                IValueList vl = cell.Editor?.ValueList ?? cell.Column.ValueList;
                if (vl != null && EditingControl is ComboBox box) vl.SelectedItemIndex = box.SelectedIndex;
                CellListSelect?.Invoke(this, new CellEventArgs(cell));
                // AfterCellListCloseUp follows every change of the chosen item, not only the
                // closing of the list as in Infragistics.
                AfterCellListCloseUp?.Invoke(this, new CellEventArgs(cell));
            }
        }

        protected override void OnUserDeletingRow(DataGridViewRowCancelEventArgs e)
        {
            base.OnUserDeletingRow(e);
            if (e.Cancel) return;
            var rows = new List<UltraGridRow>();
            foreach (DataGridViewRow vr in SelectedRows) { var r = RowOfView(vr.Index); if (r != null) rows.Add(r); }
            if (rows.Count == 0) { var r = RowOfView(e.Row.Index); if (r != null) rows.Add(r); }
            // The view raises this for each row the user deletes, so with several rows selected
            // BeforeRowsDeleted, and its prompt, comes once per row with all selected rows each
            // time, where Infragistics raises it once.
            if (rows.Count > 0 && !RaiseBeforeRowsDeleted(rows.ToArray(), true)) e.Cancel = true;
        }

        protected override void OnUserDeletedRow(DataGridViewRowEventArgs e)
        {
            base.OnUserDeletedRow(e);
            // AfterRowsDeleted likewise comes once per deleted row, not once per deletion as in
            // Infragistics.
            AfterRowsDeleted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            base.OnUserAddedRow(e);
            // BeforeRowInsert comes after the view has already added the row and its Cancel is not
            // read, unlike Infragistics, where it precedes the insert and can stop it.
            var b = new BeforeRowInsertEventArgs(DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null, null);
            BeforeRowInsert?.Invoke(this, b);
            // The added row is the one before the add-row placeholder (under Mono e.Row is not always that placeholder).
            UltraGridRow r = RowOfView(NewRowIndex - 1);
            if (r != null && b.Band != null)
                foreach (UltraGridColumn c in b.Band.Columns) if (c.DefaultCellValue != null) r.Cells[c.Key].Value = c.DefaultCellValue;
            if (r != null) AfterRowInsert?.Invoke(this, new RowEventArgs(r));
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            List<UltraGridRow> nuova = SelectedGridRows();
            if (!_binding && (nuova.Count > 0 || _selezionePrima.Count > 0))
            {
                _inSelectChange = true;
                // A Cancel set in BeforeSelectChange does not restore the selection, unlike
                // Infragistics, and no AfterSelectChange event follows.
                try { BeforeSelectChange?.Invoke(this, new BeforeSelectChangeEventArgs(typeof(UltraGridRow), new Selected(nuova))); }
                finally { _inSelectChange = false; }
            }
            _selezionePrima = nuova;
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            // The headers passed are always an empty array, where Infragistics lists the moved
            // column headers.
            if (!_binding) AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(new ColumnHeader[0]));
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs(ActiveRowScrollRegion));
            else AfterColRegionScroll?.Invoke(this, new ColScrollRegionEventArgs(ActiveColScrollRegion));
        }

        protected override void OnRowHeightChanged(DataGridViewRowEventArgs e)
        {
            base.OnRowHeightChanged(e);
            UltraGridRow r = RowOfView(e.Row.Index);
            if (r != null) AfterRowResize?.Invoke(this, new RowEventArgs(r));
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            // the row selector image the code sets (an index into ImageList)
            UltraGridRow r = _rows.Count == 0 ? null : RowOfView(e.RowIndex);
            Image img = r?.RowSelectorAppearance.GetImage(ImageList);
            if (img != null && RowHeadersVisible)
                e.Graphics.DrawImage(img, e.RowBounds.Left + 2, e.RowBounds.Top + Math.Max(0, (e.RowBounds.Height - 16) / 2), Math.Min(16, RowHeadersWidth - 4), 16);
        }

        // a value its combo list lacks is shown as it is, not reported in a dialog
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            base.OnDataError(false, e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (UpdateMode == UpdateMode.OnCellChangeOrLostFocus || UpdateMode == UpdateMode.OnRowChangeOrLostFocus) UpdateData();
        }

        // ---- printing through the WinForms print classes ----
        PrintDocument MakeDocument(LogicalPageLayoutInfo info)
        {
            var doc = new PrintDocument { DocumentName = Name };
            int next = 0, page = 0;
            doc.BeginPrint += (s, e) => { next = 0; page = 0; };
            doc.PrintPage += (s, e) =>
            {
                page++;
                var lp = new CancelableLogicalPrintPageEventArgs(info, page);
                InitializeLogicalPrintPage?.Invoke(this, lp);
                next = PrintPage(e, info, next);
                e.HasMorePages = next < base.Rows.Count && !lp.Cancel;
            };
            return doc;
        }

        int PrintPage(PrintPageEventArgs e, LogicalPageLayoutInfo info, int first)
        {
            Graphics g = e.Graphics; Rectangle m = e.MarginBounds; Font f = Font ?? SystemFonts.DefaultFont;
            float y = m.Top, lh = f.GetHeight(g) + 4;
            // The page number mark <#> becomes 1 on every page, where Infragistics writes each
            // page's own number.
            if (!string.IsNullOrEmpty(info.PageHeader)) { g.DrawString(info.PageHeader.Replace("<#>", "1"), f, Brushes.Black, m.Left, y); y += Math.Max(lh, info.PageHeaderHeight); }
            var cols = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            // Columns are scaled down to fit one page width whatever FitWidthToPages holds.
            float total = cols.Sum(c => (float)c.Width), scale = total > m.Width ? m.Width / total : 1f;
            float x = m.Left;
            foreach (var c in cols) { g.DrawString(c.HeaderText, new Font(f, FontStyle.Bold), Brushes.Black, new RectangleF(x, y, c.Width * scale, lh)); x += c.Width * scale; }
            y += lh;
            int i = first;
            float bottom = m.Bottom - (string.IsNullOrEmpty(info.PageFooter) ? 0 : lh);
            // Only the rows of the first band's view are printed; child bands are left out.
            for (; i < base.Rows.Count && y + lh <= bottom; i++)
            {
                if (base.Rows[i].IsNewRow) continue;
                x = m.Left;
                foreach (var c in cols) { g.DrawString(Convert.ToString(base.Rows[i].Cells[c.Index].FormattedValue), f, Brushes.Black, new RectangleF(x, y, c.Width * scale, lh)); x += c.Width * scale; }
                y += lh;
            }
            if (!string.IsNullOrEmpty(info.PageFooter)) g.DrawString(info.PageFooter, f, Brushes.Black, m.Left, m.Bottom - lh);
            return i;
        }

        public void Print() => Print(DisplayLayout);
        /// <summary>
        /// The layout argument is not used: the grid's view as it is on screen is printed.
        /// </summary>
        public void Print(UltraGridLayout layout)
        {
            var info = new LogicalPageLayoutInfo();
            using (PrintDocument doc = MakeDocument(info))
            {
                using (var dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                    if (dlg.ShowDialog(this) == DialogResult.OK) doc.Print();
            }
        }

        public void PrintPreview() => PrintPreview(DisplayLayout);
        public void PrintPreview(UltraGridLayout layout)
        {
            var info = new LogicalPageLayoutInfo();
            using (PrintDocument doc = MakeDocument(info))
            {
                // The layout given reaches only PrintLayout of this event; the preview prints the
                // view as in Print.
                var e = new CancelablePrintPreviewEventArgs(info, doc, layout);
                InitializePrintPreview?.Invoke(this, e);
                if (e.Cancel) return;
                using (var dlg = new PrintPreviewDialog { Document = doc, WindowState = FormWindowState.Maximized })
                    dlg.ShowDialog(this);
            }
        }
    }

    public class UltraGrid : UltraGridBase { }

    // a list column's cell: Mono's combo cell shows a value as it is and takes the chosen text as the value;
    // this one goes through the list's display and value members both ways
    class ListCell : DataGridViewComboBoxCell
    {
        object Map(object v, string from, string to)
        {
            if (v == null || string.IsNullOrEmpty(from) || string.IsNullOrEmpty(to) || from == to) return null;
            foreach (object it in (IList)ListBindingHelper.GetList(DataSource))
            {
                PropertyDescriptorCollection p = TypeDescriptor.GetProperties(it);
                if (Convert.ToString(p[from]?.GetValue(it)) == Convert.ToString(v)) return p[to]?.GetValue(it);
            }
            return null;
        }
        // Mono's editing combo starts on the item chosen last, whatever the cell holds: this one starts on the cell's
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            if (DataGridView.EditingControl is ComboBox box) box.SelectedIndex = box.FindStringExact(Convert.ToString(initialFormattedValue));
        }
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            => Map(value, ValueMember, DisplayMember) ?? base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            => Map(formattedValue, DisplayMember, ValueMember) ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
    }

    // a drop-down list of rows that grid columns take as their value list
    public class UltraDropDown : UltraGridBase, IValueList
    {
        public UltraDropDown() { Visible = false; ReadOnly = true; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public UltraGridRow SelectedRow => ActiveRow;
        public int SelectedItemIndex { get => ActiveRow?.Index ?? -1; set { RowsCollection rc = Rows; ActiveRow = value >= 0 && value < rc.Count ? rc[value] : null; } }
        public int FindStringExact(string text)
        {
            RowsCollection rc = Rows;
            for (int i = 0; i < rc.Count; i++) if (string.Equals(rc[i].Cells[DisplayMember].Text, text, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }
}
