/*
 * Wraps a Revit Revision as a bindable row object. The constructor copies the id, sequence number,
 * date and description from the Revision. It copies the revision number only when the static
 * ProjectSettings.RevisionNumbering is PerSheet, so ProjectSettings.GetProjectSettings should
 * already have run for the current document. Each setter returns early on an equal value and
 * otherwise raises PropertyChanged.
 */
using Autodesk.Revit.DB;
using NORRALINUtils;
using PropertyChanged;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brimeto.Ribbon.Sheeets
{
    public class MyRevision : INotifyPropertyChanged
    {
        /// <summary>
        /// Values are copied once, and no reference to the Revision is kept, so later edits to the
        /// Revision do not reach this object.
        /// </summary>
        public MyRevision(Revision r)
        {
            Id = r.Id;
            Sequence = r.SequenceNumber;
            Date = r.RevisionDate;
            Description = r.Description;
            // The mode is whatever the last GetProjectSettings call stored; under any other mode
            // RevisionNumber keeps its initial null.
            if (ProjectSettings.RevisionNumbering == RevisionNumbering.PerSheet)
                RevisionNumber = r.RevisionNumber;

        }

        #region Id

        ElementId _Id;

        // Summary:
        // The unique ID associated with the element.
        public ElementId Id
        {
            get => _Id;
            set
            {
                // ElementId compares by value, so an equal id held in a separate instance raises no
                // event.
                if (_Id == value) return;
                _Id = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }
        #endregion
        #region Sequence

        int _Sequence;

        // Summary:
        // A sequence number used to determine the order in which revisions are listed in
        // the Revision Schedule.
        public int Sequence
        {
            get => _Sequence;
            set
            {
                if (_Sequence == value) return;
                _Sequence = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Sequence)));
            }
        }
        #endregion
        #region Date

        string _Date;

        // Summary:
        // Gets the date of the revision.
        public string Date
        {
            get => _Date;
            set
            {
                // Ordinal comparison is case-sensitive, so "a" to "A" raises the event; null to
                // null counts as equal and raises none.
                if (string.Equals(_Date, value, StringComparison.Ordinal)) return;
                _Date = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Date)));
            }
        }
        #endregion
        #region Description

        string _Description;

        // Summary:
        // Gets the revision's description.
        public string Description
        {
            get => _Description;
            set
            {
                if (string.Equals(_Description, value, StringComparison.Ordinal)) return;
                _Description = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
            }
        }
        #endregion
        #region Revision Number

        string _RevisionNumber;

        // Summary:
        // Gets the revision's number.
        public string RevisionNumber
        {
            get => _RevisionNumber;
            set
            {
                if (string.Equals(_RevisionNumber, value, StringComparison.Ordinal)) return;
                _RevisionNumber = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(RevisionNumber)));
            }
        }
        #endregion
        #region Is Selected Row

        bool _IsSelectedRow;

        // Summary:
        // Whether the revision's row is selected.
        public bool IsSelectedRow
        {
            get => _IsSelectedRow;
            set
            {
                if (_IsSelectedRow == value) return;
                _IsSelectedRow = value;
                // Runs before this property's own notification, so IsSelected and its events
                // change first when a row is selected.
                OnIsSelectedRowChanged();
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelectedRow)));
            }
        }

        public void OnIsSelectedRowChanged()
        {
            // Only a true value is copied across. For example, setting the row true makes
            // IsSelected true, but setting the row false leaves IsSelected true, so clearing a row
            // never deselects the revision.
            if (IsSelectedRow) IsSelected = IsSelectedRow;
        }
        #endregion

        #region Is Selected

        bool _IsSelected;

        // Summary:
        // Whether the revision is selected.
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (_IsSelected == value) return;
                _IsSelected = value;
                // IsSelectedChanged fires before PropertyChanged for IsSelected, and neither fires
                // when the value is unchanged.
                OnIsSelectedChanged();
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelected)));

            }
        }

        /// <summary>
        /// Carries EventArgs.Empty and no new value, so handlers must read IsSelected from the
        /// sender.
        /// </summary>
        public event EventHandler IsSelectedChanged;

        public void OnIsSelectedChanged()
        {
            IsSelectedChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously inside the setter; with no subscribers the null-conditional
        /// call does nothing.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
    PropertyChanged?.Invoke(this, eventArgs);

    }
}
