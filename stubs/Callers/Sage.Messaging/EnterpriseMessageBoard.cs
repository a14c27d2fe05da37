// Stand-in for the desktop host's enterprise message board. The host program is not rebuilt: the
// board answers the three messages the upgrade tool sends, with plain dialogs:
//   SECURITY_ISENABLED     ReturnValue = SecurityEnabled from Config\Security.txt (default "false")
//   CREDENTIALS_DLG        a user/password dialog; on OK the shared session gets the user and password
//   SELECT_DATAFOLDER_DLG  a list of the data folders in the company list (part 004); on OK the shared
//                          session gets the company and its folder (a relative folder is taken from the
//                          stand-in root) and is connected to the company
// A reply is <Response><ReturnValue/><Result>OK|Cancel</Result><Error/></Response>.
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Sage.Business.Security;
using Sage.Data.CRE;
using Stubs;

namespace Sage.Messaging
{
    public static class EnterpriseMessageIds
    {
        public const string SECURITY_ISENABLED = "SECURITY_ISENABLED";
        public const string CREDENTIALS_DLG = "CREDENTIALS_DLG";
        public const string SELECT_DATAFOLDER_DLG = "SELECT_DATAFOLDER_DLG";
    }

    public interface ITSDialogResponse
    {
        DialogResult Result { get; }
        void ThrowExceptionIfErrorExists();
    }

    public class EnterpriseMessageResponse : ITSDialogResponse
    {
        private readonly XElement _response;

        public EnterpriseMessageResponse(string responseXml)
        {
            _response = XElement.Parse(responseXml);
        }

        public string ReturnValue
        {
            get { return (string)_response.Element("ReturnValue") ?? ""; }
        }

        public DialogResult Result
        {
            get { return (DialogResult)Enum.Parse(typeof(DialogResult), (string)_response.Element("Result") ?? "None"); }
        }

        public void ThrowExceptionIfErrorExists()
        {
            string error = (string)_response.Element("Error");
            if (!String.IsNullOrEmpty(error))
            {
                throw new InvalidOperationException(error);
            }
        }
    }

    public class EnterpriseMessageBoard
    {
        public string SendMessage(MessageTypeDescriptor message, object attachment)
        {
            return Answer(message.MessageId, IntPtr.Zero);
        }

        public string SendMessage(string messageXml, IntPtr ownerWindow)
        {
            return Answer(new MessageTypeDescriptorReader(messageXml).MessageId, ownerWindow);
        }

        private static string Response(string returnValue, DialogResult result, string error)
        {
            return new XElement("Response", new XElement("ReturnValue", returnValue), new XElement("Result", result), new XElement("Error", error)).ToString();
        }

        private static string Answer(string messageId, IntPtr ownerWindow)
        {
            try
            {
                IWin32Window owner = Control.FromHandle(ownerWindow);
                switch (messageId)
                {
                    case EnterpriseMessageIds.SECURITY_ISENABLED:
                        string enabled = SecurityServices.Setting("SecurityEnabled");
                        return Response(enabled.Length > 0 ? enabled.ToLowerInvariant() : "false", DialogResult.OK, "");
                    case EnterpriseMessageIds.CREDENTIALS_DLG:
                        using (HostDialog dialog = new HostDialog("Log In", new[] { "User name", "Password" }, null))
                        {
                            DialogResult result = dialog.ShowDialog(owner);
                            if (result == DialogResult.OK)
                            {
                                CRESession session = CRESessionFactory.GetCRESession();
                                session.UserName = dialog.Values[0];
                                session.Password = dialog.Values[1];
                            }
                            return Response("", result, "");
                        }
                    case EnterpriseMessageIds.SELECT_DATAFOLDER_DLG:
                        DataTable folders = CompanyListManager.GetDataFolders(CompanyListManager.HiddenState.HideHidden);
                        using (HostDialog dialog = new HostDialog("Select Data Folder", null, folders.Rows.Cast<DataRow>()
                            .Select(r => new[] { (string)r["CompanyName"], (string)r["DataFolderPath"], (string)r["CompanyId"] }).ToArray()))
                        {
                            DialogResult result = dialog.ShowDialog(owner);
                            if (result == DialogResult.OK)
                            {
                                CRESession session = CRESessionFactory.GetCRESession();
                                session.CompanyId = dialog.Values[2];
                                session.Company = null;
                                session.CompanyDataFolder = Path.IsPathRooted(dialog.Values[1]) ? dialog.Values[1] : Path.Combine(StandInRoot.Folder, dialog.Values[1]);
                                ConnectionProvider.EstablishCompanyConnections(session);
                            }
                            return Response("", result, "");
                        }
                    default:
                        return Response("", DialogResult.None, "The host does not handle the message " + messageId + ".");
                }
            }
            catch (Exception e)
            {
                return Response("", DialogResult.None, e.Message);
            }
        }
    }

    /// <summary>
    /// A plain dialog of text boxes (fields) or of a list of rows to choose from, with OK and Cancel.
    /// </summary>
    public class HostDialog : Form
    {
        private readonly TextBox[] _fields;
        private readonly ListView _list;

        public HostDialog(string title, string[] fields, string[][] rows)
        {
            Text = title;
            Name = title.Replace(" ", "");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, rows == null ? 40 + 30 * fields.Length : 260);
            int top = 10;
            if (rows == null)
            {
                _fields = fields.Select((f, i) =>
                {
                    Controls.Add(new Label { Text = f, Location = new Point(10, top + 30 * i + 3), AutoSize = true });
                    TextBox box = new TextBox { Name = f.Replace(" ", ""), Location = new Point(110, top + 30 * i), Width = 300, UseSystemPasswordChar = f == "Password" };
                    Controls.Add(box);
                    return box;
                }).ToArray();
            }
            else
            {
                _list = new ListView { Name = "DataFolders", View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false,
                    Location = new Point(10, top), Size = new Size(400, 200) };
                _list.Columns.Add("Company", 150);
                _list.Columns.Add("Data folder", 240);
                _list.Columns.Add("Id", 0);
                _list.Items.AddRange(rows.Select(r => new ListViewItem(r)).ToArray());
                Controls.Add(_list);
            }
            Button ok = new Button { Name = "OK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(254, ClientSize.Height - 30) };
            Button cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, ClientSize.Height - 30) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The fields' texts, or the chosen row.
        /// </summary>
        public string[] Values
        {
            get
            {
                if (_list == null)
                {
                    return _fields.Select(f => f.Text).ToArray();
                }
                return _list.SelectedItems.Count == 0 ? new string[3] : _list.SelectedItems[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
            }
        }
    }
}
