/*
 * WCF contract of paired Set and Get operations for one export options object. It covers mail
 * recipients, subject and message, the destination and format types, and separate file names for
 * HTML, XML and disk output. Each operation names the target object by its first string argument.
 * Client and service must share the ExportDestinationType and ExportFormatType enum definitions,
 * because those types cross the wire as parameters and results.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IExportOptionsService
    {
        /// <summary>
        /// The recipients travel as one string, not an array, and the contract does not fix a
        /// separator.
        /// </summary>
        [OperationContract]
        void SetMailToList(string strExportOptionsGUID, string strList);

        [OperationContract]
        string GetMailToList(string strExportOptionsGUID);

        [OperationContract]
        void SetMailSubject(string strExportOptionsGUID, string strSubject);

        [OperationContract]
        string GetMailSubject(string strExportOptionsGUID);

        [OperationContract]
        void SetMailMessage(string strExportOptionsGUID, string strMessage);

        [OperationContract]
        string GetMailMessage(string strExportOptionsGUID);

        /// <summary>
        /// The data contract serializer sends enum values by member name, so a value that is not
        /// defined in the enum fails to serialize.
        /// </summary>
        [OperationContract]
        void SetDestinationType(string strExportOptionsGUID, Sage.STO.Core.Reporting.ExportDestinationType eType);

        [OperationContract]
        Sage.STO.Core.Reporting.ExportDestinationType GetDestinationType(string strExportOptionsGUID);

        [OperationContract]
        void SetFormatType(string strExportOptionsGUID, Sage.STO.Core.Reporting.ExportFormatType eType);

        [OperationContract]
        Sage.STO.Core.Reporting.ExportFormatType GetFormatType(string strExportOptionsGUID);

        /// <summary>
        /// HTML, XML and disk file names are three separate settings, each with its own getter.
        /// </summary>
        [OperationContract]
        void SetHTMLFileName(string strExportOptionsGUID, string strFilename);

        [OperationContract]
        string GetHTMLFileName(string strExportOptionsGUID);

        [OperationContract]
        void SetXMLFileName(string strExportOptionsGUID, string strFilename);

        [OperationContract]
        string GetXMLFileName(string strExportOptionsGUID);

        [OperationContract]
        void SetDiskFileName(string strExportOptionsGUID, string strFilename);

        [OperationContract]
        string GetDiskFileName(string strExportOptionsGUID);
    }
}
