// Stand-in for the Revit API's command side (RevitAPIUI; the host, a CAD system, is not rebuilt here):
// what the host hands an external command, and a task dialog that writes to the console.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument) { ActiveUIDocument = activeUIDocument; }
        public UIDocument ActiveUIDocument { get; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class TaskDialog
    {
        readonly string title;

        public TaskDialog(string title) { this.title = title; }

        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }

        public static void Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        public void Show() => Console.WriteLine($"[{title}] {MainInstruction} {MainContent} {FooterText}".TrimEnd());
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { }
    }
}
