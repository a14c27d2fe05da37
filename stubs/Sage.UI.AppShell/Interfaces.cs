// Stand-in for the desktop shell's API (Sage.UI.AppShell): the interfaces that the shell offers to
// the drivers it loads, with the members the desktop driver calls. The shell itself is ShellForm.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sage.Messaging.Interfaces;

namespace Sage.UI.AppShell
{
    public static class tsAppShellMessages
    {
        public const string REFRESH_WINDOW_TITLE = "REFRESH_WINDOW_TITLE";
        public const string EXIT_APPLICATION = "EXIT_APPLICATION";
        public const string APP_DRIVERS_INITIALIZATION_COMPLETE = "APP_DRIVERS_INITIALIZATION_COMPLETE";
        public const string SHOW_HELP = "SHOW_HELP";
        public const string LOAD_CATALOG = "LOAD_CATALOG";
        public const string SHOW_SEARCH_RESULTS = "SHOW_SEARCH_RESULTS";
        public const string EXECUTE_TASK_FROM_PROVIDER = "EXECUTE_TASK_FROM_PROVIDER";
        public const string LOAD_HELP = "LOAD_HELP";
    }

    public interface ITheme
    {
        Color BackColor { get; }
        Color ForeColor { get; }
        string ButtonStyle { get; }
    }

    public class TitleUpdateEventArgs : EventArgs
    {
        public string NewWindowTitle { get; set; }
    }

    public delegate void WindowTitleUpdateHandler(object sender, TitleUpdateEventArgs args);

    public interface IApplicationInfo
    {
        object GetPropertyValue(string name);
    }

    public interface IImageManager
    {
        int AddIconToImageList(string name, IntPtr iconHandle);
        int IndexOfIcon(string name);
    }

    public interface IStatusBar
    {
        bool Visible { get; set; }
        string Text { set; }
        void ShowProgress(string text, int minimum, int maximum, int value, int step);
        void IncrementProgress();
    }

    public interface IMenuElement
    {
        string ID { get; }
    }

    public interface IMenuItem : IMenuElement
    {
        int ImageIndex { get; set; }
        string Text { get; set; }
        bool Checked { get; set; }
        object Attachment { get; set; }
    }

    public interface IParentMenuItem : IMenuItem
    {
        string PopupMessageId { get; set; }
        void insertAt(IMenuElement element, int index);
        void Append(IMenuElement element);
        IMenuElement Item(int index);
        int Count { get; }
        void Clear();
    }

    public interface IMenuToolbarList : IMenuElement
    {
        bool Visible { get; set; }
    }

    public interface IMainMenu
    {
        IMenuElement GetMenuItem(string id);
        void insertAt(IMenuElement element, int index);
        void Append(IMenuElement element);
    }

    public interface IMenuElementFactory
    {
        IMenuItem CreateMenuItem(string text, string messageId, string ownerId, string itemId);
        IMenuItem CreateMenuItem(string text, string messageId, string ownerId);
        IMenuElement CreateSeparator(string ownerId);
        IParentMenuItem CreateParentMenuItem(string text, string ownerId, string itemId);
        IParentMenuItem CreateParentMenuItem(string text, string ownerId);
    }

    public interface IToolBarItem
    {
    }

    public interface IToolBarButton : IToolBarItem
    {
        string Text { get; set; }
        string ToolTip { get; set; }
    }

    public interface IToolBarCombo : IToolBarButton
    {
        bool Editable { get; set; }
        string TextBoxValue { get; set; }
        int Width { get; set; }
        bool PersistTextBoxValue { get; set; }
        void Add(string choice);
        IList<string> ChoiceList { get; }
    }

    public interface IToolBar
    {
        void Append(IToolBarItem item);
        void Activate();
    }

    public interface IToolBarItemFactory
    {
        IToolBarButton CreateButton(int imageIndex, string text, string messageId, string ownerId, string itemId);
        IToolBarItem CreateSeparator(string ownerId);
        IToolBarCombo CreateCombo(int imageIndex, string text, string messageId, string ownerId, string itemId);
    }

    public interface ITask
    {
        string ID { get; }
        string ShortName { get; }
        string LongName { get; }
        string TypeDescription { get; }
        bool Enabled { get; }
        bool Visible { get; }
        IList DisabledReasons { get; }
        void Execute();
    }

    public interface ITaskReference : ITask
    {
        ITask ReferencedTask { get; }
    }

    public interface IReportCache
    {
        void Refresh();
    }

    public interface ITaskFactory
    {
        void Initialize(IAppShell appshell);
        ITask CreateTask(string taskXml);
    }

    /// <summary>
    /// A factory that lets the user choose a task of its kind (for example a report as home page).
    /// </summary>
    public interface IUserSelectTaskFactory
    {
        string TaskTypeDescription { get; }
        void Initialize(IAppShell appshell);
        bool AllowReportParameters { set; }
        ITask SelectTask(IntPtr owner);
        IntPtr TaskIcon { get; }
        bool IsFactoryTypeofTask(ITask task);
        bool FileBasedTask { get; }
        string DefaultFolder { set; }
    }

    public interface ITaskBar
    {
        void SaveState(string name);
        void LoadState(string name);
        void Clear();
        void ExecuteStartupTask();
        void LoadFromXml(string xml);
        string ToXml();
        ITask StartupTask { get; set; }
        ITask SecondaryStartupTask { get; set; }
        bool LaunchSecondaryStartupTask { get; set; }
        event EventHandler TaskBarModified;
    }

    public interface IContentWindows
    {
        int Count { get; }
        ITask TaskForWindowAt(int index);
        void RemoveAt(int index);
    }

    public interface ICatalogNode
    {
        string Text { get; }
        int IconIndex { get; }
    }

    public interface ICatalogFolder : ICatalogNode
    {
        IList<ICatalogNode> SubNodes { get; }
    }

    public interface ICatalogTask : ICatalogNode
    {
        ITask Task { get; }
    }

    public interface ICatalog
    {
        IList<ICatalogNode> CatalogNodes { get; }
    }

    public interface ITaskInstance
    {
        bool IsModal { get; }
        IntPtr WindowHandle { get; }
        int ProcessId { get; }
    }

    public interface IActiveTaskRegistry
    {
        IList<ITaskInstance> RunningTaskInstances();
        int Count { get; }
        ITask[] RunningTasks { get; }
    }

    public interface IActiveTaskRegistryProvider
    {
        IActiveTaskRegistry ActiveTaskRegistry { get; }
    }

    public interface IAppShell : IWin32Window
    {
        ITheme Theme { get; }
        string[] CommandLine { get; }
        IStatusBar StatusBar { get; }
        IApplicationInfo ApplicationInfo { get; }
        IntPtr ApplicationIcon { get; set; }
        IImageManager ImageManager { get; }
        IMainMenu MainMenu { get; }
        IToolBar ToolBar { get; }
        ITaskBar TaskBar { get; }
        IMessageBoard LocalMessageBoard { get; }
        IMessageBoard BroadcastMessageBoard { get; }
        event WindowTitleUpdateHandler BeforeWindowTitleUpdate;
        IContentWindows ContentWindows { get; }
        ICatalog Catalog { get; }
        string ID { get; }
        void LaunchHelp(string helpFile);
        IntPtr WindowHandle { get; }
    }

    public interface IPluginComponent
    {
        string ID { get; }
        string Name { get; }
        string Xml { get; }
        void InitializeFromXml(string xml);
    }

    public interface IAppDriver
    {
        bool Initialize(IAppShell appshell);
        bool CanClose();
        void Close();
    }
}
