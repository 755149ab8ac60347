/*
 * Tests the rules the window's bindings depend on. They cover how NumOfCopies resizes SheetCopies,
 * choosing a sheet by index, the tri-state select-all flags, row selection that only ever ticks,
 * and cancelling, which raises Closing without ContinueExec. Load builds a two-sheet document with
 * A101 active and, unless told otherwise, one revision.
 */
using Autodesk.Revit.DB;
using Brimeto.Ribbon.Sheeets;
using System.Linq;
using Xunit;

namespace Sheeets.Tests
{
    /// <summary>The rules the window rests on.</summary>
    public class RulesTests
    {
        /// <summary>
        /// withRevision false gives an empty revision list, which is needed to check the select-all
        /// flag when there is nothing to select.
        /// </summary>
        static SheeetsModel Load(bool withRevision = true)
        {
            var doc = new Document();
            var a101 = Host.Sheet(doc, "A101", "Plans");
            Host.Sheet(doc, "A102", "Sections");
            if (withRevision)
                new Revision(doc, 1, "P1", "2026-01-05", "Issued for comment");
            doc.ActiveView = a101;
            return Host.Load(doc);
        }

        [Fact]
        public void NumOfCopies_GrowsWithChosenSheetsNameAndShrinksFromTheEnd()
        {
            var model = Load();
            // The first copy starts with an empty name. Growing the list to 3 keeps that copy and
            // adds two copies named after the chosen sheet, Plans.
            model.SheetCopies[0].SheetNumber = "A201";

            model.NumOfCopies = 3;
            Assert.Equal(new[] { "", "Plans", "Plans" }, model.SheetCopies.Select(x => x.Name));

            // Shrinking removes copies from the end, so the edited A201 copy is the one that
            // survives.
            model.NumOfCopies = 1;
            Assert.Equal("A201", model.SheetCopies.Single().SheetNumber);
        }

        [Fact]
        public void SelectedSheetIndex_ChoosesSheetByIndex()
        {
            var model = Load();

            model.SelectedSheetIndex = 1;

            Assert.Equal("A102", model.ChosenSheet.SheetNumber);
        }

        [Fact]
        public void IsSelectedAll_IsTriState_AndTicksAll()
        {
            var model = Load();
            // The flag is false when nothing is ticked, null when some items are ticked and true
            // when all are.
            Assert.False(model.IsSelectedAllSheets);

            model.Sheets[0].IsSelected = true;
            Assert.Null(model.IsSelectedAllSheets);

            model.IsSelectedAllSheets = true;
            Assert.All(model.Sheets, x => Assert.True(x.IsSelected));
            Assert.True(model.IsSelectedAllSheets);

            model.IsSelectedAllRevisions = true;
            Assert.True(model.Revisions.Single().IsSelected);
            // With no revisions the flag is expected to be null, neither true nor false.
            Assert.Null(Load(withRevision: false).IsSelectedAllRevisions);
        }

        [Fact]
        public void IsSelectedRow_TicksItem_AndClearingLeavesTheTick()
        {
            var model = Load();
            var sheet = model.Sheets[0];
            var revision = model.Revisions[0];

            sheet.IsSelectedRow = true;
            revision.IsSelectedRow = true;
            // Clearing IsSelectedRow does not undo the tick that setting it made.
            sheet.IsSelectedRow = false;
            revision.IsSelectedRow = false;

            Assert.True(sheet.IsSelected);
            Assert.True(revision.IsSelected);
        }

        [Fact]
        public void DoCancel_ClosesWithoutContinuing()
        {
            var model = Load();
            bool closed = false, continued = false;
            model.Closing += (s, e) => closed = true;
            model.ContinueExec += (s, e) => continued = true;

            model.DoCancel();

            Assert.True(closed);
            Assert.False(continued);
        }
    }
}
