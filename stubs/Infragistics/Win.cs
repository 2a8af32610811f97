// Stand-in for the Infragistics.Win shared types AlnoTia uses (appearance data, enums,
// value lists, embeddable editors): plain data classes written from the callers, no vendor code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Shared
{
    public class SubObjectBase
    {
        public object Tag { get; set; }
    }
}

namespace Infragistics.Win
{
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    public enum AlphaBlendMode { Default, AlphaBlendingEnabled, AlwaysAlphaBlended, Disabled, Enabled, Opaque, Standard }
    public enum GradientStyle { Default, None, BackwardDiagonal, BackwardDiagonalSlim, Elliptical, ForwardDiagonal, GlassTop, GlassTop20, GlassTop37Bright, GlassTop50, Horizontal, Vertical, VerticalBump }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }
    public enum ImageBackgroundOrigin { Default, Container }
    public enum UIElementBorderStyle { Default, None, Dashed, Dotted, Etched, Inset, InsetSoft, Raised, RaisedSoft, Rounded1, Rounded4, Solid }
    public enum UIElementButtonStyle { Default, AutoEditSpin, Borderless, Button3D, ButtonUber, Flat, FlatBorderless, Office2003BorderlessButton, Office2007Button, Office2007CalendarButton, OfficeXPButton, VisualStudio2005Button, WindowsVista, WindowsVistaButton, WindowsXPCommandButton }
    public enum DefaultableBoolean { Default, True, False }
    public enum ButtonDisplayStyle { Always, Never, OnMouseEnter, OnRight, OnRowActivate }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum ScaleImage { Never, Always, OnlyWhenNeeded }
    public enum ToolTipDisplayStyle { Default, BalloonTip, Office2003, Office2007, Office2007RibbonToolTip, Standard, WindowsXP }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public string BoldAsString { get => Bold.ToString(); set => Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value); }
        public DefaultableBoolean Italic { get; set; }
        public string ItalicAsString { get => Italic.ToString(); set => Italic = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value); }
        public DefaultableBoolean Underline { get; set; }
        public string UnderlineAsString { get => Underline.ToString(); set => Underline = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value); }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        // the font these settings give over a base font
        public Font Apply(Font f)
        {
            if (f == null) return null;
            FontStyle st = f.Style;
            if (Bold != DefaultableBoolean.Default) st = Bold == DefaultableBoolean.True ? st | FontStyle.Bold : st & ~FontStyle.Bold;
            if (Italic != DefaultableBoolean.Default) st = Italic == DefaultableBoolean.True ? st | FontStyle.Italic : st & ~FontStyle.Italic;
            if (Underline != DefaultableBoolean.Default) st = Underline == DefaultableBoolean.True ? st | FontStyle.Underline : st & ~FontStyle.Underline;
            if (Name == null && SizeInPoints == 0 && st == f.Style) return f;
            return new Font(Name ?? f.FontFamily.Name, SizeInPoints > 0 ? SizeInPoints : f.SizeInPoints, st);
        }
    }

    // Appearance: the look settings the designer code gives; controls read the ones they can show.
    public class Appearance
    {
        public Appearance() { }
        /// <summary>
        /// The key is ignored in this stub, so an appearance built this way keeps no key, unlike
        /// Infragistics, where this constructor gives the appearance that key so it can be found by
        /// key in an appearances collection.
        /// </summary>
        public Appearance(string key) { }
        public event EventHandler Changed;
        void Set<T>(ref T field, T value) { field = value; Changed?.Invoke(this, EventArgs.Empty); }
        Color _backColor = Color.Empty, _foreColor = Color.Empty;
        object _image;
        public Color BackColor { get => _backColor; set => Set(ref _backColor, value); }
        public Color ForeColor { get => _foreColor; set => Set(ref _foreColor, value); }
        public object Image { get => _image; set => Set(ref _image, value); }
        public int AlphaLevel { get; set; }
        public Color BackColor2 { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BackColorDisabled2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public Color BorderColor3DBase { get; set; }
        public Cursor Cursor { get; set; }
        public FontData FontData { get; } = new FontData();
        public Alpha ForegroundAlpha { get; set; }
        public Alpha ImageAlpha { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundOrigin ImageBackgroundOrigin { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public HAlign TextHAlign { get; set; }
        public string TextHAlignAsString { get => TextHAlign.ToString(); set => TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value); }
        public VAlign TextVAlign { get; set; }
        public string TextVAlignAsString { get => TextVAlign.ToString(); set => TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value); }
        public Alpha ThemedElementAlpha { get; set; }

        // the image this appearance names: an Image, or an index/key into the given list
        public Image GetImage(ImageList list)
        {
            if (_image is Image img) return img;
            if (list == null || _image == null) return null;
            if (_image is int i) return i >= 0 && i < list.Images.Count ? list.Images[i] : null;
            if (_image is string k) return list.Images.ContainsKey(k) ? list.Images[k] : null;
            return null;
        }

        public ContentAlignment TextAlign
        {
            get
            {
                int h = TextHAlign == HAlign.Center ? 1 : TextHAlign == HAlign.Right ? 2 : 0;
                int v = TextVAlign == VAlign.Middle ? 1 : TextVAlign == VAlign.Bottom ? 2 : 0;
                return (ContentAlignment)(1 << (v * 4 + h));
            }
        }
    }

    public class Margins
    {
        public int Bottom { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
    }

    // a list of values shown by display text (grid columns, cell editors)
    public interface IValueList
    {
        int FindStringExact(string text);
        int SelectedItemIndex { get; set; }
    }

    public class ValueListItem : Infragistics.Shared.SubObjectBase
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public override string ToString() => DisplayText ?? DataValue?.ToString();
    }

    public class ValueListItemsCollection : IEnumerable
    {
        readonly List<ValueListItem> _items = new List<ValueListItem>();
        public ValueListItem this[int index] => _items[index];
        public int Count => _items.Count;
        public ValueListItem Add(object dataValue) => Add(dataValue, dataValue?.ToString());
        public ValueListItem Add(object dataValue, string displayText) { var it = new ValueListItem(dataValue, displayText); _items.Add(it); return it; }
        public ValueListItem Add(ValueListItem item) { _items.Add(item); return item; }
        public void AddRange(ValueListItem[] items) => _items.AddRange(items);
        public void Clear() => _items.Clear();
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    public class ValueList : Infragistics.Shared.SubObjectBase, IValueList
    {
        public ValueList() { }
        public ValueList(string key) { Key = key; }
        public string Key { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public int SelectedItemIndex { get; set; } = -1;
        public int FindStringExact(string text)
        {
            for (int i = 0; i < ValueListItems.Count; i++)
                if (string.Equals(ValueListItems[i].DisplayText, text, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
    }

    // Embeddable editors: what a grid cell edits its value with (a grid cell shows a combo for a value list, a check box for a CheckEditor).
    public interface IEditorOwner
    {
        Infragistics.Win.UltraWinEditors.DefaultEditorOwnerSettings Settings { get; }
    }

    public abstract class EmbeddableEditorBase
    {
        protected EmbeddableEditorBase(IEditorOwner owner) { Owner = owner; }
        public IEditorOwner Owner { get; }
        public object Value { get; set; }
        public IValueList ValueList => Owner?.Settings?.ValueList;
    }
    public class EditorWithText : EmbeddableEditorBase { public EditorWithText(IEditorOwner owner) : base(owner) { } }
    public class EditorWithMask : EditorWithText { public EditorWithMask(IEditorOwner owner) : base(owner) { } }
    public class EditorWithCombo : EditorWithText { public EditorWithCombo(IEditorOwner owner) : base(owner) { } }
    public class DateTimeEditor : EditorWithMask { public DateTimeEditor(IEditorOwner owner) : base(owner) { } }
    public class ColorPickerEditor : EditorWithCombo { public ColorPickerEditor(IEditorOwner owner) : base(owner) { } }
    public class FontNameEditor : EditorWithCombo { public FontNameEditor(IEditorOwner owner) : base(owner) { } }
    public class OptionSetEditor : EmbeddableEditorBase { public OptionSetEditor(IEditorOwner owner) : base(owner) { } }
    public class CheckEditor : EmbeddableEditorBase
    {
        public CheckEditor(IEditorOwner owner) : base(owner) { }
        public bool ThreeState { get; set; }
        public delegate void BeforeCheckStateChangedHandler(object sender, CancelEventArgs e);
    }

    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
        public BeforeExitEditModeEventArgs(bool forceExit, bool applyChanges) { ForceExit = forceExit; ApplyChanges = applyChanges; }
        public bool ForceExit { get; }
        public bool ApplyChanges { get; }
    }
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);
}
