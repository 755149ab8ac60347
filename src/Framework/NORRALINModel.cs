using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using NORRALINLicenseReader.NORRALINLeaseReader;
using System.ComponentModel;

namespace NORRALINUtils
{
    /// <summary>
    /// Base of a command's model: loaded by Initialise before the window shows, and run by Process
    /// when the window asks to go on.
    /// </summary>
    public abstract class NORRALINModel : INotifyPropertyChanged
    {
        public LeaseManager AppInfo { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract Result Initialise(ExternalCommandData commandData, ref string message, ElementSet elements);

        public abstract Result Process(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
