/*
 * Drives the settings dialog the way a host does, through the static CSimpleInterface calls, and
 * exercises the root-relative path rules of CPaths underneath it. The constructor builds two
 * identical data roots in a unique temp folder, each with a Dbs folder, an Hpv/Sym folder and an
 * empty export.ini, and Dispose removes the whole tree. The modal dialog is closed by clicking OK
 * from its Shown event. The advanced paths form is shown and then closed so that it stores its
 * edits. The last test calls the path object directly to check rebasing and validation.
 */
using System.IO;
using System.Windows.Forms;
using PelviNix;
using Xunit;

namespace PelviNix.Tests
{
    /// <summary>
    /// The user settings dialog as a host drives it through CSimpleInterface, and the path rules under it.
    /// </summary>
    public class SettingsDialogTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder tree.
        /// </summary>
        private readonly string _tmp = Path.Combine(Path.GetTempPath(), "pelvinix-" + Guid.NewGuid().ToString("N"));
        private readonly string _root1, _root2;

        public SettingsDialogTests()
        {
            _root1 = Path.Combine(_tmp, "data1");
            _root2 = Path.Combine(_tmp, "data2");
            foreach (var root in new[] { _root1, _root2 })
            {
                Directory.CreateDirectory(Path.Combine(root, "Dbs"));
                Directory.CreateDirectory(Path.Combine(root, "Hpv", "Sym"));
                // An empty file is enough here, because the path checks only need something that
                // exists as a file.
                File.WriteAllText(Path.Combine(root, "export.ini"), "");
            }
        }

        public void Dispose()
        {
            // The recursive delete removes both roots and everything created under them.
            Directory.Delete(_tmp, true);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all nested controls, and Single fails if the name is missing or
            // used twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void StartDialog_Ok_ReturnsZeroAndHandsBackTheEditedSettings()
        {
            // Languages are keyed by id, so Language = 7 below selects "Deutsch"; the second list
            // supplies the online database locations, "Asia" among them.
            CSimpleInterface.InitDialog(new Dictionary<int, string> { { 1, "English" }, { 7, "Deutsch" } },
                new List<string> { "Europe", "Asia" });
            var settings = new SettingsParams { Language = 7, OnlineProductDbLocationDesc = "Asia", UserInterfaceStyle = RibbonStyle.Classic };
            settings.Paths.SetRootPath(_root1);
            settings.Paths.SetPath(ePaths.LocalProductDbs, Path.Combine(_root1, "Dbs"));

            // The test relies on StartDialog showing this same shared form, so the Shown handler
            // attached here fires on the dialog.
            var form = MainFrm.GetInstance();
            // BeginInvoke queues the click until the Shown handler has returned, so OK is pressed
            // while the modal message loop is already running.
            EventHandler pressOk = (s, e) => form.BeginInvoke((Action)(() => Find<Button>(form, "OkBtn").PerformClick()));
            form.Shown += pressOk;
            int result;
            try
            {
                result = CSimpleInterface.StartDialog(settings);
            }
            finally
            {
                // The handler is removed in finally because the form is shared; a leftover handler
                // would press OK in any later dialog.
                form.Shown -= pressOk;
            }

            Assert.Equal(0, result);
            var back = CSimpleInterface.GetParams();
            Assert.Equal(7, back.Language);
            Assert.Equal("Asia", back.OnlineProductDbLocationDesc);
            // Classic goes in but Modern comes back, so the returned style differs from the one
            // passed to StartDialog.
            Assert.Equal(RibbonStyle.Modern, back.UserInterfaceStyle);
            Assert.False(back.ReloadUIOnStartUp);
            Assert.Equal("BelviLix User Settings", form.Text);
            // The product database box shows the path relative to the root; OK turns it back into the full path.
            Assert.Equal(Path.DirectorySeparatorChar + "Dbs", Find<TextBox>(form, "ProdDbFolderTxtBx").Text);
            Assert.Equal(Path.Combine(_root1, "Dbs"), back.Paths.GetPath(ePaths.LocalProductDbs));
        }

        [Fact]
        public void AdvancedDialog_ShowsSixteenRootRelativePaths_AndStoresEditsOnClose()
        {
            var settings = new SettingsParams();
            settings.Paths.SetRootPath(_root1);
            settings.Paths.SetPath(ePaths.Hpv2dSymbols, Path.Combine(_root1, "Hpv", "Sym"));
            MainFrm.GetInstance().Params = settings;

            using (var frm = new PathsFrm(settings.Paths))
            {
                // Each path row is found through its PathTxtBx text box, whose parent is the
                // PathUC row, and the form is expected to build 16 such rows.
                var rows = frm.Controls.Find("PathTxtBx", true).Select(t => (PathUC)t.Parent).ToList();
                Assert.Equal(16, rows.Count);
                var hpvSymbols = rows.Single(r => r.PathId == ePaths.Hpv2dSymbols);
                // Hpv2dSymbols, set to data1/Hpv/Sym, is displayed relative to the root as the
                // separator followed by Hpv/Sym.
                Assert.Equal(Path.Combine(Path.DirectorySeparatorChar + "Hpv", "Sym"), hpvSymbols.Path);

                var export = rows.Single(r => r.PathId == ePaths.HpvExportConfigurations);
                export.Controls["PathTxtBx"].Text = Path.DirectorySeparatorChar + "export.ini";
                // Close raises the closing events only for a form whose window exists, so the form
                // is shown first; the edited path is stored on close.
                frm.Show();
                frm.Close();
            }

            Assert.Equal(Path.Combine(_root1, "export.ini"), settings.Paths.GetPath(ePaths.HpvExportConfigurations));
        }

        [Fact]
        public void Paths_RootChangeRebasesPaths_AndValidationFollowsSelectionMode()
        {
            var paths = new SettingsParams().Paths;
            Assert.True(paths.SetRootPath(_root1));
            Assert.True(paths.SetPath(ePaths.Hpv2dSymbols, Path.Combine(_root1, "Hpv", "Sym")));
            Assert.True(paths.SetPath(ePaths.HpvExportConfigurations, Path.Combine(_root1, "export.ini")));

            // Moving the root from data1 to data2 keeps each path's relative part, so
            // data1/export.ini becomes data2/export.ini.
            Assert.True(paths.SetRootPath(_root2));
            Assert.Equal(Path.Combine(_root2, "Hpv", "Sym"), paths.GetPath(ePaths.Hpv2dSymbols));
            Assert.Equal(Path.Combine(_root2, "export.ini"), paths.GetPath(ePaths.HpvExportConfigurations));
            // The LocalData path displays as the root itself.
            Assert.Equal(_root2, paths.GetDisplayPath(ePaths.LocalData));

            // A folder where a file is wanted, a file where a folder is wanted, and a missing root are refused.
            Assert.False(paths.SetPath(ePaths.HpvExportConfigurations, Path.Combine(_root2, "Hpv")));
            Assert.False(paths.SetPath(ePaths.Hpv2dSymbols, Path.Combine(_root2, "export.ini")));
            // Refused calls leave the stored values unchanged, as the next two asserts confirm.
            Assert.False(paths.SetRootPath(Path.Combine(_tmp, "missing")));
            Assert.Equal(Path.Combine(_root2, "export.ini"), paths.GetPath(ePaths.HpvExportConfigurations));
            Assert.Equal(_root2, paths.GetRootPath());

            // Unknown ids fall back to the Invalid definition and are not stored.
            Assert.Equal(ePaths.Invalid, CPaths.GetPathDefinition((ePaths)999).ID);
            Assert.False(paths.SetPath((ePaths)999, _root2));
        }
    }
}
