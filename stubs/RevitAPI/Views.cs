// Stand-in for the Revit API (the host, a CAD system, which is not rebuilt here): views, sheets, what is
// placed on sheets, and revisions, doing the host's work plainly in the in-memory document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType { FloorPlan, DraftingView, Legend, Schedule, ColumnSchedule, DrawingSheet }

    public enum ViewDuplicateOption { Duplicate, WithDetailing, AsDependent }

    public class View : Element
    {
        public View(Document document, ViewType viewType, string name)
            : base(document, viewType == ViewType.DrawingSheet ? BuiltInCategory.OST_Sheets : BuiltInCategory.OST_Views)
        {
            ViewType = viewType;
            Name = name;
        }

        public ViewType ViewType { get; }

        /// <summary>The option this view was duplicated with, or null for a view that is no duplicate.</summary>
        public ViewDuplicateOption? DuplicatedWith { get; private set; }

        public ElementId Duplicate(ViewDuplicateOption option) =>
            new View(Document, ViewType, Name + " Copy 1") { DuplicatedWith = option }.Id;
    }

    public class ViewSheet : View
    {
        readonly List<ElementId> additionalRevisionIds = new List<ElementId>();

        ViewSheet(Document document) : base(document, ViewType.DrawingSheet, "Unnamed") { }

        public string SheetNumber { get; set; }

        /// <summary>A new sheet numbered after its id; with a valid type id, a title block of that type at the origin.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            var sheet = new ViewSheet(document);
            sheet.SheetNumber = sheet.Id.ToString();
            if (titleBlockTypeId != ElementId.InvalidElementId)
                new FamilyInstance(document, BuiltInCategory.OST_TitleBlocks, titleBlockTypeId, sheet.Id, XYZ.Zero);
            return sheet;
        }

        /// <summary>The latest revision, by sequence, among the sheet's revisions; else the invalid id.</summary>
        public ElementId GetCurrentRevision() =>
            additionalRevisionIds.Select(x => (Revision)Document.GetElement(x)).OrderBy(x => x.SequenceNumber).LastOrDefault()?.Id
            ?? ElementId.InvalidElementId;

        public IList<ElementId> GetAdditionalRevisionIds() => additionalRevisionIds.ToList();

        public void SetAdditionalRevisionIds(ICollection<ElementId> revisionIds)
        {
            additionalRevisionIds.Clear();
            additionalRevisionIds.AddRange(revisionIds);
        }

        public ICollection<ElementId> GetAllViewports() => Viewports().Select(x => x.Id).ToList();

        /// <summary>The views placed in viewports; schedules, placed as schedule instances, are not among them.</summary>
        public ISet<ElementId> GetAllPlacedViews() => new HashSet<ElementId>(Viewports().Select(x => x.ViewId));

        IEnumerable<Viewport> Viewports() => new FilteredElementCollector(Document, Id).OfType<Viewport>();
    }

    public class Viewport : Element
    {
        XYZ boxCenter;

        Viewport(Document document, ElementId sheetId, ElementId viewId, XYZ point) : base(document, BuiltInCategory.OST_Viewports)
        {
            OwnerViewId = sheetId;
            ViewId = viewId;
            boxCenter = point;
        }

        public ElementId ViewId { get; }

        public XYZ GetBoxCenter() => boxCenter;
        public void SetBoxCenter(XYZ point) => boxCenter = point;

        /// <summary>
        /// Schedules go on sheets as schedule instances, not viewports; a legend may stand on many sheets,
        /// any other view on one sheet only.
        /// </summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            if (view.ViewType == ViewType.Schedule || view.ViewType == ViewType.ColumnSchedule)
                return false;
            return view.ViewType == ViewType.Legend || !document.Elements.OfType<Viewport>().Any(x => x.ViewId == viewId);
        }

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
                throw new ArgumentException("The view can't be added to the sheet.");
            return new Viewport(document, viewSheetId, viewId, point);
        }
    }

    public class ScheduleSheetInstance : Element
    {
        /// <summary>The size every schedule is drawn at on a sheet here.</summary>
        static readonly XYZ Size = new XYZ(0.5, 0.25, 0);

        ScheduleSheetInstance(Document document, ElementId sheetId, ElementId scheduleId, XYZ origin)
            : base(document, BuiltInCategory.OST_ScheduleGraphics)
        {
            OwnerViewId = sheetId;
            ScheduleId = scheduleId;
            Location = new LocationPoint(origin);
        }

        public ElementId ScheduleId { get; }
        public bool IsTitleblockRevisionSchedule { get; set; }

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin) =>
            new ScheduleSheetInstance(document, viewSheetId, scheduleId, origin);

        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var point = ((LocationPoint)Location).Point;
            return new BoundingBoxXYZ { Min = point, Max = point + Size };
        }
    }

    public class ViewSheetSet : Element
    {
        public ViewSheetSet(Document document, string name, IEnumerable<View> views) : base(document, BuiltInCategory.INVALID)
        {
            Name = name;
            OrderedViewList = views.ToList();
        }

        public IList<View> OrderedViewList { get; }
    }

    public class Revision : Element
    {
        public Revision(Document document, int sequenceNumber, string revisionNumber, string revisionDate, string description)
            : base(document, BuiltInCategory.OST_Revisions)
        {
            SequenceNumber = sequenceNumber;
            RevisionNumber = revisionNumber;
            RevisionDate = revisionDate;
            Description = description;
            Name = $"Seq. {sequenceNumber} - {description}";
        }

        public int SequenceNumber { get; }
        public string RevisionNumber { get; }
        public string RevisionDate { get; }
        public string Description { get; }
    }

    public enum RevisionNumbering { PerProject, PerSheet }

    public class RevisionSettings
    {
        public RevisionNumbering RevisionNumbering { get; set; }
        public static RevisionSettings GetRevisionSettings(Document document) => document.RevisionSettings;
    }
}
