/*
 * Loads the plug-in manager into the CAD host and checks two of its jobs: writing its tab into the
 * main menu file at start-up, and the update flow of checking a server, downloading a package and
 * installing it. A Lazy loads the manager once, after pointing MENUNAME into a temp folder of its
 * own, so the menu file it saves can be reopened with CustomizationSection. The update test builds
 * a site folder holding a zip package and a plugins.xml that lists it, serves that folder with a
 * local update server, and saves settings that point the manager at the server and at a temp
 * install folder. Dispose resets the static settings-file path and deletes the test folder.
 */
using System.IO.Compression;
using Autodesk.AutoCAD.Customization;
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerLoaderMcAcad;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using Xunit;

namespace Plugins.Tests
{
    [Collection("AutoCAD")]
    public class PluginManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temp folder, which Dispose deletes.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("plugins-").FullName;

        public void Dispose()
        {
            // SettingsFile is static, so it is set back to the per-user application-data location;
            // otherwise later code would keep using the deleted test file.
            SettingsStorage.SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Welvidor Oy", "Plugin Manager", "PluginManager.xml");
            Directory.Delete(folder, true);
        }

        // AutoCAD (the stand-in host) loads the plug-in manager once, as NETLOAD does, with the main menu file in a
        // folder of its own.
        private static readonly string menuFolder = Directory.CreateTempSubdirectory("acad-menu-").FullName;
        private static readonly Lazy<bool> loaded = new Lazy<bool>(() =>
        {
            // MENUNAME must be set before the manager loads, because the manager writes into the
            // menu file at start-up.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("MENUNAME", Path.Combine(menuFolder, "acad"));
            AutoCADStandIn.Host.Start();
            AutoCADStandIn.Host.LoadPlugin(typeof(AutoCADPluginManager).Assembly.Location);
            return true;
        });

        // At start the plug-in manager writes the "BelviLix Connect" tab into the main menu file, for every workspace,
        // and saves it.
        [Fact]
        public void Startup_WritesConnectTabIntoMainMenuFile()
        {
            if (OperatingSystem.IsWindows()) return; // there the missing partial menu's warning box would wait for a click
            Assert.True(loaded.Value);

            // The saved file is read from disk rather than from the manager's copy in memory, so
            // the assertions also show that the save happened.
            var saved = new CustomizationSection(Path.Combine(menuFolder, "acad.cuix"), false);
            var tab = saved.MenuGroup.RibbonRoot.FindTabWithAlias("ID_MAGICONNECT");
            Assert.NotNull(tab);
            Assert.Equal(("BELVILIXCONNECT", "BelviLix Connect", "BelviLix Connect"), (tab.Id, tab.Name, tab.Text));
            // Every workspace must list the tab by its id.
            Assert.All(saved.Workspaces, w => Assert.Contains(w.WorkspaceRibbonRoot.WorkspaceTabs, r => r.TabId == "BELVILIXCONNECT"));
            Assert.DoesNotContain(AutoCADStandIn.Host.Transcript, l => l.Contains("Initialize failed"));
        }

        // The plug-in list's update check, download and installer run against the replacement update server,
        // as UpdateItemsVM.CheckUpdates/DownloadPlugin join them (the VM itself needs its WPF window).
        [Fact]
        public void UpdateCheck_DownloadsAndInstallsPlugin_FromUpdateServer()
        {
            // The subfolder names under site must match the path the manager requests, as the URL
            // expected below shows.
            var site = Directory.CreateDirectory(Path.Combine(folder, "site", "AutoCAD", "x64_2026")).FullName;
            var package = Path.Combine(site, "PipeTools.zip");
            using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                // The package holds a version file and the DLL; installing it unpacks it into a
                // folder named after the package.
                using (var w = new StreamWriter(zip.CreateEntry("version.txt").Open())) w.Write("1.2");
                using (var w = new StreamWriter(zip.CreateEntry("PipeTools.dll").Open())) w.Write("plug-in");
            }
            File.WriteAllText(Path.Combine(site, "plugins.xml"),
                $"<Plugins><Plugin Name=\"Pipe Tools\" Type=\"Piping\" Version=\"1.2\" File=\"PipeTools.zip\" Size=\"{new FileInfo(package).Length}\" /></Plugins>");

            // The using declaration disposes the server when the test ends.
            using var server = new PluginUpdateServer.UpdateServer(Path.Combine(folder, "site")) { Log = null };
            SettingsStorage.SettingsFile = Path.Combine(folder, "PluginManager.xml");
            // These settings are saved to the test file first; the SettingsStorage created below
            // reads them back.
            new SettingsStorage { UpdateLocation = server.BaseAddress, PluginInstallPath = Path.Combine(folder, "installed") }.Save();

            var loader = new ACADPluginLoader();
            var settings = new SettingsStorage();
            var updates = new PluginUpdates();
            // The locations for the platform must be set before the update check runs.
            updates.SetProgramAndReadLocations(settings.PlatformType);
            updates.CheckPluginUpdates();

            var model = Assert.Single(updates.AllPluginDisplayList);
            // Nothing is installed yet, so the single listed package has the status Install.
            Assert.Equal(SettingsStorage.PluginStatus.Install, model.PluginStatus);
            Assert.Equal(server.BaseAddress + "AutoCAD/x64_2026/PipeTools.zip", model.PluginLocalizInstallPack.URL);

            var download = new Downloader();
            Assert.True(download.Download(model.PluginLocalizInstallPack, settings.PluginInstallPath, false), download.LastError);
            // InstallPlugin gets the path of the downloaded zip, formed from the install folder
            // and the package's file name.
            var result = loader.InstallPlugin(string.Format("{0}{1}", settings.PluginInstallPath, model.PluginLocalizInstallPack.FileName));

            Assert.Equal(SettingsStorage.ErrorCodes.ERROR_SUCCESS, result);
            Assert.True(File.Exists(Path.Combine(folder, "installed", "PipeTools", "PipeTools.dll")));
            // Reading the locations and checking again after the install turns the status into
            // Installed.
            updates.SetProgramAndReadLocations(settings.PlatformType);
            updates.CheckPluginUpdates();
            Assert.Equal(SettingsStorage.PluginStatus.Installed, updates.AllPluginDisplayList[0].PluginStatus);
            loader.Restore();
        }
    }
}
