// Revit's part and no more: builds a small document, reads the add-in's manifest, loads the assembly it
// names, creates the class it names, runs it on the document and prints what it returns.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

class Program
{
    static void Main()
    {
        var doc = new Document();
        var plan = new View(doc, ViewType.FloorPlan, "Level 1");
        var sheet = ViewSheet.Create(doc, ElementId.InvalidElementId);
        sheet.SheetNumber = "A101";
        sheet.Name = "Plans";
        Viewport.Create(doc, sheet.Id, plan.Id, new XYZ(1, 1, 0));
        ViewSheet.Create(doc, ElementId.InvalidElementId).SheetNumber = "A102";
        sheet.SetAdditionalRevisionIds(new[] { new Revision(doc, 1, "P1", "2026-01-05", "Issued for comment").Id });
        doc.ActiveView = sheet;

        var folder = AppDomain.CurrentDomain.BaseDirectory;
        var addIn = XDocument.Load(Path.Combine(folder, "Sheeets.addin")).Root.Element("AddIn");
        var assembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
        string message = "";
        try
        {
            var command = (IExternalCommand)assembly.CreateInstance(addIn.Element("FullClassName").Value);
            var result = command.Execute(new ExternalCommandData(new UIApplication(new UIDocument(doc))), ref message, new ElementSet());
            Console.WriteLine($"Result: {result}");
            Console.WriteLine($"Message: {message}");
        }
        catch (Exception e)
        {
            // Revit reports a command that throws; here it goes to the console.
            Console.WriteLine($"The command failed: {e.GetBaseException().GetType().Name}: {e.GetBaseException().Message}");
        }
    }
}
