using Sage.Diagnostics;

namespace Sage.ApplicationServices.UI.Desktop
{
    /// <summary>
    /// Represents a catagory of desktop templates. 
    /// This class is useful for groupting desktop templastes together for sorted display.
    /// </summary>
    public class TemplateInfo
    {
        string _catagoryProvider;
		DesktopTemplateCategory _templateCategory;
        
        /// <summary>
        /// Creates a TemplateInfo object
        /// </summary>
        /// <param name="categoryProvider">The catagory this group of desktop templates belong to</param>
        /// <param name="path">The path to desktop templates</param>
        public TemplateInfo(string categoryProvider, string path) {
            // Stored as passed, with no null check.
            _catagoryProvider = categoryProvider;
			// The category is built once from path here; TemplateCategory always returns this same
			// instance, so changes made through it are seen by every later reader.
			_templateCategory = new DesktopTemplateCategory(path);
        }
        
        /// <summary>
        /// The catagory for this group of templates
        /// </summary>
        public string CatagoryProvider {
            get {return _catagoryProvider;}
        }
        
        /// <summary>
        /// Get the template catagory.
        /// This object can be used to look get the individual desktop templates for this 
        /// catagory.
        /// </summary>
		public DesktopTemplateCategory TemplateCategory {
			get { return _templateCategory; }
		}
        
    } //end TemplateInfo
} //end namespace Sage.ApplicationServices.UI.Desktop
