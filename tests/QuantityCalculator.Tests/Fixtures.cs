using System;
using System.Linq;
using Autodesk.Revit.DB;
using MySqlConnector;

namespace QuantityCalculator.Tests
{
    /// <summary>
    /// The QuantityCalculator database that the add-in's connection setting names.
    /// </summary>
    internal static class Db
    {
        private const string ConnectionString = "Server=127.0.0.1;DataBase=QuantityCalculator;uid=sa;pwd=YOUR_PASSWORD";

        private static void Execute(string sql, object row = null)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var property in row?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(row) ?? DBNull.Value);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empties both tables, then stores the rows: the property names of each are its columns.
        /// </summary>
        public static void Reset(object[] quantityItems, object[] quotaItems = null)
        {
            Execute("DELETE FROM QuantityItems");
            Execute("DELETE FROM QuotaItems");
            foreach (var (table, row) in quantityItems.Select(x => ("QuantityItems", x)).Concat((quotaItems ?? new object[0]).Select(x => ("QuotaItems", x))))
            {
                var columns = row.GetType().GetProperties().Select(x => x.Name).ToList();
                Execute($"INSERT INTO {table} ({string.Join(", ", columns)}) VALUES ({string.Join(", ", columns.Select(x => "@" + x))})", row);
            }
        }
    }

    /// <summary>
    /// Builds models on the Revit stand-in.
    /// </summary>
    internal static class Model
    {
        public static T Add<T>(this Document document, T element, BuiltInCategory category, string name, Level level = null)
            where T : Element
        {
            element.Category = Category.GetCategory(document, category);
            element.Name = name;
            element.LevelId = level?.Id ?? ElementId.InvalidElementId;
            return document.Add(element);
        }

        public static Level Level(this Document document, double elevationInMillimetres) =>
            document.Add(new Level { Elevation = elevationInMillimetres / 304.8 });
    }
}
