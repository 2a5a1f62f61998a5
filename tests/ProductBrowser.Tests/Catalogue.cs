/*
 * Creates a temporary product content folder holding two pipe-separated catalogue files, and
 * deletes the folder on Dispose. Each line is one record: a kind (database, group, family or
 * size), an id, a parent id, further fields, a display name and, on families and sizes,
 * semicolon-separated key=value properties. The first file gives one database with three valve
 * families, one of them with two sizes; the second gives one database with a single fan family.
 */
namespace ProductBrowser.Tests;

/// <summary>
/// A local product content folder with two catalogue files (the engine stand-in's text form).
/// </summary>
public sealed class Catalogue : IDisposable
{
    /// <summary>
    /// A fresh Guid in the folder name keeps test classes that run in parallel from sharing a
    /// folder.
    /// </summary>
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "qpb-" + Guid.NewGuid().ToString("N"));

    public Catalogue()
    {
        Directory.CreateDirectory(Folder);
        // Lines are joined with "\n" alone, whatever the platform's own newline is.
        File.WriteAllText(Path.Combine(Folder, "mc_generic_air.qpdcat"), string.Join("\n",
            "# generic air terminals",
            "database|db|||GEN|Generic",
            "group|valves|db|pcIdJetFan||Supply valves",
            "family|KSO|valves||KSO|Supply valve KSO|ma=FIN,SWE;qvmin=5;qvmax=40;dpmin=20;dpmax=120;lpa=25",
            "size|KSO-100|KSO||KSO-100|Supply valve KSO 100|width=100",
            "size|KSO-125|KSO||KSO-125|Supply valve KSO 125|width=125",
            "family|ULA|valves||ULA|Extract valve ULA|ma=FIN;qvmin=50;qvmax=200;dpmin=10;dpmax=60;lpa=35",
            "family|DVA|valves||DVA|Disc valve DVA|ma=SWE;qvmin=2;qvmax=30;dpmin=150;dpmax=300;lpa=30"));
        File.WriteAllText(Path.Combine(Folder, "acme_fans.qpdcat"), string.Join("\n",
            "database|acme|||ACME|Acme",
            "group|fans|acme|pcIdJetFan||Jet fans",
            "family|JF1|fans||JF-1|Jet fan JF-1|ma=FIN;qvmin=100;qvmax=900;dpmin=50;dpmax=400;lpa=55"));
    }

    public void Dispose()
    {
        // The recursive delete removes both catalogue files together with the folder.
        Directory.Delete(Folder, true);
    }
}
