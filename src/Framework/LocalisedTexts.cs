namespace Brimeto.Ribbon.Resources
{
    public static class LocalisedTexts
    {
        public const string NoSheetsInstructionDialog = "There are no sheets in this model.";
        public const string NoSheetsContentDialog = "Create a sheet first, then run the command again.";
        public const string NoSheetsLinkDialog = "Only existing sheets can be duplicated.";
        public const string DuplicateSheeetsTransactionName = "Duplicate sheets";
        public const string AddRevisionsTransactionName = "Add revisions to sheets";
        /// <summary>
        /// header1 and header2 form the template's header row, which the template tests expect read
        /// back as "Sheet Number" and "Sheet Name".
        /// </summary>
        public const string header1 = "Sheet Number";
        public const string header2 = "Sheet Name";
    }
}
