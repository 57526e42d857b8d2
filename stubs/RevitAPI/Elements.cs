// Plain stand-in for the Revit API's elements (Autodesk.Revit.DB): an in-memory model whose
// elements hold the parameters, locations and geometry given to them. Revit is a host program.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_Sweeps = -2000996,
        OST_Windows = -2000014,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Stairs = -2000120,
        OST_GenericModel = -2000151,
        OST_Rooms = -2000160,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_RvtLinks = -2001352
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        CURVE_ELEM_LENGTH,
        HOST_AREA_COMPUTED,
        HOST_VOLUME_COMPUTED,
        HOST_PERIMETER_COMPUTED,
        WINDOW_WIDTH,
        WINDOW_HEIGHT,
        STAIRS_ACTUAL_RISER_HEIGHT,
        STAIRS_ACTUAL_TREAD_COUNT,
        ROOM_NAME,
        ROOM_PERIMETER
    }

    public enum DisplayUnitType
    {
        DUT_CUBIC_FEET,
        DUT_CUBIC_METERS
    }

    /// <summary>
    /// The open model: the stand-in's elements are added to it with Add.
    /// </summary>
    public class Document
    {
        private readonly List<Element> _elements = new List<Element>();

        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(_elements.Count + 1);
            element.Document = this;
            _elements.Add(element);
            return element;
        }

        public Element GetElement(ElementId id) => _elements.FirstOrDefault(x => x.Id.Equals(id));

        internal IEnumerable<Element> Elements => _elements;
    }

    public class ElementId
    {
        public ElementId(int id)
        {
            IntegerValue = id;
        }

        public static ElementId InvalidElementId { get; } = new ElementId(-1);

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;
    }

    public class Category
    {
        private Category(BuiltInCategory category)
        {
            Id = new ElementId((int)category);
        }

        public ElementId Id { get; }

        public static Category GetCategory(Document document, BuiltInCategory category) => new Category(category);
    }

    public class Parameter
    {
        private readonly object _value;

        public Parameter(object value)
        {
            _value = value;
        }

        public double AsDouble() => System.Convert.ToDouble(_value);

        public int AsInteger() => System.Convert.ToInt32(_value);

        /// <summary>
        /// Any stored value is turned into text here, numbers included, while Revit's AsString
        /// gives null for a parameter whose storage type is not String.
        /// </summary>
        public string AsString() => _value?.ToString();
    }

    public class Element
    {
        private readonly Dictionary<object, Parameter> _parameters = new Dictionary<object, Parameter>();

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public Document Document { get; internal set; }
        public virtual string Name { get; set; } = string.Empty;
        public Category Category { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public Location Location { get; set; }

        /// <summary>
        /// The stand-in's geometry of the element: what get_Geometry and get_BoundingBox read.
        /// </summary>
        public List<GeometryObject> Solids { get; } = new List<GeometryObject>();

        public Parameter get_Parameter(BuiltInParameter parameter) => _parameters.TryGetValue(parameter, out var p) ? p : null;

        public Parameter LookupParameter(string name) => _parameters.TryGetValue(name, out var p) ? p : null;

        /// <summary>
        /// Gives the element a parameter, by BuiltInParameter or by name.
        /// </summary>
        public Element Set(object parameter, object value)
        {
            _parameters[parameter] = new Parameter(value);
            return this;
        }

        /// <summary>
        /// The options are ignored, and an element without solids gives an empty GeometryElement
        /// here, while Revit returns null when there is no geometry.
        /// </summary>
        public GeometryElement get_Geometry(Options options) => new GeometryElement(Solids);

        /// <summary>
        /// The view is ignored, and the box spans only the vertices of planar faces in Solids, so
        /// cylindrical faces add nothing to it; Revit, given a view, returns the box of the element
        /// as shown in that view.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = Solids.OfType<Solid>().SelectMany(x => x.Faces).OfType<PlanarFace>().SelectMany(x => x.Vertices).ToList();
            if (points.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }
    }

    public class View : Element
    {
    }

    public class ElementType : Element
    {
    }

    public class FamilySymbol : ElementType
    {
        public string FamilyName { get; set; }
    }

    public class Level : Element
    {
        public double Elevation { get; set; }
    }

    public class HostObject : Element
    {
    }

    public class Wall : HostObject
    {
        public double Width { get; set; }
    }

    public class Floor : HostObject
    {
    }

    public class ExtrusionRoof : HostObject
    {
    }

    public class SpatialElement : Element
    {
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }
        public Element Host { get; set; }

        /// <summary>
        /// The stand-in's swept profile of a framing or column instance.
        /// </summary>
        public Profile Profile { get; set; } = new Profile();

        public SweptProfile GetSweptProfile() => new SweptProfile(Profile);
    }

    public class SweptProfile
    {
        private readonly Profile _profile;

        public SweptProfile(Profile profile)
        {
            _profile = profile;
        }

        public Profile GetSweptProfile() => _profile;
    }

    public class Profile
    {
        public CurveArray Curves { get; } = new CurveArray();
    }

    public class CurveArray : List<Curve>
    {
        public int Size => Count;
    }

    public class WallSweepInfo
    {
        public ElementId ProfileId { get; set; } = ElementId.InvalidElementId;
    }

    public class WallSweep : Element
    {
        public WallSweepInfo WallSweepInfo { get; } = new WallSweepInfo();

        public WallSweepInfo GetWallSweepInfo() => WallSweepInfo;
    }

    /// <summary>
    /// A linked model, placed in the open model under an instance name.
    /// </summary>
    public class RevitLinkInstance : Element
    {
        public Document LinkDocument { get; set; }

        public Document GetLinkDocument() => LinkDocument;
    }

    public class ElementSet : List<Element>
    {
    }

    public static class UnitUtils
    {
        private static double CubicFeetPer(DisplayUnitType unit) => unit == DisplayUnitType.DUT_CUBIC_METERS ? 1 / 0.028316846592 : 1;

        public static double Convert(double value, DisplayUnitType from, DisplayUnitType to) => value * CubicFeetPer(from) / CubicFeetPer(to);
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Stairs : Element
    {
        public List<ElementId> Runs { get; } = new List<ElementId>();

        public ICollection<ElementId> GetStairsRuns() => Runs;
    }

    public class StairsRun : Element
    {
        public double ActualRunWidth { get; set; }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural,
        Beam,
        Column
    }
}
