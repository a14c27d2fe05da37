/*
 * Exposes report sections to WCF clients by GUID: `GetObject` resolves a section, whose name or
 * report objects are then returned. Report objects go back as string references built by
 * `ReportObjectService` from the section's GUID and the object array. Errors go to
 * `Exceptions.ThrowFaultException` with the GUID, and the ServiceBehavior sets up one shared
 * instance handling one call at a time.
 */
using System;
using System.ServiceModel;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = true)]
    public partial class SectionService : ServiceBase<SectionService, ISection>, ISectionService
    {
        /// <summary>
        /// There is nothing to initialise; the single instance is shared by all calls.
        /// </summary>
        public SectionService()
        {

        }

        public string GetName(string strSectionGUID)
        {
            try
            {
                ISection obj = GetObject(strSectionGUID);

                return obj.Name;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strSectionGUID);
                return null;
            }
        }

        public string[] GetReportObjects(string strSectionGUID)
        {
            try
            {
                ISection obj = GetObject(strSectionGUID);
                IReportObject[] objReportObjects = obj.ReportObjects;

                // A null array from the section becomes null for the caller rather than an empty
                // array. Otherwise the whole array, together with the section GUID, is handed to
                // `ReportObjectService.CreateReferences` to produce the string references.
                return (objReportObjects == null) ? null : ReportObjectService.CreateReferences(strSectionGUID, objReportObjects);
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strSectionGUID);
                // The null is only the fault-path fallback needed for a value-returning method.
                return null;
            }
        }
    }
}
