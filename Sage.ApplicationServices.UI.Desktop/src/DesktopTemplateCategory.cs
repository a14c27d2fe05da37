/*
 * Models a folder of desktop templates as a tree: each category lists the template files directly
 * in its folder and has one child category per readable subfolder. Construction is eager and
 * recursive, because building a category constructs every child, and each child builds its own
 * subtree, so the whole folder hierarchy is read at once. Children are ordered alphabetically,
 * except that one folder name read from the labels file is placed last when it is present. Lookups
 * by short name ignore case and search only one level.
 */
namespace Sage.ApplicationServices.UI.Desktop
{
    using System;
    using System.Collections;
    using System.Xml.XPath;
    using System.IO;

    public class DesktopTemplateCategory
    {
        private ArrayList _categories;
        private ArrayList _templates;
        private string _categoryName;
        private string _categoryFullPath;
        private DesktopTemplateCategory _parent;

        /// <summary>
        /// Creates a root category over the configured template folder.
        /// </summary>
        internal DesktopTemplateCategory()
            :this(DesktopPaths.TemplateFolder, null)
        {
        }

        internal DesktopTemplateCategory(string path)
            : this(path, null)
        {
        }

        #region Constructors

        /// <summary>
        /// Parent and path are stored before building, because the child categories created during
        /// the build take this object as their parent.
        /// </summary>
        protected DesktopTemplateCategory(string categoryPath, DesktopTemplateCategory parent)
        {
            _parent = parent;
            _categoryFullPath = categoryPath;
            _categoryName = GetFolderFromAbsolutePath(_categoryFullPath);

            BuildCategoriesTree();
            BuildTemplateList();
        }
        
        #endregion

        /// <summary>
        /// Discards all children and templates and rescans the folder; the child categories are new
        /// objects afterwards, so references to the old ones no longer belong to this tree.
        /// </summary>
        internal void Refresh()
        {
            Categories.Clear();
            Templates.Clear();

            BuildCategoriesTree();
            BuildTemplateList();
        }

        #region Properties

        /// <summary>
        /// Created on first access, so it is never null, even before the build runs.
        /// </summary>
        internal ArrayList Categories
        {
            get 
            {
                if (_categories == null)
                    _categories = new ArrayList();
                return _categories;
            }
        }

        internal int CategoryCount
        {
            get { return Categories.Count; }
        }

        internal ArrayList Templates
        {
            get
            {
                if (_templates == null)
                    _templates = new ArrayList();
                return _templates;
            }
        }

        internal int TemplateCount
        {
            get { return Templates.Count; }
        }

        internal DesktopTemplateCategory Parent
        {
            get { return _parent; }
        }

        internal string CategoryName
        {
            get { return _categoryName; }
        }

        internal string CategoryFullPath
        {
            get { return _categoryFullPath; }
        }

        internal bool IsRoot
        {
            get {return _parent == null;}
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the first template whose name matches ignoring case, or null when none does;
        /// subcategories are not searched.
        /// </summary>
        internal DesktopTemplate FindTemplate(string shortName)
        {
            foreach (DesktopTemplate t in Templates)
            {
                if (t.TemplateName.ToLower() == shortName.ToLower())
                    return t;
            }

            return null;
        }

        internal DesktopTemplateCategory FindCategory(string shortName)
        {
            foreach (DesktopTemplateCategory cat in Categories)
            {
                if (cat.CategoryName.ToLower() == shortName.ToLower())
                    return cat;
            }

            return null;
        }
        #endregion

        #region Build Utility methods

        /// <summary>
        /// Takes the last segment after splitting on either slash, so Templates\Sales gives Sales;
        /// a path ending in a separator gives an empty name.
        /// </summary>
        private string GetFolderFromAbsolutePath(string fullPath)
        {
            string name = string.Empty;
            string[] pathTokens = fullPath.Split('\\', '/'); 

            if (pathTokens.Length >= 1)
                name = pathTokens[pathTokens.Length - 1];
            
            return name;
        }

        private void BuildCategoriesTree()
        {
            SortedList categoryList = new SortedList();
            // The configured name is read once per category, so the same name is moved last at
            // every level of the tree.
            string bottomSortedFolder = GetBottomSortingFolder();

            if (Directory.Exists(_categoryFullPath))
            {
                foreach (string newFolder in Directory.GetDirectories(_categoryFullPath))
                {
                    try
                    {
                        // Lists the subfolder only to probe access; a folder the user cannot read
                        // throws here and is left out of the tree.
                        Directory.GetDirectories(newFolder);

                        //add to alphabetical sorted list
                        categoryList.Add(Path.GetFileName(newFolder), newFolder);
                    }
                    catch (UnauthorizedAccessException) 
                    { 
                        // simply skip folder which user doesn't have rights to access
                    }
                }

                bool bottomSortedFolderIsFound = false;
                // SortedList keys are folder names, so this walks them in sorted order and holds
                // back the configured bottom folder, matched case-sensitively; for Zeta, Alpha and
                // Other with Other configured, the children become Alpha, Zeta, Other.
                for (int i = 0; i < categoryList.Count; i++)
                {
                    if ((string)categoryList.GetKey(i) == bottomSortedFolder)
                    {
                        bottomSortedFolderIsFound = true;
                    }
                    else
                    {
                        Categories.Add(new DesktopTemplateCategory((string)categoryList.GetByIndex(i), this));
                    }
                }
                 
                if (bottomSortedFolderIsFound)
                {
                    Categories.Add(new DesktopTemplateCategory((string)categoryList[bottomSortedFolder], this));
                }
            }
        }

        /// <summary>
        /// Looks up the NewTemplateForm label _bottomSortingFolder in the labels file; a missing
        /// file or attribute yields an empty string, and any read or parse error is logged as a
        /// warning and also yields an empty string.
        /// </summary>
        private string GetBottomSortingFolder()
        {
            string bottomSortingFolder = string.Empty;
            try
            {
                string configPath = DesktopUserSettings.LablesFile;
                if (File.Exists(configPath))
                {
                    XPathNavigator configDoc = new XPathDocument(configPath).CreateNavigator();
                    XPathNodeIterator boottomSortingFolderNode = configDoc.Select("//Form[@Name='NewTemplateForm']/Labels/Label[@Name='_bottomSortingFolder']/@Value");

                    if (boottomSortingFolderNode.MoveNext())
                    {
                        bottomSortingFolder = boottomSortingFolderNode.Current.Value;
                    }
                }
            }
            catch (Exception e)
            {
                string messageFormat = string.Format(Strings.ErrorLoadingNameOfBottomSortingFolderFormat, e.Message);
                Diagnostics.EventLogger.WriteMessage(Strings.DesktopTemplates, messageFormat, Diagnostics.MessageType.Warning);
            }
            return bottomSortingFolder;
        }

        /// <summary>
        /// Adds every file whose extension starts with dsk, in the order Directory.GetFiles returns
        /// them; a missing folder leaves the list empty.
        /// </summary>
        private void BuildTemplateList()
        {
            if (Directory.Exists(this.CategoryFullPath))
            {
                string[] files = Directory.GetFiles(this.CategoryFullPath, "*.dsk*");
                foreach (string fullPath in files)
                {
                    Templates.Add(new DesktopTemplate(fullPath));
                }
            }
        }

        #endregion
    }

}
