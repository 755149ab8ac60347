/*
 * Turns a Revit ViewSheetSet into a bindable summary holding its name plus two comma-joined
 * strings, one of view names and one of view types. The constructor fills all three properties
 * once. Each setter returns early when the value is equal under an ordinal comparison, and
 * otherwise raises PropertyChanged.
 */
using Autodesk.Revit.DB;
using NORRALINUtils;
using PropertyChanged;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brimeto.Ribbon.Sheeets
{
    public class NORRALINSheetSet : INotifyPropertyChanged
    {
        public NORRALINSheetSet(ViewSheetSet sheetset)
        {
            Name = sheetset.Name;
            // OrderedViewList is read once, and both strings below are built from it in the same
            // order, so the nth name matches the nth type.
            var views = sheetset.OrderedViewList;
            // Example: views "A101" and "Level 1" give "A101, Level 1". An empty set gives an
            // empty string.
            ViewNames = string.Join(", ", views.Select(x => x.Name));
            // ToString yields the enum member name, for example "DrawingSheet, FloorPlan" for a
            // sheet followed by a floor plan.
            ViewTypes = string.Join(", ", views.Select(x => x.ViewType.ToString()));
        }

        #region Name

        string _Name;

        // Summary:
        // The user-assigned name for a sheet set.
        public string Name
        {
            get => _Name;
            set
            {
                // Case-sensitive, so renaming "Set" to "set" counts as a change and raises the
                // event.
                if (string.Equals(_Name, value, StringComparison.Ordinal)) return;
                _Name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }
        #endregion
        #region ViewNames

        string _ViewNames;

        // Summary:
        // The comma-separated names of the views in the sheet set.
        public string ViewNames
        {
            get => _ViewNames;
            set
            {
                if (string.Equals(_ViewNames, value, StringComparison.Ordinal)) return;
                _ViewNames = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ViewNames)));
            }
        }
        #endregion
        #region ViewTypes

        string _ViewTypes;

        // Summary:
        // The comma-separated view types of the views in the sheet set.
        public string ViewTypes
        {
            get => _ViewTypes;
            set
            {
                if (string.Equals(_ViewTypes, value, StringComparison.Ordinal)) return;
                _ViewTypes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ViewTypes)));
            }
        }
        #endregion


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
    PropertyChanged?.Invoke(this, eventArgs);

    }
}
