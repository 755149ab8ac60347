/*
 * Collects naming problems across existing and newly added sheets so a caller can decide whether
 * to proceed. The constructor merges both lists. It then records sheet numbers used more than
 * once, and composed "number - name" strings that contain forbidden characters. IsValid and the
 * Has properties only read those two sets. KeepChecking is a flag that the naming dialog clears
 * when the user stops.
 */
using Autodesk.Revit.DB;
using Brimeto.AuthAPI;
using Brimeto.Ribbon.Utils;
using MaterialDesignExtensions.Controls;
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Brimeto.Ribbon.Sheeets {
    public class DataChecker {
        public DataChecker() {
        }

        public DataChecker(MySheet chosenSheet, IEnumerable<MySheet> existingSheets, IEnumerable<MySheet> newSheets = null) {
            var allSheets = new List<MySheet>();
            allSheets.AddRange(existingSheets);
            if (newSheets != null)
                allSheets.AddRange(newSheets);

            // Blank or whitespace-only numbers are dropped, so several unnumbered sheets never
            // count as duplicates.
            var nonEmptySheetNumbers = allSheets.Select(x => x.SheetNumber).Where(x => !string.IsNullOrWhiteSpace(x));

            // For numbers "A101", "A101" and "A102", the set holds only "A101".
            DuplicatedNames = nonEmptySheetNumbers
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key)
                .ToHashSet();

            // Sheets with no name borrow chosenSheet's name, so a blank-named sheet numbered
            // "A101" is checked as "A101 - " plus that name.
            var sheetNames = allSheets.Select(x => $"{x.SheetNumber} - " + (string.IsNullOrWhiteSpace(x.Name) ? chosenSheet.Name : x.Name));

            foreach (var name in sheetNames) {
                if (InvalidCharacters.IsMatch(name)) {
                    InvalidNames.Add(name);
                }
            }
        }
        public bool KeepChecking { get; set; } = true;

        public HashSet<string> InvalidNames { get; set; } = new HashSet<string>();
        public HashSet<string> DuplicatedNames { get; set; } = new HashSet<string>();

        public bool IsValid {
            get {
                if (InvalidNames.Count + DuplicatedNames.Count == 0) return true;
                else return false;
            }
        }
        public bool HasInvalidNames {
            get {
                if (InvalidNames.Count != 0) return true;
                else return false;
            }
        }
        public bool HasDuplicatedNames {
            get {
                if (DuplicatedNames.Count != 0) return true;
                else return false;
            }
        }

        static Regex InvalidCharacters = new Regex(@"[\\\[\]{};:|<>?`~]");
    }
}
