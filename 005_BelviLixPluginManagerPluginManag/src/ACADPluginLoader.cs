/*
 * Loads plugin binaries into AutoCAD and refreshes the ribbon that exposes them. It looks up
 * loader paths in the per-user Applications registry branch and falls back to the per-machine
 * branch when the user branch yields nothing. LoadPlugin collects those paths through GetPlugins
 * and SearchPlugins, loads each one as a managed assembly or ARX module according to its
 * extension, and then calls ReloadPartialMenu. The constructor switches the thread's culture to
 * the stored UI language, and Restore puts back the culture recorded when the object was created,
 * so a caller should call Restore once it is done with the loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.PluginManager.PluginManagerWPF.Utils;
using Autodesk.AutoCAD.DatabaseServices;
using BelviLix.PluginManager.PluginManagerLib;

namespace BelviLix.PluginManager.PluginManagerLoaderMcAcad
{
    public class ACADPluginLoader : PluginLoader
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the thread's
        /// culture before the constructor replaces it.
        /// </summary>
        private readonly CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo prevUiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

        public ACADPluginLoader()
        {
            // These static settings are set before any SettingsStorage is created, because the
            // language lookup below is read through them.
            SettingsPluginMgr.Platform = SettingsStorage.Platform.AutoCAD;
            SettingsPluginMgr.Issue = SettingsStorage.Issue.x64_2026;

            SettingsStorage oldSettings = new SettingsStorage();
            int curLang = oldSettings.GetUILanguage("SOFTWARE\\Welvidor Oy\\BelviLix");
            string langCode = SettingsStorage.GetLanguageCode(curLang);
            // An empty code leaves the culture unchanged, and the empty catch below means an
            // unrecognized code cannot make construction fail.
            if (langCode != string.Empty)
            {
                try
                {
                    var culturePrev = new CultureInfo(langCode);
                    System.Threading.Thread.CurrentThread.CurrentCulture = culturePrev;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = culturePrev;
                }
                catch
                {

                }
            }
        }

        /// <summary>Restores the previously remembered culture and UI culture in the current thread.</summary>
        /// <returns>0</returns>
        public int Restore()
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = prevUiCulture;
            }
            catch (System.Exception)
            {

            }
            return 0;

        }

        /// <summary>
        /// Returns true when lookup and loading complete; any exception from them propagates to the
        /// caller. If no paths are found, nothing is loaded and the menu is not reloaded.
        /// </summary>
        public override bool LoadPlugin(string pluginName, SettingsStorage.PluginStatus pluginStatus)
        {
            bool result = true;
            try
            {
                var pluginsToBeLoaded = GetPlugins(pluginName);
                if (pluginsToBeLoaded != null && pluginsToBeLoaded.Count > 0)
                {
                    foreach (string path in pluginsToBeLoaded)
                    {
                        // Only the Installed status loads files, but the partial menu is still
                        // reloaded for other statuses whenever paths were found.
                        if (pluginStatus == SettingsStorage.PluginStatus.Installed)
                        {
                            // The extension is lowercased, so ".DLL" also matches; files with
                            // other extensions are skipped.
                            if (Path.GetExtension(path).ToLower() == ".dll")
                            {
                                Assembly.LoadFrom(path);
                            }
                            else if (Path.GetExtension(path).ToLower() == ".arx")
                            {
                                SystemObjects.DynamicLinker.LoadModule(path, true, false);
                            }
                        }
                    }
                    // The reload runs once after the loop, so commands from every module just
                    // loaded can appear on the ribbon.
                    ReloadPartialMenu();
                }
            }
            catch (System.Exception ex)
            {
                result = false;
                throw ex;
            }
            return result;
        }

        private void ReloadPartialMenu()
        {
            // Saves the language-switched culture, because Restore below resets the thread to the
            // original culture for the menu work; the finally block puts the switched culture
            // back.
            CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            CultureInfo prevUiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            Restore();
            try
            {
                // MENUNAME gives the main customization file's base name. If it is null, the
                // result is just ".cuix".
                string workspace = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME")?.ToString() + ".cuix";
                var customization = new Autodesk.AutoCAD.Customization.CustomizationSection(workspace, false);
                Autodesk.AutoCAD.Customization.PartialCuiFileCollection cuis = customization.PartialCuiFiles;
                string customCuiFile = string.Empty;
                string pathCui = string.Empty;
                for (int i = 0; i < cuis.Count; i++)
                {
                    pathCui = cuis[i];
                    // Partial files that no longer exist on disk are skipped.
                    if (File.Exists(pathCui))
                    {
                        var customCui = new Autodesk.AutoCAD.Customization.CustomizationSection(pathCui, false);
                        Autodesk.AutoCAD.Customization.RibbonRoot ribbonRoot = customCui.MenuGroup.RibbonRoot;
                        // Only partial menus that define a tab with this alias are unloaded and
                        // reloaded; all others stay untouched.
                        Autodesk.AutoCAD.Customization.RibbonTabSource ribbonTabSource = ribbonRoot.FindTabWithAlias("ID_MAGIPLUGINS");
                        if (ribbonTabSource != null)
                        {
                            Autodesk.AutoCAD.ApplicationServices.Application.UnloadPartialMenu(pathCui);
                            Autodesk.AutoCAD.ApplicationServices.Application.LoadPartialMenu(pathCui);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = prevUiCulture;
            }
        }

        private List<string> GetPlugins(string pluginName)
        {
            // Only the first token before a space or underscore is matched. For example,
            // "Tools_Extra 3" becomes "Tools".
            string plugin = pluginName.Split(new[] { ' ', '_' }).FirstOrDefault();
            string rootKeyUser = HostApplicationServices.Current.UserRegistryProductRootKey + @"\Applications\";
            var paths = SearchPlugins(Microsoft.Win32.Registry.CurrentUser, rootKeyUser, plugin);

            // The machine-wide branch is consulted only when the user branch returns nothing.
            if (paths == null || paths.Count() == 0)
            {
                string rootKeyMachine = HostApplicationServices.Current.MachineRegistryProductRootKey + @"\Applications\";
                paths = SearchPlugins(Microsoft.Win32.Registry.LocalMachine, rootKeyMachine, plugin);
            }

            return paths;
        }

        /// <summary>
        /// For each application subkey, pairs every value name with its data. A subkey is kept when
        /// a value whose name contains "loader" or "description" has data containing the plugin
        /// name, compared case-insensitively. The kept subkey's "loader" value is returned.
        /// Distinct removes the duplicate that arises when both the loader and the description
        /// value match for the same subkey.
        /// </summary>
        private List<string> SearchPlugins(RegistryKey key, string rootKey, string plugin)
        {
            RegistryKey root = key.OpenSubKey(rootKey, false);

            var paths = WinRegistryKey.GetSubKeys(root).
                                        SelectMany(k => k.GetValueNames(), (k, v) => new { k, v }).
                                        Select(e => new { e, value = e.k.GetValue(e.v).ToString() })
                                        .Where(e => (e.e.v.ToLower().Contains("loader") ||
                                        e.e.v.ToLower().Contains("description")) &&
                                        e.value.ToLower().Contains(plugin.ToLower()))
                                        .Select(e => new { loader = e.e.k.GetValue("loader").ToString() })
                                        .Distinct()
                                        .Select(t => t.loader.ToString())
                                      .ToList();
            return paths;
        }
    }
}
