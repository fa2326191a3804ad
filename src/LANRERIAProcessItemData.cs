/*
 * Fills in the values of one item line of a document, such as rate, MRP, minimum rate, ten misc
 * charges, discounts, excise, tax code, units and stock levels, by running queries through the
 * utility data access against the company database. The caller sets CurrentInput and then calls
 * the public Update methods, and the results collect in ItemDataSet. UpdateDataOnSubItem chooses a
 * rate source from the document's rate preference, strips excise, tax and marginal rate with
 * ReduceRate, and then loads charges with SetOtherCharges. UpdateDataOnSubItem and
 * UpdateDataOnAmount compare CurrentInput with PreviousInput to skip queries when nothing relevant
 * changed, and copy the current keys into PreviousInput before returning. UpdateDataOnItem reads
 * PreviousInput but never writes it, so its change tests only see a new item if it runs before
 * those two methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;

namespace NorlaRex
{
    /// <summary>
    /// One instance keeps the state of a single line between edits. Reusing it lets the
    /// PreviousInput comparison skip queries whose inputs have not moved, while ItemDataSet keeps
    /// the values from the last computation.
    /// </summary>
    public class LANRERIAProcessItemData
    {
        /// <summary>
        /// Supplies the company database name, document setup values per entry type, division setup
        /// flags, the tax code table and the login division that the queries below depend on.
        /// </summary>
        private LANRERIAInfoCluster InfoCluster;
        /// <summary>
        /// Every database read in this class goes through GetData on this object, with a query
        /// type, a sub type, the company database name and an object array of parameters.
        /// </summary>
        private IFCAUtilityDataAccess m_iUtilityDataAccess;
        /// <summary>
        /// Built in the constructor from the same cluster and data access. It answers billing
        /// setup, tax code, GST date and addition/surcharge questions.
        /// </summary>
        private LANRERIADataRetrivals2 m_LANRERIADataRetrivals;
        /// <summary>
        /// Snapshot of the keys used for the last computation. UpdateDataOnSubItem copies the line
        /// keys and SDAttributeID entries into it, UpdateDataOnAmount copies item, date, branch,
        /// quantity and amount, and no method here writes its EntryType.
        /// </summary>
        public LANRERIAItemDataInput PreviousInput = new LANRERIAItemDataInput();
        /// <summary>
        /// Filled by the caller before any Update method runs. Every query parameter and every
        /// branch on entry type is read from here.
        /// </summary>
        public LANRERIAItemDataInput CurrentInput = new LANRERIAItemDataInput();
        /// <summary>
        /// Output of all the Update methods. Fields are overwritten step by step, so a value not
        /// touched by the current path keeps whatever an earlier call left in it.
        /// </summary>
        public LANRERIAItemData ItemDataSet = new LANRERIAItemData();
        /// <summary>
        /// When true, forces UpdateDataOnSubItem to recompute the rate even if no compared key
        /// changed. Only the master and rate list branch there sets it back to false.
        /// </summary>
        public bool IsItemChange;

        /// <summary>
        /// Keeps callers from creating an instance without the cluster and data access that every
        /// method relies on.
        /// </summary>
        private LANRERIAProcessItemData()
        {
        }

        /// <summary>
        /// Stores both dependencies and builds the retrieval helper from the same pair, so all
        /// lookups share one database and one company setup.
        /// </summary>
        public LANRERIAProcessItemData(LANRERIAInfoCluster lanreriaCompanyInfoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            m_iUtilityDataAccess = iUtilityDataAccess;
            InfoCluster = lanreriaCompanyInfoCluster;
            m_LANRERIADataRetrivals = new LANRERIADataRetrivals2(lanreriaCompanyInfoCluster, iUtilityDataAccess);
        }

        /// <summary>
        /// Clears output, current input and snapshot together. After this, the next change test
        /// compares against cleared values, so a line whose keys differ from the cleared state is
        /// computed from scratch.
        /// </summary>
        public void ClearData()
        {
            ItemDataSet.ClearData();
            CurrentInput.ClearData();
            PreviousInput.ClearData();
        }

        /// <summary>
        /// Reads the item's last purchase rate and its markup percentage and applies the markup.
        /// For example, Rate 200 and MarkupRatePer 15 give 200 × (1 + 15/100) = 230. Only the first
        /// returned row is used.
        /// </summary>
        private void SetLastPurchaseRateWithMarkup()
        {
            object[] queryPara = { CurrentInput.ItemID };
            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.LastPurchaseRateWithMarkup,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            // With no row, ItemRate keeps its earlier value, which is 0 when called from
            // UpdateDataOnSubItem because that method clears it first.
            if (LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                return;

            DataRow dataRow = destDataSet.Tables[0].Rows[0];
            ItemDataSet.ItemRate = LANRERIAConvert.ToDouble(dataRow["Rate"]) *
                                   (1 + (LANRERIAConvert.ToDouble(dataRow["MarkupRatePer"]) / 100));
        }

        /// <summary>
        /// Takes the rate and charges of the last transaction. A row handed over from the grid wins
        /// outright and needs no query; otherwise the last matching transaction is read from the
        /// database.
        /// </summary>
        private void SetLastTransactionRate(LANRERIAItemData lastRateFromGrid, int riTag)
        {
            // The preference is read again here only to decide whether the lookup is limited to
            // the current party.
            LANRERIARatePrefrence ratePrefrence =
              (LANRERIARatePrefrence)
              LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(CurrentInput.EntryType,
                                                                    LANRERIADocumentSetupType.RatePrefrence));
            // The grid row supplies rate, all ten misc charges and the four discounts in one go,
            // and the method returns before building any query.
            if (lastRateFromGrid != null)
            {
                ItemDataSet.ItemRate = lastRateFromGrid.ItemRate;
                // Exactly ten misc slots are copied, so both Misc arrays must hold at least ten
                // entries.
                for (int iCount = 0; iCount < 10; iCount++)
                {
                    ItemDataSet.Misc[iCount] = lastRateFromGrid.Misc[iCount];
                }
                ItemDataSet.Discount1 = lastRateFromGrid.Discount1;
                ItemDataSet.Discount2 = lastRateFromGrid.Discount2;
                ItemDataSet.PromotionDiscount1 = lastRateFromGrid.PromotionDiscount1;
                ItemDataSet.CardDiscount = lastRateFromGrid.CardDiscount;
                return;
            }

            // Extra filter text is appended to the query, so each fragment starts with " And " to
            // join onto the query's existing conditions.
            string conditionStr = string.Empty;
            // Only the "other" invoice-wise preference narrows the history to this party; the
            // "own" preference looks across all parties.
            if (ratePrefrence == LANRERIARatePrefrence.LastTransactionRateInvoiceWiseOther)
            {
                conditionStr += " And PartyID = '" + CurrentInput.PartyID + "'";
            }

            // For INVOICEORDERGIVENSALE the history is also narrowed to the RITag value the caller
            // passes, which defaults to 0 in UpdateDataOnSubItem.
            if (CurrentInput.EntryType == LANRERIAMenuMaster.INVOICEORDERGIVENSALE)
                conditionStr += " And RITag = " + riTag;

            // The entry type goes in as the number returned by GetHashCode, together with branch,
            // item, sub item, currency and the filter text built above.
            object[] queryPara = { CurrentInput.EntryType.GetHashCode(), CurrentInput.BranchID, CurrentInput.ItemID, 
                                     CurrentInput.SubItemID,CurrentInput.CurrencyID,conditionStr };

            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.LastItemTransactionRate,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            // No earlier transaction leaves the zeroed rate and charges from the caller in place.
            if (LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                return;

            DataRow dataRow = destDataSet.Tables[0].Rows[0];
            ItemDataSet.ItemRate = LANRERIAConvert.ToDouble(dataRow["Rate"]);

            for (int iCount = 0; iCount < 10; iCount++)
            {
                // Column names Misc1 to Misc10 map onto slots 0 to 9, so the column for slot
                // iCount is "Misc" followed by iCount + 1.
                ItemDataSet.Misc[iCount] = LANRERIAConvert.ToDouble(dataRow["Misc" + (iCount + 1)]);
            }

            ItemDataSet.Discount1 = LANRERIAConvert.ToDouble(dataRow["Disc1"]);
            ItemDataSet.Discount2 = LANRERIAConvert.ToDouble(dataRow["Disc2"]);
            ItemDataSet.PromotionDiscount1 = LANRERIAConvert.ToDouble(dataRow["PromDisc1"]);
            // CardDiscount is read from the PromDisc2 column, the same mapping SetOtherCharges
            // uses.
            ItemDataSet.CardDiscount = LANRERIAConvert.ToDouble(dataRow["PromDisc2"]);
        }

        /// <summary>
        /// Builds a complete SELECT that returns the newest Rate from EtStockTransFile for the
        /// item, with RITag 0 and vdate on or before effectiveFrom. It passes that text as the only
        /// parameter of the LastListedPurchaseRate query and returns 0 when nothing is found.
        /// </summary>
        private double GetLastneakerMaterialRequirementRate(Guid itemID, DateTime effectiveFrom)
        {
            // SQL Server CONVERT style 103 reads the date text as day/month/year, so
            // ToDateTimeString has to produce that order for the date cut-off to land on the
            // intended day.
            string condition = " Select Top 1 Rate " +
                                " from EtStockTransFile " +
                                " where ItemID = '" + itemID + "' " +
                                " And RITag = 0 " +
                                " And vdate <= Convert(DateTime, '" + LANRERIAConvert.ToDateTimeString(effectiveFrom) + "', 103)" +
                                " Order By vdate Desc ";
            object[] queryPara = { condition };
            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.LastListedPurchaseRate,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            // No earlier stock row means a rate of 0, which the caller stores directly as
            // ItemRate.
            if (LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                return 0;

            return LANRERIAConvert.ToDouble(destDataSet.Tables[0].Rows[0]["Rate"]);
        }

        /// <summary>
        /// Recomputes rate, MRP, minimum rate and charges when the flag is set or any compared key
        /// differs from PreviousInput, and then refreshes reorder levels for stock-out documents on
        /// an item change. It returns true whenever the recomputation branch ran or a reorder row
        /// was found. A rate of -1 means no rate was supplied. PreviousInput is refreshed at the
        /// end on every call.
        /// </summary>
        public bool UpdateDataOnSubItem(Guid TaxCodeID, Guid ParentDetailID, bool ExciseInclusiveOnOrderItem, 
            bool TaxInclusiveOnOrderItem, bool ApplyMinRate, LANRERIAItemData LastRateFromGrid, Guid RateListID, 
            Guid DiscountCategoryID, double rate = -1, int RITag = 0, double StyleOverSizeExtraRate = 0, 
            double StyleOverSizeRetailRate = 0, Dictionary<Guid, double> dicSizeWiseQty = null)
        {
            // The rate preference is stored in the document setup as a number and cast back to the
            // enum. It decides which rate source is used below.
            LANRERIARatePrefrence ratePrefrence = (LANRERIARatePrefrence)LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(CurrentInput.EntryType, LANRERIADocumentSetupType.RatePrefrence));
            // NEWS_NAMEPAGE documents always use the valuation rate, whatever their setup says.
            if (CurrentInput.EntryType == LANRERIAMenuMaster.NEWS_NAMEPAGE)
                ratePrefrence = LANRERIARatePrefrence.RateAsPerValuation;

            // queryPara and destDataSet are reused by several branches. Only the dataset left here
            // when the branch ends is run through the common rate loop further down.
            object[] queryPara = null;
            DataSet destDataSet = null;

            string conditionStr = string.Empty;
            // Reported back to the caller. Set only by a rate recomputation or by finding a
            // reorder-level row.
            bool valueChanged = false;
            // Filled from the MarginalRate column of the chosen rate row and handed to ReduceRate.
            // On paths that read no such row it stays 0.
            double taxRate = 0;
            //Calculate rate only if changed
            if (IsItemChange
                || PreviousInput.EffectiveFrom != CurrentInput.EffectiveFrom
                || PreviousInput.ItemID != CurrentInput.ItemID
                || PreviousInput.BranchID != CurrentInput.BranchID
                || PreviousInput.SubItemID != CurrentInput.SubItemID
                || PreviousInput.UPCID != CurrentInput.UPCID
                || PreviousInput.PartyID != CurrentInput.PartyID
                || PreviousInput.SubPartyID != CurrentInput.SubPartyID
                || PreviousInput.BrandID != CurrentInput.BrandID
                || PreviousInput.OnlineStateID != CurrentInput.OnlineStateID
                || PreviousInput.CurrencyID != CurrentInput.CurrencyID)
            {
                //If last rate is to be taken then the rate should not set zero
                // but take last rate given at grid
                if (ratePrefrence != LANRERIARatePrefrence.ListRateByAppliedDiscountMarkup
                    || ParentDetailID == Guid.Empty)
                {
                    //Zero the rates

                    ItemDataSet.ItemRate = 0;
                    // Everything is cleared for every preference except
                    // ListRateByAppliedDiscountMarkup on a child line. With ItemRate already
                    // zeroed, a rate source that finds no row leaves zeros here, not values from
                    // the previous item.
                    ItemDataSet.MinRate = 0;
                    ItemDataSet.MRP = 0;

                    for (int iCount = 0; iCount < 10; iCount++)
                    {
                        ItemDataSet.Misc[iCount] = 0;
                    }
                    ItemDataSet.Discount1 = 0;
                    ItemDataSet.Discount2 = 0;
                    ItemDataSet.PromotionDiscount1 = 0;
                    ItemDataSet.CardDiscount = 0;

                    //Item Rate calculation takes Here

                    if (CurrentInput.EntryType == LANRERIAMenuMaster.ART_MATERIAL_REQUIREMENT)
                    {
                        // Material requirement lines take only the latest stock rate. Charges stay
                        // at zero and ReduceRate is not applied.
                        ItemDataSet.ItemRate = GetLastneakerMaterialRequirementRate(CurrentInput.ItemID, CurrentInput.EffectiveFrom);
                    }
                    //Check for any rate which is for picket or badge or other system generated object...
                    else if (rate != -1)
                    {
                        // A rate supplied by the caller is used as given, without ReduceRate, but
                        // charges are still loaded for it. For example, rate 150 gives ItemRate
                        // 150 whatever the master holds.
                        ItemDataSet.ItemRate = rate;
                        SetOtherCharges(DiscountCategoryID);
                    }
                    else if (CurrentInput.EntryType == LANRERIAMenuMaster.ECOMMERCE_DRIVER_COST_ADJUSTMENT ||
                       CurrentInput.EntryType == LANRERIAMenuMaster.ECOMMERCE_DRIVER_COST_ADJUSTMENT_REFLECTED_IN_RECEIPTS)
                    {
                        // Driver cost adjustments always start at 0, and no charges are loaded.
                        ItemDataSet.ItemRate = 0;
                    }
                    else if (ratePrefrence == LANRERIARatePrefrence.LastTransactionRateInvoiceWiseOwn ||
                             ratePrefrence == LANRERIARatePrefrence.LastTransactionRateInvoiceWiseOther)
                    {
                        // Both invoice-wise preferences go through the same method, which decides
                        // the party filter itself.
                        SetLastTransactionRate(LastRateFromGrid, RITag);
                    }
                    else if (ratePrefrence == LANRERIARatePrefrence.MasterRateLinkedWithLastPurchaseRate)
                    {
                        // The marked-up last purchase rate is final: no ReduceRate and no charge
                        // lookup follow on this path.
                        SetLastPurchaseRateWithMarkup();
                    }
                    else
                    {
                        // Every other preference reads a master or valuation rate. The rate type
                        // either comes from the valuation preference or is derived from the entry
                        // type.
                        LANRERIAMenuMaster rate_Type = LANRERIAMenuMaster.ALL_NONE;
                        if (ratePrefrence == LANRERIARatePrefrence.RateAsPerValuation)
                            rate_Type = LANRERIAMenuMaster.VALUATIONRATE;
                        else
                            rate_Type = LANRERIAConvert.GetRateType(CurrentInput.EntryType);
                        // On the valuation path the charges are cleared again and the rate comes
                        // from the valuation function. No ReduceRate or charge lookup is applied
                        // to it.
                        if (rate_Type == LANRERIAMenuMaster.VALUATIONRATE)
                        {
                            ItemDataSet.MRP = 0;
                            for (int iCount = 0; iCount < 10; iCount++)
                            {
                                ItemDataSet.Misc[iCount] = 0;
                            }
                            ItemDataSet.Discount1 = 0.00;
                            ItemDataSet.Discount2 = 0.00;
                            ItemDataSet.PromotionDiscount1 = 0.00;
                            ItemDataSet.CardDiscount = 0.0;

                            // Only the first two SDAttributeID entries are passed on, and
                            // WarehouseID is handed over as GodownID.
                            LANRERIAItemRateValuationInput LANRERIAItemRateValuationInput = new LANRERIAItemRateValuationInput();
                            LANRERIAItemRateValuationInput.ItemID = CurrentInput.ItemID;
                            LANRERIAItemRateValuationInput.SubItemID = CurrentInput.SubItemID;
                            LANRERIAItemRateValuationInput.UPCID = CurrentInput.UPCID;
                            LANRERIAItemRateValuationInput.BranchID = CurrentInput.BranchID;
                            LANRERIAItemRateValuationInput.VoucherID = CurrentInput.VoucherID;
                            LANRERIAItemRateValuationInput.DivisionID = CurrentInput.DivisionID;
                            LANRERIAItemRateValuationInput.GodownID = CurrentInput.WarehouseID;
                            LANRERIAItemRateValuationInput.EffectiveFrom = CurrentInput.EffectiveFrom;
                            LANRERIAItemRateValuationInput.PartyID = CurrentInput.PartyID;
                            LANRERIAItemRateValuationInput.SubPartyID = CurrentInput.SubPartyID;
                            LANRERIAItemRateValuationInput.CurrencyID = CurrentInput.CurrencyID;
                            LANRERIAItemRateValuationInput.SDAttribID1 = CurrentInput.SDAttributeID[0];
                            LANRERIAItemRateValuationInput.SDAttribID2 = CurrentInput.SDAttributeID[1];
                            ItemDataSet.ItemRate = LANRERIAStaticDataAccessFunctions.GetItemRateAsPerValuation(InfoCluster, LANRERIAItemRateValuationInput, m_iUtilityDataAccess);
                        }
                        else
                        {
                            // The forced recompute flag is consumed only on this master or rate
                            // list path. The other sources above leave it set, so they rerun on
                            // the next call too.
                            IsItemChange = false;

                            // An explicit rate list is read directly unless the document is an
                            // auction sale order. For that type RateListID is used further down as
                            // the price discount category instead.
                            if (RateListID != Guid.Empty && CurrentInput.EntryType != LANRERIAMenuMaster.AUCTION_SALEORDER)
                            {
                                // in case retaile shoe
                                if (InfoCluster.CompanyDivisionSetup.Basic.CustomizationFor == LANRERIACustomizationFor.RETAILSHOE &&
                                        CurrentInput.EntryType == LANRERIAMenuMaster.DELIVERY_CHALLAN && dicSizeWiseQty != null)
                                {
                                    // Retail shoe delivery challans with size quantities get a
                                    // quantity-weighted average of the party's size rates. For
                                    // example, size A quantity 2 at 100 and size B quantity 3 at
                                    // 120 give (200 + 360) / 5 = 112. A size with no rate row
                                    // still counts in the quantity, so if B had no row the result
                                    // would be 200 / 5 = 40.
                                    queryPara = new object[] { CurrentInput.ItemID, CurrentInput.PartyID, RateListID };
                                    destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                               FCADBQueries.LANRERIAGetQuerySubType.PartyItemRateDetails, InfoCluster.CompanyInfo.Basic.DBName,
                                                                               queryPara);
                                    if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                                    {
                                        double actualRate = 0;
                                        double actualQty = 0;
                                        foreach (Guid keyId in dicSizeWiseQty.Keys)
                                        {
                                            actualQty += dicSizeWiseQty[keyId];
                                            DataRow[] drSelect = destDataSet.Tables[0].Select("SizeID = '" + keyId + "'");
                                            if (drSelect != null && drSelect.Length > 0)
                                            {
                                                actualRate += dicSizeWiseQty[keyId] * LANRERIAConvert.ToDouble(drSelect[0]["Rate"]);
                                            }
                                        }

                                        // A zero total quantity gives a rate of 0 instead of
                                        // dividing by zero.
                                        if (actualQty == 0)
                                            ItemDataSet.ItemRate = 0;
                                        else
                                            ItemDataSet.ItemRate = actualRate / actualQty;
                                        ItemDataSet.RateListID = RateListID;
                                        // Clearing the dataset makes the common rate loop below
                                        // skip, so the weighted average is what reaches
                                        // ReduceRate. If the party query finds nothing, the rate
                                        // simply stays 0.
                                        destDataSet = null;
                                    }
                                }
                                else
                                {
                                    // Plain rate list lookup by item, sub item and UPC. The rows
                                    // are handled by the common currency loop below.
                                    queryPara = new object[]{RateListID, CurrentInput.ItemID, CurrentInput.SubItemID, CurrentInput.UPCID};
                                    destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                                            FCADBQueries.LANRERIAGetQuerySubType.RateListItemwiseRate, InfoCluster.CompanyInfo.Basic.DBName,
                                                                                            queryPara);
                                }
                            }
                            else
                            {
                                // Without a usable rate list, the master rate is read for a price
                                // discount category.
                                Guid priceDiscountCategoryID = Guid.Empty;

                                if (RateListID != Guid.Empty && CurrentInput.EntryType == LANRERIAMenuMaster.AUCTION_SALEORDER)
                                {
                                    // Auction sale orders reuse RateListID as the price discount
                                    // category.
                                    priceDiscountCategoryID = RateListID;
                                }
                                else
                                {
                                    // Otherwise the category is derived from party and sub party,
                                    // with the third argument true as in the composite child
                                    // lookup.
                                    priceDiscountCategoryID = LANRERIADataSetUtility.GetPriceDiscountCategoryID(CurrentInput.PartyID,
                                                                                                           CurrentInput.
                                                                                                               SubPartyID,
                                                                                                           true, InfoCluster,
                                                                                                           m_iUtilityDataAccess);
                                }

                                rate_Type = LANRERIAConvert.GetRateType(CurrentInput.EntryType);
                                // Slot 0 is left null and filled by the next statement. The
                                // division falls back to the login division when the line has
                                // none.
                                queryPara = new object[]{null,CurrentInput.EffectiveFrom,
                                        CurrentInput.ItemID,
                                        CurrentInput.BranchID,CurrentInput.SubItemID,CurrentInput.UPCID,
                                        CurrentInput.PartyID,priceDiscountCategoryID,CurrentInput.CurrencyID,InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID,
                                        CurrentInput.DivisionID != Guid.Empty ? CurrentInput.DivisionID : InfoCluster.DivisionInfo.LoginDivisionID, rate_Type.GetHashCode()
                                    };

                                // Filter text that leaves out master rows of the
                                // ADVERTISEMENT_SPACE_ON_ADV_PORTAL type, the same filter used for
                                // composite children.
                                queryPara[0] = " And MstRate.MasterType <> " + LANRERIAMenuMaster.ADVERTISEMENT_SPACE_ON_ADV_PORTAL.GetHashCode();

                                destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                        FCADBQueries.LANRERIAGetQuerySubType.ItemAllRateDetails, InfoCluster.CompanyInfo.Basic.DBName,
                                                                        queryPara);
                            }

                            // Each row overwrites rate, MRP, minimum rate, rate list and marginal
                            // rate, and the loop stops at the first row in the line's currency. If
                            // no row matches, the last row's values stay and are converted below.
                            if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                            {
                                //Check for data for particular Currency
                                valueChanged = false;
                                foreach (DataRow drRate in destDataSet.Tables[0].Rows)
                                {
                                    ItemDataSet.ItemRate = LANRERIAConvert.ToDouble(drRate["Rate"]);
                                    // Adds the summed rates of composite child items, which is 0
                                    // for non-composite items and for entry types outside the
                                    // composite list.
                                    ItemDataSet.ItemRate = ItemDataSet.ItemRate + ReduceRateForChildCompositeItems(CurrentInput.ItemID, ParentDetailID);
                                    if (CurrentInput.EntryType == LANRERIAMenuMaster.AUCTION_SALEORDER)
                                    {
                                        // Auction sale orders add the retail oversize amount,
                                        // other documents the extra oversize amount. For example,
                                        // 500 + 0 from children + 20 gives 520.
                                        ItemDataSet.ItemRate = ItemDataSet.ItemRate + StyleOverSizeRetailRate;
                                    }
                                    else
                                    {
                                        ItemDataSet.ItemRate = ItemDataSet.ItemRate + StyleOverSizeExtraRate;
                                    }

                                    ItemDataSet.MRP = LANRERIAConvert.ToDouble(drRate["MRP"]);
                                    ItemDataSet.MinRate = LANRERIAConvert.ToDouble(drRate["MinRate"]);

                                    // Apply MinRate in Grid
                                    if (CurrentInput.EntryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER && ApplyMinRate)
                                    {
                                        // For GOODSERVICEINVOICE_WOORDER with ApplyMinRate, the
                                        // minimum rate replaces the list rate before any
                                        // reduction.
                                        ItemDataSet.ItemRate = ItemDataSet.MinRate;
                                    }

                                    ItemDataSet.RateListID = LANRERIAConvert.ToGuid(drRate["RateListID"]);
                                    // This marginal rate is the last divisor applied in
                                    // ReduceRate.
                                    taxRate = LANRERIAConvert.ToDouble(drRate["MarginalRate"]);

                                    if (CurrentInput.CurrencyID == LANRERIAConvert.ToGuid(drRate["CurrencyID"]))
                                    {
                                        valueChanged = true;
                                        break;
                                    }
                                }
                                //No Data with same Currency
                                //Then convert rate with base currency to entered currency
                                if (!valueChanged)
                                {
                                    // Rate, minimum rate and MRP are divided by the conversion
                                    // rate between the line currency and the base currency on the
                                    // effective date. For example, 1000 with a conversion rate of
                                    // 50 becomes 20.
                                    double currencyConversionRate = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(InfoCluster.CompanyInfo.Basic.DBName,
                                                                                                                           CurrentInput.CurrencyID,
                                                                                                                           InfoCluster.
                                                                                                                               CompanyDivisionSetup.
                                                                                                                               Basic.BaseCurrencyID,
                                                                                                                           CurrentInput.EffectiveFrom,
                                                                                                                           m_iUtilityDataAccess);
                                    ItemDataSet.ItemRate = ItemDataSet.ItemRate / currencyConversionRate;
                                    ItemDataSet.MinRate = ItemDataSet.MinRate / currencyConversionRate;
                                    ItemDataSet.MRP = ItemDataSet.MRP / currencyConversionRate;
                                }
                            }

                            // For these receipt invoice types the passed tax code is replaced by
                            // the item's purchase tax code before the rate is reduced.
                            if (CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX ||
                                CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_GOODS ||
                                    CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX_WITHOUTORDER ||
                                    CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_GOODS_WITHOUTORDER ||
                                    CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_CIF)
                            {
                                TaxCodeID = GetPurchaseTaxCodeID(CurrentInput.ItemID);
                            }

                            // Every master and rate list result, including the retail shoe
                            // average, passes through ReduceRate to remove correction, excise, tax
                            // and marginal rate.
                            ItemDataSet.ItemRate = ReduceRate(CurrentInput.EntryType, ItemDataSet.ItemRate,
                                                                TaxCodeID, CurrentInput.BranchID,
                                                                ExciseInclusiveOnOrderItem, TaxInclusiveOnOrderItem,
                                                                    CurrentInput.UPCID, CurrentInput.SubItemID,CurrentInput.ItemID,taxRate);

                            // Apply MinRate in Grid
                            if (CurrentInput.EntryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER && ApplyMinRate)
                            {
                                // Pairs with the earlier MinRate step, so the minimum rate becomes
                                // the reduced net rate.
                                ItemDataSet.MinRate = ItemDataSet.ItemRate;
                            }

                            // Charges are loaded only after the rate, so their currency conversion
                            // and GST clearing run last.
                            SetOtherCharges(DiscountCategoryID);
                        }
                    }

                    // True for every path through the recompute branch, even when no source
                    // returned data.
                    valueChanged = true;
                }
                else
                {
                    // A child line under ListRateByAppliedDiscountMarkup keeps its rate and
                    // charges. It is only reduced again when an inclusive flag is set. The single
                    // | evaluates both flags, which gives the same result as ||.
                    if (ExciseInclusiveOnOrderItem | TaxInclusiveOnOrderItem)
                    {
                        // The first call stores the current rate as ParentDocRate, and later calls
                        // reduce from that stored value, so reductions do not compound. For
                        // example, 118 with 18% tax gives 100 on every call, not 100 and then
                        // 84.75.
                        if (ItemDataSet.ParentDocRate == 0)
                            ItemDataSet.ParentDocRate = ItemDataSet.ItemRate;
                        // taxRate is still 0 on this path, so the final marginal step in
                        // ReduceRate leaves the rate unchanged.
                        ItemDataSet.ItemRate = ReduceRate(CurrentInput.EntryType, ItemDataSet.ParentDocRate,
                                                             TaxCodeID, CurrentInput.BranchID,
                                                             ExciseInclusiveOnOrderItem, TaxInclusiveOnOrderItem,
                                                             CurrentInput.UPCID, CurrentInput.SubItemID,CurrentInput.ItemID, taxRate);
                    }
                }

                //Minimum reorder level
                if (InfoCluster.GetTagForObject(CurrentInput.EntryType).StockInOrOut == LANRERIADocMovement.Out &&
                    PreviousInput.ItemID != CurrentInput.ItemID && InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel != LANRERIAMinimumReOrderLevel.None)
                {
                    // Runs only for stock-out documents, when the setup level is not None and the
                    // item changed. The item test works because PreviousInput still holds the old
                    // item until the copy at the end of this method.
                    conditionStr = " And MapItemStockLevel.ItemID = '" + CurrentInput.ItemID + "'";

                    // For item-wise levels the sub item must also match. A stored null sub item
                    // counts as the empty Guid, so a line without a sub item matches such rows.
                    if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderItemLevel == LANRERIAMinimumReOrderItemLevel.ItemWise)
                        conditionStr += " And ISNULL(MapItemStockLevel.SubItemID,'" + Guid.Empty + "') = '" + CurrentInput.SubItemID + "'";

                    queryPara = new object[] { conditionStr };
                    destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Inventory,
                                                               FCADBQueries.LANRERIAGetQuerySubType.UtilityItemMinReorderLevelInfo,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);

                    // Stays null when the configured level is none of the four handled below, and
                    // then no levels are set.
                    DataRow[] drMinReOrderLevel = null;
                    if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                    {
                        // The company-wise level is stored against an empty MapMasterID, the
                        // others against the line's branch, division or warehouse.
                        if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.CompanyWise)
                        {
                            drMinReOrderLevel = destDataSet.Tables[0].Select("MapMasterID = '" + Guid.Empty + "'");
                        }
                        else if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.BranchWise)
                        {
                            drMinReOrderLevel = destDataSet.Tables[0].Select("MapMasterID = '" + CurrentInput.BranchID + "'");
                        }
                        else if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.DivisionWise)
                        {
                            drMinReOrderLevel = destDataSet.Tables[0].Select("MapMasterID = '" + CurrentInput.DivisionID + "'");
                        }
                        else if (InfoCluster.CompanyDivisionSetup.Inventory.MinimunReorderLevel == LANRERIAMinimumReOrderLevel.WareHouseWise)
                        {
                            drMinReOrderLevel = destDataSet.Tables[0].Select("MapMasterID = '" + CurrentInput.WarehouseID + "'");
                        }

                        // Only the first matching row is used. Without a match, MinimumLevel and
                        // ReOrderLevel keep their old values and valueChanged is not set.
                        if (drMinReOrderLevel != null && drMinReOrderLevel.Length > 0)
                        {
                            ItemDataSet.MinimumLevel = LANRERIAConvert.ToDouble(drMinReOrderLevel[0]["MinimumLevel"]);
                            ItemDataSet.ReOrderLevel = LANRERIAConvert.ToDouble(drMinReOrderLevel[0]["ReOrderLevel"]);
                            valueChanged = true;
                        }
                    }
                }
            }
            // The snapshot is refreshed on every call, even when nothing was recomputed, so the
            // next call compares against these keys.
            PreviousInput.EffectiveFrom = CurrentInput.EffectiveFrom;
            PreviousInput.ItemID = CurrentInput.ItemID;
            PreviousInput.BranchID = CurrentInput.BranchID;
            PreviousInput.SubItemID = CurrentInput.SubItemID;
            PreviousInput.UPCID = CurrentInput.UPCID;
            PreviousInput.PartyID = CurrentInput.PartyID;
            PreviousInput.SubPartyID = CurrentInput.SubPartyID;
            PreviousInput.BrandID = CurrentInput.BrandID;
            PreviousInput.OnlineStateID = CurrentInput.OnlineStateID;
            PreviousInput.CurrencyID = CurrentInput.CurrencyID;
            PreviousInput.WarehouseID = CurrentInput.WarehouseID;

            // All ten SDAttributeID entries are copied, so both arrays need at least ten entries.
            // The change test above does not compare them, so a change in these attributes alone
            // does not trigger recomputation here.
            PreviousInput.SDAttributeID[0] = CurrentInput.SDAttributeID[0];
            PreviousInput.SDAttributeID[1] = CurrentInput.SDAttributeID[1];
            PreviousInput.SDAttributeID[2] = CurrentInput.SDAttributeID[2];
            PreviousInput.SDAttributeID[3] = CurrentInput.SDAttributeID[3];
            PreviousInput.SDAttributeID[4] = CurrentInput.SDAttributeID[4];
            PreviousInput.SDAttributeID[5] = CurrentInput.SDAttributeID[5];
            PreviousInput.SDAttributeID[6] = CurrentInput.SDAttributeID[6];
            PreviousInput.SDAttributeID[7] = CurrentInput.SDAttributeID[7];
            PreviousInput.SDAttributeID[8] = CurrentInput.SDAttributeID[8];
            PreviousInput.SDAttributeID[9] = CurrentInput.SDAttributeID[9];
            // True when rates were recomputed or a reorder row was found, false otherwise.
            return valueChanged;
        }

        /// <summary>
        /// Casts the 1-based misc number to the charge enum and reports whether the billing setup
        /// maps that charge's rate in the billing item setup. The caller passes 1 to 10, and the
        /// cast relies on those numbers matching the Misc members.
        /// </summary>
        private bool IsPartyItemWiseRate(int MiscIndex, Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> DicBillSetup)
        {
            LANRERIAMiscCharges theValue = (LANRERIAMiscCharges)MiscIndex;
            // A null or empty setup means no slot takes the party item rate.
            if (DicBillSetup == null || DicBillSetup.Count <= 0)
                return false;

            if (!DicBillSetup.ContainsKey(theValue))
                return false;

            // Any other RateMappingOn value gives false, so only slots mapped this way are
            // overwritten from the party item row.
            if (DicBillSetup[theValue].RateMappingOn == LANRERIABillSetupRateMapping.InBillingItemSetup)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Loads template-based discounts for branch, party, sub party and brand. When no template
        /// row exists, it falls back to billing setup defaults for the ten misc slots and
        /// ServiceTaxRate.
        /// </summary>
        private void SetOtherChargesTemplateWise()
        {
            // The setup is fetched before the query but only read in the fallback branch.
            Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> billingSetupDetailList =
               m_LANRERIADataRetrivals.SetApplicableBillingSetupAsperMode(CurrentInput.EntryType);

            object[] queryPara = { CurrentInput.BranchID, CurrentInput.PartyID, CurrentInput.SubPartyID, CurrentInput.BrandID };
            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.
                                                                   TemplatewisePartyDiscountDetail,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);

            if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
            {
                // There is no break, so each row overwrites the previous one and the last returned
                // row wins.
                foreach (DataRow dr in destDataSet.Tables[0].Rows)
                {
                    for (int iCount = 0; iCount < 10; iCount++)
                    {
                        ItemDataSet.Misc[iCount] = LANRERIAConvert.ToDouble(dr["Misc" + (iCount + 1).ToString()]);
                    }
                    // The template rows use the column names Discount1, Discount2,
                    // PromotionDiscount1 and CardDiscount, unlike the Disc1 and PromDisc columns
                    // of the item queries.
                    ItemDataSet.Discount1 = LANRERIAConvert.ToDouble(dr["Discount1"]);
                    ItemDataSet.Discount2 = LANRERIAConvert.ToDouble(dr["Discount2"]);
                    ItemDataSet.PromotionDiscount1 = LANRERIAConvert.ToDouble(dr["PromotionDiscount1"]);
                    ItemDataSet.CardDiscount = LANRERIAConvert.ToDouble(dr["CardDiscount"]);
                }
            }
            else
            {
                // Only charges present in the setup get a default. Absent ones keep the zeros set
                // by UpdateDataOnSubItem.
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc1))
                    ItemDataSet.Misc[0] = billingSetupDetailList[LANRERIAMiscCharges.Misc1].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc2))
                    ItemDataSet.Misc[1] = billingSetupDetailList[LANRERIAMiscCharges.Misc2].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc3))
                    ItemDataSet.Misc[2] = billingSetupDetailList[LANRERIAMiscCharges.Misc3].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc4))
                    ItemDataSet.Misc[3] = billingSetupDetailList[LANRERIAMiscCharges.Misc4].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc5))
                    ItemDataSet.Misc[4] = billingSetupDetailList[LANRERIAMiscCharges.Misc5].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc6))
                    ItemDataSet.Misc[5] = billingSetupDetailList[LANRERIAMiscCharges.Misc6].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc7))
                    ItemDataSet.Misc[6] = billingSetupDetailList[LANRERIAMiscCharges.Misc7].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc8))
                    ItemDataSet.Misc[7] = billingSetupDetailList[LANRERIAMiscCharges.Misc8].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc9))
                    ItemDataSet.Misc[8] = billingSetupDetailList[LANRERIAMiscCharges.Misc9].DefaultRate;
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Misc10))
                    ItemDataSet.Misc[9] = billingSetupDetailList[LANRERIAMiscCharges.Misc10].DefaultRate;
                // The Service_EDU_Cess entry's default rate goes into ServiceTaxRate.
                if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Service_EDU_Cess))
                    ItemDataSet.ServiceTaxRate = billingSetupDetailList[LANRERIAMiscCharges.Service_EDU_Cess].DefaultRate;
            }
        }

        /// <summary>
        /// Loads misc charges, discounts and service tax for the line. Template-based setups for
        /// the listed sales types are handed off entirely. Otherwise item charges are read with the
        /// same currency rule as the rate, GST dates clear the older taxes, and party item misc
        /// rates override the slots set up for them.
        /// </summary>
        private void SetOtherCharges(Guid DiscountCategoryID)
        {
            if (InfoCluster.CompanyDivisionSetup.Basic.TemplateBasedDiscountStructureInSales == LANRERIAYesNo.Yes)
            {
                // The template route applies only when the division enables it and the entry type
                // is one of these six.
                if (CurrentInput.EntryType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE ||
                    CurrentInput.EntryType == LANRERIAMenuMaster.SALESCHALLAN ||
                    CurrentInput.EntryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER ||
                    CurrentInput.EntryType == LANRERIAMenuMaster.DELIVERY_CHALLAN ||
                    CurrentInput.EntryType == LANRERIAMenuMaster.INVOICEWITHORDER ||
                    CurrentInput.EntryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX)
                {
                    SetOtherChargesTemplateWise();
                    // Returning here also skips the GST clearing and the party item overrides
                    // below.
                    return;
                }
            }
            Guid priceDiscountCategoryID = Guid.Empty;
            // An explicit discount category wins. Otherwise it is derived from party and sub party
            // with the third argument false, unlike the true used for the rate lookup.
            if (DiscountCategoryID != Guid.Empty)
            {
                priceDiscountCategoryID = DiscountCategoryID;
            }
            else
            {
                priceDiscountCategoryID = LANRERIADataSetUtility.GetPriceDiscountCategoryID(CurrentInput.PartyID, CurrentInput.SubPartyID, false, InfoCluster, m_iUtilityDataAccess);
            }

            LANRERIAMenuMaster rate_Type = LANRERIAConvert.GetRateType(CurrentInput.EntryType);
            Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> billingSetupDetailList =
               m_LANRERIADataRetrivals.SetApplicableBillingSetupAsperMode(CurrentInput.EntryType);
            // Unlike the rate query, slot 0 holds the rate type number, not filter text. The same
            // array is reused for the ItemCharges2Details query below.
            object[] queryPara = { rate_Type.GetHashCode(), CurrentInput.EffectiveFrom,
                                   CurrentInput.ItemID,
                                   CurrentInput.BranchID,CurrentInput.SubItemID,CurrentInput.UPCID,
                                   CurrentInput.PartyID,priceDiscountCategoryID,CurrentInput.CurrencyID,
                                   InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID,
                                   CurrentInput.DivisionID != Guid.Empty ? CurrentInput.DivisionID : InfoCluster.DivisionInfo.LoginDivisionID
                                 };
            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.ItemAllChargesDetails,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
            {
                bool valueChanged = false;
                // Same currency rule as the rate loop: stop at the first row in the line's
                // currency, or else keep the last row and convert.
                foreach (DataRow drRate in destDataSet.Tables[0].Rows)
                {
                    for (int iCount = 0; iCount < 10; iCount++)
                    {
                        ItemDataSet.Misc[iCount] = LANRERIAConvert.ToDouble(drRate["Misc" + (iCount + 1).ToString()]);
                    }
                    ItemDataSet.Discount1 = LANRERIAConvert.ToDouble(drRate["Disc1"]);
                    ItemDataSet.Discount2 = LANRERIAConvert.ToDouble(drRate["Disc2"]);
                    ItemDataSet.PromotionDiscount1 = LANRERIAConvert.ToDouble(drRate["PromDisc1"]);
                    ItemDataSet.CardDiscount = LANRERIAConvert.ToDouble(drRate["PromDisc2"]);
                    // ServiceTaxRate and ServiceTaxEDU come from the ServiceTax and STaxEDUCess
                    // columns of the chosen row.
                    ItemDataSet.ServiceTaxRate = LANRERIAConvert.ToDouble(drRate["ServiceTax"]);
                    ItemDataSet.ServiceTaxEDU = LANRERIAConvert.ToDouble(drRate["STaxEDUCess"]);

                    if (CurrentInput.CurrencyID == LANRERIAConvert.ToGuid(drRate["CurrencyID"]))
                    {
                        valueChanged = true;
                        break;
                    }
                }
                if (!valueChanged)
                {
                    // Only misc charges and the four discounts are divided by the conversion rate.
                    // For example, Misc 100 with a conversion rate of 50 becomes 2.
                    double currencyConversionRate = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(InfoCluster.CompanyInfo.Basic.DBName,
                                                                                                           CurrentInput.CurrencyID,
                                                                                                           InfoCluster.
                                                                                                               CompanyDivisionSetup.
                                                                                                               Basic.BaseCurrencyID,
                                                                                                           CurrentInput.EffectiveFrom,
                                                                                                           m_iUtilityDataAccess);
                    for (int iCount = 0; iCount < 10; iCount++)
                    {
                        ItemDataSet.Misc[iCount] = ItemDataSet.Misc[iCount] / currencyConversionRate;
                    }
                    ItemDataSet.Discount1 = ItemDataSet.Discount1 / currencyConversionRate;
                    ItemDataSet.Discount2 = ItemDataSet.Discount2 / currencyConversionRate;
                    ItemDataSet.PromotionDiscount1 = ItemDataSet.PromotionDiscount1 / currencyConversionRate;
                    ItemDataSet.CardDiscount = ItemDataSet.CardDiscount / currencyConversionRate;
                }
            }
            else
            {
                // No item charge rows: the same billing setup defaults as in the template fallback
                // fill the misc slots and ServiceTaxRate.
                Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> billingSetupDetailListNew =
                 m_LANRERIADataRetrivals.SetApplicableBillingSetupAsperMode(CurrentInput.EntryType);
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc1))
                    ItemDataSet.Misc[0] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc1].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc2))
                    ItemDataSet.Misc[1] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc2].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc3))
                    ItemDataSet.Misc[2] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc3].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc4))
                    ItemDataSet.Misc[3] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc4].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc5))
                    ItemDataSet.Misc[4] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc5].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc6))
                    ItemDataSet.Misc[5] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc6].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc7))
                    ItemDataSet.Misc[6] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc7].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc8))
                    ItemDataSet.Misc[7] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc8].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc9))
                    ItemDataSet.Misc[8] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc9].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Misc10))
                    ItemDataSet.Misc[9] = billingSetupDetailListNew[LANRERIAMiscCharges.Misc10].DefaultRate;
                if (billingSetupDetailListNew.ContainsKey(LANRERIAMiscCharges.Service_EDU_Cess))
                    ItemDataSet.ServiceTaxRate = billingSetupDetailListNew[LANRERIAMiscCharges.Service_EDU_Cess].DefaultRate;

            }


            // For GST-dated lines, service tax, BED, AED and Cess are cleared after loading,
            // whichever branch above ran.
            if (m_LANRERIADataRetrivals.IsGSTCase(CurrentInput.EffectiveFrom) == true)
            {
                ItemDataSet.ServiceTaxRate = 0;
                ItemDataSet.BED = 0;
                ItemDataSet.AED = 0;
                ItemDataSet.Cess = 0;
            }

            // Second query with the same parameters. Only its first row is read, and only the misc
            // slots set up as party item wise are replaced. For example, if Misc3 is mapped
            // InBillingItemSetup, Misc[2] takes PartyItemMisc3.
            destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                FCADBQueries.LANRERIAGetQuerySubType.ItemCharges2Details,
                                                                InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
            {
                DataRow drRate = destDataSet.Tables[0].Rows[0];
                for (int iCount = 0; iCount < 10; iCount++)
                {
                    if (IsPartyItemWiseRate(iCount + 1, billingSetupDetailList))
                        ItemDataSet.Misc[iCount] = LANRERIAConvert.ToDouble(drRate["PartyItemMisc" + (iCount + 1).ToString()]);
                }
            }
        }

        /// <summary>
        /// Returns the summed rate of a composite item's children, rate × child quantity for each
        /// child, which the caller adds to the parent rate. For example, child A quantity 2 at 30
        /// and child B quantity 1 at 40 give 100. It returns 0 outside the listed entry types.
        /// </summary>
        private double ReduceRateForChildCompositeItems(Guid ItemID, Guid parentID)
        {
            if (CurrentInput.EntryType != LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER &&
                CurrentInput.EntryType != LANRERIAMenuMaster.CHALLANORDERTAKEN
               && CurrentInput.EntryType != LANRERIAMenuMaster.DELIVERY_CHALLAN &&
               CurrentInput.EntryType != LANRERIAMenuMaster.AUCTION_SALEORDER &&
               CurrentInput.EntryType != LANRERIAMenuMaster.INDENT_SHEET &&
               CurrentInput.EntryType != LANRERIAMenuMaster.INVOICEORDERTAKENSALE &&
               CurrentInput.EntryType != LANRERIAMenuMaster.CHALLANORDERGIVEN)
                return 0;

            // For delivery challans and indent sheets, a line with a parent gets nothing added.
            if (CurrentInput.EntryType == LANRERIAMenuMaster.DELIVERY_CHALLAN ||
                CurrentInput.EntryType == LANRERIAMenuMaster.INDENT_SHEET)
            {
                //this is for only spplement not for composite items
                if (parentID != Guid.Empty)
                    return 0;
            }

            // An empty item or a CompositeItem flag of 0 in the item info means there are no
            // children to price.
            if (ItemID == Guid.Empty || LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(ItemID, "CompositeItem", InfoCluster)) == 0)
                return 0;

            DataSet destDataSet = LANRERIADataSetUtility.GetCompositeChildItems(ItemID, InfoCluster, m_iUtilityDataAccess);
            if (LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                return 0;

            // Category derived the same way as for the parent rate lookup, so children are priced
            // under the same party conditions.
            Guid priceDiscountCategoryID = LANRERIADataSetUtility.GetPriceDiscountCategoryID(CurrentInput.PartyID, CurrentInput.SubPartyID, true, InfoCluster, m_iUtilityDataAccess);
            object[] queryPara = null;
            LANRERIAMenuMaster type = LANRERIAConvert.GetRateType(CurrentInput.EntryType);
            DataSet destDataSet1 = null;
            double reducedRate = 0;

            bool valueChanged;
            foreach (DataRow drItem in destDataSet.Tables[0].Rows)
            {
                // Same filter and parameter layout as the parent rate query, but with the child's
                // item and sub item and no UPC.
                queryPara = new object[]{" And MstRate.MasterType <> " + LANRERIAMenuMaster.ADVERTISEMENT_SPACE_ON_ADV_PORTAL.GetHashCode(),
                                           CurrentInput.EffectiveFrom,
                                           LANRERIAConvert.ToGuid(drItem["ItemID"]),
                                           CurrentInput.BranchID,LANRERIAConvert.ToGuid(drItem["SubItemID"]),Guid.Empty,
                                           CurrentInput.PartyID,priceDiscountCategoryID,CurrentInput.CurrencyID,InfoCluster.CompanyDivisionSetup.Basic.BaseCurrencyID,
                                           CurrentInput.DivisionID != Guid.Empty ? CurrentInput.DivisionID : InfoCluster.DivisionInfo.LoginDivisionID, type.GetHashCode()
                                        };

                destDataSet1 = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                    FCADBQueries.LANRERIAGetQuerySubType.ItemAllRateDetails, InfoCluster.CompanyInfo.Basic.DBName,
                                                    queryPara);
                if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet1))
                {
                    valueChanged = false;
                    double drRate = 0;
                    // Each row overwrites drRate, so without a currency match the last row's
                    // amount is kept and converted below.
                    foreach (DataRow drRate1 in destDataSet1.Tables[0].Rows)
                    {
                        drRate = LANRERIAConvert.ToDouble(drRate1["Rate"]) * LANRERIAConvert.ToDouble(drItem["Quantity"]);
                        if (CurrentInput.CurrencyID == LANRERIAConvert.ToGuid(drRate1["CurrencyID"]))
                        {
                            valueChanged = true;
                            break;
                        }
                    }

                    if (!valueChanged)
                    {
                        double currencyConversionRate = LANRERIAStaticDataAccessFunctions.GetCurrencyConversionRate(InfoCluster.CompanyInfo.Basic.DBName,
                                                                                                               CurrentInput.CurrencyID,
                                                                                                               InfoCluster.
                                                                                                                   CompanyDivisionSetup.
                                                                                                                   Basic.BaseCurrencyID,
                                                                                                               CurrentInput.EffectiveFrom,
                                                                                                               m_iUtilityDataAccess);
                        // Same division by the conversion rate as for the parent rate.
                        drRate = drRate / currencyConversionRate;
                    }

                    // A child with no rate rows adds nothing, so the sum covers only the priced
                    // children.
                    reducedRate += drRate;
                }
            }
            return reducedRate;
        }

        /// <summary>
        /// Asks for the tax code as if the line were CHALLANORDERTAKEN, using the current line's
        /// division, branch, warehouse, party, state, item, date and excise type with the last
        /// argument true. Returns the ledger id, or the empty Guid when no ledger is found.
        /// </summary>
        private Guid GetPurchaseTaxCodeID(Guid itemID)
        {
            LANRERIALedger taxLedger = m_LANRERIADataRetrivals.GetTaxCode(LANRERIAMenuMaster.CHALLANORDERTAKEN, CurrentInput.DivisionID, 
                                                                CurrentInput.BranchID, CurrentInput.WarehouseID, CurrentInput.PartyID, 
                                                                CurrentInput.SubPartyID, CurrentInput.OnlineStateID, 
                                                                CurrentInput.ItemID, CurrentInput.EffectiveFrom, CurrentInput.ExciseType, true);
            if (taxLedger != null)
                return LANRERIAConvert.ToGuid(taxLedger.Ledger.id);
            return Guid.Empty;
        }

        /// <summary>
        /// Turns an inclusive rate into a net rate in up to four steps: an optional correction
        /// factor, an excise reduction, a tax reduction and a final division by 100 + MarginalRate.
        /// Which steps apply depends on the rate preference, the referenced order type, division
        /// setup flags and the two inclusive flags.
        /// </summary>
        public double ReduceRate(LANRERIAMenuMaster entryType, double ItemRate, Guid taxCodeID, Guid branchID,
                                  bool ExciseInclusiveOnOrderItem, bool TaxInclusiveOnOrderItem,
                                  Guid upcID, Guid subItemID,Guid itemID, double MarginalRate)
        {
            // GODOWNINVOICE is treated as INVOICEORDERTAKENSALE for the setup lookup and every
            // entry type test below.
            if (entryType == LANRERIAMenuMaster.GODOWNINVOICE)
                entryType = LANRERIAMenuMaster.INVOICEORDERTAKENSALE;

            double rate = ItemRate;

            LANRERIARatePrefrence ratePrefrence =
              (LANRERIARatePrefrence)
              LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(entryType, LANRERIADocumentSetupType.RatePrefrence));

            // The referenced order type is read for CurrentInput.EntryType, not for the possibly
            // remapped entryType.
            LANRERIAMenuMaster orderType =
                (LANRERIAMenuMaster)
                LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(CurrentInput.EntryType,
                                                                      LANRERIADocumentSetupType.RefType));

            // The correction factor applies only to this combination of entry type, order type and
            // preference. A UPC is preferred over a sub item when both are set.
            if (entryType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE &&
                orderType == LANRERIAMenuMaster.COMPACTDISCSCHEMEORDERTAKENFORSALE &&
                ratePrefrence == LANRERIARatePrefrence.ListRateByAppliedDiscountMarkup)
            {
                DataSet ds = null;
                if (upcID != Guid.Empty)
                {
                    ds = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                           FCADBQueries.LANRERIAGetQuerySubType.ItemUPCDetailsForEditMode, InfoCluster.CompanyInfo.Basic.DBName,
                                                                           new object[] { " And MstItemUPC.ID = '" + upcID + "'" });

                }
                else if (subItemID != Guid.Empty)
                {
                    ds = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                           FCADBQueries.LANRERIAGetQuerySubType.SubItemDetailsForEditMode, InfoCluster.CompanyInfo.Basic.DBName,
                                                                           new object[] { " And MstItemSub.ID = '" + subItemID + "'" });
                }

                if (!LANRERIAValidateData.IsNotValidDataSet(ds))
                {
                    DataRow dr1 = ds.Tables[0].Rows[0];
                    // An Absolute correction adds CorrectionRate, and any other basis applies it
                    // as a percentage. For example, with rate 200 and CorrectionRate 10, Absolute
                    // gives 210 and percentage gives 220.
                    if (LANRERIAConvert.ToInt32(dr1["CorrectionFactorBasedOn"]) == (int)LANRERIAItemPropertyCorrectionFactorBasedOn.Absolute)
                        rate = rate + LANRERIAConvert.ToDouble(dr1["CorrectionRate"]);
                    else
                        rate = rate * (1 + LANRERIAConvert.ToDouble(dr1["CorrectionRate"]) / 100);
                }
            }

            //Check for bed inclusive
            bool BedInclusive = false;
            // BRT and template-based preferences use the setup-driven lists of entry types. Other
            // preferences reduce only when the document refers to the matching order type.
            if (ratePrefrence == LANRERIARatePrefrence.BRTRate || ratePrefrence == LANRERIARatePrefrence.TemplateBasedRate)
            {
                // Document or item level setup uses the wider sales list. Order item setup uses a
                // shorter list and also needs the inclusive flag. Because == binds tighter than &,
                // the test reads as (setup == OnOrderItem) & flag.
                if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInSales == LANRERIAReduceRate.OnDocumentOrItem)
                {
                    if (entryType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE || entryType == LANRERIAMenuMaster.INVOICESALERETURN ||
                        entryType == LANRERIAMenuMaster.BILLSCOLLECTEDFORREMITTANCE || entryType == LANRERIAMenuMaster.SALESCHALLAN ||
                        entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN || entryType == LANRERIAMenuMaster.PACKINGLISTSALERETURN ||
                        entryType == LANRERIAMenuMaster.PACKINGLISTWITHORDER || entryType == LANRERIAMenuMaster.PACKINGLISTWITHOUTORDER ||
                        entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER || entryType == LANRERIAMenuMaster.ADVERTISING_BILLING)
                    {
                        BedInclusive = true;
                    }
                }
                else if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInSales == LANRERIAReduceRate.OnOrderItem & ExciseInclusiveOnOrderItem)
                {
                    if (entryType == LANRERIAMenuMaster.SALESCHALLAN || entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN ||
                        entryType == LANRERIAMenuMaster.PACKINGLISTSALERETURN || entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER ||
                        entryType == LANRERIAMenuMaster.PACKINGLISTWITHOUTORDER || entryType == LANRERIAMenuMaster.PACKINGLISTWITHORDER ||
                        entryType == LANRERIAMenuMaster.ADVERTISING_BILLING)
                    {
                        BedInclusive = true;
                    }
                }

                // The purchase setup is tested separately from the sales setup, not as an else, so
                // either one can turn the reduction on.
                if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInPurchase == LANRERIAReduceRate.OnDocumentOrItem)
                {
                    if (entryType == LANRERIAMenuMaster.CHALLANORDERGIVEN || entryType == LANRERIAMenuMaster.RECEIPTCHALLAN ||
                        entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN || entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHORDER ||
                        entryType == LANRERIAMenuMaster.RECEIPTINVOICE_GOODS || entryType == LANRERIAMenuMaster.PURCHASEINVOICEWITHORDER ||
                        entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN || entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHOUTORDER ||
                        entryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX || entryType == LANRERIAMenuMaster.QUOTATIONTAKEN)
                    {
                        BedInclusive = true;
                    }
                }
                else if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInPurchase == LANRERIAReduceRate.OnOrderItem & ExciseInclusiveOnOrderItem)
                {
                    if (entryType == LANRERIAMenuMaster.RECEIPTCHALLAN || entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN ||
                        entryType == LANRERIAMenuMaster.PURCHASEINVOICEWITHORDER || entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN ||
                        entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHOUTORDER || entryType == LANRERIAMenuMaster.RECEIPTINVOICE_GOODS ||
                        entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHORDER || entryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX ||
                        entryType == LANRERIAMenuMaster.QUOTATIONTAKEN)
                        BedInclusive = true;
                }
            }
            else
            {
                // Here only documents raised against an INVOICEORDERTAKENSALE order qualify on the
                // sales side, and only those against CHALLANORDERGIVEN on the purchase side.
                if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInSales == LANRERIAReduceRate.OnOrderItem & ExciseInclusiveOnOrderItem)
                {
                    if ((entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE) ||
                        (entryType == LANRERIAMenuMaster.SALESCHALLAN && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE) ||
                        (entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE))
                    {
                        BedInclusive = true;
                    }
                }

                if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByExciseRateInPurchase == LANRERIAReduceRate.OnOrderItem & ExciseInclusiveOnOrderItem)
                {
                    if (((entryType == LANRERIAMenuMaster.RECEIPTCHALLAN || entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN) && (orderType == LANRERIAMenuMaster.CHALLANORDERGIVEN)) ||
                        ((entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN) && (orderType == LANRERIAMenuMaster.CHALLANORDERGIVEN)))
                    {
                        BedInclusive = true;
                    }
                }
            }

            if (BedInclusive)
            {
                // Excise rates are loaded only when BED is still 0. In the GST case that load
                // clears every rate, so the division below leaves the rate unchanged.
                if (ItemDataSet.BED == 0)
                {
                    UpdateExciseRate(itemID, CurrentInput.EffectiveFrom, false);
                }

                // BED, EDU and Cess combine so that EDU and Cess are percentages of BED. For
                // example, BED 10, EDU 2, Cess 1 and AED 0 give 10 + 0.2 + 0.1 = 10.3, and a rate
                // of 110.3 becomes 100.
                double excise = ItemDataSet.AED + ItemDataSet.BED + ItemDataSet.BED * ItemDataSet.EDU / 100 +
                                ItemDataSet.BED * ItemDataSet.Cess / 100;
                rate = (rate * 100 / (100 + excise));
            }
            //To reduce rate by taxrate before saving the data in the database...


            bool TaxInclusive = false;

            // Without a tax code the tax step is skipped, but the marginal division at the end
            // still applies.
            if (taxCodeID != Guid.Empty)
            {
                // A document with no referenced order type (ALL_NONE) also uses the setup-driven
                // lists.
                if (ratePrefrence == LANRERIARatePrefrence.BRTRate || ratePrefrence == LANRERIARatePrefrence.TemplateBasedRate || orderType == LANRERIAMenuMaster.ALL_NONE)
                {
                    if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInSales == LANRERIAReduceRate.OnDocumentOrItem)
                    {
                        if ((entryType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE)
                            || (entryType == LANRERIAMenuMaster.BILLSCOLLECTEDFORREMITTANCE)
                            || (entryType == LANRERIAMenuMaster.DELIVERY_CHALLAN)
                            || (entryType == LANRERIAMenuMaster.PACKINGLISTWITHORDER)
                            || (entryType == LANRERIAMenuMaster.PACKINGLISTWITHOUTORDER)
                            || (entryType == LANRERIAMenuMaster.INVOICESALERETURN)
                            || (entryType == LANRERIAMenuMaster.AUCTION_SALEORDER)
                            || (entryType == LANRERIAMenuMaster.SALESCHALLAN)
                            || (entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN)
                            || (entryType == LANRERIAMenuMaster.PACKINGLISTSALERETURN)
                            || (entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER)
                            || (entryType == LANRERIAMenuMaster.ADVERTISING_BILLING))
                        {
                            TaxInclusive = true;
                        }
                    }
                    else if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInSales == LANRERIAReduceRate.OnOrderItem & TaxInclusiveOnOrderItem)
                    {
                        if ((entryType == LANRERIAMenuMaster.SALESCHALLAN)
                            || (entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN)
                            || (entryType == LANRERIAMenuMaster.PACKINGLISTSALERETURN)
                            || (entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER)
                            || (entryType == LANRERIAMenuMaster.ADVERTISING_BILLING))
                        {
                            TaxInclusive = true;
                        }
                    }

                    if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInPurchase == LANRERIAReduceRate.OnDocumentOrItem)
                    {
                        if ((entryType == LANRERIAMenuMaster.CHALLANORDERGIVEN)
                            || (entryType == LANRERIAMenuMaster.RECEIPTCHALLAN)
                            || (entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN)
                            || (entryType == LANRERIAMenuMaster.PURCHASEINVOICEWITHORDER)
                            || (entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHORDER)
                            || (entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN)
                            || (entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHOUTORDER)
                            || (entryType == LANRERIAMenuMaster.INDENT_SHEET)
                            || (entryType == LANRERIAMenuMaster.RECEIPTINVOICE_GOODS)
                            || (entryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX)
                            || (entryType == LANRERIAMenuMaster.QUOTATIONTAKEN)
                            )
                        {
                            TaxInclusive = true;
                        }
                    }
                    else if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInPurchase == LANRERIAReduceRate.OnOrderItem & TaxInclusiveOnOrderItem)
                    {
                        if ((entryType == LANRERIAMenuMaster.RECEIPTCHALLAN)
                            || (entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN)
                            || (entryType == LANRERIAMenuMaster.PURCHASEINVOICEWITHORDER)
                            || (entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHORDER)
                            || (entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN)
                            || (entryType == LANRERIAMenuMaster.RECEIPTCHALLANWITHOUTORDER)
                            || (entryType == LANRERIAMenuMaster.INDENT_SHEET)
                            || (entryType == LANRERIAMenuMaster.RECEIPTINVOICE_SERVICETAX)
                            || (entryType == LANRERIAMenuMaster.QUOTATIONTAKEN)
                            )
                        {
                            TaxInclusive = true;
                        }
                    }
                }
                else
                {
                    if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInSales == LANRERIAReduceRate.OnOrderItem & TaxInclusiveOnOrderItem)
                    {
                        if ((entryType == LANRERIAMenuMaster.INVOICECHALLANSALERETURN && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE)
                            || (entryType == LANRERIAMenuMaster.SALESCHALLAN && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE)
                            || (entryType == LANRERIAMenuMaster.GOODSERVICEINVOICE_WOORDER && orderType == LANRERIAMenuMaster.INVOICEORDERTAKENSALE))
                        {
                            TaxInclusive = true;
                        }
                    }
                    if (InfoCluster.CompanyDivisionSetup.Taxation.ReduceRateByTaxRateInPurchase == LANRERIAReduceRate.OnOrderItem & TaxInclusiveOnOrderItem)
                    {
                        if (((entryType == LANRERIAMenuMaster.RECEIPTCHALLAN || entryType == LANRERIAMenuMaster.RECEIPTINVOICERETURN) && (orderType == LANRERIAMenuMaster.CHALLANORDERGIVEN)) ||
                        ((entryType == LANRERIAMenuMaster.CHALLANORDERTAKEN) && (orderType == LANRERIAMenuMaster.CHALLANORDERGIVEN)))
                        {
                            TaxInclusive = true;
                        }
                    }
                }

                // When the inclusive flag comes from the order item, the item master is not
                // consulted. Otherwise the item's RateInclusiveOfTax must be 1 for the reduction
                // to go ahead.
                if (TaxInclusive)
                {
                    //Check whether to reduce tax inclusive rate or not when it is tax inclusive salue or purchase rate .i.e. flag in master fro tax inclusive rate
                    if (!TaxInclusiveOnOrderItem) //if flag is true, check will just skipped as this check is not required
                    {
                        TaxInclusive = LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(itemID, "RateInclusiveOfTax", InfoCluster)) == 1;
                    }

                    if (TaxInclusive)
                    {
                        // A tax code missing from the cluster's TaxCode table skips the tax
                        // reduction.
                        DataRow drTaxCode = LANRERIAApplicationMethod.GetRow(InfoCluster.TaxCode, "ID", taxCodeID.ToString());
                        if (drTaxCode != null)
                        {
                            double taxRate = LANRERIAConvert.ToDouble(drTaxCode["TaxRate"]);

                            double addition, surcharge;
                            addition = surcharge = 0;
                            m_LANRERIADataRetrivals.GetAddition_Surcharge_TaxRate(taxCodeID, branchID, out addition, out surcharge);
                            // Addition is a percentage of the tax rate and surcharge is added
                            // flat. For example, tax 12, addition 10 and surcharge 1 give 12 + 1.2
                            // + 1 = 14.2, and a rate of 114.2 becomes 100.
                            double totalTaxRate = taxRate + (taxRate * addition / 100) + surcharge;

                            rate = (rate * 100 / (100 + totalTaxRate));
                        }
                    }
                }
            }

            // Applied on every path. A MarginalRate of 0 leaves the rate unchanged, and 5 turns
            // 105 into 100.
            rate = (rate * 100 / (100 + MarginalRate));
            return rate;
        }

        /// <summary>
        /// Loads the item's excise rates for the effective date. In the GST case all five values
        /// are cleared and true is returned without a query. AbatementOnly updates only Abatement.
        /// With no row it returns false and leaves the old values.
        /// </summary>
        public bool UpdateExciseRate(Guid itemID, DateTime effectiveFrom,bool AbatementOnly)
        {
            if (m_LANRERIADataRetrivals.IsGSTCase(effectiveFrom) == true)
            {
                ItemDataSet.BED = 0;
                ItemDataSet.EDU = 0;
                ItemDataSet.AED = 0;
                ItemDataSet.Cess = 0;
                ItemDataSet.Abatement = 0;
                return true;
            }

            // The item and date select the excise row, and only its first row is read.
            object[] queryPara = { itemID, effectiveFrom };
            DataSet destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                               FCADBQueries.LANRERIAGetQuerySubType.ItemExciseRate,
                                                               InfoCluster.CompanyInfo.Basic.DBName, queryPara);
            if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
            {
                DataRow drExciseDetail = destDataSet.Tables[0].Rows[0];
                if (!AbatementOnly)
                {
                    ItemDataSet.BED = LANRERIAConvert.ToDouble(drExciseDetail["Bed"]);
                    ItemDataSet.EDU = LANRERIAConvert.ToDouble(drExciseDetail["Edu"]);
                    ItemDataSet.AED = LANRERIAConvert.ToDouble(drExciseDetail["Aed"]);
                    ItemDataSet.Cess = LANRERIAConvert.ToDouble(drExciseDetail["Sheces"]);
                }
                ItemDataSet.Abatement = LANRERIAConvert.ToDouble(drExciseDetail["Abatement"]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes excise, service tax defaults, tax code, rate factor and document units when
        /// the relevant keys change, and returns true if any of them was set. PreviousInput is only
        /// read here, so the caller must run this before the methods that copy CurrentInput into
        /// it.
        /// </summary>
        public bool UpdateDataOnItem()
        {
            DataRow drItemInfo = null;
            bool valueChanged = false;

            // Excise is reloaded only when the division applies excise and the item or date
            // changed. UpdateExciseRate's result decides valueChanged.
            if (InfoCluster.CompanyDivisionSetup.Taxation.ExiceApplicable == LANRERIAYesNo.Yes)
            {
                if (PreviousInput.ItemID != CurrentInput.ItemID || PreviousInput.EffectiveFrom != CurrentInput.EffectiveFrom)
                {
                    if (UpdateExciseRate(CurrentInput.ItemID, CurrentInput.EffectiveFrom, false))
                        valueChanged = true;
                }
            }

            if (PreviousInput.ItemID != CurrentInput.ItemID)
            {
                // GST-dated lines clear all three service tax fields. Earlier dates take the
                // billing setup defaults for each one present.
                if (m_LANRERIADataRetrivals.IsGSTCase(CurrentInput.EffectiveFrom) == true)
                {
                    ItemDataSet.ServiceTaxRate = 0;
                    ItemDataSet.ServiceTaxEDU = 0;
                    ItemDataSet.ServiceTaxCess = 0;
                }
                else
                {
                    Dictionary<LANRERIAMiscCharges, LANRERIABillingSetupRow> billingSetupDetailList =
                       m_LANRERIADataRetrivals.SetApplicableBillingSetupAsperMode(CurrentInput.EntryType);
                    // A null or empty setup leaves the service tax fields unchanged.
                    if (billingSetupDetailList != null && billingSetupDetailList.Count > 0)
                    {
                        if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Service_EDU_Cess))
                            ItemDataSet.ServiceTaxRate = billingSetupDetailList[LANRERIAMiscCharges.Service_EDU_Cess].DefaultRate;
                        if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.Service_EDU_CessOnEDU))
                            ItemDataSet.ServiceTaxEDU = billingSetupDetailList[LANRERIAMiscCharges.Service_EDU_CessOnEDU].DefaultRate;
                        if (billingSetupDetailList.ContainsKey(LANRERIAMiscCharges.HS_EDU_Cess))
                            ItemDataSet.ServiceTaxCess = billingSetupDetailList[LANRERIAMiscCharges.HS_EDU_Cess].DefaultRate;

                    }
                }
            }

            if (m_LANRERIADataRetrivals.IsItemwiseTax(CurrentInput.EntryType))
            {
                // The tax code is looked up again only when entry type, item, date, branch, party,
                // sub party or state changed since the snapshot.
                if (PreviousInput.EntryType != CurrentInput.EntryType || PreviousInput.ItemID != CurrentInput.ItemID ||
                    PreviousInput.EffectiveFrom != CurrentInput.EffectiveFrom || PreviousInput.BranchID != CurrentInput.BranchID ||
                    PreviousInput.PartyID != CurrentInput.PartyID || PreviousInput.SubPartyID != CurrentInput.SubPartyID ||
                    PreviousInput.OnlineStateID != CurrentInput.OnlineStateID)
                {
                    // A TaxPrefrence of None skips the lookup, keeping the earlier tax code.
                    if (LANRERIAConvert.ToInt32(InfoCluster.DocumentSetup.GetValue(CurrentInput.EntryType, LANRERIADocumentSetupType.TaxPrefrence)) != (int)LANRERIATaxPrefrence.None)
                    {
                        LANRERIALedger taxLedger = m_LANRERIADataRetrivals.GetTaxCode(CurrentInput.EntryType, CurrentInput.DivisionID, 
                                                                                CurrentInput.BranchID, CurrentInput.WarehouseID, CurrentInput.PartyID,
                                                                                CurrentInput.SubPartyID, CurrentInput.OnlineStateID, CurrentInput.ItemID,
                                                                                CurrentInput.EffectiveFrom, CurrentInput.ExciseType, false);
                        if (taxLedger != null)
                        {
                            // Name, id and GST cess rate come from the returned ledger. The cess
                            // rate is parsed from the SubParty name.
                            ItemDataSet.TaxCode = taxLedger.Ledger.name;
                            ItemDataSet.TaxCodeID = LANRERIAConvert.ToGuid(taxLedger.Ledger.id);
                            ItemDataSet.GSTCessRate = LANRERIAConvert.ToDouble(taxLedger.SubParty.name);
                            valueChanged = true;
                        }
                    }
                }
            }

            if (PreviousInput.ItemID != CurrentInput.ItemID)
            {
                //Because in master for some reason the rate factor saved in divs instead of times.
                drItemInfo = LANRERIADataSetUtility.GetItemInfo(CurrentInput.ItemID, InfoCluster);
                if (drItemInfo != null)
                {
                    // A RateFactor of 1000 gives RatePer 0.001. A factor of 0 leaves RatePer
                    // unchanged and avoids dividing by zero.
                    if (LANRERIAConvert.ToDouble(drItemInfo["RateFactor"]) != 0)
                    {
                        ItemDataSet.RatePer = (1 / LANRERIAConvert.ToDouble(drItemInfo["RateFactor"]));
                    }

                    // The purchase order types always use the purchase unit.
                    if (CurrentInput.EntryType == LANRERIAMenuMaster.PURCHASEORDER ||
                        CurrentInput.EntryType == LANRERIAMenuMaster.PURCHASECHALLANORDER ||
                        CurrentInput.EntryType == LANRERIAMenuMaster.GOODSRECEIPTORDER)
                    {
                        ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["PurchaseUnitID"]);
                        ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["PurUnitName"]);
                    }
                    else if (CurrentInput.EntryType == LANRERIAMenuMaster.MATERIALISSUERETURN)
                    {
                        // On material issue returns, STORES items use the purchase unit and all
                        // other items the stock unit.
                        if (LANRERIAConvert.ToInt32(drItemInfo["MasterType"]) == (int)LANRERIAMenuMaster.STORES)
                        {
                            ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["PurchaseUnitID"]);
                            ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["PurUnitName"]);
                        }
                        else
                        {
                            ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["InventoryUnitID"]);
                            ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["StockUnitName"]);
                        }
                    }
                    else if (CurrentInput.EntryType == LANRERIAMenuMaster.MATERIALISSUERETURNWITHOUTREQUEST)
                    {
                        // Returns without a request use the sales unit.
                        ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["SalesUnitID"]);
                        ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["SalesUnitName"]);
                    }
                    else
                    {
                        // Any other document picks its unit from its sale or purchase tag, and
                        // anything else uses the stock unit.
                        switch (InfoCluster.GetTagForObject(CurrentInput.EntryType).SaleOrPurchase)
                        {
                            case LANRERIASalePurchaseType.Sales:
                                ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["SalesUnitID"]);
                                ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["SalesUnitName"]);
                                break;
                            case LANRERIASalePurchaseType.Purchase:
                                ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["PurchaseUnitID"]);
                                ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["PurUnitName"]);
                                break;
                            default:
                                ItemDataSet.DocUnitID = LANRERIAConvert.ToGuid(drItemInfo["InventoryUnitID"]);
                                ItemDataSet.DocUnitName = LANRERIAConvert.ToString(drItemInfo["StockUnitName"]);
                                break;
                        }
                    }
                    // Inventory, sales and pack units are filled whichever document unit was
                    // chosen above.
                    ItemDataSet.InventoryUnitID = LANRERIAConvert.ToGuid(drItemInfo["InventoryUnitID"]);
                    ItemDataSet.InventoryUnitName = LANRERIAConvert.ToString(drItemInfo["StockUnitName"]);
                    ItemDataSet.SalesUnitID = LANRERIAConvert.ToGuid(drItemInfo["SalesUnitID"]);
                    ItemDataSet.GPackUnitID = LANRERIAConvert.ToGuid(drItemInfo["GrandPackUnitID"]);
                    ItemDataSet.GPackUnitName = LANRERIAConvert.ToString(drItemInfo["GrandPackUnitName"]);
                    ItemDataSet.PackUnitID = LANRERIAConvert.ToGuid(drItemInfo["PackUnitID"]);
                    ItemDataSet.PackUnitName = LANRERIAConvert.ToString(drItemInfo["PackUnitName"]);

                }
                // An item change counts as a change even when no item row was found.
                valueChanged = true;
            }

            return valueChanged;
        }

        /// <summary>
        /// Applies quantity or amount slab discounts to Discount1 or Discount2 when item, date,
        /// branch, quantity or amount changed. It returns false immediately, without touching
        /// PreviousInput, when the preference is ListRateByAppliedDiscountMarkup; that check
        /// compares the stored setup text with the enum's number as text.
        /// </summary>
        public bool UpdateDataOnAmount()
        {
            if (InfoCluster.DocumentSetup.GetValue(CurrentInput.EntryType, LANRERIADocumentSetupType.RatePrefrence) ==
                           LANRERIARatePrefrence.ListRateByAppliedDiscountMarkup.GetHashCode().ToString())
            {
                return false;
            }

            object[] queryPara = null;
            DataSet destDataSet = null;
            LANRERIABillSetupDocumentType documentForBillSetup = LANRERIABillSetupDocumentType.Normal;

            bool valueChanged = false;
            // UpdateDataOnSubItem also copies ItemID, EffectiveFrom and BranchID. After it runs,
            // this test fires only on a quantity or amount change.
            if (PreviousInput.ItemID != CurrentInput.ItemID
                || PreviousInput.EffectiveFrom != CurrentInput.EffectiveFrom
                || PreviousInput.BranchID != CurrentInput.BranchID
                || PreviousInput.Quantity != CurrentInput.Quantity
                || PreviousInput.Amount != CurrentInput.Amount)
            {

                queryPara = new object[] { CurrentInput.ItemID, CurrentInput.EffectiveFrom,
                                                     CurrentInput.BranchID, CurrentInput.Quantity,
                                                     CurrentInput.Amount, documentForBillSetup.GetHashCode()};

                destDataSet = m_iUtilityDataAccess.GetData(FCADBQueries.LANRERIAGetQueryType.Utilities,
                                                                FCADBQueries.LANRERIAGetQuerySubType.ItemDiscount,
                                                                InfoCluster.CompanyInfo.Basic.DBName, queryPara);

                if (!LANRERIAValidateData.IsNotValidDataSet(destDataSet))
                {
                    // Only the first slab that the quantity or amount falls in sets Discount1 or
                    // Discount2. Slab bounds are inclusive.
                    foreach (DataRow drDiscount in destDataSet.Tables[0].Rows)
                    {
                        bool foundData = false;
                        // A BasedOn of Quantity tests the quantity, and any other value tests the
                        // amount. Bounds are compared as doubles, so quantity 10 matches a 10 to
                        // 50 slab and 50.5 does not.
                        if (LANRERIAConvert.ToDouble(drDiscount["BasedOn"]) == (double)LANRERIAMiscDiscountBasedOn.Quantity)
                        {
                            if (LANRERIAConvert.ToDouble(drDiscount["SlabFrom"]) <= CurrentInput.Quantity && LANRERIAConvert.ToDouble(drDiscount["SlabTo"]) >= CurrentInput.Quantity)
                            {
                                foundData = true;
                            }
                        }
                        else
                        {
                            if (LANRERIAConvert.ToDouble(drDiscount["SlabFrom"]) <= CurrentInput.Amount && LANRERIAConvert.ToDouble(drDiscount["SlabTo"]) >= CurrentInput.Amount)
                            {
                                foundData = true;
                            }
                        }

                        if (!foundData)
                            continue;
                        // A matching row for any other component still ends the scan without
                        // setting a discount.
                        if (LANRERIAConvert.ToInt32(drDiscount["Component"]) == (int)LANRERIAMiscCharges.Discount1)
                        {
                            ItemDataSet.Discount1 = LANRERIAConvert.ToDouble(drDiscount["Discount"]);
                            valueChanged = true;
                        }
                        else if (LANRERIAConvert.ToInt32(drDiscount["Component"]) == (int)LANRERIAMiscCharges.Discount2)
                        {
                            ItemDataSet.Discount2 = LANRERIAConvert.ToDouble(drDiscount["Discount"]);
                            valueChanged = true;
                        }
                        
                        if (foundData)
                            break;
                    }
                }
            }

            // Quantity and Amount are refreshed only here, so they are compared only against the
            // values from this method's previous call.
            PreviousInput.ItemID = CurrentInput.ItemID;
            PreviousInput.EffectiveFrom = CurrentInput.EffectiveFrom;
            PreviousInput.BranchID = CurrentInput.BranchID;
            PreviousInput.Quantity = CurrentInput.Quantity;
            PreviousInput.Amount = CurrentInput.Amount;
            return valueChanged;
        }

    }
}
