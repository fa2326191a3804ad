/*
 * Keeps a two-level table of document setup properties, keyed first by document and then by
 * property type, each entry holding visibility, enabled state, a default and a current value.
 * IsApplicable, GetValue and SetValue first pass the document ID through
 * LANRERIAConvert.GetParentDocumentOfAmendmendMode and work only on entries present in both
 * levels. GetValue falls back to the default when no value is set, and SetValue writes only for
 * IDs that map to themselves.
 */
using CaltaNiaUtility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorlaRex
{
    public partial class LANRERIADocumentSetup
    {
        #region Document Prropery 
        /// <summary>
        /// One setup entry; GetValue reads Value when it is not blank and DefaultValue otherwise.
        /// </summary>
        public class DocumentSetupTypeProperty
        {
            public bool Visible;
            public bool Enabled;
            public string DefaultValue = string.Empty;
            public string Value = string.Empty;

            public DocumentSetupTypeProperty(bool visible, bool enabled, string defaultValue)
            {
                this.Visible = visible;
                this.Enabled = enabled;
                this.DefaultValue = defaultValue;
            }
        }


        /// <summary>
        /// Starts empty, so IsApplicable returns false for every document until outer and inner
        /// entries are added.
        /// </summary>
        public Dictionary<LANRERIAMenuMaster, Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty>> dicDocumentSetupApplicable = new Dictionary<LANRERIAMenuMaster, Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty>>();
        /// <summary>
        /// Dictionary.Add throws on a key already present, so this can run only once per inner
        /// dictionary; every entry starts visible, enabled and with an empty default.
        /// </summary>
        void AddUserProperty(Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty> dicDocumentSetup)
        {
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User1, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User2, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User9, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User3, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User4, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User5, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User6, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User7, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.User8, new DocumentSetupTypeProperty(true, true, ""));

            dicDocumentSetup.Add(LANRERIADocumentSetupType.AllowedDecimalPointForQuantity, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.AllowedDecimalPointForRate, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.AllowedDecimalPointForAmount, new DocumentSetupTypeProperty(true, true, ""));


            dicDocumentSetup.Add(LANRERIADocumentSetupType.HardCopyPrintSetup, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.DirectPrint, new DocumentSetupTypeProperty(true, true, ""));

        }
        #endregion


        #region Document Prropery Applicable
        public bool IsApplicable(LANRERIAMenuMaster ObjectID, LANRERIADocumentSetupType PropertyType)
        {
            ObjectID = LANRERIAConvert.GetParentDocumentOfAmendmendMode(ObjectID);
            // Each missing level or empty map returns false, so callers that pass this check can
            // index both levels without a KeyNotFoundException.
            if (ObjectID == LANRERIAMenuMaster.Default || dicDocumentSetupApplicable == null || dicDocumentSetupApplicable.Count <= 0 || !dicDocumentSetupApplicable.ContainsKey(ObjectID) || dicDocumentSetupApplicable[ObjectID] == null || dicDocumentSetupApplicable[ObjectID].Count <= 0 || !dicDocumentSetupApplicable[ObjectID].ContainsKey(PropertyType))
            {
                return false;
            }
            return true;
        }

        public string GetValue(LANRERIAMenuMaster ObjectID, LANRERIADocumentSetupType PropertyType)
        {
            // The mapped ID is kept here because the lookups below index with it, not with the
            // caller's ID.
            ObjectID = LANRERIAConvert.GetParentDocumentOfAmendmendMode(ObjectID);

            if (!IsApplicable(ObjectID, PropertyType))
            {
                return string.Empty;
            }

            string selectedValue = string.Empty;
            // A whitespace-only value counts as unset: Value " " with DefaultValue "2" returns
            // "2".
            if (string.IsNullOrWhiteSpace(dicDocumentSetupApplicable[ObjectID][PropertyType].Value))
            {
                selectedValue = dicDocumentSetupApplicable[ObjectID][PropertyType].DefaultValue;
            }
            else
            {
                selectedValue = dicDocumentSetupApplicable[ObjectID][PropertyType].Value;
            }

            if (PropertyType == LANRERIADocumentSetupType.EmailPrintSetup)
            {
                // Guid.Empty.ToString() is 36 characters, so any shorter email print value,
                // including an empty default, returns empty; a value of 36 or more characters is
                // returned unchanged.
                if (selectedValue.Length < Guid.Empty.ToString().Length)
                {
                    return string.Empty;
                }
            }
            return selectedValue;
        }

        public void SetValue(LANRERIAMenuMaster ObjectID, LANRERIADocumentSetupType PropertyType, string PropertyValue)
        {

            // GetValue follows an ID to the one it maps to, but SetValue ignores any ID that maps
            // elsewhere.
            if (ObjectID != LANRERIAConvert.GetParentDocumentOfAmendmendMode(ObjectID))
            {
                return;
            }

            if (!IsApplicable(ObjectID, PropertyType))
            {
                return;
            }
            // Only Value changes, so writing an empty or blank string makes GetValue return
            // DefaultValue again.
            dicDocumentSetupApplicable[ObjectID][PropertyType].Value = PropertyValue;
        }
        #endregion

    }
}
