namespace CaltaNiaUtility
{
    /// <summary>
    /// The tag the application registers for a menu item: which document it opens, whether that
    /// document sells or buys and which way its stock moves.
    /// </summary>
    public class LANRERIAItemTag
    {
        public LANRERIAMenuMaster MenuButtonType;
        public LANRERIASalePurchaseType SaleOrPurchase;
        public LANRERIADocMovement StockInOrOut;
    }
}
