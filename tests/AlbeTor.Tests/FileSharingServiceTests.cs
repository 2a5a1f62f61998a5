using Xunit;
using AdeskService = AlbeTor.AdeskDesktopConnector.Service;
using MFilesService = AlbeTor.MFiles.Service;
using PwService = AlbeTor.BentleyProjectWise.Service;

namespace AlbeTor.Tests
{
    /// <summary>
    /// The file operations of the three file-sharing services against their stand-ins,
    /// which keep their documents in folders of this machine (set by environment variables).
    /// </summary>
    public class FileSharingServiceTests
    {
        /// <summary>
        /// Path.GetRandomFileName gives a new name on each call, so every call yields a separate
        /// empty folder and sources never share a folder with the workspace under test.
        /// </summary>
        static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "albetor-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void DesktopConnector_LockPropertiesUnlockCreateFolderCopy()
        {
            var root = NewFolder();
            // Set before the first service call, so the service sees this run's folder as its
            // workspace.
            Environment.SetEnvironmentVariable("DESKTOP_CONNECTOR_WORKSPACE", root);
            var project = Path.Combine(root, "Docs", "Project");
            Directory.CreateDirectory(project);
            var drawing = Path.Combine(project, "plan.dwg");
            File.WriteAllText(drawing, "plan");
            var src = Path.Combine(NewFolder(), "detail.dwg");
            File.WriteAllText(src, "detail");

            Assert.True(AdeskService.IsFileInWorkspace(drawing));
            // The source lies in another temporary folder, outside the workspace, so it is
            // expected not to count as a workspace file.
            Assert.False(AdeskService.IsFileInWorkspace(src));
            Assert.True(AdeskService.LockFile(drawing));
            var props = AdeskService.GetFileProperties(drawing);
            Assert.Equal(Autodesk.DesktopConnector.API.LockState.Locked, props.FileLockState);
            Assert.Equal(Environment.UserName, props.LockedBy);
            // The expected drive name is the first folder below the workspace root:
            // root\Docs\Project gives "Docs".
            Assert.Equal("Docs", props.DriveName);
            Assert.Equal("Synced", props.FileLocalState);
            // A file that is already locked is expected to refuse a second lock; after the unlock
            // its state is read back as Unlocked.
            Assert.False(AdeskService.LockFile(drawing));
            Assert.True(AdeskService.UnlockFile(drawing));
            Assert.Equal(Autodesk.DesktopConnector.API.LockState.Unlocked, AdeskService.GetFileProperties(drawing).FileLockState);

            var newFolder = Path.Combine(project, "Details", "2026");
            // Two missing levels (Details\2026) are made in one call, and the path made is
            // returned.
            Assert.Equal(newFolder, AdeskService.CreateDirectoryW(newFolder));
            Assert.True(Directory.Exists(newFolder));
            var copy = Path.Combine(newFolder, "detail.dwg");
            // With the third argument false, the destination is the full file path and that path
            // is returned.
            Assert.Equal(copy, AdeskService.CopyFileW(src, copy, false, true, true));
            Assert.Equal("detail", File.ReadAllText(copy));
            // The search starts from a file path in the new folder and names "DETAIL.dwg", yet the
            // lower-case copy is expected to be found, so the name match ignores case.
            Assert.Equal(copy, AdeskService.FindFileInSpecifiedOrUpperFolders(Path.Combine(newFolder, "x.dwg"), "DETAIL.dwg"));
            // Copied into a folder that does not exist yet: the folder is made and the file keeps its name.
            var laterFolder = Path.Combine(project, "Details", "2027");
            Assert.Equal(Path.Combine(laterFolder, "detail.dwg"), AdeskService.CopyFileW(src, laterFolder, true, true, true));
            Assert.Equal("detail", File.ReadAllText(Path.Combine(laterFolder, "detail.dwg")));
            // A destination outside the workspace is expected to give null.
            Assert.Null(AdeskService.CopyFileW(src, Path.Combine(NewFolder(), "detail.dwg"), false, true, true));
        }

        [Fact]
        public void MFiles_CheckOutPropertiesCheckInCopy()
        {
            var vaults = NewFolder();
            Environment.SetEnvironmentVariable("MFILES_VAULTS", vaults);
            Directory.CreateDirectory(Path.Combine(vaults, "Vault", "Project"));
            File.WriteAllText(Path.Combine(vaults, "Vault", "Project", "plan.dwg"), "plan");
            var src = Path.Combine(NewFolder(), "detail.dwg");
            File.WriteAllText(src, "detail");
            // M-Files shows its vaults on a drive letter; the paths are Windows paths.
            var drawing = @"M:\Vault\Project\plan.dwg";

            Assert.True(MFilesService.FileExists(drawing));
            Assert.True(MFilesService.FilePathExists(@"M:\Vault\Project"));
            Assert.True(MFilesService.CheckOutFile(drawing));
            var props = MFilesService.GetFileProperties(drawing);
            Assert.Equal(MFilesService.FileProperties.CheckoutState.CheckedOutByMe, props.FileCheckoutState);
            Assert.Equal(Environment.UserName, props.CheckedOutBy);
            Assert.Equal("Vault", props.DriveName);
            Assert.True(MFilesService.CheckInFile(drawing));
            // A second check-in of a file no longer checked out is expected to return false.
            Assert.False(MFilesService.CheckInFile(drawing));
            Assert.Equal(MFilesService.FileProperties.CheckoutState.NotCheckedOut, MFilesService.GetFileCheckoutState(drawing));

            // With the third argument true the destination is a folder, so the result is that
            // folder plus the source's file name, and the bytes land under the vaults folder.
            Assert.Equal(@"M:\Vault\Project\detail.dwg", MFilesService.CopyFileW(src, @"M:\Vault\Project", true, true, false));
            Assert.Equal("detail", File.ReadAllText(Path.Combine(vaults, "Vault", "Project", "detail.dwg")));
            Assert.True(MFilesService.FileExists(@"M:\Vault\Project\detail.dwg"));
            // Copying into a vault folder that does not exist gives null here, whereas the Desktop
            // Connector copy into a missing folder makes it.
            Assert.Null(MFilesService.CopyFileW(src, @"M:\Vault\Missing", true, true, false));
            // A folder that already exists is expected to return its own path rather than fail.
            Assert.Equal(@"M:\Vault\Project", MFilesService.CreateDirectoryW(@"M:\Vault\Project"));
        }

        [Fact]
        public void ProjectWise_CheckOutPropertiesCheckInCreateFolderCopy()
        {
            var dataSource = NewFolder();
            var work = NewFolder();
            Environment.SetEnvironmentVariable("PROJECTWISE_DATASOURCE", dataSource);
            Environment.SetEnvironmentVariable("PROJECTWISE_WORKDIR", work);
            Directory.CreateDirectory(Path.Combine(dataSource, "Project"));
            File.WriteAllText(Path.Combine(dataSource, "Project", "plan.dwg"), "plan");
            var src = Path.Combine(NewFolder(), "detail.dwg");
            File.WriteAllText(src, "detail");
            // Only the data source holds plan.dwg at the start; the drawing is named by its path
            // under the work folder, and that path is expected to exist.
            var drawing = Path.Combine(work, "Project", "plan.dwg");

            Assert.True(PwService.IsAvailable());
            Assert.True(PwService.FileExists(drawing));
            Assert.True(PwService.CheckOutFile(drawing));
            var props = PwService.GetFileProperties(drawing);
            Assert.Equal(PwService.FileProperties.CheckoutState.CheckedOutByMe, props.FileCheckoutState);
            Assert.Equal(Environment.UserName, props.CheckedOutBy);
            // The working copy is edited while checked out, so the check-in below must write this
            // text back to the data source.
            File.WriteAllText(drawing, "plan, edited");
            Assert.True(PwService.CheckInFile(drawing));
            Assert.Equal("plan, edited", File.ReadAllText(Path.Combine(dataSource, "Project", "plan.dwg")));
            Assert.Equal(PwService.FileProperties.CheckoutState.NotCheckedOut, PwService.GetFileCheckoutState(drawing));
            Assert.True(PwService.IsFileSynced(drawing));

            var newFolder = Path.Combine(work, "Project", "Details", "2026");
            Assert.Equal(newFolder, PwService.CreateDirectoryW(newFolder));
            // A folder made under the work folder is expected to appear in the data source too.
            Assert.True(Directory.Exists(Path.Combine(dataSource, "Project", "Details", "2026")));
            var copy = Path.Combine(newFolder, "detail.dwg");
            Assert.Equal(copy, PwService.CopyFileW(src, newFolder, true, true, true));
            Assert.Equal("detail", File.ReadAllText(Path.Combine(dataSource, "Project", "Details", "2026", "detail.dwg")));
            Assert.Equal("detail", File.ReadAllText(copy));
            // The same copy a second time, with detail.dwg now in place, is expected to give null.
            Assert.Null(PwService.CopyFileW(src, newFolder, true, true, true));
            // A folder outside the work folder is expected to give null.
            Assert.Null(PwService.CreateDirectoryW(Path.Combine(NewFolder(), "Elsewhere")));
        }
    }
}
