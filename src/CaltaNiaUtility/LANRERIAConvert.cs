using System;
using System.Data;
using System.Globalization;
using Newtonsoft.Json;

namespace CaltaNiaUtility
{
    /// <summary>
    /// Converts the values that come out of DataSets (DBNull, null, strings, boxed numbers) the
    /// way the callers expect: a value that cannot be converted gives the type's empty value.
    /// </summary>
    public static class LANRERIAConvert
    {
        /// <summary>The smallest date the database stores; stands for "no date".</summary>
        public static readonly DateTime DBMinimumDate = new DateTime(1753, 1, 1);

        static readonly string[] DateFormats = { "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "dd-MMM-yyyy", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "MM/dd/yyyy HH:mm:ss", "MM/dd/yyyy" };

        static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value;
        }

        public static string ToString(object value)
        {
            return IsEmpty(value) ? string.Empty : value.ToString();
        }

        public static int ToInt(object value)
        {
            return ToInt32(value);
        }

        public static int ToInt32(object value)
        {
            if (IsEmpty(value))
                return 0;
            if (value is Enum || value is bool)
                return Convert.ToInt32(value);
            if (value is IConvertible && !(value is string))
                return Convert.ToInt32(Math.Truncate(Convert.ToDouble(value)));
            return (int)Math.Truncate(ToDouble(value));
        }

        public static double ToDouble(this object value)
        {
            if (IsEmpty(value))
                return 0;
            if (value is IConvertible && !(value is string))
                return Convert.ToDouble(value);
            double result;
            string text = value.ToString().Trim();
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out result) || double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                return result;
            return 0;
        }

        public static float Tofloat(string value)
        {
            return (float)ToDouble(value);
        }

        public static bool ToBoolean(object value)
        {
            if (IsEmpty(value))
                return false;
            if (value is bool)
                return (bool)value;
            string text = value.ToString().Trim();
            bool result;
            if (bool.TryParse(text, out result))
                return result;
            return text.Equals("yes", StringComparison.OrdinalIgnoreCase) || ToDouble(text) != 0;
        }

        public static Guid ToGuid(this object value)
        {
            if (IsEmpty(value))
                return Guid.Empty;
            if (value is Guid)
                return (Guid)value;
            Guid result;
            return Guid.TryParse(value.ToString().Trim(), out result) ? result : Guid.Empty;
        }

        /// <summary>A date column; an empty or unreadable value gives DBMinimumDate.</summary>
        public static DateTime ToDateTime(object value)
        {
            if (IsEmpty(value))
                return DBMinimumDate;
            if (value is DateTime)
                return (DateTime)value;
            return ToDateTimeFromString(value.ToString());
        }

        /// <summary>A date written as text (dd/MM/yyyy, ISO or the current culture's form).</summary>
        public static DateTime ToDateTimeFromString(string value)
        {
            DateTime result;
            string text = ToString(value).Trim();
            if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return DBMinimumDate;
        }

        /// <summary>Reads back a date that was turned into text with ToString.</summary>
        public static DateTime ToSerializeDate(string value)
        {
            return ToDateTimeFromString(value);
        }

        public static string ToDateString(DateTime value)
        {
            return value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>The day-first text that a style-103 Convert in a statement reads, whatever the machine's culture.</summary>
        public static string ToDateTimeString(DateTime value)
        {
            return value.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string LeftString(string value, int length)
        {
            value = value ?? string.Empty;
            return value.Length <= length ? value : value.Substring(0, length);
        }

        public static LANRERIAMenuMaster IntToMenuMaster(int value)
        {
            return (LANRERIAMenuMaster)value;
        }

        /// <summary>
        /// An amendment-mode document shares the settings of the document it amends; every other
        /// document is its own parent.
        /// </summary>
        public static LANRERIAMenuMaster GetParentDocumentOfAmendmendMode(LANRERIAMenuMaster menuMaster)
        {
            switch (menuMaster)
            {
                case LANRERIAMenuMaster.SalesOrderAmendment:
                    return LANRERIAMenuMaster.SalesOrder;
                case LANRERIAMenuMaster.PurchaseOrderAmendment:
                    return LANRERIAMenuMaster.PurchaseOrder;
                default:
                    return menuMaster;
            }
        }

        /// <summary>Rounds half away from zero, as amounts are rounded on documents.</summary>
        public static double ToLANRERIARound(this double value, int digits = 2)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static double ToFCARound(double value, int digits)
        {
            return ToLANRERIARound(value, digits);
        }

        /// <summary>An amount written with the currency's decimals and symbol.</summary>
        public static string ToCurrencyFormat(string amount, LANRERIACurrencyNumberInfo currencyNumberInfo, Guid currencyID)
        {
            return currencyNumberInfo.GetFormatedCurrency(ToDouble(amount), currencyID, true, false, false, true);
        }

        /// <summary>Drops the report tokens that no filter replaced and names the company database.</summary>
        public static string RemoveFCAParams(string query, string companyDBName)
        {
            query = System.Text.RegularExpressions.Regex.Replace(query, @"\b(FCA|LANRERIA)_REPORT_PARAM\d*\b", string.Empty);
            return query.Replace("LANRERIA_REPORT_COMPANYNAME", companyDBName).Replace("FCA_REPORT_COMPANYNAME", companyDBName);
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes);
        }

        /// <summary>Item-wise mappings read the ledger from the item (or its group) master.</summary>
        public static bool IsItemWiseGLMapping(LANRERIALedgerMappingBasedOn mappingBasedOn)
        {
            return mappingBasedOn.ToString().Contains("Item");
        }

        public static bool IsTaxcodeItemWise(LANRERIATaxMappingBasedOn mappingBasedOn)
        {
            return mappingBasedOn.ToString().Contains("Item");
        }

        /// <summary>The document whose rates a document takes; a document takes its own by default.</summary>
        public static LANRERIAMenuMaster GetRateType(LANRERIAMenuMaster menuMaster)
        {
            return GetParentDocumentOfAmendmendMode(menuMaster);
        }

        /// <summary>Which billing setup (charges) a document uses.</summary>
        public static LANRERIABillSetupDocumentType GetBillingSetupDocumentType(LANRERIAMenuMaster menuMaster)
        {
            string name = GetParentDocumentOfAmendmendMode(menuMaster).ToString().ToUpperInvariant();
            if (name.StartsWith("POS") || name == "MEMOSALES")
                return LANRERIABillSetupDocumentType.POSSales;
            if (name.Contains("SERVICE_IN") || name.Contains("SERVICEIN"))
                return LANRERIABillSetupDocumentType.ServiceIn;
            if (name.Contains("SERVICE_OUT") || name.Contains("SERVICEOUT") || name.Contains("SERVICEDISPATCH"))
                return LANRERIABillSetupDocumentType.ServiceOut;
            if (name.Contains("PURCHASE") || name.Contains("RECEIPTCHALLAN") || name.Contains("RECEIPTINVOICE") || name.Contains("IMPORT"))
                return LANRERIABillSetupDocumentType.Purchase;
            if (name.Contains("SALE") || name.Contains("INVOICE") || name.Contains("DELIVERY") || name.Contains("CHALLAN"))
                return LANRERIABillSetupDocumentType.Sales;
            return LANRERIABillSetupDocumentType.Normal;
        }

        public static string DataTableToJSon(DataTable dataTable)
        {
            return JsonConvert.SerializeObject(dataTable);
        }

        public static DataTable JsonToDataTable(string json)
        {
            return JsonConvert.DeserializeObject<DataTable>(json);
        }
    }
}
