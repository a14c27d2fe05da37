// Stand-in for the data registry (Sage.Configuration): keyed values kept in one XML file per scope,
// location and table under <stand-in root>\DataRegistry:
//   <Table><Path Name="General"><Value Key="" Value=""/></Path><Set Name="TemplateFolders">...</Set></Table>
// Sets are lists of key/value pairs registered by extensions.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Stubs;

namespace Sage.Configuration
{
    public enum DataScope
    {
        LocalData,
        GlobalData,
        Global
    }

    public interface IKeyValueSet
    {
        string Key { get; }
        string Value { get; }
    }

    public interface IKeyedValues
    {
        bool Contains(string dataPath, string key);
        string GetValue(string dataPath, string key);
        void SetValue(string dataPath, string key, string value);
        IKeyValueSet[] GetAllKeyValueSets(string setName);
    }

    public static class DataRegistry
    {
        public static IKeyedValues CreateKeyedValueSet(DataScope scope, string location, string table)
        {
            return new KeyedValues(Path.Combine(StandInRoot.SubFolder("DataRegistry", scope.ToString(), location.Replace('\\', '/')), table + ".xml"));
        }

        private class KeyValueSet : IKeyValueSet
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        private class KeyedValues : IKeyedValues
        {
            private readonly string _file;

            public KeyedValues(string file)
            {
                _file = file;
            }

            private XElement Load()
            {
                return File.Exists(_file) ? XElement.Load(_file) : new XElement("Table");
            }

            private static XElement Find(XElement table, string dataPath, string key)
            {
                return table.Elements("Path").Where(p => (string)p.Attribute("Name") == dataPath).Elements("Value")
                    .FirstOrDefault(v => (string)v.Attribute("Key") == key);
            }

            public bool Contains(string dataPath, string key)
            {
                return Find(Load(), dataPath, key) != null;
            }

            public string GetValue(string dataPath, string key)
            {
                XElement value = Find(Load(), dataPath, key);
                return value == null ? null : (string)value.Attribute("Value");
            }

            public void SetValue(string dataPath, string key, string value)
            {
                XElement table = Load();
                XElement entry = Find(table, dataPath, key);
                if (entry == null)
                {
                    XElement path = table.Elements("Path").FirstOrDefault(p => (string)p.Attribute("Name") == dataPath);
                    if (path == null)
                    {
                        table.Add(path = new XElement("Path", new XAttribute("Name", dataPath)));
                    }
                    path.Add(entry = new XElement("Value", new XAttribute("Key", key)));
                }
                entry.SetAttributeValue("Value", value);
                table.Save(_file);
            }

            public IKeyValueSet[] GetAllKeyValueSets(string setName)
            {
                return Load().Elements("Set").Where(s => (string)s.Attribute("Name") == setName).Elements("Value")
                    .Select(v => (IKeyValueSet)new KeyValueSet { Key = (string)v.Attribute("Key"), Value = (string)v.Attribute("Value") }).ToArray();
            }
        }
    }

    /// <summary>
    /// Reads and writes string values of one registry key; the one-argument form uses the current user's hive.
    /// </summary>
    public class RegistryHelper
    {
        private readonly RegistryHive _hive;
        private readonly string _subKey;

        public RegistryHelper(string subKey)
            : this(RegistryHive.CurrentUser, subKey)
        {
        }

        public RegistryHelper(RegistryHive hive, string subKey)
        {
            _hive = hive;
            _subKey = subKey;
        }

        public string GetKeyValue(string name)
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(_hive, RegistryView.Default).OpenSubKey(_subKey))
            {
                return key == null ? null : key.GetValue(name) as string;
            }
        }

        public void SetKeyValue(string name, string value)
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(_hive, RegistryView.Default).CreateSubKey(_subKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
