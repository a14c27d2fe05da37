// Stand-in for the accounting data engine's entities read by the upgrade tool.
namespace Sage.CRE300.AccountingCore.Entities
{
    public class PJMasterSettings
    {
        public string TransmittalForm { get; set; }
        public string RFIForm { get; set; }
        public string SubmittalForm { get; set; }
        public string MeetingMinutesForm { get; set; }
        public string DrawingForm { get; set; }
        public string FieldReportForm { get; set; }
        public string ChangeRequestForm { get; set; }
        public string ChangeOrderForm { get; set; }
        public string SubcontractCOForm { get; set; }
        public string PurchaseOrderCOForm { get; set; }
    }

    public class BLInvoiceFormat
    {
        public string InvoiceDesign { get; set; }
    }

    public class ARCustomerFieldsForSPS
    {
        public string SMInvoiceFormat { get; set; }
    }
}
