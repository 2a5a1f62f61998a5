/*
 * Checks how the common module finds and loads domain extensions. DomainExtensionsService reads
 * JSON manifests from a DomainExtensions folder beside the assembly that defines AppServices when
 * it is constructed; its References hold each manifest's id, location and feature key.
 * DomainExtensionsLoadingService then loads the assembly at a reference's location and picks the
 * class whose DomainExtensionsClass attribute matches the id and the requested feature. The two
 * marked classes below share one id and differ in feature and constructor. Tests create and delete
 * the manifest folder themselves, because a folder left behind would change what the next scan
 * finds.
 */
using BelviLix.AutoDesign.AppInterfaces.Attributes;
using BelviLix.AutoDesign.AppInterfaces.Enums;
using BelviLix.AutoDesign.Common.Exceptions;
using BelviLix.AutoDesign.Common.Interfaces.Services;
using BelviLix.AutoDesign.Common.Models;
using BelviLix.AutoDesign.Common.Services;

namespace AutoDesign.Common.Tests;

/// <summary>
/// This class is the one match for its id with the UnderfloorHeating feature, and it has the
/// parameterless constructor the loader needs.
/// </summary>
[DomainExtensionsClass(TestDomainExtension.ExtensionId, DomainFeature.UnderfloorHeating)]
public class TestDomainExtension
{
    /// <summary>
    /// The same id is written into the test manifest and into both attributes, so only the feature
    /// and the constructor tell the two classes apart.
    /// </summary>
    public const string ExtensionId = "3f6c1d0e-0000-4000-8000-000000000001";
}

/// <summary>
/// This class is the only one marked for Radiator, but it has no parameterless constructor, so the
/// loader does not pick it.
/// </summary>
[DomainExtensionsClass(TestDomainExtension.ExtensionId, DomainFeature.Radiator)]
public class TestDomainExtensionWithoutDefaultConstructor
{
    public TestDomainExtensionWithoutDefaultConstructor(int value) { }
}

public class DomainExtensionsTests
{
    public DomainExtensionsTests() => CommonSetup.EnsureInitialized();

    /// <summary>
    /// Resolved again on each use from the container that CommonSetup installed.
    /// </summary>
    private static IAppServices Services => DIContainer.Instance.Resolve<IAppServices>();

    // The manifests are read beside the assembly that defines the IAppServices implementation.
    private static string ManifestFolder => Path.Combine(Path.GetDirectoryName(typeof(AppServices).Assembly.Location)!, "DomainExtensions");

    [Fact]
    public void ManifestBesideTheAssembly_IsFound_AndItsFeatureTypeLoaded()
    {
        // The manifest's location is relative to the install folder (where the common assembly is).
        Directory.CreateDirectory(ManifestFolder);
        // The location is only the assembly's file name, which is resolved against the install
        // folder; the featureKey is the DomainFeature member's name.
        string manifest = Path.Combine(ManifestFolder, "test-extension.json");
        File.WriteAllText(manifest, $$"""
            { "id": "{{TestDomainExtension.ExtensionId}}", "location": "{{Path.GetFileName(typeof(TestDomainExtension).Assembly.Location)}}", "featureKey": "UnderfloorHeating" }
            """);
        try
        {
            // The service reads the manifests when it is constructed, so the folder and file must
            // exist before this line.
            var references = new DomainExtensionsService(Services).References;

            var reference = Assert.Single(references);
            Assert.Equal("UnderfloorHeating", reference.FeatureKey);
            // The scan also logs how many extensions it found.
            Assert.Contains("Domain extensions found (1)", CommonSetup.WaitForLog("Domain extensions found (1)"));

            var loader = new DomainExtensionsLoadingService(Services);
            // The loader matches the reference's id and the UnderfloorHeating feature to the class
            // marked with both.
            Assert.Equal(typeof(TestDomainExtension), loader.LoadDomainFeatureExtensionType(reference, DomainFeature.UnderfloorHeating));
        }
        finally
        {
            // The folder is removed even on failure so the next test starts with no manifests.
            Directory.Delete(ManifestFolder, true);
        }
    }

    [Fact]
    public void BadManifest_FailsTheScan_AndMissingFolderGivesNoReferences()
    {
        // With no folder the scan gives an empty list and logs the missing path instead of
        // throwing.
        Assert.Empty(new DomainExtensionsService(Services).References);
        Assert.Contains($"Domain extension install folder({ManifestFolder}) doesn't exist!", CommonSetup.WaitForLog("install folder("));

        Directory.CreateDirectory(ManifestFolder);
        // Truncated JSON cannot be deserialized, and the scan turns that into an exception.
        File.WriteAllText(Path.Combine(ManifestFolder, "broken.json"), "{ \"id\": ");
        try
        {
            // The failure comes from the constructor, so no service object is made.
            var ex = Assert.Throws<MADException>(() => new DomainExtensionsService(Services));
            Assert.Equal("E_COMMON_DOMAIN_EXTENSION_DESERIALIZATION_FAILED", ex.ErrorCode);
            // FriendlyMessage holds the message template with its "{0}" placeholder still
            // unfilled.
            Assert.Equal("Failed to deserialize domain extensions from plugin manifest JSON string. Error message: {0}", ex.FriendlyMessage);
        }
        finally
        {
            Directory.Delete(ManifestFolder, true);
        }
    }

    [Fact]
    public void LoadingService_NeedsMatchingFeatureIdAndDefaultConstructor()
    {
        var loader = new DomainExtensionsLoadingService(Services);
        // The upper-cased id and a full assembly path test that a reference works without the
        // manifest's relative location and with an id that differs only in case.
        var reference = new DomainExtensionReference { Id = TestDomainExtension.ExtensionId.ToUpperInvariant(), Location = typeof(TestDomainExtension).Assembly.Location };

        // The id is compared ignoring case.
        Assert.True(loader.TryLoadDomainFeatureExtensionType(reference, DomainFeature.UnderfloorHeating, out var type));
        Assert.Equal(typeof(TestDomainExtension), type);

        // The only Radiator class has no parameterless constructor.
        var notFound = Assert.Throws<MADException>(() => loader.LoadDomainFeatureExtensionType(reference, DomainFeature.Radiator));
        Assert.Equal("E_COMMON_DOMAIN_EXTENSION_NOT_FOUND", notFound.ErrorCode);

        // A location with no file makes the assembly load fail, which gives a different error code
        // from a missing class.
        reference.Location = Path.Combine(Path.GetTempPath(), "no-such-extension.dll");
        var loadFailed = Assert.Throws<MADException>(() => loader.LoadDomainFeatureExtensionType(reference, DomainFeature.UnderfloorHeating));
        Assert.Equal("E_COMMON_DOMAIN_EXTENSION_LOADING_FAILED", loadFailed.ErrorCode);
        // The Try form reports the same failure by returning false with a null type instead of
        // throwing.
        Assert.False(loader.TryLoadDomainFeatureExtensionType(reference, DomainFeature.UnderfloorHeating, out var none));
        Assert.Null(none);
    }
}
