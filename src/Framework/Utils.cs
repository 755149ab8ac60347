using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brimeto.Ribbon.Utils
{
    public static class Utils
    {
        public static void ShowWarningTD(string instruction, string content, string link)
        {
            new TaskDialog("Warning") { MainInstruction = instruction, MainContent = content, FooterText = link }.Show();
        }

        /// <summary>
        /// The title block instance on the sheet, or null when it has none.
        /// </summary>
        public static FamilyInstance GetTitleblock(Document doc, ElementId sheetId)
        {
            return new FilteredElementCollector(doc, sheetId)
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .WhereElementIsNotElementType()
                .FirstOrDefault() as FamilyInstance;
        }

        /// <summary>
        /// The viewport among viewportIds that shows the view, or null.
        /// </summary>
        public static Viewport GetViewport(View view, IEnumerable<ElementId> viewportIds)
        {
            return viewportIds
                .Select(x => view.Document.GetElement(x) as Viewport)
                .FirstOrDefault(x => x != null && x.ViewId == view.Id);
        }

        /// <summary>
        /// The schedule instance among instances that shows the schedule view, or null.
        /// </summary>
        public static ScheduleSheetInstance GetScheduleViewport(View view, IEnumerable<ScheduleSheetInstance> instances)
        {
            return instances.FirstOrDefault(x => x.ScheduleId == view.Id);
        }

        /// <summary>
        /// True while another holder keeps the file open.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            try
            {
                using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                return false;
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
