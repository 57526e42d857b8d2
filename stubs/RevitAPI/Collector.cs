// Plain stand-in for the Revit API's FilteredElementCollector and filters (Autodesk.Revit.DB):
// each filter really narrows the elements of the stand-in Document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Enumerating the collector or calling ToElements with no filter yields every element of the
    /// document here, while Revit throws an InvalidOperationException for a collector with no
    /// filter applied.
    /// </summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document)
        {
            _elements = document.Elements;
        }

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }

        /// <summary>
        /// Any type is accepted here, while Revit throws for classes it cannot filter by class,
        /// such as Room.
        /// </summary>
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) => OfCategoryId(new ElementId((int)category));

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(x => categoryId.Equals(x.Category?.Id));

        public FilteredElementCollector WhereElementIsNotElementType() => Where(x => !(x is ElementType));

        public FilteredElementCollector Excluding(ICollection<ElementId> ids) => Where(x => !ids.Contains(x.Id));

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);

        public IList<Element> ToElements() => _elements.ToList();

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    /// <summary>
    /// Passes the elements whose bounding box meets the outline, touching included.
    /// </summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;

        public BoundingBoxIntersectsFilter(Outline outline)
        {
            _outline = outline;
        }

        internal override bool Passes(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null
                && box.Min.X <= _outline.MaximumPoint.X && box.Max.X >= _outline.MinimumPoint.X
                && box.Min.Y <= _outline.MaximumPoint.Y && box.Max.Y >= _outline.MinimumPoint.Y
                && box.Min.Z <= _outline.MaximumPoint.Z && box.Max.Z >= _outline.MinimumPoint.Z;
        }
    }
}
