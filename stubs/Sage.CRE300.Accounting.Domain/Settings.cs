// Stand-in for the accounting data engine's domain interfaces read by the upgrade tool.
namespace Sage.CRE300.Accounting.Domain
{
    public interface IControlFileLocations
    {
        string FileAbbreviation { get; }
        string DataPath { get; }
    }

    public interface IAPComplianceSettings
    {
        string ConditionalFinalFormat { get; }
        string ConditionalPartialFormat { get; }
        string UnconditionalFinalFormat { get; }
        string UnconditionalPartialFormat { get; }
    }

    public interface IJCCostControls
    {
        string SubcontractDesign { get; }
        int SubcontractDesignType { get; }
        string PurchaseOrderDesign { get; }
        int PurchaseOrderDesignType { get; }
        string SubcontractCommitmentCODesign { get; }
        int SubcontractCommitmentCODesignType { get; }
        string PurchaseOrderCommitmentCODesign { get; }
        int PurchaseOrderCommitmentCODesignType { get; }
        string ChangeOrderDesign { get; }
        int ChangeOrderDesignType { get; }
    }
}
