/*
 * Fills a dictionary supplied by the caller with setup entries, each keyed by a
 * LANRERIADocumentSetupType value. Three private helpers each add their own fixed group of keys.
 * Every entry is built with the same three constructor arguments, so the helpers differ only in
 * which keys they register. The three groups share no keys, so any combination of the helpers can
 * run against one dictionary, but running the same helper twice on one dictionary makes
 * Dictionary.Add throw ArgumentException at the first repeated key. The helpers return nothing and
 * change the passed dictionary in place.
 */
using System.Collections.Generic;
using CaltaNiaUtility;

namespace NorlaRex
{
    public partial class LANRERIADocumentSetup
    {
        /// <summary>
        /// Adds five keys. The dictionary must not be null and must not already hold any of these
        /// keys, because Add throws on a duplicate and the entries added before the failing call
        /// stay in the dictionary.
        /// </summary>
        private void AddCommonSetup(Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty> dicDocumentSetup)
        {
            dicDocumentSetup.Add(LANRERIADocumentSetupType.BeforeSaveCalculateWeight, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.Balance, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.NormalLumberItemCode, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.SaveChangeItemCode, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.SaveChangeItemCost, new DocumentSetupTypeProperty(true, true, ""));
        }
        /// <summary>
        /// Adds ten keys that the other two helpers never add, so it can run after AddCommonSetup
        /// on the same dictionary without a clash.
        /// </summary>
        private void AddParentDocumentSetup(Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty> dicDocumentSetup)
        {
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeItemCodeReloadQuantityAndPrice, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeItemCodeRemoveOldQuantityAndPrice, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeItemCodeRemoveRelateItem, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeCustomerChangePrice, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeCustomerReCalculatePirce, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ChangeCustomerReCalculateQuantity, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.AutoCreateLaborWhenInput, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.HideCancelItem, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.DisableSaveCodeMatch, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.DisableAddNewItemCode, new DocumentSetupTypeProperty(true, true, ""));
        }
        /// <summary>
        /// Adds eleven keys, so after all three helpers run on an empty dictionary it holds 5 + 10
        /// + 11 = 26 entries.
        /// </summary>
        private void AddItemControlSetup(Dictionary<LANRERIADocumentSetupType, DocumentSetupTypeProperty> dicDocumentSetup)
        {
            // The order of these Add calls does not affect later lookups, since a Dictionary finds
            // entries by key hash, not by insertion position.
            dicDocumentSetup.Add(LANRERIADocumentSetupType.MaximumForm, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ItemAllowEditQuantity, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.DifferentSelectQuantityRule, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.AutoFocusItemQuantity, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.DisableAutoComplete, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.ShowSpecialNote, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.WordForSpecialNote, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.LifeTimeForSpecialNote, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.SpecialNoteLayout, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.NoteTextBoxColor, new DocumentSetupTypeProperty(true, true, ""));
            dicDocumentSetup.Add(LANRERIADocumentSetupType.SpecialNoteFont, new DocumentSetupTypeProperty(true, true, ""));
        }
    }
}
