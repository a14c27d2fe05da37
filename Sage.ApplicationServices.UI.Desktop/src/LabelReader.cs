namespace Sage.ApplicationServices.UI.Desktop
{
	using System.Xml.XPath;
	using System.Windows.Forms;

    /// <summary>
    /// Configuration reader class
    /// Loads labels from xml
    /// Sets text of label forms
    /// </summary>
	public class LabelReader
	{
	    private XPathNavigator _nav;
        /// <summary>
        /// Placeholders are the form name and the label name. For example, form "NewTemplateForm"
        /// with label "_x" selects that label's Value attribute.
        /// </summary>
        private readonly string _format = @"//Form[@Name='{0}']/Labels/Label[@Name='{1}']/@Value";
		
        /// <summary>
        /// Constructor reads the labels file
        /// </summary>
		public LabelReader()
		{
            // The whole labels file is loaded once. A missing file throws here.
            _nav = new XPathDocument(LabelsFile()).CreateNavigator();	    
		}

        /// <summary>
        /// Sets labels of form
        /// based on descriptions from labels file
        /// </summary>
		public void SetText(Label l)
		{
		    // The label must already be on a form, since FindForm returns null otherwise. If no
		    // entry matches, the text is left unchanged.
		    string selectPath = string.Format(_format, l.FindForm().Name, l.Name);
            XPathNodeIterator itr = _nav.Select(selectPath);
            if (itr.MoveNext())
            {
                l.Text = itr.Current.Value;
            }
		}

        private string LabelsFile()
        {
            return DesktopUserSettings.LablesFile;
        }
	}
}
