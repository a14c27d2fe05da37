// Stand-in for the desktop shell's main window (a host program, not rebuilt): a plain Form with a
// menu bar (File, View, Tasks, Web), a tool bar, a task bar on the left, content windows, a task
// catalog and a status bar, and two message boards. The shell answers its own messages (window
// title, exit, catalog, the two task-panel toggles) and forwards the assistance pane's messages to
// the pane's inbox folder under the stand-in root. The driver program that hosts it creates it,
// hands it to its drivers and runs it (examples/DesktopHost).
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Sage.Configuration;
using Sage.Messaging;
using Sage.Messaging.Interfaces;
using Stubs;

namespace Sage.UI.AppShell
{
    public class ShellForm : Form, IAppShell, IActiveTaskRegistryProvider
    {
        private readonly ShellMenu _menu;
        private readonly ShellToolBar _toolBar;
        private readonly ShellStatusBar _statusBar = new ShellStatusBar();
        private readonly ShellTaskBar _taskBar;
        private readonly ShellContentWindows _contentWindows = new ShellContentWindows();
        private readonly ShellCatalog _catalog;
        private readonly ShellTaskRegistry _taskRegistry = new ShellTaskRegistry();
        private readonly ShellApplicationInfo _applicationInfo = new ShellApplicationInfo();
        private readonly MessageBoard _localMessageBoard = new MessageBoard();
        private readonly MessageBoard _broadcastMessageBoard = new MessageBoard();
        private readonly string _id = Guid.NewGuid().ToString();

        public event WindowTitleUpdateHandler BeforeWindowTitleUpdate;

        public ShellForm(string[] commandLine)
        {
            CommandLine = commandLine;
            Images = new ShellImageManager();
            foreach (string icon in new[] { "Catalog", "TaskBar" })
            {
                using (Bitmap blank = new Bitmap(16, 16))
                {
                    Images.AddIconToImageList(icon, blank.GetHicon());
                }
            }
            _menu = new ShellMenu(this);
            _toolBar = new ShellToolBar(this);
            _taskBar = new ShellTaskBar(this);
            _catalog = new ShellCatalog(this);
            _applicationInfo.Properties["Name"] = "Desktop";
            _applicationInfo.Properties["ConfigName"] = ConfigLocator.BaseConfigPath;
            _applicationInfo.Properties["VersionIndependentConfigPath"] = ConfigLocator.BaseConfigPath;
            _applicationInfo.Properties["BaseSharedConfigPath"] = Path.Combine(LibraryManager.SharedConfigLocation, ConfigLocator.BaseConfigPath);

            ShellMenuItem file = AddMenu("&File", "FILE_MENU");
            file.Append(_menu.CreateMenuItem("E&xit", tsAppShellMessages.EXIT_APPLICATION, _id, "EXIT_MENU"));
            ShellMenuItem view = AddMenu("&View", "VIEW_MENU");
            ShellMenuItem toolBar = (ShellMenuItem)_menu.CreateMenuItem("&Toolbar", null, _id, "TOOLBAR_VIEW_MENU");
            toolBar.MenuEntry.Click += (s, e) => _toolBar.Strip.Visible = !_toolBar.Strip.Visible;
            toolBar.Visible = false;
            view.Append(toolBar);
            ShellMenuItem statusBar = (ShellMenuItem)_menu.CreateMenuItem("&Status Bar", null, _id, "STATUSBAR_VIEW_MENU");
            statusBar.MenuEntry.Click += (s, e) => _statusBar.Visible = !_statusBar.Visible;
            view.Append(statusBar);
            view.Append(_menu.CreateMenuItem("&My Tasks", "TOGGLE_FAVORITES_MENU", _id, "VIEW_FAVORITES_MENU"));
            view.Append(_menu.CreateMenuItem("&Catalog", "TOGGLE_CATALOG_MENU", _id, "VIEW_CATALOG_MENU"));
            AddMenu("&Catalog", "SHELL_CATALOG_MENU_ID").Append(_menu.CreateMenuItem("Show &Catalog", "TOGGLE_CATALOG_MENU", _id, "SHOW_CATALOG_MENU"));
            AddMenu("&Web", "SAGE_ON_THE_WEB_MENU").PopupMessageId = "SAGE_ON_THE_WEB_MENU_POPUP";

            Name = "ShellForm";
            Text = "Desktop";
            ClientSize = new Size(1000, 650);
            _toolBar.Strip.ImageList = Images.List;
            Controls.Add(_contentWindows.Tabs);
            Controls.Add(_catalog.Tree);
            Controls.Add(_taskBar.Tree);
            Controls.Add(_toolBar.Strip);
            Controls.Add(_menu.Strip);
            Controls.Add(_statusBar.Strip);
            MainMenuStrip = _menu.Strip;

            HandleMessage(tsAppShellMessages.REFRESH_WINDOW_TITLE, () =>
            {
                TitleUpdateEventArgs args = new TitleUpdateEventArgs { NewWindowTitle = (string)_applicationInfo.GetPropertyValue("Name") };
                if (BeforeWindowTitleUpdate != null)
                {
                    BeforeWindowTitleUpdate(this, args);
                }
                Text = args.NewWindowTitle;
            });
            HandleMessage(tsAppShellMessages.EXIT_APPLICATION, Close);
            HandleMessage(tsAppShellMessages.LOAD_CATALOG, _catalog.Load);
            HandleMessage("MyTasksInitialized", () => { });
            HandleMessage("TOGGLE_FAVORITES_MENU", () => _taskBar.Tree.Visible = !_taskBar.Tree.Visible);
            HandleMessage("TOGGLE_CATALOG_MENU", () => _catalog.Tree.Visible = !_catalog.Tree.Visible);
            _localMessageBoard.Register(tsAppShellMessages.SHOW_SEARCH_RESULTS, ForwardToAssistancePane);
            _localMessageBoard.Register(tsAppShellMessages.LOAD_HELP, ForwardToAssistancePane);
        }

        private ShellMenuItem AddMenu(string text, string id)
        {
            ShellMenuItem menu = (ShellMenuItem)_menu.CreateParentMenuItem(text, _id, id);
            _menu.Append(menu);
            return menu;
        }

        private void HandleMessage(string messageId, Action action)
        {
            _localMessageBoard.Register(messageId, (xml, attachment) =>
            {
                action();
                return new SuccessResponse().Xml;
            });
        }

        /// <summary>
        /// The assistance pane is another program: its messages go to its inbox folder.
        /// </summary>
        private static string ForwardToAssistancePane(string messageXml, object attachment)
        {
            File.WriteAllText(Path.Combine(StandInRoot.SubFolder("AssistancePane", "Inbox"), DateTime.Now.Ticks + ".xml"), messageXml);
            return new SuccessResponse().Xml;
        }

        internal void Send(string messageId, object attachment)
        {
            MessageResponseCollection responses = new MessageResponseCollection(_localMessageBoard.SendMessage(new MessageTypeDescriptor(messageId).Xml, attachment));
            foreach (ErrorResponse error in responses.Errors)
            {
                _statusBar.Text = error.Message;
            }
        }

        internal ShellImageManager Images { get; private set; }

        internal void ShowContent(TaskReference task, string text)
        {
            _contentWindows.Show(task, text);
        }

        /// <summary>
        /// Opens the task's own window, which counts as a running task while it is open.
        /// </summary>
        internal void ShowTaskWindow(TaskReference task)
        {
            ShellTaskInstance instance = new ShellTaskInstance { Task = task, Window = new Form { Text = task.LongName, Name = "TaskWindow", Owner = this } };
            instance.Window.FormClosed += (s, e) => _taskRegistry.Instances.Remove(instance);
            _taskRegistry.Instances.Add(instance);
            instance.Window.Show();
        }

        public ITheme Theme { get { return new ShellTheme(); } }
        public string[] CommandLine { get; private set; }
        public IStatusBar StatusBar { get { return _statusBar; } }
        public IApplicationInfo ApplicationInfo { get { return _applicationInfo; } }
        public IntPtr ApplicationIcon { get; set; }
        public IImageManager ImageManager { get { return Images; } }
        public IMainMenu MainMenu { get { return _menu; } }
        public IToolBar ToolBar { get { return _toolBar; } }
        public ITaskBar TaskBar { get { return _taskBar; } }
        public IMessageBoard LocalMessageBoard { get { return _localMessageBoard; } }
        public IMessageBoard BroadcastMessageBoard { get { return _broadcastMessageBoard; } }
        public IContentWindows ContentWindows { get { return _contentWindows; } }
        public ICatalog Catalog { get { return _catalog; } }
        public string ID { get { return _id; } }
        public IntPtr WindowHandle { get { return Handle; } }
        public IActiveTaskRegistry ActiveTaskRegistry { get { return _taskRegistry; } }

        public void LaunchHelp(string helpFile)
        {
            Sage.UI.Help.HelpProvider.Log(helpFile, "");
        }
    }
}
