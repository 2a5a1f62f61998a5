namespace RenriRix.Enums
{
    /// <summary>
    /// How often the user wants to be asked about plug-in updates.
    /// </summary>
    public enum UpdateChoiceEnum
    {
        Always = 0,
        Weekly,
        Monthly,
        Never,
        NoPrompt,
        Everytime = Always,
        EveryWeek = Weekly,
        EveryMonth = Monthly,
        DoNotCheck = Never
    }
}
