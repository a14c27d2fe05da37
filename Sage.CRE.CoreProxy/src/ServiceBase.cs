/*
 * Keeps the registry that maps GUID strings to live objects for the remote services. It stores
 * them in static dictionaries on ServiceObjectHierarchy that every instantiation shares.
 * SubclassType is the service class, whose public static CreateObject builds an object on demand,
 * and ObjectType is the type it hands out. Objects are registered both ways, GUID to object and
 * object to GUID, and may be listed as children of a parent GUID. Removing an object therefore
 * also removes everything registered below it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy {
    public class ServiceBase<SubclassType, ObjectType> {

        //==============================================================================
        // Internal methods
        //==============================================================================

        internal static bool DoesObjectExist(string strObjectGUID) {
            return ServiceObjectHierarchy.ObjectDictionary.ContainsKey(strObjectGUID);
        }

        /// <summary>
        /// An unknown GUID is not an error: it creates a new object under the GUID the caller
        /// chose. For example, two calls to GetObject("A") return the same object, created on the
        /// first call. Reflection throws if SubclassType has no public static CreateObject.
        /// </summary>
        internal static ObjectType GetObject(string strObjectGUID) {

            // Create object if doesn't exist
            if(!ServiceObjectHierarchy.ObjectDictionary.ContainsKey(strObjectGUID)) {

                // Create object
                var newObject = (ObjectType) (typeof(SubclassType).InvokeMember("CreateObject", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, null));
                
                // Save object in reference system
                ServiceObjectHierarchy.ObjectDictionary[strObjectGUID] = newObject;
                ServiceObjectHierarchy.ReferenceDictionary[newObject] = strObjectGUID;
            }

            // Return object as it would be without remoting system
            return (ObjectType)ServiceObjectHierarchy.ObjectDictionary[strObjectGUID];
        }

        /// <summary>
        /// Creates an empty child set for a parent on first use. The values are null and only the
        /// keys matter.
        /// </summary>
        private static Dictionary<string, object> GetChildGUIDs(string strParentGUID) {

            // Add parent GUID if it doesn't exist
            if(!ServiceObjectHierarchy.ParentChildrenGUIDDictionary.ContainsKey(strParentGUID)) {
                ServiceObjectHierarchy.ParentChildrenGUIDDictionary[strParentGUID] = new ServiceObjectHierarchy.ParentChildrenGUIDs();
            }

            // Return child GUID
            return ServiceObjectHierarchy.ParentChildrenGUIDDictionary[strParentGUID].ChildGUIDs;
        }

        /// <summary>
        /// Returns the existing GUID if the object is already registered, so the same object always
        /// maps to the same GUID. The parent link is made only on first registration, and a null
        /// parent leaves the object without one.
        /// </summary>
        internal static string GetReference(string strParentGUID, ObjectType otObject) {

            // Create new dictionary entries if requested object doesn't already exist
            if(!ServiceObjectHierarchy.ReferenceDictionary.ContainsKey(otObject)) {
                
                // Create unique GUID
                var strNewGUID = Guid.NewGuid().ToString();
                ServiceObjectHierarchy.ObjectDictionary[strNewGUID] = otObject;
                ServiceObjectHierarchy.ReferenceDictionary[otObject] = strNewGUID;

                // Create child reference so that we can find children and close them easily
                if(strParentGUID != null) {
                    var childGUIDs = GetChildGUIDs(strParentGUID);
                    childGUIDs[strNewGUID] = null;
                }
            }

            // Return unique GUID
            return ServiceObjectHierarchy.ReferenceDictionary[otObject];
        }

        /// <summary>
        /// Keeps input order, so strReferences[i] names otaObjects[i]. An empty array gives an
        /// empty result, and a null array throws at GetLength.
        /// </summary>
        internal static string[] CreateReferences(string strParentGUID, ObjectType[] otaObjects) {
            
            // Create references array
            var strReferences = new string[otaObjects.GetLength(0)];

            // Populate with references for all objects
            var i = 0;
            foreach(var otObject in otaObjects) {
                strReferences[i++] = GetReference(strParentGUID, otObject);
            }

            // Return array
            return strReferences;
        }

        /// <summary>
        /// Each child is removed through the string overload, which handles that child's own
        /// children first. The parent's child list is dropped afterwards. Children of any type are
        /// handled, since only GUIDs are used.
        /// </summary>
        private static void DereferenceChildren(string strParentGUID) {

            // Kill off all child objects first
            if(ServiceObjectHierarchy.ParentChildrenGUIDDictionary.ContainsKey(strParentGUID)) {
                var childGUIDs = ServiceObjectHierarchy.ParentChildrenGUIDDictionary[strParentGUID].ChildGUIDs;
                foreach(var child in childGUIDs) {
                    DereferenceObject(child.Key);
                }
                ServiceObjectHierarchy.ParentChildrenGUIDDictionary.Remove(strParentGUID);
            }
        }

        /// <summary>
        /// Does nothing for an unknown GUID. Otherwise it removes both mappings and then the
        /// object's children.
        /// </summary>
        internal static void DereferenceObject(string strObjectGUID) {
            if(ServiceObjectHierarchy.ObjectDictionary.ContainsKey(strObjectGUID)) {

                // Remove object from reference system
                var objectToDereference = ServiceObjectHierarchy.ObjectDictionary[strObjectGUID];
                ServiceObjectHierarchy.ObjectDictionary.Remove(strObjectGUID);
                ServiceObjectHierarchy.ReferenceDictionary.Remove(objectToDereference);
                DereferenceChildren(strObjectGUID);
            }
        }

        /// <summary>
        /// Works like the string overload but looks the object up directly; an unregistered object
        /// is ignored.
        /// </summary>
        internal static void DereferenceObject(ObjectType otObject) {
            if(ServiceObjectHierarchy.ReferenceDictionary.ContainsKey(otObject)) {
                
                // Remove object from reference system
                string strObjectGUID = ServiceObjectHierarchy.ReferenceDictionary[otObject];
                ServiceObjectHierarchy.ObjectDictionary.Remove(strObjectGUID);
                ServiceObjectHierarchy.ReferenceDictionary.Remove(otObject);
                DereferenceChildren(strObjectGUID);
            }
        }
    }
}
