namespace RalteRex.SharedV
{
    /// <summary>What a document screen shows: a saved document being browsed (None), a new one being entered, a saved one opened for editing, or a saved one that may not be edited.</summary>
    public enum FormState
    {
        None,
        New,
        Edit,
        Add,
        Saved
    }

    /// <summary>How a screen shows its documents: one document's details.</summary>
    public enum ViewState
    {
        Deiles
    }

    /// <summary>The editions of the program; 0 is the full one.</summary>
    public enum Packages
    {
        LITE = 1
    }
}
