namespace RalteRex.SharedV
{
    /// <summary>What a document screen shows: a new document being entered, or a saved one opened for editing.</summary>
    public enum FormState
    {
        New,
        Edit,
        Add
    }
}
