/*
 * Wraps a Revit sheet as a bindable row. Name, number and revision raise PropertyChanged only when
 * their value changes, and selection changes also raise IsSelectedChanged. The ViewSheet
 * constructor copies the sheet's data; the parameterless one leaves Sheet, Doc and Id null, so the
 * view-query methods work only on wrapped sheets. Those methods query the sheet's document for
 * schedule instances placed on it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ribbon.Sheeets {
    public class MySheet : System.ComponentModel.INotifyPropertyChanged {

        public MySheet() { }
        /// <summary>
        /// Doc and Id are read-only and fixed here, while Name and SheetNumber can later be edited
        /// through bindings.
        /// </summary>
        public MySheet(ViewSheet sheet) {
            this.Doc = sheet.Document;
            this.Sheet = sheet;
            Name = sheet.Name;
            Id = sheet.Id;
            SheetNumber = sheet.SheetNumber;
            // The ?. keeps CurrentRevision null when GetElement finds no element.
            CurrentRevision = sheet.Document.GetElement(sheet.GetCurrentRevision())?.Name;

        }
        public ViewSheet Sheet { get; }
        Document Doc { get; }
        /// <summary>
        /// Ordinal comparison means a change in letter case alone still notifies.
        /// </summary>
        public string Name { get=>name; set { if (string.Equals(name, value, StringComparison.Ordinal)) return; name = value; this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Name))); } }
        public string SheetNumber { get=>sheetNumber; set { if (string.Equals(sheetNumber, value, StringComparison.Ordinal)) return; sheetNumber = value; this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(SheetNumber))); } }
        public ElementId Id { get; }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string name = "";
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string sheetNumber = "";
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isSelectedRow;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isSelected;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string currentRevision;

        /// <summary>
        /// Selecting a row also selects the sheet, but deselecting the row leaves IsSelected as it
        /// was.
        /// </summary>
        public bool IsSelectedRow { get=>isSelectedRow; set { if (isSelectedRow == value) return; isSelectedRow = value; OnIsSelectedRowChanged(); this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsSelectedRow))); } }
        public void OnIsSelectedRowChanged() {
            if(IsSelectedRow)        IsSelected = IsSelectedRow;
        }


        /// <summary>
        /// IsSelectedChanged is raised before PropertyChanged, both after the field is set.
        /// </summary>
        public bool IsSelected { get=>isSelected; set { if (isSelected == value) return; isSelected = value; OnIsSelectedChanged(); this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsSelected))); } }
        public event EventHandler IsSelectedChanged;



        public void OnIsSelectedChanged() {
            
            IsSelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        public string CurrentRevision { get=>currentRevision; set { if (string.Equals(currentRevision, value, StringComparison.Ordinal)) return; currentRevision = value; this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(CurrentRevision))); } }

        public ICollection<ElementId> GetAllViewports() {
            return Sheet.GetAllViewports();
        }
        public IEnumerable<ScheduleSheetInstance> GetAllScheduleViewports() {
            return GetScheduleSheetInstances();
        }

        public ICollection<ElementId> GetAllPlacedViews() {
            // Adds the id of each schedule instance on the sheet to the placed views, so schedules
            // count as placed views too.
            var placed = Sheet.GetAllPlacedViews();
            var scheds= GetScheduleSheetInstances();
            foreach (var item in scheds) {
                placed.Add(item.ScheduleId);
            }
            return placed;
        }

        
        private IEnumerable<ScheduleSheetInstance> GetScheduleSheetInstances() {
            // Passing the sheet's id as the view limits results to elements visible on this sheet,
            // and revision schedules inside the title block are excluded. The LINQ filtering is
            // deferred and repeats on each enumeration.
            IEnumerable<ScheduleSheetInstance> scheds =
            new FilteredElementCollector(Doc, Id)
            .OfClass(typeof(ScheduleSheetInstance))
            .Cast<ScheduleSheetInstance>()
            .Where(x => !x.IsTitleblockRevisionSchedule);
            return scheds;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs) {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
