namespace Brimeto.Ribbon.Sheets
{
    /// <summary>
    /// What a copy does with a view placed on the source sheet.
    /// </summary>
    public enum ViewOptions { PlaceSame, PlaceDuplicate, DontPlace }

    /// <summary>
    /// How a view is duplicated when it is placed as a duplicate.
    /// </summary>
    public enum ViewDuplOption { Duplicate, WithDetailing, AsDependent }
}
