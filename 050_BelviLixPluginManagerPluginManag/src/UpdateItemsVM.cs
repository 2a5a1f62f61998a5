/*
 * A view model that drives the plugin update window: it checks for available plugin installs and
 * updates, lists them grouped by type, and downloads, installs and loads a chosen plugin.
 * CheckUpdates wraps LoadAvailablePlugins and LoadPluginUpdates, which fill PluginUpdates and
 * rebuild the bound Plugins view while a separate status window is shown. DownloadPlugin runs a
 * Downloader with this object as its progress listener, reports through UpdateResultDialog, and
 * then either opens the saved file in Explorer or calls UpdateActiveView to re-check and reselect
 * the item. The progress bar and the status window are changed through dispatcher-invoked SetValue
 * delegates bound in the constructor, so the constructor must run before any of these paths.
 * SettingsStorage is never assigned here and must be set before CheckUpdates or DownloadPlugin is
 * called.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Win32;
using BelviLix.PluginManager.PluginManagerLib;
using BelviLix.PluginManager.PluginManagerWPF.Models;
using BelviLix.PluginManager.PluginManagerWPF.Utils;
using BelviLix.PluginManager.PluginManagerWPF.Views;

namespace BelviLix.PluginManager.PluginManagerWPF.ViewModels
{
    public class UpdateItemsVM : VMBase, IDownloadProgressListener
    {
        #region private fields

        /// <summary>
        /// Owning window whose progress bar, plugin grid and enabled state this view model changes
        /// directly.
        /// </summary>
        private UpdateItemsWPF updateItemsWPF;

        /// <summary>
        /// Installs and loads plugins after a download; used only on the install path.
        /// </summary>
        private PluginLoader pluginLoader;

        private UpdateCheckInProgressWPF updateCheckInProgress; // Dialog shown when checking updates

        private UpdateProgressBarDelegate updatePbDelegate; // Delegate to control progressbar in another thread 

        private UpdateWindowDelegate updateWinDelegate; // Delegate to control update status windows label and visibility

        private UpdateWindowDelegate updateWinLabelDelegate; // Delegate to control update status windows label and visibility

        /// <summary>
        /// Matches DependencyObject.SetValue, so the bar's SetValue method can be invoked through
        /// the dispatcher with a property and a value.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);

        /// <summary>
        /// Same shape as the progress delegate, bound both to the status window itself and to its
        /// label.
        /// </summary>
        private delegate void UpdateWindowDelegate(DependencyProperty dp, object value);

        #endregion private fields

        #region public properties and methods

        /// <summary>
        /// Binds the delegates to SetValue on the progress bar, the status window and its label, so
        /// later dispatcher calls only pass a dependency property and a value. The status window is
        /// created once, hidden, and reused by every update check.
        /// </summary>
        public UpdateItemsVM(UpdateItemsWPF updateItemsWPF, PluginLoader pluginLoader)
        {
            this.updateItemsWPF = updateItemsWPF;
            this.pluginLoader = pluginLoader;
            PluginUpdates = new PluginUpdates();
            Settings = new CRelayCommand(param => SettingsExecute());
            updatePbDelegate = this.updateItemsWPF.LoadingProgressBar.SetValue;
            updateCheckInProgress = new UpdateCheckInProgressWPF();
            updateCheckInProgress.Visibility = Visibility.Hidden;
            updateWinLabelDelegate = updateCheckInProgress.InProgressLabel.SetValue;
            updateWinDelegate = updateCheckInProgress.SetValue;

            LoadingInProgress = Visibility.Hidden;
            NewsVisible = Visibility.Hidden;
        }

        public CRelayCommand Settings { get; set; }

        public string CurrentSolution { get; set; }

        public SettingsStorage SettingsStorage { get; set; }

        public bool DeleteOldVersions { get; set; }

        public PluginUpdates PluginUpdates { get; set; }

        /// <summary>
        /// This property and those below it are read and written through VMBase helpers keyed by
        /// the property expression.
        /// </summary>
        public bool EnableLocationChange { get => PropertyValue(() => this.EnableLocationChange); set => this.SetPropertyValue(() => this.EnableLocationChange, value); }

        public ICollectionView Plugins { get => PropertyValue(() => this.Plugins); set => this.SetPropertyValue(() => this.Plugins, value); }

        public double LProgressMin { get => PropertyValue(() => this.LProgressMin); set => this.SetPropertyValue(() => this.LProgressMin, value); }

        public double LProgressMax { get => PropertyValue(() => this.LProgressMax); set => this.SetPropertyValue(() => this.LProgressMax, value); }

        public string CurrentlyLoadingLabel { get => PropertyValue(() => this.CurrentlyLoadingLabel); set => this.SetPropertyValue(() => this.CurrentlyLoadingLabel, value); }

        public string RSS1 { get => PropertyValue(() => this.RSS1); set => this.SetPropertyValue(() => this.RSS1, value); }
        public string RSS2 { get => PropertyValue(() => this.RSS2); set => this.SetPropertyValue(() => this.RSS2, value); }
        public string RSS3 { get => PropertyValue(() => this.RSS3); set => this.SetPropertyValue(() => this.RSS3, value); }
        public string RSS4 { get => PropertyValue(() => this.RSS4); set => this.SetPropertyValue(() => this.RSS4, value); }

        public string RSSUri1 { get => PropertyValue(() => this.RSSUri1); set => this.SetPropertyValue(() => this.RSSUri1, value); }
        public string RSSUri2 { get => PropertyValue(() => this.RSSUri2); set => this.SetPropertyValue(() => this.RSSUri2, value); }
        public string RSSUri3 { get => PropertyValue(() => this.RSSUri3); set => this.SetPropertyValue(() => this.RSSUri3, value); }
        public string RSSUri4 { get => PropertyValue(() => this.RSSUri4); set => this.SetPropertyValue(() => this.RSSUri4, value); }

        public string News { get => PropertyValue(() => this.News); set => this.SetPropertyValue(() => this.News, value); }

        public Visibility NewsVisible { get => PropertyValue(() => this.NewsVisible); set => this.SetPropertyValue(() => this.NewsVisible, value); }

        public string BelvilixCom { get => PropertyValue(() => this.BelvilixCom); set => this.SetPropertyValue(() => this.BelvilixCom, value); }

        public Visibility LoadingInProgress { get => PropertyValue(() => this.LoadingInProgress); set => this.SetPropertyValue(() => this.LoadingInProgress, value); }

        public string UsedLanguage { get; set; }

        /// <summary>
        /// Returns 0 when the check succeeds and -1 when it throws; it catches every exception and
        /// shows it in an error dialog. The window is disabled during the check, and the finally
        /// block enables it again on both paths.
        /// </summary>
        public int CheckUpdates()
        {
            try
            {
                EnableButtons(false);
                CurrentSolution = SettingsStorage.PlatformType;
                LoadAvailablePlugins();
                EnableButtons(true);
            }
            catch (Exception Error)
            {
                // Trace stays false unless the current user's registry key exists and its Trace
                // value parses as a boolean; a missing value or unparsable text throws inside the
                // inner try and is ignored.
                bool Trace = false;
                RegistryKey key = Registry.CurrentUser;
                RegistryKey subKey = key.OpenSubKey("Software\\Welvidor Oy\\Plugin Manager");
                if (subKey != null)
                {
                    try
                    {
                        string tmp = (string)subKey.GetValue("Trace");
                        Trace = Boolean.Parse(tmp);
                    }
                    catch (Exception) { }
                }

                string error = Error.Message;
                string stackTrace = Error.StackTrace;
                string source = Error.Source;
                Exception inEx = Error.InnerException;

                string inEx2 = string.Empty;
                if (inEx != null)
                    inEx2 = inEx.Message;

                ErrorDialogWPF Edialog = new ErrorDialogWPF();
                Edialog.Topmost = true;
                Edialog.AtTextBox.Text = DateTime.Now.ToString("dd.MM.yyyy  HH:mm:ss");
                // With tracing on, the dialog shows the message, stack trace, source and inner
                // exception message separated by blank lines; otherwise it shows only the message.
                if (Trace)
                {
                    Edialog.MessagetextBlock.Text = error + "\r\n" + "\n" + stackTrace + "\r\n" + "\n" +
                            source + "\r\n" + "\n" + inEx2;
                }
                else
                {
                    Edialog.MessagetextBlock.Text = error;
                }
                Edialog.ShowDialog();

                // The finally block still runs after this return, so the window is enabled again.
                return -1;
            }
            finally
            {
                EnableButtons(true);
            }
            return 0;
        }

        /// <summary>
        /// Disables the window, shows the progress area, downloads the install pack and, for an
        /// install, installs and loads it. It then shows the result and refreshes the list. Success
        /// ends up holding the result of the last step that ran: download, then install failure,
        /// then load.
        /// </summary>
        public void DownloadPlugin(PluginLocalizDisplayModel model)
        {
            bool Success;

            EnableButtons(false);
            Downloader download = new Downloader();
            download.ProgressListener = this;

            CurrentlyLoadingLabel = PluginManagerLib.Properties.Resources.DownloadingPlugin + model.Name;
            LProgressMin = 0;
            // The bar runs from 0 to the pack's file size, cast to int; for a file size of 2500000
            // the maximum is 2500000, and the final CurrentProgressStatus(progressValue) call
            // fills the bar.
            int progressValue = (int)model.PluginLocalizInstallPack.FileSize;
            LProgressMax = progressValue;
            LoadingInProgress = Visibility.Visible;
            NewsVisible = Visibility.Hidden;

            CurrentProgressStatus(0);
            // Showing save file dialog for update packages
            if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
            {
                // Only updates ask for a target folder; the chosen directory replaces
                // SettingsStorage.PluginInstallPath, so the download below and the Explorer call
                // later use it.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog1.FileName = model.PluginLocalizInstallPack.FileName;
                saveFileDialog1.Filter = "Setup (*.msi)|*.msi|Zip-file (*.zip)|*.zip|Setup (*.exe)|*.exe";
                if ((bool)saveFileDialog1.ShowDialog())
                {
                    SettingsStorage.PluginInstallPath = Path.GetDirectoryName(saveFileDialog1.FileName);
                }
                else
                {
                    // User canceled save dialog
                    UpdateActiveView(model.Name);
                    // On cancel nothing is downloaded; UpdateActiveView re-enables the window and
                    // re-checks before this early return.
                    return;
                }
            }

            // The downloader is given the install pack and the current install path; its LastError
            // is what the result dialog shows on failure.
            Success = download.Download(model.PluginLocalizInstallPack, SettingsStorage.PluginInstallPath, false);

            // Install and load the downloaded plugin when installing
            if (model.PluginStatus == SettingsStorage.PluginStatus.Install)
            {
                // Install plugin msi or zip
                if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS)
                {
                    try
                    {
                        CurrentlyLoadingLabel = PluginManagerLib.Properties.Resources.Install + " " + model.Name;
                        CurrentProgressStatus(0);
                        // The install path and file name are joined with no separator between
                        // them, unlike the Explorer path built further down.
                        string downloadFile = string.Format("{0}{1}", SettingsStorage.PluginInstallPath, model.PluginLocalizInstallPack.FileName);
                        model.ErrorCode = pluginLoader.InstallPlugin(downloadFile);
                    }
                    catch (Exception e)
                    {
                        // An exception here is stored as the downloader's LastError, so
                        // UpdateResultDialog reports it the same way as a download error.
                        download.LastError = e.Message;
                        model.ErrorCode = SettingsStorage.ErrorCodes.ERROR_FAULT;
                        Success = false;
                    }
                }

                // Load installed plugin
                if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS)
                {
                    try
                    {
                        // Loading replaces Success with its own result, so a successful download
                        // followed by a failed load is reported as a failure.
                        Success = pluginLoader.LoadPlugin(model.Name, model.PluginStatus);
                    }
                    catch (Exception e)
                    {
                        download.LastError = e.Message;
                        Success = false;
                    }
                }
            }

            // Updating results
            CurrentProgressStatus(progressValue);
            // The result dialog runs while the progress area is still visible; the label,
            // visibility flags and bar are reset only after it returns.
            UpdateResultDialog(Success, model, download.LastError);
            CurrentlyLoadingLabel = String.Empty;
            LoadingInProgress = Visibility.Hidden;
            NewsVisible = Visibility.Visible;
            CurrentProgressStatus(0);

            // Show the saved update package in explorer
            if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
            {
                // For an update, if the saved file exists, Explorer opens with it selected and the
                // update window closes. UpdateActiveView is then skipped.
                string fileName = String.Format("{0}\\{1}", SettingsStorage.PluginInstallPath, model.PluginLocalizInstallPack.FileName);
                if (File.Exists(fileName))
                {
                    Process.Start("explorer.exe", "/select,\"" + String.Format("{0}\\{1}", SettingsStorage.PluginInstallPath, model.PluginLocalizInstallPack.FileName) + "\"");
                    updateItemsWPF.Close();
                    return;
                }
            }
            UpdateActiveView(model.Name);
        }

        /// <summary>
        /// Re-enables the window and rebuilds the plugin list through CheckUpdates, then selects
        /// the last entry whose name matches. For a list A, B, A and the name A, index 2 is
        /// selected. If no entry matches, FindLastIndex gives -1, which clears the grid selection.
        /// </summary>
        public void UpdateActiveView(string modelName)
        {
            EnableButtons(true);
            CheckUpdates();

            // Set selected item to the latest item index on the list with same name
            int index = PluginUpdates.AllPluginDisplayList.FindLastIndex(z => z.Name == modelName);
            updateItemsWPF.pluginGrid.SelectedIndex = index;
            // The layout is updated first so the grid has built rows for the rebuilt list before
            // it scrolls to the selected item.
            updateItemsWPF.pluginGrid.UpdateLayout();
            updateItemsWPF.pluginGrid.ScrollIntoView(updateItemsWPF.pluginGrid.SelectedItem);
        }

        public void ActivateUpdateItems()
        {
            CheckUpdates();
        }

        // Update progressbar status
        public void CurrentProgressStatus(long progressBarValue)
        {
            // The value is set through the window's dispatcher at Background priority. Queued work
            // of higher priority, such as rendering, is therefore processed before the bar
            // changes, and a caller on another thread waits until the value has been set.
            updateItemsWPF.Dispatcher.Invoke(
                         updatePbDelegate,
                         DispatcherPriority.Background,
                         new object[] { RangeBase.ValueProperty, (double)progressBarValue });
        }

        /// <summary>
        /// Picks the news and home page addresses from the two-letter code of the current UI
        /// culture; English and any language not listed share the default case. The RSS feed is
        /// then loaded on a new STA thread that is given this view model.
        /// </summary>
        public void SetUrisForNews()
        {
            CultureInfo c = Thread.CurrentThread.CurrentUICulture;
            UsedLanguage = c.TwoLetterISOLanguageName;
            switch (UsedLanguage)
            {
                case "de":
                    News = "https://www.belvilix.com/de/aktuell/";
                    BelvilixCom = "http://www.belvilix.com/de";
                    break;
                case "fr":
                    News = "https://www.belvilix.com/fr/nouveautes/";
                    BelvilixCom = "http://www.belvilix.com/fr";
                    break;
                case "ru":
                    News = "https://www.belvilix.com/ru/news/";
                    BelvilixCom = "http://www.belvilix.com/ru";
                    break;
                case "zh":
                    News = "https://www.belvilix.com/news/";
                    BelvilixCom = "http://www.belvilix.com/cn";
                    break;
                case "es":
                    News = "https://www.belvilix.com/news/";
                    BelvilixCom = "https://www.belvilix.com/";
                    break;
                case "en":
                default:
                    News = "https://www.belvilix.com/news/";
                    BelvilixCom = "https://www.belvilix.com/";
                    break;
            }

            RSSFeedWorker rssFeedWorker = new RSSFeedWorker(this);
            Thread thread = new Thread(rssFeedWorker.LoadRSSFeed);
            // The worker thread is set to a single-threaded apartment before Start, as the
            // apartment state can only be set before the thread starts.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        #endregion public properties and methods

        #region protected methods

        // Loading plugin updates
        protected void LoadPluginUpdates()
        {
            try
            {
                ShowProgressWindow(PluginManagerLib.Properties.Resources.CheckingPlugins);
                // Locations are set from CurrentSolution, which CheckUpdates copies from
                // SettingsStorage.PlatformType, before the update check runs.
                PluginUpdates.SetProgramAndReadLocations(CurrentSolution);
                PluginUpdates.CheckPluginUpdates();
            }
            finally
            {
                HideProgressWindow();
            }
            SetPluginsList();
        }

        /// <summary>
        /// The plugin row is hidden while the list is rebuilt; if the load throws, the row stays
        /// hidden, because the exception passes on to CheckUpdates' catch block.
        /// </summary>
        protected void LoadAvailablePlugins()
        {
            updateItemsWPF.PluginRow.Visible = false;
            LoadPluginUpdates();
            updateItemsWPF.PluginRow.Visible = true;
        }

        #endregion protected musthods

        #region private methods

        // Update result dialog after downloading or installing plugin
        private void UpdateResultDialog(bool success, PluginLocalizDisplayModel model, string lastError)
        {
            DownloadResultDialogWPF dialog = new DownloadResultDialogWPF();
            dialog.FromTextBox.Text = model.PluginLocalizInstallPack.URL;
            dialog.AtTextBox.Text = DateTime.Now.ToString("dd.MM.yyyy  HH:mm:ss");

            if (success)
            {
                dialog.Title = PluginManagerLib.Properties.Resources.InstallationComplete;
                dialog.Status.Source = EmbeddedImage.GetImageFromResource("StatusAnnotations_Complete_32.png");
                // A required reboot and an exit by the user both count as warnings rather than
                // errors, with the application name as the title.
                if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED || model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT)
                {
                    dialog.Title = PluginManagerLib.Properties.Resources.ApplicationName;
                    dialog.Status.Source = EmbeddedImage.GetImageFromResource("StatusAnnotations_Warning_32.png");
                }

                else if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_FAULT)
                {
                    dialog.Status.Source = EmbeddedImage.GetImageFromResource("StatusAnnotations_Critical_32.png");
                    if (model.PluginStatus == SettingsStorage.PluginStatus.Install)
                    {
                        dialog.Title = PluginManagerLib.Properties.Resources.InstallingCompleteWithErrors;
                    }
                    else
                    {
                        dialog.Title = PluginManagerLib.Properties.Resources.UpdatingCompleteWithErrors;
                    }
                }
                else if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
                {
                    dialog.Title = PluginManagerLib.Properties.Resources.ApplicationName;
                }

                // The message text comes from UpdateResultMessage and follows the same error code
                // and status cases.
                dialog.MessagetextBlock.Text = UpdateResultMessage(model);

                if (model.ErrorCode != SettingsStorage.ErrorCodes.ERROR_SUCCESS || model.PluginStatus == SettingsStorage.PluginStatus.Update)
                {
                    dialog.ShowDialog();
                }
            }
            else
            {
                dialog.Status.Source = EmbeddedImage.GetImageFromResource("StatusAnnotations_Critical_32.png");
                if (model.PluginStatus == SettingsStorage.PluginStatus.Install)
                {
                    dialog.Title = PluginManagerLib.Properties.Resources.InstallingCompleteWithErrors;
                    // The failure message joins the resource text, the plugin name, a period, a
                    // newline and the downloader's last error text.
                    dialog.MessagetextBlock.Text = PluginManagerLib.Properties.Resources.ErrorsWhenInstallingFile + model.PluginLocalizInstallPack.PluginName +
                         ".\n" + lastError;
                }
                else
                {
                    dialog.Title = PluginManagerLib.Properties.Resources.UpdatingCompleteWithErrors;
                    dialog.MessagetextBlock.Text = PluginManagerLib.Properties.Resources.ErrorsWhenUpdatingFile + model.PluginLocalizInstallPack.PluginName +
                         ".\n" + lastError;
                }
                dialog.ShowDialog();
            }
        }

        // Messages in result dialog
        private string UpdateResultMessage(PluginLocalizDisplayModel model)
        {
            string message = model.PluginLocalizInstallPack.PluginName + " " + PluginManagerLib.Properties.Resources.SuccessfulInstalled;

            if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_FAULT)
            {
                if (model.PluginStatus == SettingsStorage.PluginStatus.Install)
                {
                    message = PluginManagerLib.Properties.Resources.ErrorsWhenInstallingFile + model.PluginLocalizInstallPack.PluginName;
                }
                else
                {
                    message = PluginManagerLib.Properties.Resources.ErrorsWhenUpdatingFile + model.PluginLocalizInstallPack.PluginName;
                }
                return message;
            }
            else if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_INSTALL_USEREXIT)
            {
                message = PluginManagerLib.Properties.Resources.Plugin + " " + model.PluginLocalizInstallPack.PluginName;
                message = message + "\n" + PluginManagerLib.Properties.Resources.InstallationProcessInterrupted;
            }
            else if (model.ErrorCode == SettingsStorage.ErrorCodes.ERROR_SUCCESS_REBOOT_REQUIRED)
            {
                message = PluginManagerLib.Properties.Resources.Plugin + " " + model.PluginLocalizInstallPack.PluginName;
                // For a required reboot, installs and updates use different restart texts. For
                // example, an install on MCACA gets NotificationRestartMcAca, and an update on
                // MCACA gets RestartMcAcaBeforeUsingPlugin.
                if (model.PluginStatus == SettingsStorage.PluginStatus.Install)
                {
                    if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCACA)
                    {
                        message = message + "\n" + PluginManagerLib.Properties.Resources.NotificationRestartMcAca;
                    }
                    else if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCREV)
                    {
                        message = message + "\n" + PluginManagerLib.Properties.Resources.NotificationRestartMcRevit;
                    }
                }
                else
                {
                    if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCACA)
                    {
                        message = message + "\n" + PluginManagerLib.Properties.Resources.RestartMcAcaBeforeUsingPlugin;
                    }
                    else if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCREV)
                    {
                        message = message + "\n" + PluginManagerLib.Properties.Resources.RestartMcRevitBeforeUsingPlugin;
                    }
                }
            }
            else if (model.PluginStatus == SettingsStorage.PluginStatus.Update)
            {
                // An update is only saved, not installed here, so the message says the download is
                // ready and adds a restart hint separated by a blank line.
                message = model.PluginLocalizInstallPack.PluginName + " " + PluginManagerLib.Properties.Resources.DownloadReady;

                if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCACA)
                {
                    message = message + "\n\n" + PluginManagerLib.Properties.Resources.RestartAcadBeforePluginUpdate;
                }
                else if (SettingsPluginMgr.Platform == SettingsStorage.Platform.MCREV)
                {
                    message = message + "\n\n" + PluginManagerLib.Properties.Resources.RestartRevitBeforePluginUpdate;
                }
            }
            return message;
        }

        #region UIHandlingMethods

        /// <summary>
        /// Opens the settings window as a modal dialog at a fixed position and passes it this view
        /// model, so it can change this object's settings.
        /// </summary>
        private void SettingsExecute()
        {
            ChangeSettingsWPF settingsWin = new ChangeSettingsWPF(this);
            settingsWin.Left = 350;
            settingsWin.Top = 150;
            settingsWin.Topmost = true;
            settingsWin.ShowDialog();
        }


        /// <summary>
        /// Disabling the whole window blocks every button and the grid at once.
        /// </summary>
        private void EnableButtons(bool enableValue)
        {
            updateItemsWPF.IsEnabled = enableValue;
        }

        // Set Plugins list from model to visible list
        private void SetPluginsList()
        {
            // A new grouped view is built on each refresh, so earlier grouping or selection is not
            // kept; the group key must match the name of a property on the list items.
            this.Plugins = new ListCollectionView(this.PluginUpdates.AllPluginDisplayList);
            this.Plugins.GroupDescriptions.Add(new PropertyGroupDescription("PluginType"));
        }

        // Shows window and updates its status
        private void ShowProgressWindow(String message)
        {
            // The status window is shown without blocking. Its label and visibility are then set
            // at Loaded priority, so the window has been laid out and can render before the long
            // update check starts.
            updateCheckInProgress.Left = 400;
            updateCheckInProgress.Top = 200;
            updateCheckInProgress.Topmost = true;
            updateCheckInProgress.Show();
            updateCheckInProgress.Dispatcher.Invoke(
                    updateWinLabelDelegate,
                    DispatcherPriority.Loaded,
                    new object[] { ContentControl.ContentProperty, message });
            updateCheckInProgress.Dispatcher.Invoke(
                     updateWinDelegate,
                     DispatcherPriority.Loaded,
                     new object[] { UIElement.VisibilityProperty, Visibility.Visible });
        }

        // Hide Window
        private void HideProgressWindow()
        {
            // These calls go through the update window's dispatcher. After hiding, the label is
            // reset to the default checking text for the next time the window is shown.
            updateItemsWPF.Dispatcher.Invoke(
                    updateWinDelegate,
                    DispatcherPriority.Loaded,
                    new object[] { UIElement.VisibilityProperty, Visibility.Hidden });
            updateItemsWPF.Dispatcher.Invoke(
                    updateWinLabelDelegate,
                    DispatcherPriority.Loaded,
                    new object[] { ContentControl.ContentProperty, PluginManagerLib.Properties.Resources.CheckingUpdates });
        }

        #endregion UIHandlingMethods

        #endregion private methods
    }
}
