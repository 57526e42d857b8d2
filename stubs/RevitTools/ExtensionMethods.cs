// Replacement for RevitTools.ExtensionMethods (not served by any registry), written from the
// calls that src/Services makes, over the Revit API.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitTools.ExtensionMethods
{
    public static class CollectorExtensions
    {
        /// <summary>
        /// Every element (not element type) of class T in the category.
        /// </summary>
        public static List<T> CollectAll<T>(this Document document, BuiltInCategory category) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).OfCategory(category)
                .WhereElementIsNotElementType().Cast<T>().ToList();
    }

    /// <summary>
    /// Conversions between Revit's internal units (feet) and metric units.
    /// </summary>
    public static class UnitConverter
    {
        public static double FeetToMeters(this double feet) => feet * 0.3048;

        public static double SquareFeetToSquareMeters(this double squareFeet) => squareFeet * 0.3048 * 0.3048;

        public static double CubicFeetToCubicMeters(this double cubicFeet) => cubicFeet * 0.3048 * 0.3048 * 0.3048;

        public static double MilliMetersToFeet(this double milliMeters) => milliMeters / 304.8;
    }

    public static class ElementSolid
    {
        /// <summary>
        /// The element's largest solid of positive volume, or null.
        /// </summary>
        public static Solid GetElementSolid(Element element) =>
            element.get_Geometry(new Options()).OfType<Solid>().Where(x => x.Volume > 0)
                .OrderByDescending(x => x.Volume).FirstOrDefault();
    }

    public static class GeometryExtensions
    {
        /// <summary>
        /// The vertical extent of the instance's solid.
        /// </summary>
        public static double GetHeight(this FamilyInstance instance)
        {
            var box = instance.get_BoundingBox(null);
            return box == null ? 0 : box.Max.Z - box.Min.Z;
        }

        public static double GetBottomElevation(this Floor floor) => floor.get_BoundingBox(null)?.Min.Z ?? 0;

        public static List<PlanarFace> GetFacesFromSolid(this Solid solid) => solid.Faces.OfType<PlanarFace>().ToList();

        /// <summary>
        /// The elements (not element types) whose bounding box meets the face's.
        /// </summary>
        public static FilteredElementCollector GetNeighbors(this PlanarFace face, Document document)
        {
            var min = new XYZ(face.Vertices.Min(p => p.X), face.Vertices.Min(p => p.Y), face.Vertices.Min(p => p.Z));
            var max = new XYZ(face.Vertices.Max(p => p.X), face.Vertices.Max(p => p.Y), face.Vertices.Max(p => p.Z));
            return new FilteredElementCollector(document).WhereElementIsNotElementType()
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(min, max)));
        }
    }
}
