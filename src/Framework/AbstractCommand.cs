using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NORRALINLicenseReader.NORRALINLeaseReader;
using NORRALINUtils;

namespace Brimeto.AuthAPI
{
    /// <summary>
    /// Runs a command behind the licence check: loads the model, shows its window modally, and
    /// processes the model only when the window asked to go on.
    /// </summary>
    public abstract class AbstractCommand<TModel, TView> : IExternalCommand
        where TModel : NORRALINModel, new()
        where TView : ICMLView<TModel>, new()
    {
        public abstract LeaseManager GetAppInfo();

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var appInfo = GetAppInfo();
            if (!appInfo.HasLease(out string reason))
            {
                TaskDialog.Show(appInfo.AppName, reason);
                message = reason;
                return Result.Failed;
            }

            var model = new TModel { AppInfo = appInfo };
            var result = model.Initialise(commandData, ref message, elements);
            if (result != Result.Succeeded)
                return result;

            var view = new TView { Model = model, DataContext = model };
            view.ShowDialog();

            if (!view.ContinueExecution)
                return Result.Cancelled;
            return model.Process(commandData, ref message, elements);
        }
    }
}
