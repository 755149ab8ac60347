/*
 * Caches the document's revision numbering mode in a static property that MyRevision's constructor
 * reads. Call GetProjectSettings for each document first.
 */
using Autodesk.Revit.DB;

namespace Brimeto.Ribbon.Sheeets
{
    internal static class ProjectSettings
    {
        internal static RevisionNumbering RevisionNumbering { get; set; }
        internal static void GetProjectSettings(Document doc)
        {
            var settings = RevisionSettings.GetRevisionSettings(doc);
            RevisionNumbering = settings.RevisionNumbering;
        }
    }
}
