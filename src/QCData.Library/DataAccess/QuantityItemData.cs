using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using MySqlConnector;
using QCData.Library.Models;

namespace QCData.Library.DataAccess
{
    public class QuantityItemData
    {
        private readonly string _connectionString;

        public QuantityItemData(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Every bill item, in the order they were stored.
        /// </summary>
        public List<QuantityItemModel> GetAllItems() => Read("QuantityItems", Fill<QuantityItemModel>);

        /// <summary>
        /// The table name goes into the SQL text unquoted, so callers pass only fixed table names.
        /// Rows come back ordered by Id, and the reader is closed before the list returns.
        /// </summary>
        internal List<T> Read<T>(string table, Func<DbDataReader, T> map)
        {
            using (var connection = new MySqlConnection(_connectionString))
            using (var command = new MySqlCommand($"SELECT * FROM {table} ORDER BY Id", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    var items = new List<T>();
                    while (reader.Read())
                        items.Add(map(reader));
                    return items;
                }
            }
        }

        /// <summary>
        /// This is generic so that QuotaItemData can fill a QuotaItemModel with the shared columns
        /// before setting its own.
        /// </summary>
        internal static T Fill<T>(DbDataReader row) where T : QuantityItemModel, new()
        {
            // NULL and empty text both become null, so the Levels and ModelKeyWords lists below
            // fall back to empty lists.
            string Text(string column) => row[column] is DBNull || (string)row[column] == "" ? null : (string)row[column];
            // Levels holds comma-separated numbers read with the invariant culture, so "3.5,7"
            // gives 3.5 and 7 whatever the machine's locale. An entry that is not a number throws
            // FormatException.
            var levels = Text("Levels");
            var keyWords = Text("ModelKeyWords");
            return new T
            {
                ItemCoding = Text("ItemCoding"),
                ItemName = Text("ItemName"),
                TypeName = Text("TypeName"),
                RvtDocument = Text("RvtDocument"),
                ClassName = Text("ClassName"),
                CategoryId = Convert.ToInt32(row["CategoryId"]),
                BuiltInParameter = Text("BuiltInParameter"),
                SpecifiedMethod = Text("SpecifiedMethod"),
                Levels = levels?.Split(',').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToList() ?? new List<double>(),
                ModelKeyWords = keyWords?.Split(',').ToList() ?? new List<string>(),
                ItemDescription = Text("ItemDescription"),
                MeasureUnit = Text("MeasureUnit")
            };
        }
    }
}
