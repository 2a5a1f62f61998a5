/*
 * Checks two controller rules: GetViewMethod picks a message view method from the error level and
 * three forcing flags, and ExtractFirstErrorCodeFromMessage reads the error code from a shown
 * resource text, returning null when the text has none.
 */
using RenriRix.Enums;
using RenriRix.Extensions;
using RenriRix.Handlers;

namespace Connect.AutoCAD.Tests;

/// <summary>
/// How the controller decides to show messages, and how error codes are read back from messages.
/// </summary>
public class ErrorRulesTests
{
    /// <summary>
    /// Each row gives the level, forceShow, forceDialog, forceBar and the expected method; for
    /// example, INFO with nothing forced is not shown, while INFO with forceShow and forceBar goes
    /// to the info bar.
    /// </summary>
    [Theory]
    [InlineData(ErrorLevel.INFO, false, false, false, MessageViewMethod.DoNotShow)]
    [InlineData(ErrorLevel.INFO, true, false, true, MessageViewMethod.ForceInfoBar)]
    [InlineData(ErrorLevel.WARNING, false, true, false, MessageViewMethod.ForceDialog)]
    [InlineData(ErrorLevel.ERROR, false, false, true, MessageViewMethod.DefaultForLevel)]
    public void GetViewMethod_FollowsLevelAndForcing(ErrorLevel level, bool forceShow, bool forceDialog, bool forceBar, MessageViewMethod expected)
    {
        Assert.Equal(expected, ErrorHandler.GetViewMethod(level, forceShow, forceDialog, forceBar));
    }

    [Fact]
    public void ErrorCodeShownInMessage_IsExtractedBack()
    {
        string shown = ResourceHandler.GetTextResourceUI(ResourceCode.ErrorZipUnzipFailed, true);

        string code = shown.ExtractFirstErrorCodeFromMessage();

        Assert.Equal(ResourceCode.ErrorZipUnzipFailed.GetErrorCode(), code);
        Assert.Null("no code here".ExtractFirstErrorCodeFromMessage());
        // Capital letters of ordinary words are no code.
        Assert.Equal(code, ("Failed to import. " + shown).ExtractFirstErrorCodeFromMessage());
        Assert.Null("Error without a code".ExtractFirstErrorCodeFromMessage());
    }
}
