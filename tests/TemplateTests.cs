/*
 * Tests the template round trip around the naming dialog. CreateCSV writes SheetCopies to TempPath
 * as UTF-8 with a byte-order mark, a sep line and tab-separated columns. UpdateData reads the
 * edited file back, returns a DataChecker and replaces SheetCopies only when the data is valid.
 * Both are private, so they are reached by reflection, and Dispose deletes the temp file after
 * each test.
 */
using Autodesk.Revit.DB;
using Brimeto.Ribbon.Sheeets;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace Sheeets.Tests
{
    /// <summary>
    /// The template's write and read-back steps around the naming dialog, which is WPF and can't run here.
    /// </summary>
    public class TemplateTests : IDisposable
    {
        readonly SheeetsModel model;

        public TemplateTests()
        {
            var doc = new Document();
            doc.ActiveView = Host.Sheet(doc, "A101", "Plans");
            Host.Sheet(doc, "A102", "Sections");
            model = Host.Load(doc);
        }

        public void Dispose() => File.Delete(model.TempPath);

        /// <summary>
        /// Exceptions thrown inside the invoked method arrive wrapped in TargetInvocationException.
        /// </summary>
        object Call(string method) => typeof(SheeetsModel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(model, null);

        DataChecker ReadBack(string text)
        {
            // Writing with Encoding.UTF8 adds a byte-order mark, as a file saved by a spreadsheet
            // program might have.
            File.WriteAllText(model.TempPath, text, Encoding.UTF8);
            return (DataChecker)Call("UpdateData");
        }

        [Fact]
        public void Template_WritesCopies_ReadsEditedFileBack()
        {
            model.NumOfCopies = 2;

            Call("CreateCSV");

            var bytes = File.ReadAllBytes(model.TempPath);
            Assert.Equal(Encoding.UTF8.GetPreamble(), bytes.Take(3));
            // Sheet numbers are left blank for the user to fill in, and names are pre-filled from
            // the chosen sheet.
            Assert.Equal(new[] { "\"sep=\t\"", "Sheet Number\tSheet Name", "\tPlans", "\tPlans" }, File.ReadAllLines(model.TempPath));

            // The first row keeps the name Plans and reads back as null, while the changed name on
            // the second row is kept.
            var checker = ReadBack("\"sep=\t\"\nSheet Number\tSheet Name\nB101\tPlans\nB102\tNew plans\n");

            Assert.True(checker.IsValid);
            Assert.Equal(2, model.NumOfCopies);
            Assert.Equal(new[] { "B101", "B102" }, model.SheetCopies.Select(x => x.SheetNumber));
            Assert.Equal(new[] { null, "New plans" }, model.SheetCopies.Select(x => x.Name));
        }

        [Fact]
        public void Template_SavedWithSemicolons_Reads()
        {
            // The sep line is unquoted and uses semicolons, and there are three data rows, so the
            // file decides both the separator and the number of copies.
            var checker = ReadBack("sep=;\nSheet Number;Sheet Name\nB101;One\nB102;Two\nB103;Three\n");

            Assert.True(checker.IsValid);
            Assert.Equal(new[] { "One", "Two", "Three" }, model.SheetCopies.Select(x => x.Name));
        }

        [Fact]
        public void Template_ExistingNumberOrForbiddenCharacter_LeavesCopiesAndListsThem()
        {
            // There is no sep line here. A102 already exists, and the colon in the second name is
            // not allowed.
            var checker = ReadBack("Sheet Number\tSheet Name\nA102\tSections copy\nB102\tPlans: new\n");

            Assert.False(checker.IsValid);
            Assert.Equal(new[] { "A102" }, checker.DuplicatedNames);
            Assert.Equal(new[] { "B102 - Plans: new" }, checker.InvalidNames);
            // Because the data is invalid, SheetCopies keeps its single blank copy.
            Assert.Equal("", model.SheetCopies.Single().SheetNumber);
        }

        [Fact]
        public void DataChecker_BlankNumbersAndCaseDiffer_AreNoDuplicates_BlankNameTakesChosenSheets()
        {
            var chosen = new MySheet { SheetNumber = "A1", Name = "Plans?" };
            // Blank numbers and numbers that differ only in case are not counted as duplicates.
            var copies = new[] { new MySheet { SheetNumber = "a1" }, new MySheet(), new MySheet() };

            var checker = new DataChecker(chosen, new[] { chosen }, copies);

            Assert.False(checker.HasDuplicatedNames);
            // Blank names are filled from the chosen sheet, and its question mark makes every
            // listed entry invalid; each entry is written as number, dash, name.
            Assert.Equal(new[] { "A1 - Plans?", "a1 - Plans?", " - Plans?" }, checker.InvalidNames);
        }
    }
}
