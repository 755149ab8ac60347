using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Sheeets;
using Xunit;

// The model keeps the revision numbering in a static setting, and tests read the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sheeets.Tests
{
    /// <summary>Revit's part: a document, the command data it hands the add-in, and the model loaded from it.</summary>
    static class Host
    {
        public static ExternalCommandData CommandData(Document doc) => new ExternalCommandData(new UIApplication(new UIDocument(doc)));

        public static ViewSheet Sheet(Document doc, string number, string name, ElementId titleblockTypeId = null)
        {
            var sheet = ViewSheet.Create(doc, titleblockTypeId ?? ElementId.InvalidElementId);
            sheet.SheetNumber = number;
            sheet.Name = name;
            return sheet;
        }

        public static SheeetsModel Load(Document doc)
        {
            var model = new SheeetsModel();
            string message = null;
            Assert.Equal(Result.Succeeded, model.Initialise(CommandData(doc), ref message, new ElementSet()));
            return model;
        }

        public static Result Process(SheeetsModel model, Document doc)
        {
            string message = null;
            return model.Process(CommandData(doc), ref message, new ElementSet());
        }
    }
}
