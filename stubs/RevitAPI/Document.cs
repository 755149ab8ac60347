// Stand-in for the Revit API (the host, a CAD system, which is not rebuilt here): a plain in-memory
// document holding the elements, with just the members the add-in calls and the constructors its host's
// part (tests, example) needs to build one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        long nextId = 1;

        public View ActiveView { get; set; }
        internal RevisionSettings RevisionSettings { get; } = new RevisionSettings();
        internal IEnumerable<Element> Elements => elements.Values;

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id, out var element) ? element : null;

        internal ElementId Add(Element element)
        {
            var id = new ElementId(nextId++);
            elements.Add(id, element);
            return id;
        }
    }

    public class ElementId
    {
        public ElementId(long value) { Value = value; }
        public long Value { get; }
        public static ElementId InvalidElementId { get; } = new ElementId(-1);

        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
        public static bool operator ==(ElementId a, ElementId b) => Equals(a, b);
        public static bool operator !=(ElementId a, ElementId b) => !Equals(a, b);
    }

    public enum BuiltInCategory { INVALID = -1, OST_Sheets, OST_Views, OST_Revisions, OST_TitleBlocks, OST_Viewports, OST_ScheduleGraphics }

    public class Element
    {
        ElementId typeId = ElementId.InvalidElementId;

        protected Element(Document document, BuiltInCategory category)
        {
            Document = document;
            Category = category;
            Id = document.Add(this);
        }

        public ElementId Id { get; }
        public Document Document { get; }
        public string Name { get; set; }
        public Location Location { get; protected set; }
        public ElementId OwnerViewId { get; protected set; } = ElementId.InvalidElementId;
        internal BuiltInCategory Category { get; }

        public ElementId GetTypeId() => typeId;
        /// <summary>
        /// Any id is taken here, even one that is no type; Revit throws for a type id not valid for
        /// the element.
        /// </summary>
        public void ChangeTypeId(ElementId typeId) => this.typeId = typeId;
    }

    /// <summary>A type (a title block's, a viewport's), made by the host.</summary>
    public class ElementType : Element
    {
        public ElementType(Document document, string name) : base(document, BuiltInCategory.INVALID) { Name = name; }
    }

    public class FamilyInstance : Element
    {
        internal FamilyInstance(Document document, BuiltInCategory category, ElementId typeId, ElementId ownerViewId, XYZ point)
            : base(document, category)
        {
            ChangeTypeId(typeId);
            OwnerViewId = ownerViewId;
            Location = new LocationPoint(point);
        }
    }

    public abstract class Location
    {
        public abstract bool Move(XYZ translation);
    }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; private set; }

        public override bool Move(XYZ translation)
        {
            Point = Point + translation;
            return true;
        }
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation) =>
            document.GetElement(elementId).Location.Move(translation);
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements; }

        /// <summary>The elements owned by the view, such as a sheet's title block and viewports.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) { elements = document.Elements.Where(x => x.OwnerViewId == viewId); }

        public FilteredElementCollector OfClass(Type type) => Narrow(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Narrow(x => x.Category == category);
        public FilteredElementCollector WhereElementIsNotElementType() => Narrow(x => !(x is ElementType));
        public IList<Element> ToElements() => elements.ToList();

        /// <summary>
        /// This enumerates even with no filter applied, as the tests' OfType calls do; Revit throws
        /// when a collector is iterated before any filter.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => elements.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        FilteredElementCollector Narrow(Func<Element, bool> filter)
        {
            elements = elements.Where(filter);
            return this;
        }
    }

    /// <summary>Changes are made at once; the transaction only brackets them, as the host asks.</summary>
    public class Transaction : IDisposable
    {
        public Transaction(Document document, string name) { }
        public void Start() { }
        public void Commit() { }
        public void Dispose() { }
    }

    public class ElementSet { }
}
