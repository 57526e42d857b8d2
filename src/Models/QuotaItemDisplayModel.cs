namespace QCUI.Models
{
    /// <summary>
    /// A quota item as the quota screen shows it; its quantity comes from the bill item
    /// QuantityItemName by Rate.
    /// </summary>
    public class QuotaItemDisplayModel : QuantityItemDisplayModel
    {
        public double Rate { get; set; }
        public string QuotaMethod { get; set; }
        public string QuantityItemName { get; set; }
    }
}
