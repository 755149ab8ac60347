/*
 * Declares the internal DuplicateSheets class, which has no members.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using NORRALINUtils;
using NLog;

namespace Brimeto.Ribbon.Sheeets
{
    internal class DuplicateSheets
    {
    }
}
