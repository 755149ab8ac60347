using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Sheeets;
using Brimeto.Ribbon.Sheets;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Sheeets.Tests
{
    public class DuplicateTests
    {
        readonly Document doc = new Document();
        readonly ElementId titleblockType, viewportType;
        readonly View plan, legend, schedule;
        readonly Revision revision;

        /// <summary>A source sheet with a title block away from the origin, a plan, a legend, a schedule and a revision.</summary>
        public DuplicateTests()
        {
            titleblockType = new ElementType(doc, "A1 title block").Id;
            viewportType = new ElementType(doc, "Title with line").Id;
            plan = new View(doc, ViewType.FloorPlan, "Level 1");
            legend = new View(doc, ViewType.Legend, "Key");
            schedule = new View(doc, ViewType.Schedule, "Doors");
            revision = new Revision(doc, 1, "P1", "2026-01-05", "Issued for comment");
        }

        /// <summary>
        /// The title block is at (1,2), and the plan, legend and schedule are at (3,4), (5,6) and
        /// (7,8), so each copy's positions can be checked against them.
        /// </summary>
        ViewSheet Source(bool withTitleblock = true)
        {
            var source = Host.Sheet(doc, "A101", "Plans", withTitleblock ? titleblockType : null);
            if (withTitleblock)
                Titleblock(source).Location.Move(new XYZ(1, 2, 0));
            Viewport.Create(doc, source.Id, plan.Id, new XYZ(3, 4, 0)).ChangeTypeId(viewportType);
            Viewport.Create(doc, source.Id, legend.Id, new XYZ(5, 6, 0)).ChangeTypeId(viewportType);
            ScheduleSheetInstance.Create(doc, source.Id, schedule.Id, new XYZ(7, 8, 0));
            source.SetAdditionalRevisionIds(new[] { revision.Id });
            // Loading chooses the active sheet as the one to copy.
            doc.ActiveView = source;
            return source;
        }

        /// <summary>
        /// This gives null for a sheet with no title block and throws if there are two.
        /// </summary>
        FamilyInstance Titleblock(ViewSheet sheet) => new FilteredElementCollector(doc, sheet.Id).OfType<FamilyInstance>().SingleOrDefault();
        List<Viewport> Viewports(ViewSheet sheet) => new FilteredElementCollector(doc, sheet.Id).OfType<Viewport>().ToList();
        List<ScheduleSheetInstance> Schedules(ViewSheet sheet) => new FilteredElementCollector(doc, sheet.Id).OfType<ScheduleSheetInstance>().ToList();
        /// <summary>
        /// Every sheet but the source counts as a copy, so no test here may make other sheets.
        /// </summary>
        List<ViewSheet> Copies(ViewSheet source) => new FilteredElementCollector(doc).OfType<ViewSheet>().Where(x => x != source).ToList();

        /// <summary>
        /// Single() fails unless exactly one copy results, which rests on the loaded model holding
        /// one copy until NumOfCopies is changed.
        /// </summary>
        ViewSheet DuplicateOnce(Action<SheeetsModel> choose, bool withTitleblock = true)
        {
            var source = Source(withTitleblock);
            var model = Host.Load(doc);
            choose(model);

            model.DoDuplicateSheets();
            Assert.Equal(Result.Succeeded, Host.Process(model, doc));
            return Copies(source).Single();
        }

        static void AssertPoint(double x, double y, XYZ point)
        {
            // The points are computed in doubles, so they are compared to nine decimals rather
            // than exactly; Z is not checked.
            Assert.Equal(x, point.X, 9);
            Assert.Equal(y, point.Y, 9);
        }

        [Fact]
        public void DuplicateSheets_CopiesTitleblockViewsScheduleRevisionsNamesAndNumbers()
        {
            var source = Source();
            var model = Host.Load(doc);
            model.ViewDuplOption = ViewDuplOption.WithDetailing;
            model.CopyRevisions = true;
            model.NumOfCopies = 2;
            // Indexes 0 and 1 exist only because NumOfCopies grew the list to two just above.
            model.SheetCopies[0].SheetNumber = "A201";
            model.SheetCopies[1].SheetNumber = "A202";
            model.SheetCopies[1].Name = "Plans copy";
            bool continued = false;
            model.ContinueExec += (s, e) => continued = true;

            model.DoDuplicateSheets();
            Assert.True(continued);
            Assert.Equal(Result.Succeeded, Host.Process(model, doc));

            var copies = Copies(source);
            Assert.Equal(new[] { "A201", "A202" }, copies.Select(x => x.SheetNumber));
            // The first copy's name is blank after loading, and a blank name is expected to come
            // out as "Unnamed".
            Assert.Equal(new[] { "Unnamed", "Plans copy" }, copies.Select(x => x.Name));
            foreach (var copy in copies)
            {
                Assert.Equal(titleblockType, Titleblock(copy).GetTypeId());
                AssertPoint(1, 2, ((LocationPoint)Titleblock(copy).Location).Point);

                var viewports = Viewports(copy);
                Assert.Equal(2, viewports.Count);
                // With the default options the legend keeps its own view while the plan is
                // replaced by a duplicate, so the two are told apart by ViewId.
                var legendViewport = viewports.Single(x => x.ViewId == legend.Id);
                AssertPoint(5, 6, legendViewport.GetBoxCenter());
                var planViewport = viewports.Single(x => x != legendViewport);
                var planCopy = (View)doc.GetElement(planViewport.ViewId);
                Assert.Equal(ViewType.FloorPlan, planCopy.ViewType);
                Assert.Equal(ViewDuplicateOption.WithDetailing, planCopy.DuplicatedWith);
                AssertPoint(3, 4, planViewport.GetBoxCenter());
                Assert.Equal(viewportType, planViewport.GetTypeId());

                var scheduleInstance = Schedules(copy).Single();
                Assert.Equal(schedule.Id, scheduleInstance.ScheduleId);
                AssertPoint(7, 8, ((LocationPoint)scheduleInstance.Location).Point);

                Assert.Equal(new[] { revision.Id }, copy.GetAdditionalRevisionIds());
            }
        }

        [Fact]
        public void DuplicateSheets_DontPlaceAndPlaceSame_LeaveViewsOff()
        {
            // PlaceSame is expected to leave the plan off, like DontPlace for the legend and
            // schedule; with CopyRevisions unset, no revisions follow.
            var copy = DuplicateOnce(model =>
            {
                model.LegendOption = ViewOptions.DontPlace;
                model.ViewOption = ViewOptions.PlaceSame;
                model.ScheduleOption = ViewOptions.DontPlace;
            });

            Assert.Empty(Viewports(copy));
            Assert.Empty(Schedules(copy));
            Assert.Empty(copy.GetAdditionalRevisionIds());
        }

        [Fact]
        public void DuplicateSheets_NoTitleblock_DefaultViewportType_DependentView()
        {
            var copy = DuplicateOnce(model =>
            {
                model.UseDefaultViewportType = true;
                model.ViewDuplOption = ViewDuplOption.AsDependent;
                model.LegendOption = ViewOptions.PlaceDuplicate;
            }, withTitleblock: false);

            Assert.Null(Titleblock(copy));
            foreach (var viewport in Viewports(copy))
            {
                // The default viewport type shows as InvalidElementId, the stub's starting type
                // id.
                Assert.Equal(ElementId.InvalidElementId, viewport.GetTypeId());
                var view = (View)doc.GetElement(viewport.ViewId);
                // A legend can't be duplicated as dependent, so its duplicate is expected with
                // detailing while the plan's is dependent.
                var expected = view.ViewType == ViewType.Legend ? ViewDuplicateOption.WithDetailing : ViewDuplicateOption.AsDependent;
                Assert.Equal(expected, view.DuplicatedWith);
            }
            Assert.Equal(2, Viewports(copy).Count);
        }
    }
}
