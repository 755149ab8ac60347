/*
 * Ribbon command whose static Command property defaults to the Command type and can be replaced at
 * runtime.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using NORRALINUtils;
using NLog;
using System;

namespace Brimeto.Ribbon.Sheeets
{
    [Transaction(TransactionMode.Manual)]
    internal class RibbonCommand : AbstractRibbonCommand
    {
        public static Type Command { get; set; } = typeof(Command);
    }
}
