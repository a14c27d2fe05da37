/*
 * Drives the desktop shell end to end on the UI thread that Ui.Run provides, and checks what the
 * user would see and what ends up on disk. Each test calls Desktop.Reset, builds a Desktop
 * (usually followed by Start), and presses menu or toolbar ids with Click or Send. Handlers for
 * the dialogs and message boxes a press opens are registered with Ui.Answer and its variants
 * before that press. Results are read from the shell's title, menus and task bar, and from the
 * encrypted configuration files in Desktop.ConfigurationFolder. The help, browser and request logs
 * under the test root are also checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Sage.ApplicationServices.UI.Desktop;
using Sage.Configuration;
using Sage.UI.AppShell;
using Xunit;

namespace Tests.Part001
{
    /// <summary>
    /// Every test resets the desktop state first, so the tests do not depend on the order in which
    /// they run. Files written under the configuration folder or the test root by one step are
    /// still there for the later steps of the same test.
    /// </summary>
    public class DesktopDriverTests
    {
        /// <summary>
        /// Read once when the class is first used. HelpLog.txt, BrowserLog.txt, the shared and user
        /// configuration trees and the assistance pane log are all located relative to this folder.
        /// </summary>
        private static readonly string _root = TestRoot.Folder;

        /// <summary>
        /// Creates the configuration folder if it is absent, then copies the named template into it
        /// under a new name, overwriting any earlier copy. The returned full path is what the tests
        /// hand to the registry, the user settings or the Desktop constructor. The title then shows
        /// the new name, for example "Desktop - Legacy.dskx".
        /// </summary>
        private static string Copy(string template, string name)
        {
            Directory.CreateDirectory(Desktop.ConfigurationFolder);
            string file = Path.Combine(Desktop.ConfigurationFolder, name);
            File.Copy(Desktop.Template(template), file, true);
            return file;
        }

        /// <summary>
        /// Only the separators are normalised, so "C:\a\b.dskx" and "C:/a/b.dskx" compare equal. A
        /// difference in letter case or a trailing separator still fails.
        /// </summary>
        private static void SamePath(string expected, string actual)
        {
            Assert.Equal(expected.Replace('\\', '/'), actual.Replace('\\', '/'));
        }

        /// <summary>
        /// Reads the whole help log on every call, keeps the lines the predicate accepts and joins
        /// them with newlines, so Assert.Contains can test for a fragment in any matching entry.
        /// ReadAllLines throws if no help request has created the log yet.
        /// </summary>
        private static string Messages(Func<string, bool> match)
        {
            return String.Join(Environment.NewLine, File.ReadAllLines(Path.Combine(_root, "HelpLog.txt")).Where(match));
        }


        /// <summary>
        /// Start is never called here: constructing the Desktop is enough for the menus, the two
        /// toolbar combos and the status strip to exist in the shell.
        /// </summary>
        [Fact]
        public void DriverBuildsItsMenusToolbarAndStatusBarInTheShell()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    foreach (string id in new[] { "FILE_MENU", "VIEW_MENU", "TOOLS_MENU", "HELP_MENU", "NEW_DESKTOP_MENU", "DESKTOP_SETTINGS_MENU", "SHOW_HOME_PAGE_MENU", "APPLICATIONS_MENU" })
                    {
                        Assert.NotNull(desktop.Shell.MainMenu.GetMenuItem(id));
                    }
                    ToolStrip toolBar = desktop.ToolBar;
                    ToolStripComboBox[] combos = toolBar.Items.OfType<ToolStripComboBox>().ToArray();
                    // Equal on sequences compares in order, so the quick-search combo must come
                    // before the help-source combo on the toolbar.
                    Assert.Equal(new[] { "QUICK_SEARCH_TOOLBAR_COMBO", "ASSIST_SOURCE_TOOLBAR_COMBO" }, combos.Select(c => c.Name));
                    // The second combo lists the help sources, and its items are compared in
                    // order.
                    Assert.Equal(new object[] { "Accounting", "Reports" }, combos[1].Items.Cast<object>());
                    // Single also fails if the shell holds more than one status strip.
                    Assert.True(desktop.Shell.Controls.OfType<StatusStrip>().Single().Visible);
                }
            });
        }

        /// <summary>
        /// Each step leaves the earlier settings in place, so every later source is shown to win
        /// over all the sources set before it. The order is: nothing set (Default.dskx is written),
        /// the registry value, the user setting, and finally the path given to the constructor.
        /// </summary>
        [Fact]
        public void InitialConfigurationFollowsThePrecedence()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    // With no configuration named anywhere, Start writes Default.dskx into the
                    // configuration folder and loads it.
                    Assert.True(File.Exists(Path.Combine(Desktop.ConfigurationFolder, "Default.dskx")));
                    Assert.Equal(new[] { "Accounting", "Payroll", "Web Resources" }, desktop.TaskGroups.Take(3));
                    // Configuration files are encrypted, so the XML is read back through
                    // ReadEncryptedDataFromFile before the group named "Web Resources" is
                    // inspected.
                    XElement web = XElement.Parse(DesktopConfigProvider.ReadEncryptedDataFromFile(Path.Combine(Desktop.ConfigurationFolder, "Default.dskx")))
                        .Elements("Group").Single(g => (string)g.Attribute("Name") == "Web Resources");
                    Assert.Contains("Connect with Support", web.Descendants("TaskInfo").Select(t => (string)t.Attribute("ShortName")));
                    Assert.Equal("Desktop - Default.dskx", desktop.Shell.Text);
                }
                // Only the registry value is set at this point; the user setting is still empty
                // after Reset.
                new RegistryHelper(@"Software\Solvinor\Solvinor Office Desktop\Settings").SetKeyValue("DefaultDesktopConfig", Copy("Project Manager.dskx", "Legacy.dskx"));
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    Assert.Equal("Desktop - Legacy.dskx", desktop.Shell.Text);
                }
                // The registry value from the previous step is still present, so this checks that
                // the user setting takes precedence over it.
                DesktopUserSettings.DefaultConfigurationFile = Copy("Project Manager.dskx", "Mine.dskx");
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    Assert.Equal("Desktop - Mine.dskx", desktop.Shell.Text);
                }
                // A path passed to the constructor beats both the user setting and the registry
                // value. The ".dsk" extension is accepted here as well as ".dskx".
                using (var desktop = new Desktop(Copy("Project Manager.dskx", "Command.dsk")))
                {
                    desktop.Start();
                    Assert.Equal("Desktop - Command.dsk", desktop.Shell.Text);
                }
            });
        }

        /// <summary>
        /// The handler runs while the NEW_DESKTOP_MENU click is in progress. It records what the
        /// form showed into the captured locals, and the assertions on those locals run after the
        /// click returns.
        /// </summary>
        [Fact]
        public void NewConfigurationFromATemplateIsFilteredWrittenLoadedAndMadeDefault()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    string[] categories = null;
                    TreeView tree = null;
                    Control clicked = null;
                    Ui.Answer("NewTemplateForm", form =>
                    {
                        tree = Ui.Find<TreeView>(form, "_categoryTree");
                        categories = tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                        Rectangle first = tree.Nodes[0].Bounds;
                        // Hit-tests one pixel inside the first node, translated into the parent's
                        // coordinates. The tree must be the topmost control there, meaning no
                        // sibling overlaps it.
                        clicked = tree.Parent.GetChildAtPoint(new Point(tree.Left + first.X + 1, tree.Top + first.Y + 1));
                        // Choosing the "Projects" category narrows the template list to the single
                        // template checked on the next line.
                        tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Projects");
                        Assert.Equal(new object[] { "Project Manager" }, Ui.Find<ListBox>(form, "_templateList").Items.Cast<object>().Select(i => i.ToString()));
                        TextBox name = Ui.Find<TextBox>(form, "_nameTxt");
                        name.Focus();
                        // F1 is delivered straight to the text box's WndProc through Ui.Call, so
                        // the box's own key handling runs. The help topic it requests is checked
                        // at the last line of HelpLog.txt after the click.
                        Ui.Call(name, "WndProc", Message.Create(name.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero));
                        name.Text = "My Projects";
                        Ui.Click(form, "_okBtn");
                    });
                    desktop.Click("NEW_DESKTOP_MENU");
                    // Categories appear in tree order, with "Projects" before "Default".
                    Assert.Equal(new[] { "Projects", "Default" }, categories);
                    Assert.Same(tree, clicked);
                    Assert.EndsWith(" | NewDesktopConfiguration_NameTextBox.htm", File.ReadAllLines(Path.Combine(_root, "HelpLog.txt")).Last());
                    string created = Path.Combine(Desktop.ConfigurationFolder, "My Projects.dskx");
                    string xml = DesktopConfigProvider.ReadEncryptedDataFromFile(created);
                    Assert.Contains("Project Management", xml);
                    // The new file holds only the chosen template's groups. That is why "Payroll"
                    // from the default configuration is absent both from the file and from the
                    // loaded task bar.
                    Assert.DoesNotContain("Payroll", xml);
                    Assert.Equal("Desktop - My Projects.dskx", desktop.Shell.Text);
                    Assert.DoesNotContain("Payroll", desktop.TaskGroups);
                    // Creating a configuration also makes it the user's default.
                    SamePath(created, DesktopUserSettings.DefaultConfigurationFile);
                }
            });
        }

        [Fact]
        public void OpenLoadsAConfigurationAndAnInvalidOneAsksAgain()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                string other = Copy("Project Manager.dskx", "Other.dskx");
                string invalid = Path.Combine(Desktop.ConfigurationFolder, "Broken.dskx");
                File.WriteAllText(invalid, "not a configuration");
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    // The file-dialog answer is registered before the click so it can fill in the
                    // path and press Open when the dialog appears.
                    Ui.AnswerFileDialog("Select Desktop Configuration", other, "Open");
                    desktop.Click("OPEN_DESKTOP_MENU");
                    Assert.Equal("Desktop - Other.dskx", desktop.Shell.Text);

                    var messages = new List<string>();
                    bool askedAgain = false;
                    Ui.AnswerFileDialog("Select Desktop Configuration", invalid, "Open");
                    Ui.AnswerMessageBox(messages);
                    // The predicate matches only once the error box has been recorded. This
                    // catches the second showing of the file dialog and cancels it, which ends the
                    // click instead of looping on the invalid file.
                    Ui.Answer(f => f.Text == "Select Desktop Configuration" && messages.Count == 1, f =>
                    {
                        askedAgain = true;
                        f.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                    });
                    desktop.Click("OPEN_DESKTOP_MENU");
                    // The expected text includes the full path and a trailing space.
                    Assert.Equal("The desktop configuration " + invalid + " is invalid ", messages.Single());
                    Assert.True(askedAgain);
                }

                // A home page with a URL and a Name only loads.
                string named = Path.Combine(Desktop.ConfigurationFolder, "Named.dsk");
                // This startup task's TaskInfo carries Name rather than the ShortName and LongName
                // used elsewhere, and only needs to load without error.
                DesktopConfigProvider.WriteEncryptedDataToFile(named, "<Tasks><StartupTask><Task Type=\"Sage.UI.AppShell.WebLinkTask\"><TaskInfo ID=\"1\" Name=\"Home\" URL=\"http://home.example/\" /></Task></StartupTask><Group Name=\"Named\" /></Tasks>");
                using (var desktop = new Desktop(named))
                {
                    desktop.Start();
                    Assert.Equal("Desktop - Named.dsk", desktop.Shell.Text);
                }

                // A registered updater's change is saved into the file being loaded.
                string updated = Path.Combine(Desktop.ConfigurationFolder, "Updated.dsk");
                File.Copy(other, updated);
                // The original registrars file is kept in memory so the finally block can restore
                // it. Without that, the extra updater would stay registered for every later test.
                string registrars = Path.Combine(_root, "SharedConfig", "Common Desktop", "Registrars.xml"), original = File.ReadAllText(registrars);
                try
                {
                    // The updates file names one component by assembly and type, and the registrar
                    // entry below points at this file.
                    File.WriteAllText(Path.Combine(_root, "Updates.xml"), "<Updates><Component Assembly=\"Tests\" Type=\"Tests.Part001.GroupUpdater\" /></Updates>");
                    XElement withUpdater = XElement.Parse(original);
                    // Registers the updates file under the key "Test 1.0". That key is what
                    // appears as the Update ID in the saved log.
                    withUpdater.Add(new XElement("Registrar", new XAttribute("Name", "ConfigurationUpdaters"),
                        new XElement("Extension", new XAttribute("Key", "Test 1.0"), new XAttribute("Path", Path.Combine(_root, "Updates.xml")))));
                    withUpdater.Save(registrars);
                    using (var desktop = new Desktop(updated))
                    {
                        desktop.Start();
                    }
                    // The file is reread after the desktop is disposed. Loading alone must have
                    // written both the updater's new "Updated" group and a matching UpdateLog
                    // entry back into it.
                    XElement saved = XElement.Parse(DesktopConfigProvider.ReadEncryptedDataFromFile(updated));
                    Assert.Contains("Updated", saved.Elements("Group").Select(g => (string)g.Attribute("Name")));
                    Assert.Contains("Test 1.0", saved.Element("UpdateLog").Elements("Update").Select(u => (string)u.Attribute("ID")));
                }
                finally
                {
                    // Runs even if an assertion fails, so the shared registrars file is always put
                    // back.
                    File.WriteAllText(registrars, original);
                }
            });
        }

        [Fact]
        public void SaveWritesTheUpdateLogHomePageAndOptionAndReadOnlyIsRefused()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    string current = Path.Combine(Desktop.ConfigurationFolder, "Default.dskx");
                    // Builds an older-style configuration by putting a web-link home page with a
                    // local file URL in front of the existing startup task.
                    string legacy = DesktopConfigProvider.ReadEncryptedDataFromFile(current).Replace("<StartupTask>",
                        "<StartupTask><Task Type=\"Sage.UI.AppShell.WebLinkTask\"><TaskInfo ID=\"1\" ShortName=\"Home\" LongName=\"Home\" URL=\"file:///InformationCenter.htm\" /></Task>");
                    // Removes the task that followed the inserted one, so StartupTask keeps only
                    // the inserted task. Singleline lets ".*?" cross line breaks, and the lazy
                    // match stops at the first "</Task>". For example, "<StartupTask><Task
                    // A>…</Task><Task B>…</Task>" becomes "<StartupTask><Task A>…</Task>".
                    legacy = System.Text.RegularExpressions.Regex.Replace(legacy, "<StartupTask>(<Task .*?</Task>)\\s*<Task .*?</Task>", "<StartupTask>$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                    // The legacy XML is loaded into the live task bar, so the following save has
                    // to upgrade it: it adds the update log entry, replaces the home page URL and
                    // writes the option value.
                    desktop.Shell.TaskBar.LoadFromXml(legacy);
                    desktop.Click("SAVE_DESKTOP_MENU");
                    XElement saved = XElement.Parse(DesktopConfigProvider.ReadEncryptedDataFromFile(current));
                    Assert.Equal("Desktop 2.0", (string)saved.Element("UpdateLog").Element("Update").Attribute("ID"));
                    Assert.Equal("http://vendor.example/", (string)saved.Element("StartupTask").Descendants("TaskInfo").Single().Attribute("URL"));
                    Assert.Equal("False", (string)saved.Element("Options").Element("Option").Attribute("Value"));
                    // UpdateTaskNode takes an XmlDocument, so the saved XElement is converted
                    // through its string form.
                    var document = new System.Xml.XmlDocument();
                    document.LoadXml(saved.ToString());
                    Assert.Contains("http://forms.example/new", new DesktopConfigProvider(desktop.Shell).UpdateTaskNode(document, "Order Forms", "http://forms.example/new"));

                    // Save As writes Copy.dsk, which then becomes the current file, as the title
                    // shows.
                    Ui.AnswerFileDialog("Save Desktop Configuration", Path.Combine(Desktop.ConfigurationFolder, "Copy.dsk"), "Save");
                    desktop.Click("SAVE_DESKTOP_AS_MENU");
                    Assert.Contains("<UpdateLog>", DesktopConfigProvider.ReadEncryptedDataFromFile(Path.Combine(Desktop.ConfigurationFolder, "Copy.dsk")));
                    Assert.Equal("Desktop - Copy.dsk", desktop.Shell.Text);

                    string copy = Path.Combine(Desktop.ConfigurationFolder, "Copy.dsk");
                    // Marks the current file read-only, so the plain save is refused with a
                    // message box. The Save dialog that follows is cancelled by the handler
                    // registered next.
                    File.SetAttributes(copy, FileAttributes.ReadOnly);
                    var messages = new List<string>();
                    Ui.AnswerMessageBox(messages);
                    Ui.Answer(f => f.Text == "Save Desktop Configuration", f => f.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick());
                    desktop.Click("SAVE_DESKTOP_MENU");
                    // The attribute is cleared before the assertion, so a failure does not leave a
                    // read-only file in the configuration folder.
                    File.SetAttributes(copy, FileAttributes.Normal);
                    Assert.Equal("Cannot overwrite the specified file because it is read only", messages.Single());
                }
            });
        }

        /// <summary>
        /// The first dialog pass reads the displayed values and presses OK. The checkbox is
        /// unchecked and checked again, ending checked.
        /// </summary>
        [Fact]
        public void SettingsDialogShowsTheCurrentValuesAndOkSavesThem()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    string current = Path.Combine(Desktop.ConfigurationFolder, "Default.dskx");
                    var shown = new Dictionary<string, string>();
                    var messages = new List<string>();
                    Ui.AnswerMessageBox(messages);
                    Ui.Answer("DesktopSettingsForm", form =>
                    {
                        shown["config"] = Ui.Find<TextBox>(form, "_defaultConfigTxt").Text;
                        shown["home"] = Ui.Find<Label>(form, "_homePageDescription").Text;
                        Ui.Find<CheckBox>(form, "_viewWhatsNewPage").Checked = false;
                        Ui.Find<CheckBox>(form, "_viewWhatsNewPage").Checked = true;
                        Ui.Click(form, "_okBtn");
                    });
                    desktop.Click("DESKTOP_SETTINGS_MENU");
                    SamePath(current, shown["config"]);
                    Assert.Equal("Desktop Summary", shown["home"]);
                    SamePath(current, DesktopUserSettings.DefaultConfigurationFile);
                    // OK also stores the dialog's window size in the global keyed-value store,
                    // under "DesktopOptionsDialog".
                    IKeyedValues window = DataRegistry.CreateKeyedValueSet(DataScope.Global, @"Common Desktop\Settings", "DesktopSettings");
                    Assert.True(window.Contains("DesktopOptionsDialog", "Width"));
                    // After OK, the most recently added content window belongs to the task named
                    // here.
                    Assert.Equal("Sage Support", desktop.Shell.ContentWindows.TaskForWindowAt(desktop.Shell.ContentWindows.Count - 1).ShortName);
                    // Neither showing the dialog nor pressing OK raised a message box.
                    Assert.Empty(messages);

                    // Cancel discards a change without asking; closing the window otherwise asks.
                    Ui.Answer("DesktopSettingsForm", form =>
                    {
                        Ui.Click(form, "_useBlankBtn");
                        Ui.Click(form, "_cancelBtn");
                    });
                    desktop.Click("DESKTOP_SETTINGS_MENU");
                    Assert.Empty(messages);
                    Ui.Answer("DesktopSettingsForm", form =>
                    {
                        Ui.Click(form, "_useBlankBtn");
                        // The message-box answer is registered inside the handler, after the
                        // change is made, so it records exactly the prompt that Close raises.
                        Ui.AnswerMessageBox(messages);
                        form.Close();
                    });
                    desktop.Click("DESKTOP_SETTINGS_MENU");
                    Assert.Equal("You have unsaved changes.  Would you like to save them before closing this window?", messages.Single());

                    // An old configuration in the box (as browsing to one and agreeing to its upgrade
                    // leaves it) can be saved as the default.
                    string old = Copy("Project Manager.dskx", "Old.dsk");
                    // If OK were disabled, the handler presses Cancel so the click still returns,
                    // and the assertion on okEnabled then reports the failure.
                    bool okEnabled = false;
                    Ui.Answer("DesktopSettingsForm", form =>
                    {
                        Ui.Find<TextBox>(form, "_defaultConfigTxt").Text = old;
                        okEnabled = Ui.Find<Button>(form, "_okBtn").Enabled;
                        Ui.Click(form, okEnabled ? "_okBtn" : "_cancelBtn");
                    });
                    desktop.Click("DESKTOP_SETTINGS_MENU");
                    Assert.True(okEnabled);
                    SamePath(old, DesktopUserSettings.DefaultConfigurationFile);
                }
            });
        }

        /// <summary>
        /// Covers the home page, help topics, the per-application help menu, live chat, the About
        /// box, and the message shown when there is no home page.
        /// </summary>
        [Fact]
        public void HomePageHelpAndAbout()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    // Showing the home page refreshes the report behind the startup task exactly
                    // once. That task's window becomes the last content window.
                    desktop.Click("SHOW_HOME_PAGE");
                    ITaskReference home = (ITaskReference)desktop.Shell.TaskBar.StartupTask;
                    Assert.Equal(1, ((ReportTask)home.ReferencedTask).RefreshCount);
                    Assert.Equal(home.ID, desktop.Shell.ContentWindows.TaskForWindowAt(desktop.Shell.ContentWindows.Count - 1).ID);

                    desktop.Click("DESKTOP_HELP_TOPICS_MENU");
                    // Help topic requests are logged as "file | topic", and the filter selects the
                    // desktop help entries.
                    Assert.Contains("DesktopHelp.htm | Get_Started_with_Desktop.htm", Messages(l => l.Contains("DesktopHelp.htm")));
                    // The popup click fills the applications menu. Its items are then read by
                    // index through IParentMenuItem.
                    desktop.Click("APPLICATION_MENU_POPUP");
                    IParentMenuItem applications = (IParentMenuItem)desktop.Shell.MainMenu.GetMenuItem("APPLICATIONS_MENU");
                    Assert.Equal(new[] { "Accounting...", "Reports..." }, Enumerable.Range(0, applications.Count).Select(i => ((IMenuItem)applications.Item(i)).Text));
                    // The application's menu item is passed as the message argument, so help opens
                    // for that application's file.
                    desktop.Send("APPLICATION_HELP_MENU", applications.Item(0));
                    Assert.Contains("Accounting.chm", Messages(l => l.Contains("Accounting.chm")));
                    desktop.Click("LIVE_CHAT_MENU");
                    string browser = Path.Combine(_root, "BrowserLog.txt");
                    // The browser log is written by the launched browser, so the test polls until
                    // the file exists, with a limit of 30.
                    Ui.PumpUntil(() => File.Exists(browser), 30);
                    Assert.Contains("http://chat.example/in-product-live-chat", File.ReadAllLines(browser));

                    string lines = null, title = null;
                    Ui.Answer("AboutBox", form =>
                    {
                        title = form.Text;
                        lines = Ui.Find<TextBox>(form, "Lines").Text;
                        form.Close();
                    });
                    desktop.Click("SHOW_ABOUT_DESKTOP_DLG");
                    Assert.Equal("About Desktop", title);
                    Assert.Contains("Example Software Company", lines);
                    Assert.Contains("This product is licensed to", lines);

                    // With the task bar cleared there is no startup task, so the home page command
                    // reports that no home page is selected.
                    desktop.Shell.TaskBar.Clear();
                    var messages = new List<string>();
                    Ui.AnswerMessageBox(messages);
                    desktop.Click("SHOW_HOME_PAGE");
                    Assert.Equal("No home page selected", messages.Single());
                }
            });
        }

        /// <summary>
        /// Each time the pane's log is awaited, the driver's processId is recorded, so the finally
        /// block can kill every pane process even if an assertion fails.
        /// </summary>
        [Fact]
        public void AssistancePaneAndQuickSearchReachThePane()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                string log = Path.Combine(_root, "AssistancePane", "Requests.log");
                var panes = new List<int>();
                try
                {
                    using (var desktop = new Desktop())
                    {
                        desktop.Start();
                        // Waits until the request log has at least count lines, with a limit of
                        // 60. It records the current pane process id and returns all lines, so
                        // index count-1 is the newest request.
                        Func<int, string[]> waitForLines = count =>
                        {
                            Ui.PumpUntil(() => File.Exists(log) && File.ReadAllLines(log).Length >= count, 60);
                            panes.Add((int)Ui.Get(desktop.Driver, "processId"));
                            return File.ReadAllLines(log);
                        };
                        desktop.Click("ASSIST_PANE_MENU");
                        Assert.Contains(@"1033\SageDesktop.chm", waitForLines(1)[0]);

                        ToolStrip toolBar = desktop.ToolBar;
                        ToolStripComboBox search = (ToolStripComboBox)toolBar.Items["QUICK_SEARCH_TOOLBAR_COMBO"];
                        ToolStripComboBox source = (ToolStripComboBox)toolBar.Items["ASSIST_SOURCE_TOOLBAR_COMBO"];
                        // With no help source selected, a search with text is refused with the
                        // source prompt.
                        source.SelectedIndex = -1;
                        var messages = new List<string>();
                        Ui.AnswerMessageBox(messages);
                        // The first search has no text and gives the keyword prompt. After text is
                        // entered, GO gives the source prompt, so the two prompts are checked in
                        // that order.
                        desktop.Click("QUICK_SEARCH_MENU");
                        search.Text = "invoices";
                        Ui.AnswerMessageBox(messages);
                        desktop.Click("GO_TOOLBAR_BTN");
                        Assert.Equal(new[] { "Please type a keyword to search!", "Please Select A Help Source." }, messages);

                        source.SelectedItem = "Accounting";
                        desktop.Click("QUICK_SEARCH_MENU");
                        // A valid search is logged with the source and keyword as its last fields.
                        Assert.EndsWith("| Accounting | invoices", waitForLines(2)[1]);

                        Ui.AnswerMessageBox(messages);
                        // SHOW_HELP without parameters falls back to the selected source, and that
                        // selection was cleared.
                        desktop.Send("SHOW_HELP", null);
                        Assert.Equal("Please Select A Help Source.", messages.Last());
                        // The same message with a file and topic is sent as XML through the local
                        // message board, and the request reaches the pane log.
                        desktop.Shell.LocalMessageBoard.SendMessage("<Message Id=\"SHOW_HELP\"><Params FileName=\"Reports.chm\" HelpTopicId=\"Overview.htm\" /></Message>", null);
                        Assert.Contains("| Reports.chm | Overview.htm |", waitForLines(3)[2]);
                    }
                }
                finally
                {
                    // Distinct avoids killing one process twice, and zero is skipped as "no pane".
                    // GetProcessById throws ArgumentException when the process has already exited,
                    // so that case is ignored.
                    foreach (int pane in panes.Distinct().Where(p => p != 0))
                    {
                        try { Process.GetProcessById(pane).Kill(); } catch (ArgumentException) { }
                    }
                }
            });
        }

        /// <summary>
        /// Covers the web menu, the title, provider key resolution, the prompt for unsaved changes,
        /// and what Close persists.
        /// </summary>
        [Fact]
        public void WebMenuTitleProviderKeyAndClosing()
        {
            Ui.Run(() =>
            {
                Desktop.Reset();
                using (var desktop = new Desktop())
                {
                    desktop.Start();
                    // The popup click fills the web menu with its top-level entries.
                    desktop.Click("SAGE_ON_THE_WEB_MENU_POPUP");
                    IParentMenuItem web = (IParentMenuItem)desktop.Shell.MainMenu.GetMenuItem("SAGE_ON_THE_WEB_MENU");
                    IMenuItem[] items = Enumerable.Range(0, web.Count).Select(i => (IMenuItem)web.Item(i)).ToArray();
                    Assert.Equal(new[] { "Support", "Community" }, items.Select(i => i.Text));
                    // Sending the expand message for the "Community" folder fills it with its
                    // child items.
                    desktop.Send("ON_BEFORE_EXPAND_WEB_FOLDER_MENU", items[1]);
                    Assert.Equal("Forums", ((IMenuItem)((IParentMenuItem)items[1]).Item(0)).Text);
                    ((ToolStripItem)Ui.Get(items[0], "MenuEntry")).PerformClick();
                    Assert.Equal("Support", desktop.Shell.ContentWindows.TaskForWindowAt(desktop.Shell.ContentWindows.Count - 1).ShortName);

                    Assert.Equal("Desktop - Default.dskx", desktop.Shell.Text);
                    // ResolveProviderKey replies with XML. The resolved folder is the Value of its
                    // single ReturnParam and must equal the registrar's resolution of the matching
                    // path.
                    string folder = (string)XElement.Parse(desktop.Send("ResolveProviderKey", "Reports")).Descendants("ReturnParam").Single().Attribute("Value");
                    Assert.Equal(PathRegistrar.ResolveUrl("tspath://reports"), folder);

                    TreeView taskBar = Ui.Find<TreeView>(desktop.Shell, "TaskBar");
                    // Removing a group leaves unsaved changes. CanClose therefore asks, the answer
                    // is No, and CanClose still returns true.
                    taskBar.SelectedNode = taskBar.Nodes.Cast<TreeNode>().Single(n => n.Text == "Payroll");
                    taskBar.ContextMenuStrip.Items["Remove"].PerformClick();
                    var messages = new List<string>();
                    Ui.Answer(f => f.GetType().Name == "MessageBoxForm", f =>
                    {
                        messages.Add("asked");
                        f.Controls.OfType<Button>().First(b => b.Text == "No").PerformClick();
                    });
                    Assert.True(desktop.Driver.CanClose());
                    Assert.Equal(new[] { "asked" }, messages);

                    ToolStrip toolBar = desktop.ToolBar;
                    ((ToolStripComboBox)toolBar.Items["ASSIST_SOURCE_TOOLBAR_COMBO"]).SelectedItem = "Reports";
                    // Closing saves the task bar state under the configuration's name and writes
                    // the selected help source into the quick-search settings.
                    desktop.Driver.Close();
                    Assert.True(File.Exists(Path.Combine(_root, "UserConfig", "TaskBarState", "Default.dskx.state")));
                    XElement config = XElement.Load(Path.Combine(_root, "SharedConfig", "Common Desktop", "Version 2.0", "User Assistance", "UAConfig.xml"));
                    Assert.Equal("Reports", (string)config.Descendants("QuickSearch").Single().Attribute("AppName"));
                }
                // A new desktop that is never started already shows the help source saved by the
                // previous Close, because the combo is filled during construction.
                using (var desktop = new Desktop())
                {
                    Assert.Equal("Reports", desktop.ToolBar.Items["ASSIST_SOURCE_TOOLBAR_COMBO"].Text);
                }
            });
        }
    }
}
