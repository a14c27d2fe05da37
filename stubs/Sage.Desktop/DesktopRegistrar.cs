// Stand-in for the desktop's extension registrars (Sage.Desktop). The registered extensions are read
// from <SharedConfigLocation>\<BaseConfigPath>\Registrars.xml under the stand-in root:
//   <Registrars><Registrar Name="Help"><Extension Key="" Path=""/></Registrar></Registrars>
// The task registrar is the registrar named "Tasks".
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sage.Configuration;

namespace Sage.Desktop
{
    public interface IExtensionSet
    {
        string Key { get; }
        string Path { get; }
    }

    public interface ITaskInfoSet
    {
        string Key { get; }
        string Path { get; }
    }

    public interface IDesktopConfigProvider
    {
    }

    public interface IConfigUpdateProvider
    {
        bool Update(string config);
        string UpdatedConfig { get; }
    }

    public class DesktopRegistrar
    {
        private readonly string _name;

        private DesktopRegistrar(string name)
        {
            _name = name;
        }

        public static DesktopRegistrar GetRegistrar(string name)
        {
            return new DesktopRegistrar(name);
        }

        public static DesktopRegistrar TaskRegistrar
        {
            get { return new DesktopRegistrar("Tasks"); }
        }

        private class Extension : IExtensionSet, ITaskInfoSet
        {
            public string Key { get; set; }
            public string Path { get; set; }
        }

        private Extension[] Extensions()
        {
            string file = System.IO.Path.Combine(System.IO.Path.Combine(LibraryManager.SharedConfigLocation, ConfigLocator.BaseConfigPath), "Registrars.xml");
            if (!File.Exists(file))
            {
                return new Extension[0];
            }
            return XElement.Load(file).Elements("Registrar").Where(r => (string)r.Attribute("Name") == _name).Elements("Extension")
                .Select(e => new Extension { Key = (string)e.Attribute("Key"), Path = (string)e.Attribute("Path") }).ToArray();
        }

        public IExtensionSet[] GetRegisteredExtensions()
        {
            return Extensions();
        }

        public ITaskInfoSet[] GetRegisteredTaskInfo()
        {
            return Extensions();
        }
    }
}
