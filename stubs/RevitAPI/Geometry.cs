// Plain stand-in for the Revit API's geometry (Autodesk.Revit.DB): points, curves, locations,
// and solids made of planar faces whose areas and volumes are computed from their vertices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static XYZ operator *(XYZ a, double f) => new XYZ(a.X * f, a.Y * f, a.Z * f);

        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);

        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;

        public double GetLength() => Math.Sqrt(DotProduct(this));

        public XYZ Normalize() => new XYZ(X / GetLength(), Y / GetLength(), Z / GetLength());

        public bool IsAlmostEqualTo(XYZ o) => (this - o).GetLength() < 1e-9;
    }

    public class UV
    {
    }

    public class Options
    {
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class Transform
    {
        public XYZ BasisX { get; internal set; }
    }

    public abstract class Curve
    {
        public abstract XYZ GetEndPoint(int index);

        /// <summary>
        /// Only the first derivative (BasisX) at a parameter from 0 to 1 along the curve.
        /// </summary>
        public abstract Transform ComputeDerivatives(double parameter, bool normalized);
    }

    /// <summary>
    /// The arc from startAngle to endAngle (radians) of a circle in the plane of xAxis and yAxis.
    /// </summary>
    public class Arc : Curve
    {
        private readonly XYZ _center;
        private readonly double _radius;
        private readonly double _startAngle;
        private readonly double _endAngle;
        private readonly XYZ _xAxis;
        private readonly XYZ _yAxis;

        private Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            _center = center;
            _radius = radius;
            _startAngle = startAngle;
            _endAngle = endAngle;
            _xAxis = xAxis;
            _yAxis = yAxis;
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);

        private double Angle(double parameter) => _startAngle + parameter * (_endAngle - _startAngle);

        public override XYZ GetEndPoint(int index) =>
            _center + _xAxis * (_radius * Math.Cos(Angle(index))) + _yAxis * (_radius * Math.Sin(Angle(index)));

        /// <summary>
        /// The normalized flag is ignored, so this always gives the derivative with respect to the
        /// 0 to 1 parameter: the tangent times the radius times the angle span, which Revit gives
        /// only when normalized is true.
        /// </summary>
        public override Transform ComputeDerivatives(double parameter, bool normalized)
        {
            var angle = Angle(parameter);
            var tangent = _yAxis * Math.Cos(angle) - _xAxis * Math.Sin(angle);
            return new Transform { BasisX = tangent * (_radius * (_endAngle - _startAngle)) };
        }
    }

    public class Line : Curve
    {
        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end)
        {
            _start = start;
            _end = end;
        }

        public static Line CreateBound(XYZ start, XYZ end) => new Line(start, end);

        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;

        /// <summary>
        /// The parameter and the flag are ignored, and the result is always end minus start, which
        /// is Revit's normalized derivative; for a raw parameter, Revit gives the unit direction
        /// instead.
        /// </summary>
        public override Transform ComputeDerivatives(double parameter, bool normalized) => new Transform { BasisX = _end - _start };
    }

    public abstract class Location
    {
    }

    public class LocationPoint : Location
    {
        public LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; }
    }

    public class LocationCurve : Location
    {
        public LocationCurve(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; }
    }

    public abstract class GeometryObject
    {
    }

    public class GeometryElement : IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class Face
    {
        public abstract double Area { get; }

        public abstract XYZ ComputeNormal(UV point);
    }

    /// <summary>
    /// A flat polygon; its vertices run counter-clockwise seen from outside the solid.
    /// </summary>
    public class PlanarFace : Face
    {
        public PlanarFace(params XYZ[] vertices)
        {
            Vertices = vertices;
        }

        public IList<XYZ> Vertices { get; }

        private XYZ AreaVector => Enumerable.Range(0, Vertices.Count)
            .Select(i => Vertices[i].CrossProduct(Vertices[(i + 1) % Vertices.Count]))
            .Aggregate(new XYZ(0, 0, 0), (a, b) => new XYZ(a.X + b.X / 2, a.Y + b.Y / 2, a.Z + b.Z / 2));

        public XYZ FaceNormal => AreaVector.Normalize();

        public override double Area => AreaVector.GetLength();

        public override XYZ ComputeNormal(UV point) => FaceNormal;
    }

    /// <summary>
    /// The curved side of a cylinder: its area and its normal at the UV origin, as given.
    /// </summary>
    public class CylindricalFace : Face
    {
        private readonly double _area;
        private readonly XYZ _normal;

        public CylindricalFace(double area, XYZ normal)
        {
            _area = area;
            _normal = normal;
        }

        public override double Area => _area;

        /// <summary>
        /// The same normal is returned at every point here, while Revit's normal on a cylindrical
        /// face turns with the point.
        /// </summary>
        public override XYZ ComputeNormal(UV point) => _normal;
    }

    public class FaceArray : List<Face>
    {
        public int Size => Count;
    }

    public class Solid : GeometryObject
    {
        public Solid(IEnumerable<Face> faces)
        {
            Faces.AddRange(faces);
        }

        public FaceArray Faces { get; } = new FaceArray();

        /// <summary>
        /// By the divergence theorem: a third of the sum over the faces of a vertex dotted with
        /// the face's area vector.
        /// </summary>
        public double Volume => Faces.OfType<PlanarFace>().Sum(f => f.Vertices[0].DotProduct(f.FaceNormal) * f.Area) / 3;
    }
}
