using System;
using System.Data;
using System.Globalization;

namespace CaltaNiaUtility
{
    /// <summary>
    /// How amounts are written: the base currency and the symbol and decimals of each currency.
    /// </summary>
    public class LANRERIACurrencyNumberInfo
    {
        public bool Initialized;
        public Guid BaseCurrencyID;
        DataSet m_CurrencyInfo;

        public static LANRERIACurrencyNumberInfo GetCurrencyNumberInfo(Guid baseCurrencyID, DataSet currencyInfo, DataSet itemUnitInfo)
        {
            return new LANRERIACurrencyNumberInfo { BaseCurrencyID = baseCurrencyID, m_CurrencyInfo = currencyInfo, Initialized = true };
        }

        /// <summary>
        /// The amount with the currency's decimals (2 when unknown); with the symbol, with digit
        /// grouping, and as a positive figure with Cr/Dr when asked.
        /// </summary>
        public string GetFormatedCurrency(double amount, Guid currencyID, bool withSymbol, bool withCrDr, bool withSign, bool withGrouping)
        {
            if (currencyID == Guid.Empty)
                currencyID = BaseCurrencyID;
            int decimals = 2;
            string symbol = string.Empty;
            string decimalText = LANRERIAApplicationMethod.GetColumnValue(m_CurrencyInfo, "ID", currencyID.ToString(), "DecimalPlaces", string.Empty);
            if (decimalText != string.Empty)
                decimals = LANRERIAConvert.ToInt32(decimalText);
            if (withSymbol)
                symbol = LANRERIAApplicationMethod.GetColumnValue(m_CurrencyInfo, "ID", currencyID.ToString(), "Symbol", string.Empty);
            string text = Math.Abs(amount).ToString((withGrouping ? "N" : "F") + decimals, CultureInfo.InvariantCulture);
            if (amount < 0 && withSign && !withCrDr)
                text = "-" + text;
            if (withCrDr)
                text += amount < 0 ? " Cr" : " Dr";
            return (symbol + " " + text).Trim();
        }
    }
}
