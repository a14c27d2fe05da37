// Stand-in for the accounting data engine's repositories: each reads an open data file of "Key=Value"
// lines (see Sage.GoldInterop/PervasiveFileOpener.cs); a property is the value of the key of its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sage.CRE300.Accounting.Domain;
using Sage.CRE300.AccountingCore.Entities;
using Sage.GoldInterop;

namespace Sage.CRE300.AcctgInfrastructure.Repositories
{
    public abstract class DataFileRepository
    {
        protected string DataFolder { get; private set; }
        protected List<KeyValuePair<string, string>> Values { get; private set; }

        public void OpenSession(string dataFolder, short fileNumber)
        {
            DataFolder = dataFolder;
            Values = DataFiles.Read(fileNumber);
        }

        protected string Value(string key)
        {
            return DataFiles.Value(Values, key);
        }

        protected int Number(string key)
        {
            int number;
            Int32.TryParse(Value(key), out number);
            return number;
        }

        protected IEnumerable<string> All(string key)
        {
            return Values.Where(v => v.Key == key).Select(v => v.Value);
        }
    }

    /// <summary>
    /// ts.ctl: one "ABBREVIATION=folder" line per file location; a relative folder is taken from the
    /// company data folder.
    /// </summary>
    public class CTLRepository : DataFileRepository
    {
        private class Location : IControlFileLocations
        {
            public string FileAbbreviation { get; set; }
            public string DataPath { get; set; }
        }

        public IEnumerable<IControlFileLocations> GetFileLocations()
        {
            return Values.Select(v => new Location { FileAbbreviation = v.Key, DataPath = Path.Combine(DataFolder, v.Value) });
        }
    }

    public class PJMasterSettingsRepository : DataFileRepository
    {
        public PJMasterSettings Get(int index)
        {
            return new PJMasterSettings
            {
                TransmittalForm = Value("TransmittalForm"), RFIForm = Value("RFIForm"), SubmittalForm = Value("SubmittalForm"),
                MeetingMinutesForm = Value("MeetingMinutesForm"), DrawingForm = Value("DrawingForm"), FieldReportForm = Value("FieldReportForm"),
                ChangeRequestForm = Value("ChangeRequestForm"), ChangeOrderForm = Value("ChangeOrderForm"),
                SubcontractCOForm = Value("SubcontractCOForm"), PurchaseOrderCOForm = Value("PurchaseOrderCOForm")
            };
        }
    }

    public class APMasterRepository : DataFileRepository, IAPComplianceSettings
    {
        public IAPComplianceSettings GetAPComplianceSettings()
        {
            return this;
        }

        public string ConditionalFinalFormat { get { return Value("ConditionalFinalFormat"); } }
        public string ConditionalPartialFormat { get { return Value("ConditionalPartialFormat"); } }
        public string UnconditionalFinalFormat { get { return Value("UnconditionalFinalFormat"); } }
        public string UnconditionalPartialFormat { get { return Value("UnconditionalPartialFormat"); } }
    }

    public class JCMasterRepository : DataFileRepository, IJCCostControls
    {
        public IJCCostControls GetJobCostControls()
        {
            return this;
        }

        public string SubcontractDesign { get { return Value("SubcontractDesign"); } }
        public int SubcontractDesignType { get { return Number("SubcontractDesignType"); } }
        public string PurchaseOrderDesign { get { return Value("PurchaseOrderDesign"); } }
        public int PurchaseOrderDesignType { get { return Number("PurchaseOrderDesignType"); } }
        public string SubcontractCommitmentCODesign { get { return Value("SubcontractCommitmentCODesign"); } }
        public int SubcontractCommitmentCODesignType { get { return Number("SubcontractCommitmentCODesignType"); } }
        public string PurchaseOrderCommitmentCODesign { get { return Value("PurchaseOrderCommitmentCODesign"); } }
        public int PurchaseOrderCommitmentCODesignType { get { return Number("PurchaseOrderCommitmentCODesignType"); } }
        public string ChangeOrderDesign { get { return Value("ChangeOrderDesign"); } }
        public int ChangeOrderDesignType { get { return Number("ChangeOrderDesignType"); } }
    }

    public class BLInvoiceFormatRepository : DataFileRepository
    {
        public IEnumerable<BLInvoiceFormat> GetAll()
        {
            return All("InvoiceDesign").Select(d => new BLInvoiceFormat { InvoiceDesign = d }).ToList();
        }
    }

    public class ARCustomerFieldsForSPSRepository : DataFileRepository
    {
        public IEnumerable<ARCustomerFieldsForSPS> GetAllARCustomerDetail()
        {
            return All("SMInvoiceFormat").Select(f => new ARCustomerFieldsForSPS { SMInvoiceFormat = f }).ToList();
        }
    }
}
