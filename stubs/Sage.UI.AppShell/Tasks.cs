// Stand-in for the desktop shell's tasks (Sage.UI.AppShell). A task comes from its XML,
//   <Task Type="..."><TaskInfo ID ShortName LongName URL Document/></Task>
// and the shell knows three types: Sage.UI.AppShell.WebLinkTask (a web address, shown in a content
// window), Sage.UI.AppShell.ReportTask (a report file, rendered by the report engine stand-in in a
// content window) and Sage.UI.AppShell.ApplicationTask (a separate task window, registered as running
// while it is open). A task of any other type is disabled: its application is not installed.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Sage.UI.AppShell
{
    public interface IDocumentBasedTask
    {
        string Document { get; }
    }

    public abstract class ShellTask : ITask
    {
        protected ShellForm Shell { get; private set; }

        public string ID { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public virtual string TypeDescription { get { return LongName; } }
        public virtual bool Enabled { get { return true; } }
        public bool Visible { get { return true; } }
        public virtual IList DisabledReasons { get { return new ArrayList(); } }

        internal void Attach(IAppShell appshell, XmlElement taskInfo)
        {
            Shell = appshell as ShellForm;
            if (taskInfo != null)
            {
                ID = taskInfo.GetAttribute("ID");
                ShortName = taskInfo.GetAttribute("ShortName");
                LongName = taskInfo.GetAttribute("LongName");
            }
            if (String.IsNullOrEmpty(ID))
            {
                ID = Guid.NewGuid().ToString();
            }
        }

        public virtual void Execute()
        {
            Execute(new TaskReference(this));
        }

        internal abstract void Execute(TaskReference reference);
    }

    /// <summary>
    /// A task shown in a content window of the shell.
    /// </summary>
    public abstract class SDIDocumentWindowTask : ShellTask, IDocumentBasedTask
    {
        public string Document { get; protected set; }

        public void Initialize(IAppShell appshell, string document)
        {
            Attach(appshell, null);
            Document = document;
        }

        internal override void Execute(TaskReference reference)
        {
            Shell.ShowContent(reference, ContentText());
        }

        internal abstract string ContentText();
    }

    public class WebLinkTask : SDIDocumentWindowTask
    {
        internal void Initialize(IAppShell appshell, XmlElement taskInfo)
        {
            Attach(appshell, taskInfo);
            Document = taskInfo.GetAttribute("URL");
        }

        public override string TypeDescription
        {
            get { return "Web address: " + Document; }
        }

        internal override string ContentText()
        {
            return "Web page: " + Document;
        }
    }

    public class ReportTask : SDIDocumentWindowTask, IReportCache
    {
        internal void Initialize(IAppShell appshell, XmlElement taskInfo)
        {
            Attach(appshell, taskInfo);
            Document = taskInfo.GetAttribute("Document");
        }

        public override string TypeDescription
        {
            get { return "Crystal Report: " + LongName; }
        }

        public int RefreshCount { get; private set; }

        public void Refresh()
        {
            RefreshCount++;
        }

        internal override string ContentText()
        {
            Sage.STO.Core.Reporting.IReport report = new Sage.STO.Core.Reporting.ReportFactory().CreateReport();
            report.Load(Path.IsPathRooted(Document) ? Document : Path.Combine(Stubs.StandInRoot.Folder, Document));
            report.Refresh();
            return ((Sage.STO.Core.Reporting.Report)report).Render();
        }
    }

    public class ApplicationTask : ShellTask
    {
        internal override void Execute(TaskReference reference)
        {
            Shell.ShowTaskWindow(reference);
        }
    }

    /// <summary>
    /// A task whose application is not installed here.
    /// </summary>
    public class UnavailableTask : ShellTask
    {
        public override bool Enabled { get { return false; } }

        public override IList DisabledReasons
        {
            get { return new ArrayList { "The application for this task is not installed." }; }
        }

        internal override void Execute(TaskReference reference)
        {
            throw new InvalidOperationException((string)DisabledReasons[0]);
        }
    }

    public class TaskReference : ITaskReference
    {
        public TaskReference(ITask referencedTask)
        {
            ReferencedTask = referencedTask;
        }

        public ITask ReferencedTask { get; private set; }

        public string Name { get; set; }

        public string ID { get { return ReferencedTask.ID; } }
        public string ShortName { get { return Name ?? ReferencedTask.ShortName; } }
        public string LongName { get { return Name ?? ReferencedTask.LongName; } }
        public string TypeDescription { get { return ReferencedTask.TypeDescription; } }
        public bool Enabled { get { return ReferencedTask.Enabled; } }
        public bool Visible { get { return ReferencedTask.Visible; } }
        public IList DisabledReasons { get { return ReferencedTask.DisabledReasons; } }

        public void Execute()
        {
            ShellTask task = ReferencedTask as ShellTask;
            if (task != null)
            {
                task.Execute(this);
            }
            else
            {
                ReferencedTask.Execute();
            }
        }
    }

    public class TaskReferenceFactory : ITaskFactory
    {
        private IAppShell _appshell;

        public void Initialize(IAppShell appshell)
        {
            _appshell = appshell;
        }

        public ITask CreateTask(string taskXml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(taskXml);
            XmlElement task = document.DocumentElement;
            XmlElement taskInfo = task["TaskInfo"] ?? document.CreateElement("TaskInfo");
            ShellTask created;
            switch (task.GetAttribute("Type"))
            {
                case "Sage.UI.AppShell.WebLinkTask":
                    WebLinkTask link = new WebLinkTask();
                    link.Initialize(_appshell, taskInfo);
                    created = link;
                    break;
                case "Sage.UI.AppShell.ReportTask":
                    ReportTask report = new ReportTask();
                    report.Initialize(_appshell, taskInfo);
                    created = report;
                    break;
                case "Sage.UI.AppShell.ApplicationTask":
                    created = new ApplicationTask();
                    created.Attach(_appshell, taskInfo);
                    break;
                default:
                    created = new UnavailableTask();
                    created.Attach(_appshell, taskInfo);
                    break;
            }
            return new TaskReference(created);
        }
    }
}
