using System;
using System.Collections.Generic;
using QCData.Library.Models;

namespace QCData.Library.DataAccess
{
    public class QuotaItemData
    {
        private readonly QuantityItemData _data;

        public QuotaItemData(string connectionString)
        {
            _data = new QuantityItemData(connectionString);
        }

        /// <summary>
        /// Every quota item, in the order they were stored.
        /// </summary>
        public List<QuotaItemModel> GetAllItems() => _data.Read("QuotaItems", row =>
        {
            var item = QuantityItemData.Fill<QuotaItemModel>(row);
            item.Rate = Convert.ToDouble(row["Rate"]);
            // "as string" turns NULL into null but keeps empty text empty, unlike the text columns
            // that Fill reads.
            item.QuotaMethod = row["QuotaMethod"] as string;
            item.QuantityItemName = row["QuantityItemName"] as string;
            item.Quantity = Convert.ToDouble(row["Quantity"]);
            return item;
        });
    }
}
