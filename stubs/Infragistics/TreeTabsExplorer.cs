// Stand-in for the Infragistics tree, tab control and explorer bar AlnoTia uses:
// UltraTree on TreeView, UltraTabControl on TabControl, UltraExplorerBar as a panel of group
// headers, item links and group containers raising ItemClick / group events. Written from the
// callers, no vendor code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinTree
{
    public enum SortType { Default, None, Ascending, Descending }
    public enum SelectType { Default, None, Single, Extended }

    // the name some callers give the tree's appearance
    public class Appearance : Infragistics.Win.Appearance { }

    /// <summary>
    /// Of all these appearances only the Image of a node's own NodeAppearance reaches the screen;
    /// the selected and hot-tracking appearances, SelectionType and the other settings are stored
    /// and never applied, unlike the Infragistics tree, which draws with them.
    /// </summary>
    public class Override
    {
        internal event EventHandler ImageChanged;
        Infragistics.Win.Appearance _node;
        public Override() { NodeAppearance = new Infragistics.Win.Appearance(); }
        public Infragistics.Win.Appearance NodeAppearance
        {
            get => _node;
            set { _node = value; if (value != null) value.Changed += (s, e) => ImageChanged?.Invoke(this, e); ImageChanged?.Invoke(this, EventArgs.Empty); }
        }
        public Infragistics.Win.Appearance SelectedNodeAppearance { get; set; } = new Infragistics.Win.Appearance();
        public Infragistics.Win.Appearance HotTrackingNodeAppearance { get; set; } = new Infragistics.Win.Appearance();
        public SortType Sort { get; set; }
        public SelectType SelectionType { get; set; }
    }

    public class UltraTreeNode : TreeNode
    {
        bool _visible = true;
        TreeNodesCollection _hiddenIn;
        int _hiddenAt;
        public UltraTreeNode() { Init(); }
        public UltraTreeNode(string key, string text) : base(text) { Name = key; Init(); }
        void Init()
        {
            Nodes = new TreeNodesCollection(base.Nodes, null);
            Override.ImageChanged += (s, e) => ShowImage();
        }
        void ShowImage()
        {
            // The image comes only from the node's own Override, so an image set on the tree's or
            // a collection's Override shows on no node here, whereas UltraTree lets nodes take
            // appearances from those Overrides too.
            object img = Override.NodeAppearance?.Image;
            if (img is int i) { ImageIndex = i; SelectedImageIndex = i; }
            else if (img is string k) { ImageKey = k; SelectedImageKey = k; }
        }
        public string Key { get => Name; set => Name = value; }
        public object DataKey { get; set; }
        public Override Override { get; } = new Override();
        public new TreeNodesCollection Nodes { get; private set; }
        public new UltraTreeNode Parent => base.Parent as UltraTreeNode;
        public bool Expanded { get => IsExpanded; set { if (value) Expand(); else Collapse(); } }
        public bool Selected
        {
            get => TreeView != null && TreeView.SelectedNode == this;
            set { if (TreeView != null) { if (value) TreeView.SelectedNode = this; else if (TreeView.SelectedNode == this) TreeView.SelectedNode = null; } }
        }
        // a TreeView node cannot be hidden: a hidden node leaves the view, its collection keeps it
        // (Contains, Exists, [key]) and it comes back at its place when shown again
        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                if (!value)
                {
                    TreeNodesCollection owner = Parent?.Nodes ?? (TreeView as UltraTree)?.Nodes;
                    if (owner == null) return;
                    _visible = false; _hiddenIn = owner; _hiddenAt = Index;
                    owner.Hidden.Add(this); base.Remove();
                }
                else
                {
                    _visible = true;
                    if (_hiddenIn != null) { _hiddenIn.Hidden.Remove(this); _hiddenIn.Insert(_hiddenAt, this); _hiddenIn = null; }
                }
            }
        }
    }

    public class TreeNodesCollection : IEnumerable
    {
        readonly System.Windows.Forms.TreeNodeCollection _nodes;
        readonly UltraTree _tree;
        internal TreeNodesCollection(System.Windows.Forms.TreeNodeCollection nodes, UltraTree tree) { _nodes = nodes; _tree = tree; }
        public Override Override { get; } = new Override();
        internal readonly List<UltraTreeNode> Hidden = new List<UltraTreeNode>();
        internal void Insert(int at, UltraTreeNode n) => _nodes.Insert(Math.Min(at, _nodes.Count), n);
        /// <summary>
        /// Count, the int indexer and enumeration cover only the nodes in the view, so a node with
        /// Visible false drops out of them while the key indexer, Exists and Contains still find
        /// it; in UltraTree a hidden node stays in its Nodes collection for every member.
        /// </summary>
        public int Count => _nodes.Count;
        public UltraTreeNode this[int index] => (UltraTreeNode)_nodes[index];
        public UltraTreeNode this[string key] => (UltraTreeNode)_nodes[key] ?? Hidden.Find(n => n.Name == key);
        public UltraTreeNode Add(string key, string text) => Add(new UltraTreeNode(key, text));
        public UltraTreeNode Add(string key) => Add(new UltraTreeNode(key, key));
        public UltraTreeNode Add(UltraTreeNode node)
        {
            // Only Ascending on this collection's own Override has an effect, and only on the node
            // being added; Descending, the tree's Override.Sort and a Sort changed after nodes
            // exist leave the order as is here, unlike UltraTree, which keeps its nodes sorted
            // either way.
            if (Override.Sort == SortType.Ascending)
            {
                int i = 0;
                while (i < _nodes.Count && string.Compare(_nodes[i].Text, node.Text, StringComparison.CurrentCulture) <= 0) i++;
                _nodes.Insert(i, node);
            }
            else _nodes.Add(node);
            return node;
        }
        public bool Exists(string key) => _nodes.ContainsKey(key) || Hidden.Exists(n => n.Name == key);
        public bool Contains(UltraTreeNode node) => _nodes.Contains(node) || Hidden.Contains(node);
        public void Remove(UltraTreeNode node) { _nodes.Remove(node); Hidden.Remove(node); }
        public void Clear() { _nodes.Clear(); Hidden.Clear(); }
        public IEnumerator GetEnumerator() => _nodes.GetEnumerator();
    }

    public class SelectedNodesCollection : IEnumerable
    {
        readonly List<UltraTreeNode> _l = new List<UltraTreeNode>();
        readonly UltraTree _tree;
        internal SelectedNodesCollection(UltraTree tree, UltraTreeNode node) { _tree = tree; if (node != null) _l.Add(node); }
        public int Count => _l.Count;
        public UltraTreeNode this[int index] => _l[index];
        public void Clear() { if (_tree != null) _tree.SelectedNode = null; _l.Clear(); }
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections) { NewSelections = newSelections; }
        public SelectedNodesCollection NewSelections { get; }
    }
    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    public class UltraTree : TreeView, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public UltraTree()
        {
            Nodes = new TreeNodesCollection(base.Nodes, this);
            HideSelection = false;
        }
        public new TreeNodesCollection Nodes { get; }
        public Infragistics.Win.Appearance Appearance { get; set; } = new Infragistics.Win.Appearance();
        public Override Override { get; set; } = new Override();
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        /// <summary>
        /// The collection is built anew on each read and holds at most the one node TreeView has
        /// selected, so SelectionType Extended changes nothing here, unlike UltraTree, which can
        /// hold many selected nodes.
        /// </summary>
        public SelectedNodesCollection SelectedNodes => new SelectedNodesCollection(this, SelectedNode as UltraTreeNode);
        public UltraTreeNode ActiveNode { get => SelectedNode as UltraTreeNode; set => SelectedNode = value; }
        public UltraTreeNode GetNodeByKey(string key)
        {
            // TreeNodeCollection.Find matches node names through the whole tree but only among
            // nodes in the view, so a node hidden through Visible is not found here, though
            // UltraTree returns it.
            TreeNode[] found = base.Nodes.Find(key, true);
            return found.Length > 0 ? (UltraTreeNode)found[0] : null;
        }
        public new event BeforeNodeSelectEventHandler BeforeSelect;
        public new event AfterNodeSelectEventHandler AfterSelect;
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            var a = new BeforeSelectEventArgs(new SelectedNodesCollection(null, e.Node as UltraTreeNode));
            BeforeSelect?.Invoke(this, a);
            if (a.Cancel) e.Cancel = true;
        }
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterSelect?.Invoke(this, new SelectEventArgs(new SelectedNodesCollection(null, e.Node as UltraTreeNode)));
        }
    }
}

namespace Infragistics.Win.AppStyling
{
    internal static class Placeholder { }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    internal static class Placeholder { }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabCloseButtonVisibility { Default, Never, Always }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, Excel, MaterialBack, VisualStudio2005, WindowsXPCommand }

    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : Panel { }

    public class UltraTab
    {
        string _text, _key;
        UltraTabPageControl _page;
        public UltraTab() { }
        public UltraTab(string key, string text) { _key = key; _text = text; }
        public string Key { get => _key; set => _key = value; }
        public string Text { get => _text; set { _text = value; if (_page != null) _page.Text = value; } }
        public UltraTabPageControl TabPage
        {
            get => _page;
            set { _page = value; if (value != null) { value.Tab = this; if (_text != null) value.Text = _text; } }
        }
        public int Index { get; internal set; }
    }

    public class UltraTabsCollection : IEnumerable
    {
        readonly UltraTabControl _owner;
        readonly List<UltraTab> _l = new List<UltraTab>();
        internal UltraTabsCollection(UltraTabControl owner) { _owner = owner; }
        public int Count => _l.Count;
        public UltraTab this[int index] => _l[index];
        public UltraTab this[string key] => _l.Find(t => t.Key == key);
        public UltraTab Add(string key, string text) { var t = new UltraTab(key, text) { TabPage = new UltraTabPageControl() }; AddRange(new[] { t }); return t; }
        public void AddRange(UltraTab[] tabs)
        {
            foreach (var t in tabs)
            {
                t.Index = _l.Count;
                _l.Add(t);
                if (t.TabPage == null) t.TabPage = new UltraTabPageControl();
                _owner.AddPage(t.TabPage);
            }
        }
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previous, UltraTab tab) { PreviousSelectedTab = previous; Tab = tab; }
        public UltraTab PreviousSelectedTab { get; }
        public UltraTab Tab { get; }
    }
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    // pages join the TabControl in the order of Tabs; the designer's Controls.Add of a page only
    // gives it its parent-to-be, the shared-controls page stays out of the tab strip
    public class UltraTabControl : TabControl, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        UltraTab _previous;
        bool _adding;
        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SelectedIndexChanged += (s, e) =>
            {
                UltraTab now = SelectedTab;
                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(_previous, now));
                _previous = now;
            };
        }
        public UltraTabsCollection Tabs { get; }
        /// <summary>
        /// Style, UseFlatMode, UseOsThemes and these appearances are only stored; the tabs are
        /// drawn as a plain TabControl draws them, not in the chosen style as UltraTabControl
        /// would.
        /// </summary>
        public new Appearance Appearance { get; set; } = new Appearance();
        public Appearance ActiveTabAppearance { get; set; } = new Appearance();
        public Appearance ClientAreaAppearance { get; set; } = new Appearance();
        public Appearance SelectedTabAppearance { get; set; } = new Appearance();
        public Color BackColorInternal { get => BackColor; set => BackColor = value; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        public UltraTabControlStyle Style { get; set; }
        public Size TabPadding { get => new Size(Padding.X, Padding.Y); set => Padding = new Point(value.Width, value.Height); }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public new UltraTab SelectedTab
        {
            get => (base.SelectedTab as UltraTabPageControl)?.Tab;
            set { if (value?.TabPage != null) base.SelectedTab = value.TabPage; }
        }
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        internal void AddPage(TabPage page)
        {
            _adding = true;
            try { TabPages.Add(page); } finally { _adding = false; }
            if (_previous == null) _previous = SelectedTab;
        }
        protected override Control.ControlCollection CreateControlsInstance() => new PageCollection(this);
        class PageCollection : TabControl.ControlCollection
        {
            readonly UltraTabControl _owner;
            public PageCollection(UltraTabControl owner) : base(owner) { _owner = owner; }
            public override void Add(Control value)
            {
                if (_owner._adding) base.Add(value);
                // pages wait for their tab; the shared page is not shown
            }
        }
    }
}

namespace Infragistics.Win.UltraWinExplorerBar
{
    public enum GroupStyle { Default, ControlContainer, LargeImages, SmallImages, OutlookNavigationPane }
    public enum ItemHotTrackStyle { Default, AppearanceAndEmbellishment, Underlined }
    public enum ItemStyle { Default, Button, Download, Link, Label }
    public enum SeparatorStyle { Default, None, Dotted, DottedLine, Line }
    public enum UltraExplorerBarStyle { ExplorerBar, ExplorerBarFullWidth, Listbar, OutlookNavigationPane, VisualStudio2005Toolbox }
    public enum UltraExplorerBarViewStyle { Default, OutlookExpress, OutlookNavigationPaneWord2007, Office2003, Office2007 }

    public class AppearancesSmall
    {
        public Appearance ActiveAppearance { get; set; } = new Appearance();
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance HeaderHotTrackAppearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
        public Appearance ItemAreaAppearance { get; set; } = new Appearance();
    }
    public class AppearancesLarge
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance HotTrackAppearance { get; set; } = new Appearance();
    }

    public class UltraExplorerBarGroupSettings
    {
        public DefaultableBoolean AllowDrag { get; set; }
        public DefaultableBoolean AllowEdit { get; set; }
        public DefaultableBoolean AllowItemDrop { get; set; }
        public DefaultableBoolean AllowItemUncheck { get; set; }
        public AppearancesLarge AppearancesLarge { get; } = new AppearancesLarge();
        public AppearancesSmall AppearancesSmall { get; } = new AppearancesSmall();
        public UIElementBorderStyle BorderStyleItemArea { get; set; }
        public int ContainerHeight { get; set; }
        public UIElementButtonStyle HeaderButtonStyle { get; set; }
        public DefaultableBoolean HeaderVisible { get; set; }
        public DefaultableBoolean HotTracking { get; set; }
        public Margins ItemAreaInnerMargins { get; } = new Margins();
        public Margins ItemAreaOuterMargins { get; } = new Margins();
        public DefaultableBoolean NavigationAllowHide { get; set; }
        public DefaultableBoolean ShowExpansionIndicator { get; set; }
        public GroupStyle Style { get; set; }
    }

    public class UltraExplorerBarItemSettings
    {
        public AppearancesSmall AppearancesSmall { get; } = new AppearancesSmall();
        public int Height { get; set; }
        public UIElementBorderStyle HotTrackBorderStyle { get; set; }
        public ItemHotTrackStyle HotTrackStyle { get; set; }
        public DefaultableBoolean HotTracking { get; set; }
        public int Indent { get; set; }
        public DefaultableBoolean ReserveImageSpace { get; set; }
        public SeparatorStyle SeparatorStyle { get; set; }
        public ItemStyle Style { get; set; }
        public DefaultableBoolean UseDefaultImage { get; set; }
    }

    public class UltraExplorerBarItem
    {
        internal readonly LinkLabel Link = new LinkLabel { AutoSize = false, LinkBehavior = LinkBehavior.HoverUnderline };
        bool _visible = true;
        public UltraExplorerBarItem()
        {
            Link.Click += (s, e) => Group?.Bar?.OnItemClick(this);
        }
        public UltraExplorerBarItem(string key, string text) : this() { Key = key; Text = text; }
        public string Key { get; set; }
        public string Text { get => Link.Text; set => Link.Text = value; }
        public bool Visible { get => _visible; set { _visible = value; Group?.Bar?.PerformLayout(); } }
        public UltraExplorerBarItemSettings Settings { get; } = new UltraExplorerBarItemSettings();
        public UltraExplorerBarGroup Group { get; internal set; }
        public object Tag { get; set; }
    }

    public class UltraExplorerBarItemsCollection : IEnumerable
    {
        readonly UltraExplorerBarGroup _group;
        readonly List<UltraExplorerBarItem> _l = new List<UltraExplorerBarItem>();
        internal UltraExplorerBarItemsCollection(UltraExplorerBarGroup group) { _group = group; }
        // Keys of groups and items are found regardless of case ("Net" finds the group "NET").
        internal static bool SameKey(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        public int Count => _l.Count;
        public UltraExplorerBarItem this[int index] => _l[index];
        public UltraExplorerBarItem this[string key] => _l.Find(i => SameKey(i.Key, key)) ?? throw new KeyNotFoundException(key);
        public bool Exists(string key) => _l.Exists(i => SameKey(i.Key, key));
        public UltraExplorerBarItem Add(string key, string text) { var it = new UltraExplorerBarItem(key, text); AddRange(new[] { it }); return it; }
        public void AddRange(UltraExplorerBarItem[] items)
        {
            foreach (var it in items) { it.Group = _group; _l.Add(it); _group.Bar?.Attach(it); }
            _group.Bar?.PerformLayout();
        }
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class UltraExplorerBarGroup
    {
        internal readonly Button Header = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft };
        bool _visible = true;
        internal bool Expanded = true;
        Control _container;
        public UltraExplorerBarGroup()
        {
            Items = new UltraExplorerBarItemsCollection(this);
            Header.Click += (s, e) => Bar?.OnHeaderClick(this);
        }
        public UltraExplorerBarGroup(string key, string text) : this() { Key = key; Text = text; }
        public string Key { get; set; }
        public string Text { get => Header.Text; set => Header.Text = value; }
        public bool Visible { get => _visible; set { _visible = value; Bar?.PerformLayout(); } }
        public UltraExplorerBarItemsCollection Items { get; }
        public UltraExplorerBarGroupSettings Settings { get; } = new UltraExplorerBarGroupSettings();
        public UltraExplorerBarItemSettings ItemSettings { get; } = new UltraExplorerBarItemSettings();
        public Control Container { get => _container; set { _container = value; Bar?.PerformLayout(); } }
        public UltraExplorerBar Bar { get; internal set; }
        public int Index => Bar == null ? -1 : Bar.Groups.IndexOf(this);
        public object Tag { get; set; }
        public bool Selected
        {
            get => Bar != null && Bar.SelectedGroup == this;
            set { if (value && Bar != null) Bar.SelectedGroup = this; }
        }
    }

    public class UltraExplorerBarGroupsCollection : IEnumerable
    {
        readonly UltraExplorerBar _bar;
        readonly List<UltraExplorerBarGroup> _l = new List<UltraExplorerBarGroup>();
        internal UltraExplorerBarGroupsCollection(UltraExplorerBar bar) { _bar = bar; }
        public int Count => _l.Count;
        public UltraExplorerBarGroup this[int index] => _l[index];
        public UltraExplorerBarGroup this[string key] => _l.Find(g => UltraExplorerBarItemsCollection.SameKey(g.Key, key)) ?? throw new KeyNotFoundException(key);
        public bool Exists(string key) => _l.Exists(g => UltraExplorerBarItemsCollection.SameKey(g.Key, key));
        public int IndexOf(UltraExplorerBarGroup g) => _l.IndexOf(g);
        public UltraExplorerBarGroup Add(string key, string text) { var g = new UltraExplorerBarGroup(key, text); AddRange(new[] { g }); return g; }
        public void AddRange(UltraExplorerBarGroup[] groups)
        {
            foreach (var g in groups)
            {
                g.Bar = _bar; _l.Add(g);
                _bar.Attach(g);
            }
            _bar.PerformLayout();
        }
        public IEnumerator GetEnumerator() => _l.GetEnumerator();
    }

    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(UltraExplorerBarItem item) { Item = item; }
        public UltraExplorerBarItem Item { get; }
    }
    public class GroupEventArgs : EventArgs
    {
        public GroupEventArgs(UltraExplorerBarGroup group) { Group = group; }
        public UltraExplorerBarGroup Group { get; }
    }
    public class CancelableGroupEventArgs : CancelEventArgs
    {
        public CancelableGroupEventArgs(UltraExplorerBarGroup group) { Group = group; }
        public UltraExplorerBarGroup Group { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemEventArgs e);
    public delegate void GroupCollapsedEventHandler(object sender, GroupEventArgs e);
    public delegate void GroupExpandedEventHandler(object sender, GroupEventArgs e);
    public delegate void SelectedGroupChangedEventHandler(object sender, GroupEventArgs e);
    public delegate void SelectedGroupChangingEventHandler(object sender, CancelableGroupEventArgs e);
    public delegate void ActiveGroupChangingEventHandler(object sender, CancelableGroupEventArgs e);

    public class UltraExplorerBarContainerControl : Panel { }

    // groups stacked top to bottom: a header button, then the group's item links or its container.
    // Listbar style shows only the selected group's body; the other styles expand/collapse on a header click.
    public class UltraExplorerBar : Panel, UltraControlBase, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        /// <summary>
        /// Headers always take this fixed height; apart from the choice between Listbar and the
        /// rest, Style, ViewStyle, ImageListSmall, HeaderVisible and the appearance settings are
        /// stored but never used in layout or drawing, unlike the Infragistics bar, which draws by
        /// them.
        /// </summary>
        const int HeaderHeight = 26;
        UltraExplorerBarGroup _selected;
        public UltraExplorerBar()
        {
            Groups = new UltraExplorerBarGroupsCollection(this);
            AutoScroll = true;
        }
        public UltraExplorerBarGroupsCollection Groups { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public new UIElementBorderStyle BorderStyle { get; set; }
        public UltraExplorerBarGroupSettings GroupSettings { get; } = new UltraExplorerBarGroupSettings();
        public UltraExplorerBarItemSettings ItemSettings { get; } = new UltraExplorerBarItemSettings();
        public ImageList ImageListSmall { get; set; }
        public Margins Margins { get; } = new Margins();
        public Infragistics.Win.UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
        public bool ShowDefaultContextMenu { get; set; }
        public UltraExplorerBarStyle Style { get; set; }
        public UltraExplorerBarViewStyle ViewStyle { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public event ItemClickEventHandler ItemClick;
        public event GroupCollapsedEventHandler GroupCollapsed;
        public event GroupExpandedEventHandler GroupExpanded;
        public event SelectedGroupChangedEventHandler SelectedGroupChanged;
        public event SelectedGroupChangingEventHandler SelectedGroupChanging;
        public event ActiveGroupChangingEventHandler ActiveGroupChanging;

        public UltraExplorerBarGroup SelectedGroup
        {
            get => _selected ?? (Style == UltraExplorerBarStyle.Listbar ? FirstVisible() : null);
            set
            {
                if (value == _selected) return;
                var c = new CancelableGroupEventArgs(value);
                SelectedGroupChanging?.Invoke(this, c);
                if (!c.Cancel) ActiveGroupChanging?.Invoke(this, c);
                if (c.Cancel) return;
                _selected = value;
                PerformLayout();
                SelectedGroupChanged?.Invoke(this, new GroupEventArgs(value));
            }
        }
        UltraExplorerBarGroup FirstVisible() { foreach (UltraExplorerBarGroup g in Groups) if (g.Visible) return g; return null; }

        internal void Attach(UltraExplorerBarGroup g)
        {
            Controls.Add(g.Header);
            foreach (UltraExplorerBarItem it in g.Items) Attach(it);
        }
        internal void Attach(UltraExplorerBarItem it) { if (!Controls.Contains(it.Link)) Controls.Add(it.Link); }

        internal void OnItemClick(UltraExplorerBarItem it) => ItemClick?.Invoke(this, new ItemEventArgs(it));

        internal void OnHeaderClick(UltraExplorerBarGroup g)
        {
            if (Style == UltraExplorerBarStyle.Listbar) { SelectedGroup = g; return; }
            g.Expanded = !g.Expanded;
            PerformLayout();
            if (g.Expanded) GroupExpanded?.Invoke(this, new GroupEventArgs(g));
            else GroupCollapsed?.Invoke(this, new GroupEventArgs(g));
        }

        bool Open(UltraExplorerBarGroup g) => Style == UltraExplorerBarStyle.Listbar ? g == SelectedGroup : g.Expanded;

        int BodyHeight(UltraExplorerBarGroup g, int rest)
        {
            if (g.Container != null)
            {
                int h = g.Settings.ContainerHeight > 0 ? g.Settings.ContainerHeight : GroupSettings.ContainerHeight;
                return Style == UltraExplorerBarStyle.Listbar || h <= 0 ? Math.Max(rest, h) : h;
            }
            int n = 0;
            foreach (UltraExplorerBarItem it in g.Items) if (it.Visible) n++;
            return n * ItemHeight + 6;
        }
        int ItemHeight => ItemSettings.Height > 0 ? ItemSettings.Height : 22;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int visible = 0;
            foreach (UltraExplorerBarGroup g in Groups) if (g.Visible) visible++;
            int rest = Height - Margins.Top - Margins.Bottom - visible * HeaderHeight;
            // leave room for the vertical scroll bar when the groups are taller than the bar
            int total = Margins.Top + Margins.Bottom;
            foreach (UltraExplorerBarGroup g in Groups) if (g.Visible) total += HeaderHeight + (Open(g) ? BodyHeight(g, rest) : 0);
            int width = Width - Margins.Left - Margins.Right - (total > Height ? SystemInformation.VerticalScrollBarWidth : 0) - 4;
            int y = Margins.Top + AutoScrollPosition.Y;
            foreach (UltraExplorerBarGroup g in Groups)
            {
                bool open = g.Visible && Open(g);
                g.Header.Visible = g.Visible;
                if (g.Visible) { g.Header.SetBounds(Margins.Left, y, width, HeaderHeight); y += HeaderHeight; }
                if (g.Container != null)
                {
                    g.Container.Visible = open;
                    if (open) { int h = BodyHeight(g, rest); g.Container.SetBounds(Margins.Left, y, width, h); y += h; }
                }
                int iy = y + 3;
                foreach (UltraExplorerBarItem it in g.Items)
                {
                    bool show = open && it.Visible && g.Container == null;
                    it.Link.Visible = show;
                    if (show) { it.Link.SetBounds(Margins.Left + 8, iy, width - 8, ItemHeight); iy += ItemHeight; }
                }
                if (open && g.Container == null) y += BodyHeight(g, rest);
            }
        }
    }
}
