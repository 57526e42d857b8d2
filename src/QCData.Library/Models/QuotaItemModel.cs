namespace QCData.Library.Models
{
    /// <summary>
    /// A quota item as stored; its quantity comes from the bill item QuantityItemName by Rate.
    /// </summary>
    public class QuotaItemModel : QuantityItemModel
    {
        public double Rate { get; set; }
        public string QuotaMethod { get; set; }
        public string QuantityItemName { get; set; }
        public double Quantity { get; set; }
    }
}
