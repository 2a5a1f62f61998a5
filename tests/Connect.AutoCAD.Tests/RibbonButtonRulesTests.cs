/*
 * Checks how ApplyChanges turns configuration feature infos into button state, and how button
 * names map to feature keys and back. NewButton starts every button enabled and visible, so any
 * hidden or disabled result comes from ApplyChanges alone.
 */
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Data;

namespace Connect.AutoCAD.Tests;

/// <summary>
/// The rules by which feature infos from the configuration decide the ribbon buttons (job C1 rests on them).
/// </summary>
public class RibbonButtonRulesTests
{
    private static Button NewButton(string key) => new Button { FeatureKey = key, ButtonText = key, IsEnabled = true, IsVisible = true };

    [Fact]
    public void ApplyChanges_ButtonWithoutInfoIsHidden_InfoDecidesByUserChoiceThenDefault()
    {
        var about = NewButton("DalneNexAbout");
        var help = NewButton("DalneNexHelp");
        var search = NewButton("DalneNexSearch");
        var infos = new List<ConnectFeatureInfo>
        {
            new() { Key = "DalneNexAbout", IsEnabled = true, IsVisible = true, IsEnabledByDefault = true, ManufacturerName = "DalneNex", HelpKey = null },
            new() { Key = "DalneNexHelp", IsEnabled = true, IsVisible = true, IsEnabledByDefault = true, IsEnabledByUser = false, ManufacturerName = "DalneNex" },
        };

        // About has a matching info, Help's IsEnabledByUser false overrides its IsEnabledByDefault
        // true, and Search has no info at all. The panel name is returned through the out
        // parameter and is expected to equal the infos' manufacturer.
        new[] { about, help, search }.ApplyChanges(infos, out string panelName);

        Assert.True(about.IsEnabled && about.IsVisible);
        Assert.Equal("MCCDalneNexAboutButton", about.ButtonName);
        Assert.Equal(ButtonHelpType.None, about.Help.Type);
        Assert.False(help.IsEnabled || help.IsVisible);
        Assert.False(search.IsEnabled || search.IsVisible);
        Assert.Equal("DalneNex", panelName);
    }

    [Fact]
    public void ButtonNames_RoundTripAndRejectForeignNames()
    {
        Assert.Equal("DalneNexReload", ButtonUtils.ButtonNameToFeatureKey(ButtonUtils.FeatureKeyToButtonName("DalneNexReload")));
        // A bare feature key is not a button name, so converting it back must throw.
        Assert.Throws<ArgumentException>(() => ButtonUtils.ButtonNameToFeatureKey("DalneNexReload"));
        Assert.False(ButtonUtils.FeatureKeyMatchesButtonName(null, "MCCButton"));
    }
}
