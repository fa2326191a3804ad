/*
 * Reads and caches master data for items, parties and attribute configuration through
 * IFCAUtilityDataAccess queries against the company database named in the info cluster. Party rows
 * are cached per cluster in infoCluster.dicStaticDatasetParty, which GetPartyInfo fills,
 * UpdateStaticDataRow refreshes and GetColumnValueParty and GetPriceDiscountCategoryID read from.
 * Composite bill-of-material sets are cached in a static dictionary shared by every caller in the
 * process. Item rows come from the cluster's ItemProperty table, and the cluster adds a row when
 * the item is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CaltaNiaUtility;
using LANRERIAGetQueryType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQueryType;
using LANRERIAGetQuerySubType = CaltaNiaUtility.FCADBQueries.LANRERIAGetQuerySubType;

namespace NorlaRex
{
    public class LANRERIADataSetUtility
    {
        /// <summary>
        /// Keyed only by item ID, not by cluster or company database, and filled by
        /// GetCompositeChildItems with whatever the query returned, including results that fail
        /// validation.
        /// </summary>
        public static Dictionary<Guid, DataSet> dicCopositeChildItems = new Dictionary<Guid, DataSet>();

        /// <summary>
        /// Returns one past the stored Sequence for the master-parameter attribute config of the
        /// document type, so a stored Sequence of 4 yields 5. It returns 0 when there is no data
        /// access object or the query gives no usable data set.
        /// </summary>
        public static int GetLedgerAttributeIndex(LANRERIADocumentBased documentType, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (iUtilityDataAccess == null)
            {
                return 0;
            }
            // The enum GetHashCode calls put the numeric values of MasterParameter and the
            // document type into the query text.
            DataSet dsConAttributeConfig = iUtilityDataAccess.GetData(LANRERIAGetQueryType.UtilityGets, LANRERIAGetQuerySubType.GetUtilityDetails, infoCluster.CompanyInfo.Basic.DBName, new Object[] { " Select Sequence From ConAttributeConfig Where Type=" + LANRERIAMenuMaster.MasterParameter.GetHashCode() + " And DocumentType = " + documentType.GetHashCode() });
            if (LANRERIAValidateData.IsNotValidDataSet(dsConAttributeConfig))
            {
                return 0;
            }

            // Only the first row is read, even when several config rows match.
            return LANRERIAConvert.ToInt32(dsConAttributeConfig.Tables[0].Rows[0]["Sequence"]) + 1;
        }

        /// <summary>
        /// Refreshes a party only if it is already cached: the cached row is removed and
        /// GetPartyInfo re-queries and caches the row again. Uncached IDs, an empty ID or a null
        /// cluster do nothing.
        /// </summary>
        public static void UpdateStaticDataRow(Guid searchID, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (infoCluster != null && searchID != Guid.Empty)
            {
                if (infoCluster.dicStaticDatasetParty.ContainsKey(searchID))
                {
                    infoCluster.dicStaticDatasetParty.Remove(searchID);
                    GetPartyInfo(searchID, infoCluster, iUtilityDataAccess);
                }
            }
        }



        /// <summary>
        /// Returns null for an ID that fails the GUID check; otherwise looks the item up by its
        /// string form in infoCluster.ItemProperty.
        /// </summary>
        public static DataRow GetItemInfo(Object ItemID, LANRERIAInfoCluster infoCluster)
        {
            if (!LANRERIAValidateData.IsValidGUID(ItemID))
            {
                return null;
            }

            DataRow dr = LANRERIAApplicationMethod.GetRow(infoCluster.ItemProperty, "ID", LANRERIAConvert.ToString(ItemID));

            if (dr == null)
            {
                //Logic if the Newly Created Data is Not Loaded
                dr = infoCluster.ItemPropertyAddRow(ItemID);
            }

            return dr;
        }
        /// <summary>
        /// Returns String.Empty when the column name is blank, no row is found, or the row's table
        /// lacks that column, so callers can't tell a missing column from an empty value.
        /// </summary>
        public static String GetItemInfo(Object ItemID, String ReturnColumnName, LANRERIAInfoCluster infoCluster)
        {
            DataRow dr = GetItemInfo(ItemID, infoCluster);
            if (String.IsNullOrWhiteSpace(ReturnColumnName) || dr == null || !dr.Table.Columns.Contains(ReturnColumnName))
            {
                return String.Empty;
            }

            return LANRERIAConvert.ToString(dr[ReturnColumnName]);
        }

        public static DataSet GetCompositeChildItems(Guid ItemID, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            // Only items whose CompositeItem value converts to a non-zero int are treated as
            // composite.
            if (ItemID == Guid.Empty || LANRERIAConvert.ToInt32(LANRERIADataSetUtility.GetItemInfo(ItemID, "CompositeItem", infoCluster)) == 0)
            {
                return null;
            }
            // A cached entry that failed validation still answers the call, returning null without
            // querying again.
            if (dicCopositeChildItems.ContainsKey(ItemID))
            {
                return LANRERIAValidateData.IsNotValidDataSet(dicCopositeChildItems[ItemID]) ? null : dicCopositeChildItems[ItemID];
            }
            DataSet dsItemBOM = iUtilityDataAccess.GetData(LANRERIAGetQueryType.UtilityGets, LANRERIAGetQuerySubType.GetUtilityDetails, infoCluster.CompanyInfo.Basic.DBName, new Object[] { " Select C.*, MstItemSubGroup.ID as SubGroupID, MstItemGroup.ID as GroupID "+
          @" From MstItemBillOfMaterial C "+
          @" LEFT OUTER JOIN MstItem ON MstItem.ID = C.ItemID "+
          @" LEFT OUTER JOIN MstItemSubGroup ON MstItemSubGroup.ID = MstItem.SubGroupID "+
          @" LEFT OUTER JOIN MstItemGroup ON MstItemGroup.ID = MstItemSubGroup.GroupID "+
          @" Where C.MasterType = " + LANRERIAMenuMaster.MasterItemBOM.GetHashCode()+ @" And C.FinItemID = '" + ItemID + "'"});

            // The result is stored before it is validated, so a failed lookup is remembered as
            // well as a good one.
            dicCopositeChildItems.Add(ItemID, dsItemBOM);
            if (!LANRERIAValidateData.IsNotValidDataSet(dsItemBOM))
            {
                return dsItemBOM;
            }

            return null;
        }

        /// <summary>
        /// Returns the named column of a party's row, loading and caching it on first use. It
        /// returns null when the cache dictionary is null, because unlike GetPartyInfo it does not
        /// create it.
        /// </summary>
        public static Object GetColumnValueParty(Guid searchID, String ReturnColumnName, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (infoCluster == null || searchID == Guid.Empty || String.IsNullOrWhiteSpace(ReturnColumnName))
            {
                return null;
            }
            if (infoCluster.dicStaticDatasetParty == null)
            {
                return null;
            }
            DataRow dr = null;
            if (!infoCluster.dicStaticDatasetParty.ContainsKey(searchID))
            {
                dr = GetPartyInfo(searchID, infoCluster, iUtilityDataAccess);
            }
            else
            {
                dr = infoCluster.dicStaticDatasetParty[searchID];
            }
            if (dr == null || !dr.Table.Columns.Contains(ReturnColumnName))
            {
                return null;
            }
            return dr[ReturnColumnName];
        }

        /// <summary>
        /// Lazily creates the cluster's party cache, then queries the business partner by ID and
        /// caches the first row. When the query gives no valid data set nothing is cached, so the
        /// next call queries again.
        /// </summary>
        public static DataRow GetPartyInfo(Guid searchID, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (infoCluster == null || searchID == Guid.Empty)
            {
                return null;
            }
            if (infoCluster.dicStaticDatasetParty == null)
            {
                infoCluster.dicStaticDatasetParty = new Dictionary<Guid, DataRow>();
            }

            if (!infoCluster.dicStaticDatasetParty.ContainsKey(searchID))
            {
                // The argument is a filter fragment that starts with "And" and is appended to the
                // GetBusinessPartner query.
                DataSet dsParty = iUtilityDataAccess.GetData(LANRERIAGetQueryType.UtilityGets, LANRERIAGetQuerySubType.GetBusinessPartner, infoCluster.CompanyInfo.Basic.DBName, new Object[] { " And BP.ID = '" + searchID + "'" });
                if (LANRERIAValidateData.IsNotValidDataSet(dsParty))
                {
                    return null;
                }
                infoCluster.dicStaticDatasetParty.Add(searchID, dsParty.Tables[0].Rows[0]);
            }
            return infoCluster.dicStaticDatasetParty[searchID];
        }

        /// <summary>
        /// Picks the Price or Discount column pair by the flag. When the party's BasedOn value
        /// equals the Party option, the party's own category is returned. Otherwise the sub-party's
        /// row in infoCluster.BusinessPartnersSub supplies it, and Guid.Empty comes back at each
        /// missing step. For example, with getPriceCategory true it reads PriceCategoryBasedOn and
        /// returns PriceCategoryID.
        /// </summary>
        public static Guid GetPriceDiscountCategoryID(Guid partyID, Guid subPartyID, Boolean getPriceCategory, LANRERIAInfoCluster infoCluster, IFCAUtilityDataAccess iUtilityDataAccess)
        {
            if (partyID == Guid.Empty)
            {
                return Guid.Empty;
            }

            DataRow dr = LANRERIADataSetUtility.GetPartyInfo(partyID, infoCluster, iUtilityDataAccess);
            if (dr == null)
            {
                return Guid.Empty;
            }

            String basedColumnName = getPriceCategory == true ? "PriceCategoryBasedOn" : "DiscountCategoryBasedOn";
            String returnColumnName = getPriceCategory == true ? "PriceCategoryID" : "DiscountCategoryID";

            if (LANRERIAConvert.ToInt32(dr[basedColumnName]) == LANRERIAPrice_DiscountCategoryBasedOn.Party.GetHashCode())
            {
                return LANRERIAConvert.ToGuid(dr[returnColumnName]);
            }

            if (subPartyID == Guid.Empty)
            {
                return Guid.Empty;
            }

            DataRow drSubParty = LANRERIAApplicationMethod.GetRow(infoCluster.BusinessPartnersSub, "ID", subPartyID.ToString());
            if (drSubParty == null)
            {
                return Guid.Empty;
            }

            return LANRERIAConvert.ToGuid(drSubParty[returnColumnName]);
        }
    }
}
