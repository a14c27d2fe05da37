/*
 * Runs the proxy process. It records its own process ID and, when one is given, the client's. It
 * then hosts sixteen WCF services, each on one named-pipe endpoint whose address comes from the
 * global ProxyManager's ServiceInformation. Once every host is open, it signals a named event so
 * that a process waiting on that name is released. It stays alive inside a modal MessagingForm
 * when interactive, or in an endless sleep-and-pump loop otherwise. Closing the form closes all
 * hosts, and any startup exception is shown in a message box instead.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Sage.CRE.CoreProxy
{
    using Reporting;
    using STO.Core.Proxy;
    using LS1.Core.Diagnostics;
    using System.Diagnostics;
    using System.Threading;
    using System.Xml;

    static class Program
    {

        /// <summary>
        /// STAThread makes the main thread a single-threaded apartment, which Windows Forms needs
        /// for MessagingForm and MessageBox.
        /// </summary>
        [STAThread]
        static void Main(string[] arguments)
        {

            // Exactly one argument is taken as the client's process ID; with none or several, it
            // is not set here. int.Parse throws FormatException on non-numeric text, and this
            // happens before the try block is entered.
            if (arguments.GetLength(0) == 1)
            {
                ProxyManager.ClientProcessID = int.Parse( arguments[0] );
            }
            ProxyManager.ProxyProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;

            try
            {
                // Every host takes the same three steps: create it for a service type, add one
                // endpoint for the contract interface with a fresh binding and a URI from
                // ServiceInformation, then Open it. An exception at any step jumps to the catch,
                // which skips every later host and the ready signal.
                ServiceHost databaseService = new ServiceHost(typeof(DatabaseService));
                databaseService.AddServiceEndpoint(typeof(IDatabaseService), CreateBinding(), ServiceInformation.DatabaseServiceURI);
                databaseService.Open();

                ServiceHost databaseTableService = new ServiceHost(typeof(DatabaseTableService));
                databaseTableService.AddServiceEndpoint(typeof(IDatabaseTableService), CreateBinding(), ServiceInformation.DatabaseTableServiceURI);
                databaseTableService.Open();

                ServiceHost exportOptionsService = new ServiceHost(typeof(ExportOptionsService));
                exportOptionsService.AddServiceEndpoint(typeof(IExportOptionsService), CreateBinding(), ServiceInformation.ExportOptionsServiceURI);
                exportOptionsService.Open();

                ServiceHost formulaFieldDefinitionService = new ServiceHost(typeof(FormulaFieldDefinitionService));
                formulaFieldDefinitionService.AddServiceEndpoint(typeof(IFormulaFieldDefinitionService), CreateBinding(), ServiceInformation.FormulaFieldDefinitionServiceURI);
                formulaFieldDefinitionService.Open();

                ServiceHost parameterFieldDefinitionService = new ServiceHost(typeof(ParameterFieldDefinitionService));
                parameterFieldDefinitionService.AddServiceEndpoint(typeof(IParameterFieldDefinitionService), CreateBinding(), ServiceInformation.ParameterFieldDefinitionServiceURI);
                parameterFieldDefinitionService.Open();

                ServiceHost parameterValueService = new ServiceHost(typeof(ParameterValueService));
                parameterValueService.AddServiceEndpoint(typeof(IParameterValueService), CreateBinding(), ServiceInformation.ParameterValueServiceURI);
                parameterValueService.Open();

                ServiceHost parameterDiscreteValueService = new ServiceHost(typeof(ParameterDiscreteValueService));
                parameterDiscreteValueService.AddServiceEndpoint(typeof(IParameterDiscreteValueService), CreateBinding(), ServiceInformation.ParameterDiscreteValueServiceURI);
                parameterDiscreteValueService.Open();

                ServiceHost parameterRangeValueService = new ServiceHost(typeof(ParameterRangeValueService));
                parameterRangeValueService.AddServiceEndpoint(typeof(IParameterRangeValueService), CreateBinding(), ServiceInformation.ParameterRangeValueServiceURI);
                parameterRangeValueService.Open();

                ServiceHost reportFormService = new ServiceHost(typeof(ReportFormService));
                reportFormService.AddServiceEndpoint(typeof(IReportFormService), CreateBinding(), ServiceInformation.ReportFormServiceURI);
                reportFormService.Open();

                ServiceHost reportObjectService = new ServiceHost(typeof(ReportObjectService));
                reportObjectService.AddServiceEndpoint(typeof(IReportObjectService), CreateBinding(), ServiceInformation.ReportObjectServiceURI);
                reportObjectService.Open();

                ServiceHost reportService = new ServiceHost(typeof(ReportService));
                reportService.AddServiceEndpoint(typeof(IReportService), CreateBinding(), ServiceInformation.ReportServiceURI);
                reportService.Open();

                ServiceHost sectionService = new ServiceHost(typeof(SectionService));
                sectionService.AddServiceEndpoint(typeof(ISectionService), CreateBinding(), ServiceInformation.SectionServiceURI);
                sectionService.Open();

                ServiceHost subreportObjectService = new ServiceHost(typeof(SubreportObjectService));
                subreportObjectService.AddServiceEndpoint(typeof(ISubreportObjectService), CreateBinding(), ServiceInformation.SubreportObjectServiceURI);
                subreportObjectService.Open();

                ServiceHost reportUserControlService = new ServiceHost(typeof(ReportUserControlService));
                reportUserControlService.AddServiceEndpoint(typeof(IReportUserControlService), CreateBinding(), ServiceInformation.ReportUserControlServiceURI);
                reportUserControlService.Open();

                ServiceHost upgraderService = new ServiceHost(typeof(CrystalReportUpgraderService));
                upgraderService.AddServiceEndpoint(typeof(ICrystalReportUpgraderService), CreateBinding(), ServiceInformation.CrystalReportUpgraderServiceURI);
                upgraderService.Open();

                ServiceHost proxyInformationService = new ServiceHost(typeof(ProxyInformationService));
                proxyInformationService.AddServiceEndpoint(typeof(IProxyInformationService), CreateBinding(), ServiceInformation.ProxyInformationServiceURI);
                proxyInformationService.Open();

                // A named auto-reset event, created unsignaled; if an event with this name already
                // exists, this handle opens that one.
                EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset, ProxyManager.ProxyProcessInitializedEventName);
                // Setting it only after the last Open means a waiter on this name is released only
                // once every endpoint is listening. Being auto-reset, the event frees one waiter
                // and then returns to unsignaled.
                handle.Set();

                if (System.Environment.UserInteractive)
                {
                    using (MessagingForm messagingForm = new MessagingForm())
                    {
                        // ShowDialog runs a message loop and blocks until the form closes; only
                        // then does control reach the Close calls.
                        messagingForm.ShowDialog();
                    }
                }
                else
                {
                    // Keep the application from terminating
                    while (true)
                    {
                        // The loop has no exit, so in this branch the hosts are never closed. Each
                        // second, Application.DoEvents processes Windows messages queued on this
                        // thread.
                        System.Threading.Thread.Sleep(1000);
                        Application.DoEvents();
                    }
                }

                // Hosts are closed in the order they were opened.
                databaseService.Close();
                databaseTableService.Close();
                exportOptionsService.Close();
                formulaFieldDefinitionService.Close();
                parameterFieldDefinitionService.Close();
                parameterValueService.Close();
                parameterDiscreteValueService.Close();
                parameterRangeValueService.Close();
                reportFormService.Close();
                reportObjectService.Close();
                reportService.Close();
                sectionService.Close();
                subreportObjectService.Close();
                reportUserControlService.Close();
                upgraderService.Close();
                proxyInformationService.Close();
            }
            catch (Exception exception)
            {
                // Only the exception's Message is shown, not its stack or inner exceptions; Main
                // then returns.
                String message = String.Format("Error starting Sage.CRE.CoreProxy:  {0}", exception.Message);

                MessageBox.Show(message);
            }

        }

        /// <summary>
        /// Each call builds a new named-pipe binding, so no two endpoints share one binding object.
        /// All four timeouts are set to TimeSpan.MaxValue, so opening, closing, sending and idle
        /// receiving never time out in practice.
        /// </summary>
        static NetNamedPipeBinding CreateBinding()
        {
            NetNamedPipeBinding serviceBinding = new NetNamedPipeBinding();
            serviceBinding.OpenTimeout = TimeSpan.MaxValue;
            serviceBinding.CloseTimeout = TimeSpan.MaxValue;
            serviceBinding.SendTimeout = TimeSpan.MaxValue;
            serviceBinding.ReceiveTimeout = TimeSpan.MaxValue;
            serviceBinding.MaxReceivedMessageSize = Int32.MaxValue;

            // A new quota object starts from the XmlDictionaryReaderQuotas defaults. Only array
            // length, bytes per read and string content length are raised, so the other limits
            // keep their default values.
            System.Xml.XmlDictionaryReaderQuotas readerQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            readerQuotas.MaxArrayLength = Int32.MaxValue;
            readerQuotas.MaxBytesPerRead = Int32.MaxValue;
            readerQuotas.MaxStringContentLength = Int32.MaxValue;
            // The setter is invoked through reflection, which has the same effect as assigning
            // serviceBinding.ReaderQuotas.
            serviceBinding.GetType().GetProperty("ReaderQuotas").SetValue(serviceBinding, readerQuotas, null);

            return serviceBinding;
        }

        /// <summary>
        /// This property shares the ProxyManager type's name. Inside Program, ProxyManager.Member
        /// therefore reaches the global instance for instance members and the type for static ones.
        /// </summary>
        static private ProxyManager ProxyManager
        {
            get { return ProxyManager.GlobalInstance; }
        }

        static private ServiceInformation ServiceInformation
        {
            get { return ProxyManager.ServiceInformation; }
        }

    }
}
