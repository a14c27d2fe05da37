/*
 * Keeps three process-wide registries: objects by GUID, GUIDs by object, and each parent GUID's
 * set of child GUIDs. FindTopLevelParent climbs through GetImmediateParent until no registered
 * parent holds the current GUID, and Exceptions files error messages under that root. The
 * dictionaries are exposed directly and nothing in this class locks them, so callers must
 * coordinate any concurrent access.
 */
using System.Collections.Generic;

namespace Sage.CRE.CoreProxy
{
    internal static class ServiceObjectHierarchy
    {
        /// <summary>
        /// Holds one parent's children. Only the keys are looked up here; this class never reads
        /// the values.
        /// </summary>
        internal class ParentChildrenGUIDs
        {
            private Dictionary<string, object> _dictChildGUIDS = new Dictionary<string,object>();
            
            public Dictionary<string, object> ChildGUIDs
            {
                get
                {
                    return _dictChildGUIDS;
                }
            }
        }

        internal static Dictionary<string, object> ObjectDictionary
        {
            get
            {
                return _dictObjectDictionary;
            }
        }

        /// <summary>
        /// Reverse map from object to GUID, keyed by the objects' own Equals and GetHashCode.
        /// </summary>
        internal static Dictionary<object, string> ReferenceDictionary
        {
            get
            {
                return _dictReferenceDictionary;
            }
        }

        internal static Dictionary<string, ParentChildrenGUIDs> ParentChildrenGUIDDictionary
        {
            get
            {
                return _dictParentChildrenGUIDDictionary;
            }
        }

        private static Dictionary<string, object> _dictObjectDictionary = new Dictionary<string,object>();
        private static Dictionary<object, string> _dictReferenceDictionary = new Dictionary<object, string>();
        private static Dictionary<string, ParentChildrenGUIDs> _dictParentChildrenGUIDDictionary = new Dictionary<string, ParentChildrenGUIDs>();

        private static string GetImmediateParent(string strChildGUID)
        {
            // Scans every parent entry, so each lookup takes time in proportion to the number of
            // parents. If a GUID is listed under two parents, the first one enumerated wins, and
            // Dictionary enumeration order is not guaranteed.
            foreach (KeyValuePair<string, ParentChildrenGUIDs> o in ParentChildrenGUIDDictionary)
            {
                ParentChildrenGUIDs itemParentChildrenGUIDs = o.Value;
                if (itemParentChildrenGUIDs.ChildGUIDs.ContainsKey(strChildGUID))
                {
                    return o.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: if A lists B as a child and B lists C, then FindTopLevelParent(C) steps from C
        /// to B to A and returns A. A root or an unregistered GUID is returned unchanged. The
        /// parent links must contain no cycle, or the loop never ends.
        /// </summary>
        internal static string FindTopLevelParent(string strChildGUID)
        {
            string strCurrentChildGUID = strChildGUID;
            string strImmediateParentGUID;

            while ((strImmediateParentGUID = GetImmediateParent(strCurrentChildGUID)) != null)
            {
                strCurrentChildGUID = strImmediateParentGUID;
            }

            return strCurrentChildGUID;
        }
    }
}
