/*
 * Runs as an AutoCAD extension that, on load, makes sure a ribbon tab exists in the main
 * customization file, loads a partial menu stored next to the assembly, and subscribes to document
 * activation. The MAGIPLUGINS command opens the update window with a new ACADPluginLoader and
 * restores the thread culture after the window closes. On each document activation, a COM server
 * is asked for the drawing's project file name. Once a name is returned, the command may be
 * started automatically and the handler unsubscribes itself, so this check stops after the first
 * success.
 */
using System;
using System.IO;
using System.Windows;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.Runtime;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using BelviLix.PluginManager.PluginManagerWPF.Views;
using BelviLix.PluginManager.PluginManagerWPF;
using BelviLix.PluginManager.PluginManagerLoaderMcAcad;
using System.Collections.Generic;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using System.Threading;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.PluginManager.PluginManagerWPF.Utils;

namespace BelviLix.PluginManager.PluginManagerLoaderMcAcad
{
    public class AutoCADPluginManager: IExtensionApplication
    {
        public void Initialize()
        {
            // Passing null for the workspaces attaches the tab to every workspace in the main
            // customization file.
            CreateMainRibbonTab("BelviLix Connect",
                                "BelviLix Connect",
                                "BELVILIXCONNECT",
                                "ID_MAGICONNECT",
                                null);

            LoadCui("PluginManager.cuix");
            // The subscription stays active until the handler finds a drawing with a project file.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentBecameCurrent += DocMan_DocumentBecameCurrent;
        }
               
        public void Terminate() 
        {
        }

        [CommandMethod("MAGIPLUGINS")]
        public void InstallBelviLixPlugins()
        {
            var loader = new ACADPluginLoader();
            UpdateItemsWPF frmUpdate = new UpdateItemsWPF(loader);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.ShowModalWindow(Autodesk.AutoCAD.ApplicationServices.Core.Application.MainWindow.Handle, frmUpdate, false);
            // The loader's constructor changed the thread culture, so it is restored once the
            // modal window has closed.
            loader.Restore();
        }

        /// <summary>
        /// Returns true when a tab with the alias already exists or was created and saved. It
        /// returns false only when creation, saving or the menu reload throws. The alias is
        /// uppercased both for the lookup and when it is added, so repeated calls find the existing
        /// tab and do not create a duplicate.
        /// </summary>
        private bool CreateMainRibbonTab(string tabName, string tabTitle, string tabId, string alias, IList<string> workspaces)
        {
            string workspace = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("MENUNAME")?.ToString() + ".cuix";
            var customization = new CustomizationSection(workspace, false);
            Autodesk.AutoCAD.Customization.RibbonRoot ribbonRoot = customization.MenuGroup.RibbonRoot;

            Autodesk.AutoCAD.Customization.RibbonTabSource pluginsTabSource = ribbonRoot.FindTabWithAlias(alias.ToUpper());
            if (pluginsTabSource == null)
            {
                try
                {
                    pluginsTabSource = new Autodesk.AutoCAD.Customization.RibbonTabSource(ribbonRoot);
                    pluginsTabSource.Name = tabName;
                    pluginsTabSource.Id = tabId;
                    pluginsTabSource.Aliases.Add(alias.ToUpper());
                    pluginsTabSource.Text = tabTitle;
                    ribbonRoot.RibbonTabSources.Add(pluginsTabSource);

                    //create reference for every workspace
                    Autodesk.AutoCAD.Customization.WSRibbonTabSourceReference wsRibbonTabSourceRef;
                    // With a list of names, workspaces that cannot be found are skipped without
                    // error.
                    if (workspaces == null)
                    {
                        foreach (Autodesk.AutoCAD.Customization.Workspace workspaceItem in customization.Workspaces)
                        {
                            wsRibbonTabSourceRef = Autodesk.AutoCAD.Customization.WSRibbonTabSourceReference.Create(pluginsTabSource);
                            wsRibbonTabSourceRef.SetParent(workspaceItem.WorkspaceRibbonRoot);
                            workspaceItem.WorkspaceRibbonRoot.WorkspaceTabs.Add(wsRibbonTabSourceRef);
                        }
                    }
                    else
                    {
                        foreach (string workspaceName in workspaces)
                        {
                            Autodesk.AutoCAD.Customization.Workspace workspaceItem = customization.getWorkspace(workspaceName);
                            if (workspaceItem != null)
                            {
                                wsRibbonTabSourceRef = Autodesk.AutoCAD.Customization.WSRibbonTabSourceReference.Create(pluginsTabSource);
                                wsRibbonTabSourceRef.SetParent(workspaceItem.WorkspaceRibbonRoot);
                                workspaceItem.WorkspaceRibbonRoot.WorkspaceTabs.Add(wsRibbonTabSourceRef);
                            }
                        }
                    }

                    // The file is saved and the main menu is reloaded so the new tab shows in the
                    // current session.
                    customization.Save();
                    Autodesk.AutoCAD.ApplicationServices.Application.LoadMainMenu(workspace);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        private void LoadCui(string cuiFile)
        {
            try
            {
                try
                {
                    // CodeBase is converted to a local path so the file is looked up in the folder
                    // that holds this assembly.
                    DirectoryInfo dirInfo = new DirectoryInfo(Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath));
                    string cuiFilePath = string.Format("{0}{1}{2}", dirInfo.FullName, "\\", cuiFile);
                    // A missing file only produces a message; loading is still attempted, and any
                    // exception it throws falls through to the retry below.
                    if (!File.Exists(cuiFilePath)){
                        MessageBox.Show("Cannot find the file " + cuiFile + ".");
                    }
                    Autodesk.AutoCAD.ApplicationServices.Application.UnloadPartialMenu(cuiFilePath);
                    Autodesk.AutoCAD.ApplicationServices.Application.LoadPartialMenu(cuiFilePath);
                }
                catch (System.Exception)
                {
                    // Retries with the bare file name. If this also fails, the outer catch
                    // swallows the error, so start-up continues without the menu.
                    Autodesk.AutoCAD.ApplicationServices.Application.UnloadPartialMenu(cuiFile);
                    Autodesk.AutoCAD.ApplicationServices.Application.LoadPartialMenu(cuiFile);
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void DocMan_DocumentBecameCurrent(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            // A null argument is ignored.
            if (e == null)
                return;

            try
            {
                // Failures here, such as an unregistered ProgID or a failed call, are swallowed,
                // and the handler will try again on the next activation.
                Type belvilixSrvType = Type.GetTypeFromProgID("MagiComSrv.BelviLix");
                MagiComSrv.BelviLix ab = Activator.CreateInstance(belvilixSrvType) as MagiComSrv.BelviLix;
                string resEPJ = string.Empty;
                // A return code of 0 together with a non-empty name means the drawing belongs to a
                // project.
                int ret = ab.getPartAtt("0", "/dwg/epjfilename", out resEPJ);
                if (ret == 0 && !string.IsNullOrEmpty(resEPJ))
                {
                    // Behaviour.AutoStart decides whether the update window should open without
                    // the user asking. When it should, the handler waits five seconds before
                    // running the command.
                    if (Behaviour.AutoStart(SettingsStorage.Platform.AutoCAD, string.Empty))
                    {
                        Thread.Sleep(5000);
                        InstallBelviLixPlugins();
                    }
                    // Unsubscribes as soon as a project file is found, whether or not auto-start
                    // ran. Drawings without a project file leave the subscription in place.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentBecameCurrent -= DocMan_DocumentBecameCurrent;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
