/*
 * Checks that DoAddRevision followed by Host.Process writes the ticked revision onto the ticked
 * sheets. The revision is merged with each sheet's existing additional revisions or, when
 * OverrideRevisions is set, replaces them. The constructor gives every sheet a revision of its
 * own, so both the merge and the replacement can be seen, and A103 is left unticked to show that
 * untouched sheets keep theirs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using Xunit;

namespace Sheeets.Tests
{
    public class RevisionTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test starts from its own document.
        /// </summary>
        readonly Document doc = new Document();
        readonly ViewSheet a101, a102, a103;
        readonly Revision own1, own2, own3, added;

        /// <summary>Three sheets, each with a revision of its own, and one more revision to add.</summary>
        public RevisionTests()
        {
            a101 = Host.Sheet(doc, "A101", "Plans");
            a102 = Host.Sheet(doc, "A102", "Sections");
            a103 = Host.Sheet(doc, "A103", "Details");
            own1 = new Revision(doc, 1, "P1", "2026-01-05", "Plans issued");
            own2 = new Revision(doc, 2, "P2", "2026-01-06", "Sections issued");
            own3 = new Revision(doc, 3, "P3", "2026-01-07", "Details issued");
            added = new Revision(doc, 4, "P4", "2026-02-01", "Issued for tender");
            a101.SetAdditionalRevisionIds(new[] { own1.Id });
            a102.SetAdditionalRevisionIds(new[] { own2.Id });
            a103.SetAdditionalRevisionIds(new[] { own3.Id });
            doc.ActiveView = a101;
        }

        /// <summary>
        /// After sorting, Sheets[0] and Sheets[1] are A101 and A102, and A103 stays unticked.
        /// </summary>
        Result AddTickedRevisionToFirstTwoSheets(bool overrideRevisions)
        {
            var model = Host.Load(doc);
            // The revision is found by Id rather than by index, so the order of the revision list
            // does not matter here.
            model.Revisions.Single(x => x.Id == added.Id).IsSelected = true;
            model.Sheets[0].IsSelected = true;
            model.Sheets[1].IsSelected = true;
            model.OverrideRevisions = overrideRevisions;

            // DoAddRevision only prepares the change; Host.Process is what runs it, and the sheets
            // are read afterwards.
            model.DoAddRevision();
            return Host.Process(model, doc);
        }

        [Fact]
        public void AddRevisions_MergesTickedRevisionsWithEachSheetsOwn()
        {
            Assert.Equal(Result.Succeeded, AddTickedRevisionToFirstTwoSheets(overrideRevisions: false));

            // The expected order puts the ticked revision before the sheet's own one.
            Assert.Equal(new[] { added.Id, own1.Id }, a101.GetAdditionalRevisionIds());
            Assert.Equal(new[] { added.Id, own2.Id }, a102.GetAdditionalRevisionIds());
            Assert.Equal(new[] { own3.Id }, a103.GetAdditionalRevisionIds());
        }

        [Fact]
        public void AddRevisions_Override_ReplacesEachSheetsOwn()
        {
            Assert.Equal(Result.Succeeded, AddTickedRevisionToFirstTwoSheets(overrideRevisions: true));

            // With override, each ticked sheet keeps only the added revision.
            Assert.Equal(new[] { added.Id }, a101.GetAdditionalRevisionIds());
            Assert.Equal(new[] { added.Id }, a102.GetAdditionalRevisionIds());
            Assert.Equal(new[] { own3.Id }, a103.GetAdditionalRevisionIds());
        }
    }
}
