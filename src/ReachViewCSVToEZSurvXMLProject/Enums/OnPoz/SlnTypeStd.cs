namespace Torvoza.ReachViewCSVToEZSurvXMLProject.Enums.OnPoz
{
    /// <summary>
    /// Solution type of a point; the number is what the OnPozId attribute of the XML carries.
    /// </summary>
    public enum SlnTypeStd
    {
        NO_SOLUTION     = 0,
        SINGLE          = 1,
        DIFFERENTIAL    = 2
    }
}
