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
            // Both tables are cleared on every call, so a test that passes no quota rows still
            // starts with none.
            Execute("DELETE FROM QuantityItems");
            Execute("DELETE FROM QuotaItems");
            // Quantity rows go in before quota rows, each list in the order given.
            foreach (var (table, row) in quantityItems.Select(x => ("QuantityItems", x)).Concat((quotaItems ?? new object[0]).Select(x => ("QuotaItems", x))))
            {
                // Columns come from each row's own properties, so rows in one call may name
                // different columns. A column a row lacks is left out of its INSERT.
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
            // Without a level, the element gets InvalidElementId.
            element.LevelId = level?.Id ?? ElementId.InvalidElementId;
            return document.Add(element);
        }

        /// <summary>
        /// For example, 3000 mm becomes 3000 / 304.8 ≈ 9.84 ft.
        /// </summary>
        public static Level Level(this Document document, double elevationInMillimetres) =>
            document.Add(new Level { Elevation = elevationInMillimetres / 304.8 });

        private static XYZ P(double x, double y, double z) => new XYZ(x, y, z);

        /// <summary>
        /// Gives the element the solid of a box, its faces in the order bottom, top, −Y, +Y, −X, +X.
        /// </summary>
        public static T Box<T>(this T element, double x0, double y0, double z0, double x1, double y1, double z1) where T : Element
        {
            element.Solids.Add(new Solid(new[]
            {
                new PlanarFace(P(x0, y0, z0), P(x0, y1, z0), P(x1, y1, z0), P(x1, y0, z0)),
                new PlanarFace(P(x0, y0, z1), P(x1, y0, z1), P(x1, y1, z1), P(x0, y1, z1)),
                new PlanarFace(P(x0, y0, z0), P(x1, y0, z0), P(x1, y0, z1), P(x0, y0, z1)),
                new PlanarFace(P(x0, y1, z0), P(x0, y1, z1), P(x1, y1, z1), P(x1, y1, z0)),
                new PlanarFace(P(x0, y0, z0), P(x0, y0, z1), P(x0, y1, z1), P(x0, y1, z0)),
                new PlanarFace(P(x1, y0, z0), P(x1, y1, z0), P(x1, y1, z1), P(x1, y0, z1))
            }));
            // Returns the element so that Set and further Solids calls can follow.
            return element;
        }
    }
}
