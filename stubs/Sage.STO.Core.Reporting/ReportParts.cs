// Stand-in for the report engine: the parts of a report (see Report.cs for the file format).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Sage.STO.Core.Reporting
{
    internal class FormulaFieldDefinition : IFormulaFieldDefinition
    {
        internal FormulaFieldDefinition(XElement element)
        {
            Name = (string)element.Attribute("name");
            Text = element.Value;
            ValueType = ParameterFieldDefinition.ParseType((string)element.Attribute("type"));
        }

        public string Name { get; private set; }

        public string Text { get; set; }

        public FieldValueType ValueType { get; private set; }
    }

    internal class ParameterValue : IParameterValue, IParameterDiscreteValue, IParameterRangeValue
    {
        internal ParameterValue(object discreteValue, object startValue, object endValue, bool isRange, string description)
        {
            DiscreteValue = discreteValue;
            StartValue = startValue;
            EndValue = endValue;
            IsRange = isRange;
            Description = description ?? "";
        }

        public string Description { get; private set; }

        public bool IsRange { get; private set; }

        public object DiscreteValue { get; private set; }

        public object StartValue { get; private set; }

        public object EndValue { get; private set; }

        public IParameterDiscreteValue GetAsParameterDiscreteValue()
        {
            return IsRange ? null : this;
        }

        public IParameterRangeValue GetAsParameterRangeValue()
        {
            return IsRange ? this : null;
        }

        public override string ToString()
        {
            return IsRange ? String.Format(CultureInfo.InvariantCulture, "{0} to {1}", StartValue, EndValue)
                : Convert.ToString(DiscreteValue ?? "(null)", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Current values are added to a pending list; ApplyCurrentValues makes them the report's values.
    /// </summary>
    internal class ParameterFieldDefinition : IParameterFieldDefinition
    {
        private readonly Report _report;
        private readonly List<ParameterValue> _defaults;
        private readonly List<ParameterValue> _pending = new List<ParameterValue>();
        private List<ParameterValue> _current = new List<ParameterValue>();

        internal ParameterFieldDefinition(Report report, XElement element)
        {
            _report = report;
            Name = (string)element.Attribute("name");
            PromptText = (string)element.Attribute("prompt") ?? "";
            DiscreteOrRangeKind = (ParameterDiscreteOrRangeKind)Enum.Parse(typeof(ParameterDiscreteOrRangeKind), (string)element.Attribute("kind") ?? "DiscreteValue");
            ValueType = ParseType((string)element.Attribute("type"));
            AllowNullValue = (bool?)element.Attribute("allowNull") ?? false;
            IsOptionalPrompt = (bool?)element.Attribute("optional") ?? false;
            IsLinked = (bool?)element.Attribute("linked") ?? false;
            EnableAllowEditingDefaultValue = (bool?)element.Attribute("editDefault") ?? true;
            EnableAllowMultipleValue = (bool?)element.Attribute("multiple") ?? false;
            _defaults = element.Elements("Default").Select(d => d.Attribute("start") != null
                ? new ParameterValue(null, Parse((string)d.Attribute("start")), Parse((string)d.Attribute("end")), true, (string)d.Attribute("description"))
                : new ParameterValue(Parse((string)d.Attribute("value")), null, null, false, (string)d.Attribute("description"))).ToList();
        }

        internal static FieldValueType ParseType(string type)
        {
            return (FieldValueType)Enum.Parse(typeof(FieldValueType), type ?? "StringField");
        }

        private object Parse(string text)
        {
            switch (ValueType)
            {
                case FieldValueType.NumberField:
                case FieldValueType.CurrencyField:
                    return Double.Parse(text, CultureInfo.InvariantCulture);
                case FieldValueType.BooleanField:
                    return Boolean.Parse(text);
                case FieldValueType.DateField:
                case FieldValueType.DateTimeField:
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }

        private static string Format(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("s", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal XElement Write()
        {
            return new XElement("Parameter", new XAttribute("name", Name), new XAttribute("kind", DiscreteOrRangeKind),
                new XAttribute("type", ValueType), new XAttribute("prompt", PromptText), new XAttribute("allowNull", AllowNullValue),
                new XAttribute("optional", IsOptionalPrompt), new XAttribute("linked", IsLinked),
                new XAttribute("editDefault", EnableAllowEditingDefaultValue), new XAttribute("multiple", EnableAllowMultipleValue),
                _defaults.Select(d => d.IsRange
                    ? new XElement("Default", new XAttribute("start", Format(d.StartValue)), new XAttribute("end", Format(d.EndValue)), new XAttribute("description", d.Description))
                    : new XElement("Default", new XAttribute("value", Format(d.DiscreteValue)), new XAttribute("description", d.Description))));
        }

        public string Name { get; private set; }

        public string ParameterFieldName
        {
            get { return "{?" + Name + "}"; }
        }

        public string ReportName
        {
            get { return _report.IsSubreport ? _report.Name : ""; }
        }

        public string PromptText { get; private set; }

        public ParameterDiscreteOrRangeKind DiscreteOrRangeKind { get; private set; }

        public bool AllowNullValue { get; set; }

        public bool EnableAllowEditingDefaultValue { get; private set; }

        public bool EnableAllowMultipleValue { get; private set; }

        public bool IsLinked { get; private set; }

        public bool IsOptionalPrompt { get; set; }

        /// <summary>
        /// In use when the record selection or a formula refers to the parameter.
        /// </summary>
        public bool InUse
        {
            get
            {
                return _report.RecordSelectionFormula.Contains(ParameterFieldName)
                    || _report.Formulas.Any(f => f.Text.Contains(ParameterFieldName));
            }
        }

        public bool IsDefaultValueSet
        {
            get { return _defaults.Count > 0; }
        }

        public int NumberOfDefaultValues
        {
            get { return _defaults.Count; }
        }

        public IParameterValue[] DefaultValues
        {
            get { return _defaults.ToArray(); }
        }

        public object FirstDefaultValue
        {
            get { return _defaults.Count == 0 ? null : _defaults[0].IsRange ? _defaults[0].StartValue : _defaults[0].DiscreteValue; }
        }

        public bool HasCurrentValue
        {
            get { return _current.Count > 0; }
        }

        public int NumberOfCurrentValues
        {
            get { return _current.Count; }
        }

        public IParameterValue[] CurrentValues
        {
            get { return _current.ToArray(); }
        }

        public void AddCurrentDiscreteValue(object value)
        {
            if (DiscreteOrRangeKind == ParameterDiscreteOrRangeKind.RangeValue)
            {
                throw new ArgumentException(String.Format("The parameter {0} takes range values only.", Name));
            }
            _pending.Add(new ParameterValue(value, null, null, false, null));
        }

        public void AddCurrentRangeValue(object startValue, object endValue)
        {
            if (DiscreteOrRangeKind == ParameterDiscreteOrRangeKind.DiscreteValue)
            {
                throw new ArgumentException(String.Format("The parameter {0} takes discrete values only.", Name));
            }
            _pending.Add(new ParameterValue(null, startValue, endValue, true, null));
        }

        public void AddNullCurrentDiscreteValue()
        {
            if (!AllowNullValue)
            {
                throw new ArgumentException(String.Format("The parameter {0} does not allow a null value.", Name));
            }
            _pending.Add(new ParameterValue(null, null, null, false, null));
        }

        public void ClearCurrentValues()
        {
            _pending.Clear();
            _current.Clear();
        }

        public void ApplyCurrentValues()
        {
            _current = new List<ParameterValue>(_pending);
        }

        public FieldValueType ValueType { get; private set; }

        public object CurrentValue
        {
            set
            {
                _pending.Clear();
                AddCurrentDiscreteValue(value);
                ApplyCurrentValues();
            }
        }
    }

    internal class DatabaseTable : IDatabaseTable
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        internal DatabaseTable(XElement element)
        {
            Name = (string)element.Attribute("name");
            Location = (string)element.Attribute("location") ?? Name;
            LogOnServerName = (string)element.Attribute("server") ?? "";
            DatabaseName = (string)element.Attribute("database") ?? "";
            DLLName = (string)element.Attribute("dll") ?? "standin_xml.dll";
        }

        internal XElement Write()
        {
            return new XElement("Table", new XAttribute("name", Name), new XAttribute("location", Location),
                new XAttribute("server", LogOnServerName), new XAttribute("database", DatabaseName), new XAttribute("dll", DLLName));
        }

        internal string DatabaseName { get; private set; }

        internal string UserId { get; private set; }

        internal string Password { get; private set; }

        internal bool LogonApplied { get; private set; }

        internal int? Rows { get; private set; }

        public void SetLogonInfo(string serverName, string databaseName, string userId, string password)
        {
            LogOnServerName = serverName ?? "";
            DatabaseName = databaseName ?? "";
            UserId = userId;
            Password = password;
            LogonApplied = false;
        }

        /// <summary>
        /// A recordset is an XML document whose root holds one element per row.
        /// </summary>
        public void SetDataSourceFromRecordsetXML(string xml)
        {
            Rows = XDocument.Parse(xml).Root.Elements().Count();
        }

        internal void ReadData()
        {
            if (File.Exists(Location))
            {
                SetDataSourceFromRecordsetXML(File.ReadAllText(Location));
            }
        }

        public void AddConnectionProperty(string name, string value)
        {
            Properties[name] = value;
        }

        public void DeleteConnectionProperty(string name)
        {
            Properties.Remove(name);
        }

        public void DeleteAllConnectionProperties()
        {
            Properties.Clear();
        }

        public void ApplyLogonInfo()
        {
            LogonApplied = true;
        }

        /// <summary>
        /// Connected when the table has a recordset, a data file that exists, or a logon server.
        /// </summary>
        public bool TestConnectivity()
        {
            return Rows.HasValue || File.Exists(Location) || LogOnServerName.Length > 0;
        }

        public string Name { get; private set; }

        public string Location { get; set; }

        public string DLLName { get; private set; }

        public string LogOnServerName { get; private set; }
    }

    internal class Section : ISection
    {
        internal readonly List<ReportObject> Objects;

        internal Section(Report report, XElement element)
        {
            Name = (string)element.Attribute("name");
            Objects = element.Elements("Object").Select(o => ReportObject.Read(report, o)).ToList();
        }

        internal XElement Write()
        {
            return new XElement("Section", new XAttribute("name", Name), Objects.Select(o => o.Write()));
        }

        public string Name { get; private set; }

        public IReportObject[] ReportObjects
        {
            get { return Objects.ToArray(); }
        }
    }

    internal class ReportObject : IReportObject
    {
        internal ReportObject(string name, ReportObjectKind kind, string text)
        {
            Name = name;
            Kind = kind;
            Text = text;
        }

        internal static ReportObject Read(Report report, XElement element)
        {
            ReportObjectKind kind = (ReportObjectKind)Enum.Parse(typeof(ReportObjectKind), (string)element.Attribute("kind") ?? "TextObject");
            string name = (string)element.Attribute("name");
            return kind == ReportObjectKind.SubreportObject
                ? new SubreportObject(report, name, (string)element.Attribute("subreport"))
                : new ReportObject(name, kind, element.Value);
        }

        internal virtual XElement Write()
        {
            return new XElement("Object", new XAttribute("name", Name), new XAttribute("kind", Kind), Text);
        }

        public string Name { get; private set; }

        public ReportObjectKind Kind { get; private set; }

        internal string Text { get; set; }
    }

    internal class SubreportObject : ReportObject, ISubreportObject
    {
        private readonly Report _report;

        internal SubreportObject(Report report, string name, string subreportName)
            : base(name, ReportObjectKind.SubreportObject, "[subreport " + subreportName + "]")
        {
            _report = report;
            SubreportName = subreportName;
        }

        internal override XElement Write()
        {
            return new XElement("Object", new XAttribute("name", Name), new XAttribute("kind", Kind), new XAttribute("subreport", SubreportName));
        }

        public string SubreportName { get; private set; }

        public IReport OpenSubreport(string subreportName)
        {
            return _report.OpenSubreport(subreportName);
        }
    }

    internal class ExportOptions : IExportOptions
    {
        public string MailToList { get; set; }

        public string MailSubject { get; set; }

        public string MailMessage { get; set; }

        public ExportDestinationType DestinationType { get; set; }

        public ExportFormatType FormatType { get; set; }

        public string HTMLFileName { get; set; }

        public string XMLFileName { get; set; }

        public string DiskFileName { get; set; }
    }
}
