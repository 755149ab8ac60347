/*
 * Checks that loading a document into SheeetsModel lists its sheets in sheet-number order, picks
 * the active sheet or else the first sheet, and carries each sheet's current revision, the
 * revisions and the sheet sets. It also checks that a document with no sheets ends Initialise with
 * Result.Cancelled and a message on the console. Each test builds its document through Host
 * helpers and then reads only the model's collections.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.Sheeets;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Sheeets.Tests
{
    public class LoadTests
    {
        [Fact]
        public void Initialise_LoadsSortedSheetsActiveSheetRevisionsAndSheetSets()
        {
            var doc = new Document();
            // Per-sheet numbering is what makes P1 and P2 appear below; the next test leaves it
            // unset and expects no number.
            RevisionSettings.GetRevisionSettings(doc).RevisionNumbering = RevisionNumbering.PerSheet;
            var plan = new View(doc, ViewType.FloorPlan, "Level 1");
            // The sheets are created out of number order, so the order asserted below can only
            // come from sorting.
            var a102 = Host.Sheet(doc, "A102", "Sections");
            var a101 = Host.Sheet(doc, "A101", "Plans");
            var a103 = Host.Sheet(doc, "A103", "Details");
            var rev1 = new Revision(doc, 1, "P1", "2026-01-05", "Issued for comment");
            new Revision(doc, 2, "P2", "2026-02-05", "Issued for tender");
            // Only A102 gets a revision, so after sorting Sheets[1] has one and Sheets[0] has
            // none.
            a102.SetAdditionalRevisionIds(new[] { rev1.Id });
            // The sets are created in reverse name order, and Set B mixes a plan view with a
            // sheet, so both name sorting and the joined view names and types are tested.
            new ViewSheetSet(doc, "Set B", new View[] { plan, a101 });
            new ViewSheetSet(doc, "Set A", new View[0]);
            doc.ActiveView = a103;

            var model = Host.Load(doc);

            Assert.Equal(new[] { "A101", "A102", "A103" }, model.Sheets.Select(x => x.SheetNumber));
            Assert.Same(a103, model.ChosenSheet.Sheet);
            // A103 sorts last of three, so the chosen index is 2.
            Assert.Equal(2, model.SelectedSheetIndex);
            Assert.Equal(rev1.Name, model.Sheets[1].CurrentRevision);
            Assert.Null(model.Sheets[0].CurrentRevision);
            Assert.Equal(new[] { "P1", "P2" }, model.Revisions.Select(x => x.RevisionNumber));
            Assert.Equal("Issued for tender", model.Revisions[1].Description);
            Assert.Equal(new[] { "Set A", "Set B" }, model.SheetSets.Select(x => x.Name));
            // A set with no views yields an empty string, not null.
            Assert.Equal("", model.SheetSets[0].ViewNames);
            Assert.Equal("Level 1, Plans", model.SheetSets[1].ViewNames);
            Assert.Equal("FloorPlan, DrawingSheet", model.SheetSets[1].ViewTypes);
        }

        [Fact]
        public void Initialise_ActiveViewNoSheet_ChoosesFirstSheet_AndNumbersPerProjectAreLeftOut()
        {
            var doc = new Document();
            Host.Sheet(doc, "A102", "Sections");
            Host.Sheet(doc, "A101", "Plans");
            new Revision(doc, 1, "P1", "2026-01-05", "Issued for comment");
            // The active view is a plan and not a sheet, so the model has to fall back to A101,
            // the first sheet by number.
            doc.ActiveView = new View(doc, ViewType.FloorPlan, "Level 1");

            var model = Host.Load(doc);

            Assert.Equal("A101", model.ChosenSheet.SheetNumber);
            Assert.Null(model.Revisions.Single().RevisionNumber);
        }

        [Fact]
        public void Initialise_NoSheets_WarnsAndCancels()
        {
            var doc = new Document();
            doc.ActiveView = new View(doc, ViewType.FloorPlan, "Level 1");
            // Console output is captured to find the warning, and the finally block restores it so
            // that later tests still write to the real console.
            var console = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(console);
            try
            {
                string message = null;
                // Initialise is called directly so that its Result can be checked.
                var result = new SheeetsModel().Initialise(Host.CommandData(doc), ref message, new ElementSet());

                Assert.Equal(Result.Cancelled, result);
                Assert.Contains(LocalisedTexts.NoSheetsInstructionDialog, console.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
            }
        }
    }
}
