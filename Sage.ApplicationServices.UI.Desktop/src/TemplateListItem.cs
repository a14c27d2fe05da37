using System;

using Sage.Diagnostics;

namespace Sage.ApplicationServices.UI.Desktop {
	/// <summary>
	/// Holds a Template object for displaying in a list control that 
	/// displays a string.
	/// </summary>
	internal class TemplateListItem {
		DesktopTemplate _template;

		/// <summary>
		/// Constructs a new TemplateListItem
		/// </summary>
		/// <param name="template">the template to create the list item for</param>
		public TemplateListItem(DesktopTemplate template) {
			// _template is set only here and ToString dereferences it, so null is rejected now,
			// not when a list control draws the item.
			ArgumentValidator.ValidateNonNullReference(template, "template","TemplateListItem");
			_template = template;
		}

		/// <summary>
		/// Returns the desktop template held by this list item
		/// </summary>
		public DesktopTemplate Template {
			get {
				return _template;
			}
		}
		
		///<summary>
        /// Overrides System.Object.ToString method to return the TemplateName of the Desktop Template
        /// </summary>
        /// <returns>A string that represents the current System.Object.</returns>
		public override string ToString() {
			// Items with equal TemplateName display identically.
			return _template.TemplateName;
		}

	}
}
