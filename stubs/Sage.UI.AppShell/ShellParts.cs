// Stand-in for the desktop shell (a host program, not rebuilt): its menu bar, tool bar, status bar,
// image manager, task bar, content windows, catalog and running-task registry, over plain WinForms
// controls. A menu item or tool-bar item sends its message ID on the shell's local message board,
// with the item as attachment; a parent menu sends its popup message ID when it opens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Sage.Configuration;
using Stubs;

namespace Sage.UI.AppShell
{
    public class ShellMenuItem : IParentMenuItem, IMenuToolbarList
    {
        private readonly ShellForm _shell;
        internal readonly ToolStripItem MenuEntry;

        internal ShellMenuItem(ShellForm shell, ToolStripItem item, string id, string messageId)
        {
            _shell = shell;
            MenuEntry = item;
            ID = id;
            item.Tag = this;
            if (messageId != null)
            {
                item.Click += (s, e) => _shell.Send(messageId, this);
            }
            ToolStripMenuItem menu = item as ToolStripMenuItem;
            if (menu != null)
            {
                menu.DropDownOpening += (s, e) =>
                {
                    if (PopupMessageId != null)
                    {
                        _shell.Send(PopupMessageId, this);
                    }
                };
            }
        }

        private ToolStripItemCollection Children
        {
            get { return ((ToolStripMenuItem)MenuEntry).DropDownItems; }
        }

        public string ID { get; private set; }
        public object Attachment { get; set; }
        public string PopupMessageId { get; set; }

        public string Text
        {
            get { return MenuEntry.Text; }
            set { MenuEntry.Text = value; }
        }

        public bool Checked
        {
            get { return ((ToolStripMenuItem)MenuEntry).Checked; }
            set { ((ToolStripMenuItem)MenuEntry).Checked = value; }
        }

        public int ImageIndex
        {
            get { return MenuEntry.ImageIndex; }
            set { MenuEntry.Image = _shell.Images.Image(value); }
        }

        public bool Visible
        {
            get { return MenuEntry.Available; }
            set { MenuEntry.Available = value; }
        }

        public void insertAt(IMenuElement element, int index)
        {
            Children.Insert(index, ((ShellMenuItem)element).MenuEntry);
        }

        public void Append(IMenuElement element)
        {
            Children.Add(((ShellMenuItem)element).MenuEntry);
        }

        public IMenuElement Item(int index)
        {
            return (IMenuElement)Children[index].Tag;
        }

        public int Count
        {
            get { return Children.Count; }
        }

        public void Clear()
        {
            Children.Clear();
        }
    }

    public class ShellMenu : IMainMenu, IMenuElementFactory
    {
        private readonly ShellForm _shell;
        internal readonly MenuStrip Strip = new MenuStrip();

        internal ShellMenu(ShellForm shell)
        {
            _shell = shell;
        }

        private IEnumerable<ShellMenuItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Tag is ShellMenuItem)
                {
                    yield return (ShellMenuItem)item.Tag;
                }
                ToolStripMenuItem menu = item as ToolStripMenuItem;
                if (menu != null)
                {
                    foreach (ShellMenuItem child in All(menu.DropDownItems))
                    {
                        yield return child;
                    }
                }
            }
        }

        public IMenuElement GetMenuItem(string id)
        {
            return All(Strip.Items).FirstOrDefault(i => i.ID == id);
        }

        public void insertAt(IMenuElement element, int index)
        {
            Strip.Items.Insert(index, ((ShellMenuItem)element).MenuEntry);
        }

        public void Append(IMenuElement element)
        {
            Strip.Items.Add(((ShellMenuItem)element).MenuEntry);
        }

        public IMenuItem CreateMenuItem(string text, string messageId, string ownerId, string itemId)
        {
            return new ShellMenuItem(_shell, new ToolStripMenuItem(text), itemId, messageId);
        }

        public IMenuItem CreateMenuItem(string text, string messageId, string ownerId)
        {
            return CreateMenuItem(text, messageId, ownerId, Guid.NewGuid().ToString());
        }

        public IMenuElement CreateSeparator(string ownerId)
        {
            return new ShellMenuItem(_shell, new ToolStripSeparator(), Guid.NewGuid().ToString(), null);
        }

        public IParentMenuItem CreateParentMenuItem(string text, string ownerId, string itemId)
        {
            return new ShellMenuItem(_shell, new ToolStripMenuItem(text), itemId, null);
        }

        public IParentMenuItem CreateParentMenuItem(string text, string ownerId)
        {
            return CreateParentMenuItem(text, ownerId, Guid.NewGuid().ToString());
        }
    }

    public class ShellToolBarItem : IToolBarCombo
    {
        internal readonly ToolStripItem Item;
        private readonly List<string> _choices = new List<string>();

        internal ShellToolBarItem(ShellForm shell, ToolStripItem item, string messageId)
        {
            Item = item;
            item.Tag = this;
            ToolStripComboBox combo = item as ToolStripComboBox;
            if (combo != null)
            {
                combo.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        shell.Send(messageId, this);
                    }
                };
                combo.SelectedIndexChanged += (s, e) => shell.Send(messageId, this);
            }
            else if (messageId != null)
            {
                item.Click += (s, e) => shell.Send(messageId, this);
            }
        }

        private ToolStripComboBox Combo
        {
            get { return (ToolStripComboBox)Item; }
        }

        public string Text { get; set; }

        public string ToolTip
        {
            get { return Item.ToolTipText; }
            set { Item.ToolTipText = value; }
        }

        public bool Editable
        {
            get { return Combo.DropDownStyle == ComboBoxStyle.DropDown; }
            set { Combo.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public string TextBoxValue
        {
            get { return Combo.Text; }
            set
            {
                if (!Editable && !_choices.Contains(value))
                {
                    return;
                }
                Combo.Text = value;
            }
        }

        public int Width
        {
            get { return Combo.Width; }
            set { Combo.Width = value; }
        }

        public bool PersistTextBoxValue { get; set; }

        public void Add(string choice)
        {
            _choices.Add(choice);
            Combo.Items.Add(choice);
        }

        public IList<string> ChoiceList
        {
            get { return _choices.AsReadOnly(); }
        }
    }

    public class ShellToolBar : IToolBar, IToolBarItemFactory
    {
        private readonly ShellForm _shell;
        internal readonly ToolStrip Strip = new ToolStrip { LayoutStyle = ToolStripLayoutStyle.Flow };

        internal ShellToolBar(ShellForm shell)
        {
            _shell = shell;
        }

        public void Append(IToolBarItem item)
        {
            Strip.Items.Add(((ShellToolBarItem)item).Item);
        }

        public void Activate()
        {
            Strip.Visible = true;
        }

        public IToolBarButton CreateButton(int imageIndex, string text, string messageId, string ownerId, string itemId)
        {
            ToolStripButton button = new ToolStripButton(text, _shell.Images.Image(imageIndex)) { Name = itemId, DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
            return new ShellToolBarItem(_shell, button, messageId) { Text = text };
        }

        public IToolBarItem CreateSeparator(string ownerId)
        {
            return new ShellToolBarItem(_shell, new ToolStripSeparator(), null);
        }

        public IToolBarCombo CreateCombo(int imageIndex, string text, string messageId, string ownerId, string itemId)
        {
            return new ShellToolBarItem(_shell, new ToolStripComboBox(itemId) { ToolTipText = text }, messageId) { Text = text };
        }
    }

    public class ShellStatusBar : IStatusBar
    {
        internal readonly StatusStrip Strip = new StatusStrip();
        private readonly ToolStripStatusLabel _label = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripProgressBar _progress = new ToolStripProgressBar { Visible = false };

        internal ShellStatusBar()
        {
            Strip.Items.Add(_label);
            Strip.Items.Add(_progress);
        }

        public bool Visible
        {
            get { return Strip.Visible; }
            set { Strip.Visible = value; }
        }

        public string Text
        {
            set { _label.Text = value; }
        }

        public void ShowProgress(string text, int minimum, int maximum, int value, int step)
        {
            _label.Text = text;
            _progress.Minimum = minimum;
            _progress.Maximum = maximum;
            _progress.Value = value;
            _progress.Step = step;
            _progress.Visible = true;
        }

        public void IncrementProgress()
        {
            _progress.PerformStep();
            _progress.Visible = _progress.Value < _progress.Maximum;
        }
    }

    public class ShellImageManager : IImageManager
    {
        internal readonly ImageList List = new ImageList();
        private readonly List<string> _names = new List<string>();

        public int AddIconToImageList(string name, IntPtr iconHandle)
        {
            List.Images.Add(Icon.FromHandle(iconHandle).ToBitmap());
            _names.Add(name);
            return _names.Count - 1;
        }

        public int IndexOfIcon(string name)
        {
            return _names.IndexOf(name);
        }

        internal Image Image(int index)
        {
            return index >= 0 && index < List.Images.Count ? List.Images[index] : null;
        }
    }

    /// <summary>
    /// The task bar ("My Tasks"): the configuration's groups and tasks in a tree. Double-click runs a
    /// task; Remove (context menu) takes one out, which modifies the task bar.
    /// </summary>
    public class ShellTaskBar : ITaskBar
    {
        private readonly ShellForm _shell;
        internal readonly TreeView Tree = new TreeView { Name = "TaskBar", Dock = DockStyle.Left, Width = 220, HideSelection = false };
        private XmlDocument _document = new XmlDocument();

        public event EventHandler TaskBarModified;

        internal ShellTaskBar(ShellForm shell)
        {
            _shell = shell;
            Tree.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is ITask) ((ITask)e.Node.Tag).Execute(); };
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Remove", null, (s, e) => RemoveSelected()) { Name = "Remove" });
            Tree.ContextMenuStrip = menu;
        }

        private ITask CreateTask(XmlNode task)
        {
            TaskReferenceFactory factory = new TaskReferenceFactory();
            factory.Initialize(_shell);
            return task == null ? null : factory.CreateTask(task.OuterXml);
        }

        public void LoadFromXml(string xml)
        {
            _document = new XmlDocument();
            _document.LoadXml(xml);
            StartupTask = CreateTask(_document.SelectSingleNode("//Tasks/StartupTask/Task"));
            SecondaryStartupTask = CreateTask(_document.SelectSingleNode("//Tasks/SecondaryStartupTask/Task"));
            XmlNode option = _document.SelectSingleNode("//Tasks/Options/Option[@ID='ViewSecondaryStartupTask']/@Value");
            LaunchSecondaryStartupTask = option != null && option.Value == "True";
            Tree.Nodes.Clear();
            foreach (XmlElement group in _document.SelectNodes("//Tasks/Group"))
            {
                TreeNode groupNode = Tree.Nodes.Add(group.GetAttribute("Name"));
                groupNode.Tag = group;
                foreach (XmlElement task in group.SelectNodes("Task"))
                {
                    ITask created = CreateTask(task);
                    groupNode.Nodes.Add(new TreeNode(created.LongName) { Tag = created, Name = created.ID, ForeColor = created.Enabled ? Tree.ForeColor : Color.Gray });
                }
            }
        }

        public string ToXml()
        {
            return _document.DocumentElement == null ? "<Tasks />" : _document.OuterXml;
        }

        private void RemoveSelected()
        {
            TreeNode node = Tree.SelectedNode;
            if (node == null)
            {
                return;
            }
            XmlElement element = node.Tag as XmlElement ?? (XmlElement)_document.SelectSingleNode("//Tasks/Group/Task[TaskInfo/@ID='" + ((ITask)node.Tag).ID + "']");
            element.ParentNode.RemoveChild(element);
            node.Remove();
            if (TaskBarModified != null)
            {
                TaskBarModified(this, EventArgs.Empty);
            }
        }

        public void Clear()
        {
            _document = new XmlDocument();
            Tree.Nodes.Clear();
            StartupTask = null;
            SecondaryStartupTask = null;
        }

        public void ExecuteStartupTask()
        {
            if (StartupTask != null)
            {
                StartupTask.Execute();
            }
        }

        public ITask StartupTask { get; set; }

        public ITask SecondaryStartupTask { get; set; }

        public bool LaunchSecondaryStartupTask { get; set; }

        private static string StateFile(string name)
        {
            return Path.Combine(StandInRoot.SubFolder("UserConfig", "TaskBarState"), name + ".state");
        }

        /// <summary>
        /// Keeps the names of the expanded groups.
        /// </summary>
        public void SaveState(string name)
        {
            File.WriteAllLines(StateFile(name), Tree.Nodes.Cast<TreeNode>().Where(n => n.IsExpanded).Select(n => n.Text).ToArray());
        }

        public void LoadState(string name)
        {
            string[] expanded = File.Exists(StateFile(name)) ? File.ReadAllLines(StateFile(name)) : new string[0];
            foreach (TreeNode node in Tree.Nodes)
            {
                if (expanded.Contains(node.Text))
                {
                    node.Expand();
                }
            }
        }
    }

    public class ShellContentWindows : IContentWindows
    {
        internal readonly TabControl Tabs = new TabControl { Name = "ContentWindows", Dock = DockStyle.Fill };

        internal void Show(TaskReference task, string text)
        {
            TabPage page = new TabPage(task.ShortName) { Tag = task };
            page.Controls.Add(new TextBox { Name = "Content", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = text.Replace("\n", Environment.NewLine) });
            Tabs.TabPages.Add(page);
            Tabs.SelectedTab = page;
        }

        public int Count
        {
            get { return Tabs.TabPages.Count; }
        }

        public ITask TaskForWindowAt(int index)
        {
            return (ITask)Tabs.TabPages[index].Tag;
        }

        public void RemoveAt(int index)
        {
            Tabs.TabPages.RemoveAt(index);
        }
    }

    public class CatalogNode : ICatalogNode
    {
        public string Text { get; internal set; }
        public int IconIndex { get; internal set; }
    }

    public class CatalogFolder : CatalogNode, ICatalogFolder
    {
        public IList<ICatalogNode> SubNodes { get; internal set; }
    }

    public class CatalogTask : CatalogNode, ICatalogTask
    {
        public ITask Task { get; internal set; }
    }

    /// <summary>
    /// The task catalog, read from <SharedConfigLocation>\<BaseConfigPath>\Catalog.xml:
    /// <Catalog><Folder Name=""><Folder .../><Task ...task xml.../></Folder></Catalog>.
    /// </summary>
    public class ShellCatalog : ICatalog
    {
        private readonly ShellForm _shell;
        internal readonly TreeView Tree = new TreeView { Name = "Catalog", Dock = DockStyle.Right, Width = 200, Visible = false };

        internal ShellCatalog(ShellForm shell)
        {
            _shell = shell;
            CatalogNodes = new List<ICatalogNode>();
            Tree.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is CatalogTask) ((CatalogTask)e.Node.Tag).Task.Execute(); };
        }

        public IList<ICatalogNode> CatalogNodes { get; private set; }

        internal void Load()
        {
            string file = Path.Combine(Path.Combine(LibraryManager.SharedConfigLocation, ConfigLocator.BaseConfigPath), "Catalog.xml");
            CatalogNodes = File.Exists(file) ? Read(XmlDocumentElement(file)) : new List<ICatalogNode>();
            Tree.Nodes.Clear();
            Show(CatalogNodes, Tree.Nodes);
        }

        private static XmlElement XmlDocumentElement(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document.DocumentElement;
        }

        private IList<ICatalogNode> Read(XmlElement parent)
        {
            TaskReferenceFactory factory = new TaskReferenceFactory();
            factory.Initialize(_shell);
            List<ICatalogNode> nodes = new List<ICatalogNode>();
            foreach (XmlElement element in parent.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "Folder")
                {
                    nodes.Add(new CatalogFolder { Text = element.GetAttribute("Name"), IconIndex = -1, SubNodes = Read(element) });
                }
                else if (element.Name == "Task")
                {
                    ITask task = factory.CreateTask(element.OuterXml);
                    nodes.Add(new CatalogTask { Text = task.LongName, IconIndex = -1, Task = task });
                }
            }
            return nodes;
        }

        private static void Show(IList<ICatalogNode> nodes, TreeNodeCollection target)
        {
            foreach (CatalogNode node in nodes)
            {
                TreeNode treeNode = target.Add(node.Text);
                treeNode.Tag = node;
                if (node is CatalogFolder)
                {
                    Show(((CatalogFolder)node).SubNodes, treeNode.Nodes);
                }
            }
        }
    }

    public class ShellTaskInstance : ITaskInstance
    {
        internal Form Window;
        internal ITask Task;

        public bool IsModal { get { return Window.Modal; } }
        public IntPtr WindowHandle { get { return Window.Handle; } }
        public int ProcessId { get { return System.Diagnostics.Process.GetCurrentProcess().Id; } }
    }

    public class ShellTaskRegistry : IActiveTaskRegistry
    {
        internal readonly List<ShellTaskInstance> Instances = new List<ShellTaskInstance>();

        public IList<ITaskInstance> RunningTaskInstances()
        {
            return Instances.Cast<ITaskInstance>().ToList();
        }

        public int Count
        {
            get { return Instances.Count; }
        }

        public ITask[] RunningTasks
        {
            get { return Instances.Select(i => i.Task).ToArray(); }
        }
    }

    public class ShellTheme : ITheme
    {
        public Color BackColor { get { return SystemColors.Control; } }
        public Color ForeColor { get { return SystemColors.ControlText; } }
        public string ButtonStyle { get { return FlatStyle.Standard.ToString(); } }
    }

    public class ShellApplicationInfo : IApplicationInfo
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object GetPropertyValue(string name)
        {
            object value;
            Properties.TryGetValue(name, out value);
            return value;
        }
    }
}
