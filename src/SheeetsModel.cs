/*
 * Runs a Revit sheet tool with two actions: duplicating one chosen sheet several times, or adding
 * selected revisions to selected sheets. Initialise loads the document's sheet sets, sheets and
 * revisions into observable collections the UI binds to. A UI command stores the matching delegate
 * in ActiveProcess and raises ContinueExec and then Closing; Process later calls the stored
 * delegate, which does all its changes in one transaction. The names and numbers for the copies
 * live in SheetCopies, which the user can edit in a tab-separated temp file that is read back
 * until DataChecker accepts it or the user stops.
 */
using NORRALINUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.Utils;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;
using Brimeto.Ribbon.Sheets;
using System.Windows;

namespace Brimeto.Ribbon.Sheeets
{
    /// <summary>
    /// Overrides Initialise and Process from NORRALINModel. Most properties raise
    /// NotifyPropertyChanged, including for derived values such as SelectedSheetIndex and the
    /// select-all flags.
    /// </summary>
    public class SheeetsModel: NORRALINModel
    {
        /// <summary>
        /// Has the same signature as Process, so ProcessDuplicate and ProcessRevision can be stored
        /// and called in its place with the same arguments, including the ref message.
        /// </summary>
        private delegate Result ActiveProcessDelegate(ExternalCommandData commandData, ref string message, ElementSet elements);

        /// <summary>
        /// Raised by every UI command except OpenTemplate; the duplicate and revision commands
        /// raise it after ContinueExec and after choosing the delegate.
        /// </summary>
        public event EventHandler Closing;
        /// <summary>
        /// Raised first by DoDuplicateSheets and DoAddRevision, before ActiveProcess is reassigned.
        /// </summary>
        public event EventHandler ContinueExec;
        public void TriggerClosing()
        {
            Closing?.Invoke(this, new EventArgs());
        }
        public void TriggerContinueExec()
        {
            ContinueExec?.Invoke(this, new EventArgs());
        }

        #region Fields
        private ICommand _duplicateSheets;
        private ICommand _addRevision;
        private ICommand _openTemplate;
        private ICommand _cancel;

        private ActiveProcessDelegate _activeProcess;

        /// <summary>
        /// Filled once by Initialise, sorted by set name.
        /// </summary>
        private ObservableCollection<NORRALINSheetSet> _sheetSets = new ObservableCollection<NORRALINSheetSet>();

        private ObservableCollection<MySheet> _sheets = new ObservableCollection<MySheet>();
        /// <summary>
        /// Starts with one blank entry, so NumOfCopies is 1 by default; a blank name or number
        /// leaves Revit's own value on the new sheet.
        /// </summary>
        private List<MySheet> _sheetCopies = new List<MySheet> { new MySheet() };

        private MySheet _chosenSheet;
        private bool _useDefaultViewportType = false;
        private bool _copyRevisions = false;

        /// <summary>
        /// Defaults: legends and schedules go onto the copy as the same view, while other views are
        /// placed as duplicates.
        /// </summary>
        private ViewOptions _legendOption = ViewOptions.PlaceSame;
        private ViewOptions _viewOption = ViewOptions.PlaceDuplicate;
        private ViewOptions _scheduleOption = ViewOptions.PlaceSame;

        private ViewDuplOption _viewDuplOption = ViewDuplOption.Duplicate;

        /// <summary>
        /// Working state shared by ProcessDuplicate and the placement helpers, which take no
        /// parameters. NewSheet and ExistingView must be set before ChooseOptionFor runs, and
        /// PlaceViewport reads the NewView that the Place*View step wrote.
        /// </summary>
        private ViewSheet _newSheet;
        private View _newView = null;
        private View _existingView = null;
        #endregion Fields

        /// <summary>
        /// Each command ignores its parameter. ActiveProcess starts as ProcessDuplicate, so Process
        /// has a delegate even if no command chose one.
        /// </summary>
        public SheeetsModel()
        {
            DuplicateSheets = new SimpleRelayCommand(obj => DoDuplicateSheets());
            AddRevision = new SimpleRelayCommand(obj => DoAddRevision());
            OpenTemplate = new SimpleRelayCommand(obj => DoOpenTemplate());
            Cancel = new SimpleRelayCommand(obj => DoCancel());

            ActiveProcess = ProcessDuplicate;
        }

        #region UI Commands execution

        public ICommand DuplicateSheets
        {
            get { return _duplicateSheets; }
            private set
            {
                if (Equals(_duplicateSheets, value)) return;
                _duplicateSheets = value;
                NotifyPropertyChanged(nameof(DuplicateSheets));
            }
        }
        /// <summary>
        /// Sets duplication as the action Process will run, then asks the view to close.
        /// </summary>
        public void DoDuplicateSheets()
        {
            TriggerContinueExec();
            ActiveProcess = ProcessDuplicate;
            TriggerClosing();
        }

        public ICommand AddRevision
        {
            get { return _addRevision; }
            private set
            {
                if (Equals(_addRevision, value)) return;
                _addRevision = value;
                NotifyPropertyChanged(nameof(AddRevision));
            }
        }


        /// <summary>
        /// Same sequence as DoDuplicateSheets, but it selects ProcessRevision.
        /// </summary>
        public void DoAddRevision()
        {
            TriggerContinueExec();
            ActiveProcess = ProcessRevision;
            TriggerClosing();
        }

        public ICommand OpenTemplate
        {
            get { return _openTemplate; }
            private set
            {
                if (Equals(_openTemplate, value)) return;
                _openTemplate = value;
                NotifyPropertyChanged(nameof(OpenTemplate));
            }
        }

        /// <summary>
        /// Leaves the dialog open and runs the edit-and-check loop for the copy names in a temp
        /// file.
        /// </summary>
        public void DoOpenTemplate()
        {
            StartOpenTemplate();
        }

        public ICommand Cancel
        {
            get { return _cancel; }
            private set
            {
                if (Equals(_cancel, value)) return;
                _cancel = value;
                NotifyPropertyChanged(nameof(Cancel));
            }
        }

        /// <summary>
        /// Only raises Closing; ActiveProcess keeps whatever delegate it last held.
        /// </summary>
        public void DoCancel()
        {
            TriggerClosing();
        }
        #endregion UI Commands execution

        /// <summary>
        /// Fills the collections from the active document. It returns Cancelled when the document
        /// has no sheets, in which case SheetSets is already filled but Sheets and Revisions stay
        /// empty.
        /// </summary>
        public override Result Initialise(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiapp = commandData.Application;
            var doc = uiapp.ActiveUIDocument.Document;
            ProjectSettings.GetProjectSettings(doc);
            // Keeps only elements that really are ViewSheetSet and sorts them by name.
            var sheetSetsClass = new FilteredElementCollector(doc).OfClass(typeof(ViewSheetSet)).ToElements();

            var sheetSetsList = sheetSetsClass.Select(x => x as ViewSheetSet).Where(x => x != null).OrderBy(x => x.Name).ToList();

            foreach (ViewSheetSet sheetSet in sheetSetsList)
            {
                NORRALINSheetSet newSheetSet = new NORRALINSheetSet(sheetSet);
                SheetSets.Add(newSheetSet);

            }

            var collector = new FilteredElementCollector(doc);
            // Takes sheet instances (not types) and orders them by the SheetNumber string, so
            // "A10" sorts before "A2".
            var sheetsCollectorCategory = collector.WhereElementIsNotElementType().OfCategory(BuiltInCategory.OST_Sheets);
            var sheetsListCollector = sheetsCollectorCategory.Cast<ViewSheet>().OrderBy(x => x.SheetNumber);

            // Without a sheet there is nothing to duplicate, and the Sheets.First() call below
            // would throw.
            if (sheetsListCollector.Count() == 0)
            {
                Utils.Utils.ShowWarningTD(LocalisedTexts.NoSheetsInstructionDialog, LocalisedTexts.NoSheetsContentDialog, LocalisedTexts.NoSheetsLinkDialog);
                return Result.Cancelled;
            }

            foreach (ViewSheet sheet in sheetsListCollector)
            {
                var newSheet = new MySheet(sheet);
                Sheets.Add(newSheet);

                // Keeps the tri-state "select all sheets" value in step as single sheets are
                // ticked.
                newSheet.IsSelectedChanged += MySheet_IsSelectedChanged;
            }

            // Preselects the active view if it is a sheet; otherwise the first sheet by number.
            var activeSheet = Sheets.FirstOrDefault(x => x.Id == doc.ActiveView.Id);
            if (activeSheet != null)
                ChosenSheet = activeSheet;
            else
                ChosenSheet = Sheets.First();

            // Revisions are kept in collector order and each one is wired to the "select all
            // revisions" flag.
            var revsCollector = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfCategory(BuiltInCategory.OST_Revisions);
            var revs = revsCollector.Cast<Revision>();

            foreach (Revision rev in revs)
            {
                var newRev = new MyRevision(rev);
                Revisions.Add(newRev);

                newRev.IsSelectedChanged += MyRevision_IsSelectedChanged;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Calls whichever of ProcessDuplicate or ProcessRevision was assigned last.
        /// </summary>
        public override Result Process(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return _activeProcess(commandData, ref message, elements);
        }

        private ActiveProcessDelegate ActiveProcess
        {
            get { return _activeProcess; }
            set
            {
                if (Equals(_activeProcess, value)) return;
                _activeProcess = value;
                NotifyPropertyChanged(nameof(ActiveProcess));
            }
        }

        /// <summary>
        /// Creates one new sheet per SheetCopies entry in a single transaction. If anything throws
        /// before Commit, disposing the uncommitted transaction rolls back every copy made so far.
        /// </summary>
        private Result ProcessDuplicate(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiapp = commandData.Application;
            var doc = uiapp.ActiveUIDocument.Document;

            // Read once from the chosen sheet; each copy reuses its type and position.
            FamilyInstance titleblock = Utils.Utils.GetTitleblock(doc, ChosenSheet.Id);


            using (Transaction t = new Transaction(doc,
                LocalisedTexts.DuplicateSheeetsTransactionName))
            {
                t.Start();

                foreach (MySheet sheet in SheetCopies)
                {
                    if (titleblock != null)
                    {
                        // The new sheet gets the same title block type. Location.Move translates
                        // by a vector, so the new title block is shifted by the original's
                        // insertion point.
                        NewSheet = ViewSheet.Create(doc, titleblock.GetTypeId());
                        FamilyInstance newTitleblock = Utils.Utils.GetTitleblock(doc, NewSheet.Id);
                        LocationPoint loc = titleblock.Location as LocationPoint;
                        newTitleblock.Location.Move(loc.Point);
                    }
                    else
                    {
                        // The source has no title block, so the copy is created without one.
                        NewSheet = ViewSheet.Create(doc, ElementId.InvalidElementId);
                    }

                    // Needs NewSheet to be set, so it runs right after the sheet is created.
                    DoCopyRevisions();

                    // Sorts each placed view into the legend, schedule or general option. The
                    // continue statements stop legends and schedules from also taking ViewOption.
                    foreach (var elementIdView in ChosenSheet.GetAllPlacedViews())
                    {
                        // Sets ExistingView, which ChooseOptionFor and the Place* helpers read.
                        ExistingView = doc.GetElement(elementIdView) as View;

                        if (ExistingView.ViewType == ViewType.Legend)
                        {
                            ChooseOptionFor(LegendOption);
                            continue;
                        }

                        if (ExistingView.ViewType == ViewType.Schedule || ExistingView.ViewType == ViewType.ColumnSchedule)
                        {
                            ChooseOptionFor(ScheduleOption);
                            continue;
                        }

                        ChooseOptionFor(ViewOption);
                    }

                    // Blank values leave the name and number Revit gave the new sheet. UpdateData
                    // stores a name equal to the chosen sheet's as null, so such rows keep the
                    // default name.
                    if (!string.IsNullOrWhiteSpace(sheet.Name))
                        NewSheet.Name = sheet.Name;

                    if (!string.IsNullOrWhiteSpace(sheet.SheetNumber))
                        NewSheet.SheetNumber = sheet.SheetNumber;

                }
                t.Commit();
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Adds the ticked revisions to every ticked sheet in one transaction. When
        /// OverrideRevisions is off it merges them: for example, selected {R2,R3} on a sheet
        /// holding {R1,R2} gives {R2,R3,R1}. When it is on, the sheet gets exactly {R2,R3}.
        /// </summary>
        private Result ProcessRevision(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiapp = commandData.Application;
            var doc = uiapp.ActiveUIDocument.Document;

            var selectedRevisions = Revisions.Where(x => x.IsSelected).Select(x => x.Id).ToList();

            using (Transaction t = new Transaction(doc,
                LocalisedTexts.AddRevisionsTransactionName))
            {
                t.Start();

                foreach (var sheet in Sheets)
                {
                    if (sheet.IsSelected)
                    {
                        // A fresh copy per sheet, so the AddRange for one sheet does not carry
                        // into the next.
                        var newRevisions = selectedRevisions.ToList();
                        if (!OverrideRevisions)
                        {
                            newRevisions.AddRange(sheet.Sheet.GetAdditionalRevisionIds());
                            newRevisions = newRevisions.Distinct().ToList();
                        }

                        sheet.Sheet.SetAdditionalRevisionIds(newRevisions);
                    }
                }
                t.Commit();
            }
            return Result.Succeeded;
        }

        public ObservableCollection<NORRALINSheetSet> SheetSets
        {
            get { return _sheetSets; }
            set
            {
                if (Equals(_sheetSets, value)) return;
                _sheetSets = value;
                NotifyPropertyChanged(nameof(SheetSets));
            }
        }

        /// <summary>
        /// Replacing the collection also changes the derived index and the select-all state, so
        /// both are announced.
        /// </summary>
        public ObservableCollection<MySheet> Sheets
        {
            get { return _sheets; }
            set
            {
                if (Equals(_sheets, value)) return;
                _sheets = value;
                NotifyPropertyChanged(nameof(SelectedSheetIndex));
                NotifyPropertyChanged(nameof(IsSelectedAllSheets));
                NotifyPropertyChanged(nameof(Sheets));
            }
        }

        /// <summary>
        /// Derived from ChosenSheet; -1 when ChosenSheet is null or not in Sheets. The setter needs
        /// 0 to Count-1, since Sheets[value] throws outside that range.
        /// </summary>
        public int SelectedSheetIndex
        {
            get
            {
                return Sheets.IndexOf(ChosenSheet);
            }
            set
            {
                if (SelectedSheetIndex == value) return;

                ChosenSheet = Sheets[value];

                NotifyPropertyChanged(nameof(SelectedSheetIndex));
            }
        }

        /// <summary>
        /// Also announces SelectedSheetIndex, because that value is computed from this one.
        /// </summary>
        public MySheet ChosenSheet
        {
            get { return _chosenSheet; }
            set
            {
                if (Equals(_chosenSheet, value)) return;
                _chosenSheet = value;
                NotifyPropertyChanged(nameof(SelectedSheetIndex));
                NotifyPropertyChanged(nameof(ChosenSheet));
            }
        }

        /// <summary>
        /// Resizes SheetCopies to the requested count. From 5 to 2: delta is 3, so RemoveRange(2,
        /// 3) keeps the first two entries. From 2 to 4: delta is -2, so two entries named after
        /// ChosenSheet are added. Growing needs ChosenSheet to be set.
        /// </summary>
        public int NumOfCopies
        {
            get { return SheetCopies.Count; }

            set
            {
                if (NumOfCopies == value) return;

                var delta = SheetCopies.Count - value;

                if (SheetCopies.Count > value)
                {
                    SheetCopies.RemoveRange(value, delta);
                }
                else if (SheetCopies.Count < value)
                {
                    for (int i = 0; i < Math.Abs(delta); i++)
                        SheetCopies.Add(new MySheet { Name = ChosenSheet.Name });
                }

                NotifyPropertyChanged(nameof(NumOfCopies));
            }
        }

        /// <summary>
        /// The list ProcessDuplicate iterates: one entry per sheet to create.
        /// </summary>
        internal List<MySheet> SheetCopies
        {
            get { return _sheetCopies; }
            set
            {
                if (Equals(_sheetCopies, value)) return;
                _sheetCopies = value;
                NotifyPropertyChanged(nameof(NumOfCopies));
                NotifyPropertyChanged(nameof(SheetCopies));
            }
        }

        /// <summary>
        /// Changes the list in place instead of replacing it, so the SheetCopies setter is bypassed
        /// and only the count change is announced.
        /// </summary>
        internal void UpdateSheetCopies(List<MySheet> sheetCopies)
        {
            SheetCopies.Clear();
            SheetCopies.AddRange(sheetCopies);
            NotifyPropertyChanged(nameof(NumOfCopies));
        }

        /// <summary>
        /// Read by PlaceViewport. When false, each new viewport takes the type of the viewport it
        /// copies.
        /// </summary>
        public bool UseDefaultViewportType
        {
            get { return _useDefaultViewportType; }
            set
            {
                if (_useDefaultViewportType == value) return;
                _useDefaultViewportType = value;
                NotifyPropertyChanged(nameof(UseDefaultViewportType));
            }
        }

        /// <summary>
        /// Read by DoCopyRevisions for each new sheet.
        /// </summary>
        public bool CopyRevisions
        {
            get { return _copyRevisions; }
            set
            {
                if (_copyRevisions == value) return;
                _copyRevisions = value;
                NotifyPropertyChanged(nameof(CopyRevisions));
            }
        }

        /// <summary>
        /// Chooses how legends are handled in ProcessDuplicate.
        /// </summary>
        public ViewOptions LegendOption
        {
            get { return _legendOption; }
            set
            {
                if (_legendOption == value) return;
                _legendOption = value;
                NotifyPropertyChanged(nameof(LegendOption));
            }
        }

        /// <summary>
        /// Used for every placed view that is neither a legend nor a schedule.
        /// </summary>
        public ViewOptions ViewOption
        {
            get { return _viewOption; }
            set
            {
                if (_viewOption == value) return;
                _viewOption = value;
                NotifyPropertyChanged(nameof(ViewOption));
            }
        }

        /// <summary>
        /// Used for both Schedule and ColumnSchedule view types.
        /// </summary>
        public ViewOptions ScheduleOption
        {
            get { return _scheduleOption; }
            set
            {
                if (_scheduleOption == value) return;
                _scheduleOption = value;
                NotifyPropertyChanged(nameof(ScheduleOption));
            }
        }

        /// <summary>
        /// Only matters for views that are not legends, drafting views or schedules; those have a
        /// fixed duplicate mode in PlaceDuplicateView.
        /// </summary>
        public ViewDuplOption ViewDuplOption
        {
            get { return _viewDuplOption; }
            set
            {
                if (_viewDuplOption == value) return;
                _viewDuplOption = value;
                NotifyPropertyChanged(nameof(ViewDuplOption));
            }
        }

        private ViewSheet NewSheet
        {
            get { return _newSheet; }
            set
            {
                if (Equals(_newSheet, value)) return;
                _newSheet = value;
                NotifyPropertyChanged(nameof(NewSheet));
            }
        }

        private View NewView
        {
            get { return _newView; }

            set
            {
                if (Equals(_newView, value)) return;
                _newView = value;
                NotifyPropertyChanged(nameof(NewView));
            }
        }

        private View ExistingView
        {
            get { return _existingView; }

            set
            {
                if (Equals(_existingView, value)) return;
                _existingView = value;
                NotifyPropertyChanged(nameof(ExistingView));
            }
        }

        /// <summary>
        /// TempPath is the temp folder plus a timestamp prefix. CurrentTime is captured when the
        /// model is built and renewed by StartOpenTemplate, so every read and write in one edit
        /// session uses the same file.
        /// </summary>
        public string CsvFileName = "SheeetsTemplate.csv";

        public string TempPath => Path.Combine(Path.GetTempPath(), $"{CurrentTime}_{CsvFileName}");

        private string CurrentTime = TimeNow;

        /// <summary>
        /// Format used for the timestamp prefix of the temp file name.
        /// </summary>
        public static string TimeNow => DateTime.Now.ToString("yyyyMMdd-hhmmss");

        /// <summary>
        /// The tab is used when writing the file. Header1 is also how reading finds the header row,
        /// both to skip it and to detect the delimiter.
        /// </summary>
        public readonly char Delimiter = '\t';
        public readonly string Header1 = LocalisedTexts.header1;
        public readonly string Header2 = LocalisedTexts.header2;

        /// <summary>
        /// Both placement options set NewView first and then create the viewport from it; DontPlace
        /// leaves the view off the new sheet.
        /// </summary>
        private void ChooseOptionFor(ViewOptions opt)
        {
            switch (opt)
            {
                case ViewOptions.PlaceSame:
                    PlaceSameView();
                    PlaceViewport();
                    break;
                case ViewOptions.PlaceDuplicate:
                    PlaceDuplicateView();
                    PlaceViewport();
                    break;
                case ViewOptions.DontPlace:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reuses the original view. Whether it can go onto another sheet is decided later in
        /// PlaceViewport, by CanAddViewToSheet for non-schedules.
        /// </summary>
        private void PlaceSameView()
        {
            NewView = ExistingView;
        }

        /// <summary>
        /// Legends and drafting views are always copied with detailing, and schedules with a plain
        /// duplicate. Other views follow ViewDuplOption, and the new view is looked up from the
        /// returned id.
        /// </summary>
        private void PlaceDuplicateView()
        {
            var doc = ExistingView.Document;
            ElementId viewId = null;

            if (ExistingView.ViewType == ViewType.Legend || ExistingView.ViewType == ViewType.DraftingView)
            {
                viewId = ExistingView.Duplicate(ViewDuplicateOption.WithDetailing);
            }
            else if (ExistingView.ViewType == ViewType.Schedule)
            {
                viewId = ExistingView.Duplicate(ViewDuplicateOption.Duplicate);
            }
            else
            {
                switch (ViewDuplOption)
                {
                    case ViewDuplOption.Duplicate:
                        viewId = ExistingView.Duplicate(ViewDuplicateOption.Duplicate);
                        break;

                    case ViewDuplOption.WithDetailing:
                        viewId = ExistingView.Duplicate(ViewDuplicateOption.WithDetailing);
                        break;

                    case ViewDuplOption.AsDependent:
                        viewId = ExistingView.Duplicate(ViewDuplicateOption.AsDependent);
                        break;
                }
            }


            NewView = doc.GetElement(viewId) as View;
        }

        /// <summary>
        /// For schedules, creates the new instance at the origin, then moves it by the difference
        /// of the two bounding-box centres. For example, old centre (1.0, 0.5) and new centre (0.2,
        /// -0.1) give a move of (0.8, 0.6). For other views, it copies the box centre and,
        /// optionally, the viewport type.
        /// </summary>
        private void PlaceViewport()
        {
            var doc = ExistingView.Document;

            if (ExistingView.ViewType == ViewType.Schedule)
            {
                var oldScheduleViewport = Utils.Utils.GetScheduleViewport(ExistingView, ChosenSheet.GetAllScheduleViewports());
                var oldBox = oldScheduleViewport.get_BoundingBox(ChosenSheet.Sheet);
                var oldCenter = (oldBox.Max + oldBox.Min) / 2;

                // Both bounding boxes are taken in their own sheet's view, so the centres are
                // comparable sheet coordinates.
                var newScheduleViewport = ScheduleSheetInstance.Create(doc, NewSheet.Id, NewView.Id, XYZ.Zero);
                var newBox = newScheduleViewport.get_BoundingBox(NewSheet);
                var newCenter = (newBox.Max + newBox.Min) / 2;

                var xOffset = oldCenter.X - newCenter.X;
                var yOffset = oldCenter.Y - newCenter.Y;

                ElementTransformUtils.MoveElement(doc, newScheduleViewport.Id, new XYZ(xOffset, yOffset, 0.0));
            }
            else
            {
                // When this check fails, no viewport is created and no error is raised.
                if (Viewport.CanAddViewToSheet(doc, NewSheet.Id, NewView.Id))
                {
                    var oldViewport = Utils.Utils.GetViewport(ExistingView, ChosenSheet.GetAllViewports());

                    // No matching viewport on the chosen sheet: the view from PlaceDuplicateView
                    // stays in the document, but it is not placed.
                    if (oldViewport == null)
                        return;
                    var oldCenter = oldViewport.GetBoxCenter();

                    // Created at the origin and then recentred, so the new viewport lines up with
                    // the old one.
                    var newViewport = Viewport.Create(doc, NewSheet.Id, NewView.Id, XYZ.Zero);
                    newViewport.SetBoxCenter(oldCenter);

                    if (!UseDefaultViewportType)
                        newViewport.ChangeTypeId(oldViewport.GetTypeId());
                }
            }
        }

        /// <summary>
        /// Copies only the chosen sheet's additional revision ids, and only when CopyRevisions is
        /// on.
        /// </summary>
        private void DoCopyRevisions()
        {
            if (CopyRevisions)
                NewSheet.SetAdditionalRevisionIds(ChosenSheet.Sheet.GetAdditionalRevisionIds());
        }

        private void DoCopyParameters()
        {
        }

        /// <summary>
        /// Starts a new timestamp, so each session writes a new file. It then writes the copies and
        /// repeats showing the file and the dialog at least once, until the data is valid or
        /// KeepChecking becomes false.
        /// </summary>
        private void StartOpenTemplate()
        {
            CurrentTime = TimeNow;
            CreateCSV();
            
            var dataChecker = new DataChecker();
            do
            {
                dataChecker = ShowAndUpdateCSV(dataChecker);
            } while (!dataChecker.IsValid && dataChecker.KeepChecking);
        }

        /// <summary>
        /// The first line is a quoted "sep=" hint that tells spreadsheet apps the separator. Blank
        /// names are filled in on the SheetCopies entries themselves, so the file shows the chosen
        /// sheet's name.
        /// </summary>
        private void CreateCSV()
        {
            StringBuilder csv = new StringBuilder();

            csv.AppendLine($"\"sep={Delimiter}\"");
            csv.AppendLine($"{Header1}{Delimiter}{Header2}");

            foreach (MySheet sheet in SheetCopies)
            {
                if (string.IsNullOrWhiteSpace(sheet.Name))
                    sheet.Name = ChosenSheet.Name;

                // One row per copy: number, delimiter, name.
                csv.AppendLine($"{sheet.SheetNumber}{Delimiter}{sheet.Name}");
            }

            // File.Create overwrites any existing file with the same path.
            using (FileStream fs = File.Create(TempPath))
            {
                //Add UTF-8 BOM preamble to byte array of the data. This will tell Excel and other apps that the doc is in UTF-8.
                Byte[] preamble = Encoding.UTF8.GetPreamble();
                fs.Write(preamble, 0, preamble.Length);
                Byte[] content = Encoding.UTF8.GetBytes(csv.ToString());
                fs.Write(content, 0, content.Length);
            }
        }

        /// <summary>
        /// Opens the file in the shell's default app and releases the process handle without
        /// waiting for it. The modal dialog then decides, through dataChecker, whether the file is
        /// read back.
        /// </summary>
        private DataChecker ShowAndUpdateCSV(DataChecker dataChecker)
        {
            ProcessStartInfo psi = new ProcessStartInfo(TempPath) { UseShellExecute = true };
            System.Diagnostics.Process.Start(psi)?.Dispose();
            
            new SheetNamingInfoBox(dataChecker, this).ShowDialog();

            if (dataChecker.KeepChecking)
            {
                return UpdateData();
            }
            return dataChecker;
        }
        
        /// <summary>
        /// Reads each row back into a new list and replaces SheetCopies only when DataChecker
        /// accepts it. Otherwise the earlier copies are kept, and the returned checker drives the
        /// loop.
        /// </summary>
        private DataChecker UpdateData()
        {
            var newSheetCopies = new List<MySheet>();

            using (StreamReader reader = new StreamReader(TempPath))
            {
                // Found in a separate pass over the file, so a file saved with another separator
                // is still split correctly.
                char delimiter = GetDelimiter();

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    var newSplitData = line.Split(delimiter);

                    // Rows with fewer than two fields, such as empty lines, are skipped; fields
                    // after the second are ignored.
                    if (newSplitData.Length < 2)
                        continue;

                    var NewSheetNumber = newSplitData[0].Trim();
                    var NewSheetName = newSplitData[1].Trim();

                    // For example, with chosen sheet "PLAN", the row "A102<tab>PLAN" becomes
                    // number "A102" with a null name.
                    if (NewSheetName == ChosenSheet.Name)
                        NewSheetName = null;

                    // The "sep=" line and the header line split into two fields too, so they have
                    // to be skipped by their content.
                    if (line.Contains("sep=") || line.StartsWith(Header1))
                    {
                        continue;
                    }
                    MySheet newSheetCopy = new MySheet
                    {
                        SheetNumber = NewSheetNumber,
                        Name = NewSheetName
                    };
                    newSheetCopies.Add(newSheetCopy);
                }
            }

            // Gets the chosen sheet and all existing sheets along with the parsed rows, so the
            // copies are checked against them.
            var dataChecker = new DataChecker(ChosenSheet,
                Sheets, newSheetCopies);

            if (dataChecker.IsValid)
            {
                UpdateSheetCopies(newSheetCopies);
            }

            return dataChecker;
        }

        /// <summary>
        /// Returns the character right after Header1 on the header row. If that row reads Header1,
        /// then ';', then Header2, the result is ';'. Falls back to the tab when the header row is
        /// missing or nothing follows Header1.
        /// </summary>
        private char GetDelimiter()
        {
            using (StreamReader reader = new StreamReader(TempPath))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();

                    if (line.StartsWith(Header1))
                    {
                        line = line.Remove(0, Header1.Length);

                        if (line.Length > 0)
                            return line[0];
                        return Delimiter;
                    }
                        
                }
                return Delimiter;
            }
        }

        /// <summary>
        /// Filled by Initialise; ProcessRevision uses the ticked entries.
        /// </summary>
        public ObservableCollection<MyRevision> Revisions
        {
            get { return _revisions; }

            set
            {
                if (Equals(_revisions, value)) return;
                _revisions = value;

                NotifyPropertyChanged(nameof(IsSelectedAllRevisions));
                NotifyPropertyChanged(nameof(Revisions));
            }
        }

        private ObservableCollection<MyRevision> _revisions = new ObservableCollection<MyRevision>();

        /// <summary>
        /// In ProcessRevision, true replaces each ticked sheet's additional revisions, and false
        /// merges into them.
        /// </summary>
        public bool OverrideRevisions
        {
            get { return _overrideRevisions; }
            set
            {
                if (_overrideRevisions == value) return;
                _overrideRevisions = value;
                NotifyPropertyChanged(nameof(OverrideRevisions));
            }
        }

        private bool _overrideRevisions = false;

        /// <summary>
        /// Any single tick can change the select-all state, so it is recomputed on each change.
        /// </summary>
        private void MySheet_IsSelectedChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(IsSelectedAllSheets));
        }

        private void MyRevision_IsSelectedChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(IsSelectedAllRevisions));
        }

        /// <summary>
        /// Tri-state: the value shared by all sheets, or null when they differ or when Sheets is
        /// empty. Setting null only raises the notification; true or false is applied to every
        /// sheet.
        /// </summary>
        public bool? IsSelectedAllSheets
        {
            get
            {
                var selectedStates = Sheets.Select(item => item.IsSelected).Distinct().ToList();
                return selectedStates.Count == 1 ? selectedStates.Single() : default(bool?);
            }
            set
            {
                if (IsSelectedAllSheets == value) return;
                if (value.HasValue)
                {
                    foreach (MySheet sheet in Sheets)
                        sheet.IsSelected = value.Value;
                }
                NotifyPropertyChanged(nameof(IsSelectedAllSheets));
            }
        }


        /// <summary>
        /// Same tri-state rule as IsSelectedAllSheets, applied to Revisions.
        /// </summary>
        public bool? IsSelectedAllRevisions
        {
            get
            {
                var selectedStates = Revisions.Select(item => item.IsSelected).Distinct().ToList();
                return selectedStates.Count == 1 ? selectedStates.Single() : default(bool?);
            }
            set
            {
                if (IsSelectedAllRevisions == value) return;
                if (value.HasValue)
                {
                    foreach (MyRevision revision in Revisions)
                        revision.IsSelected = value.Value;
                }
                NotifyPropertyChanged(nameof(IsSelectedAllRevisions));
            }
        }
        /// <summary>
        /// Kept separately from ChosenSheet; ProcessDuplicate copies ChosenSheet, not this value.
        /// </summary>
        public MySheet SelectedSheet
        {
            get { return _selectedSheet; }
            set
            {
                if (Equals(_selectedSheet, value)) return;
                _selectedSheet = value;
                NotifyPropertyChanged(nameof(SelectedSheet));
            }
        }
        private MySheet _selectedSheet;
    }
}
