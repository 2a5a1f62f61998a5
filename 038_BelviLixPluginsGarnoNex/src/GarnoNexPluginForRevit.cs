/*
 * Registers a Revit add-in that places one push button on the Add-Ins ribbon tab and, when
 * clicked, launches an external executable located through the registry. The constructor reads a
 * UI language from the registry and applies it to the shared resource strings, so the button
 * texts, tooltips and error messages used later come out in that language. OnStartup finds or
 * creates the panel, converts embedded bitmaps to WPF images and adds the button. Its class name
 * routes clicks to ExecuteGarnoNex, which builds a new instance and calls CommandExecuteGarnoNex.
 * Error paths end in ShowException, a message box titled with the plugin name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using BelviLix.Plugins.GarnoNex.Properties;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace BelviLix.Plugins.GarnoNex
{
    /// <summary>
    /// Add plugin for revit
    /// </summary>
    public class GarnoNexPluginForRevit : IExternalApplication
    {
        /// <summary>
        /// Used as the message box title both here and in ExecuteGarnoNex.
        /// </summary>
        public const string ThisPluginName = "GarnoNex for Revit";

        /// <summary>
        /// Becomes the button's internal name, and its label with underscores turned into spaces,
        /// so "BelviLix_Create" shows as "BelviLix Create".
        /// </summary>
        private const string Revit_Command_Execute_GarnoNex = "BelviLix_Create";
        private const string PluginsRegistrySubKey = "GarnoNex";

        /// <summary>
        /// Holds the current thread's UI culture until the constructor replaces it with the
        /// registry choice.
        /// </summary>
        private CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Frees the GDI bitmap handle that Bitmap.GetHbitmap hands out in ToImageSource;
        /// SetLastError lets Win32Exception report the failure code.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public GarnoNexPluginForRevit()
        {
            var uiLanguage = GetUILanguage($@"SOFTWARE\Welvidor Oy\{PluginsRegistrySubKey}");

            if (!string.IsNullOrEmpty(uiLanguage))
            {
                // A stored value that is not a valid culture name makes CultureInfo throw here,
                // and nothing in the constructor catches it.
                culture = new CultureInfo(uiLanguage);

                // Resources.Culture is static, so this choice affects every later resource lookup,
                // not just this instance.
                Resources.Culture = culture;
            }
        }

        /// <summary>
        /// OnStartup
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Add Plugin Button on ribbon Revit
            try
            {
                var ribbonPanel = GetPluginRibbonPanel(application);
                var assembly = Assembly.GetExecutingAssembly();

                // The className string must match ExecuteGarnoNex's full name, because Revit loads
                // the command class from assembly.Location by that name.
                AddPluginButton(
                  assembly: assembly,
                  panel: ribbonPanel,
                  commandName: Revit_Command_Execute_GarnoNex,
                  className: "BelviLix.Plugins.GarnoNex.ExecuteGarnoNex",
                  largeImage: ToImageSource(new Bitmap(Resources.NEW_Favicon32x32)),
                  image: ToImageSource(new Bitmap(Resources.NEW_Favicon16x16)),
                  toolTip: Resources.ShortDescription,
                  longDescription: Resources.LongDescription,
                  toolTipImage: ToImageSource(new Bitmap(Resources.NEW_belvilix_logo_horizontal_RGB_GREEN))
                );
            }
            catch (Exception ex)
            {
                ShowException(ex, ThisPluginName);
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// OnShutdown
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public virtual Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// CommandExecuteGarnoNex
        /// </summary>
        public void CommandExecuteGarnoNex()
        {
            try
            {
                // A value that is not a string makes this cast throw InvalidCastException, which
                // the catch below turns into a message box.
                var installPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Welvidor Oy\GarnoNex", "Directory", null);
                // With a null path this gives just "\GarnoNex.exe", so the emptiness check below
                // is still needed.
                var exePath = installPath + "\\GarnoNex.exe";

                if (string.IsNullOrEmpty(installPath) || !File.Exists(exePath))
                {
                    ShowException(new Exception(Resources.CannotRunGarnoNex), GarnoNexPluginForRevit.ThisPluginName);
                    return;
                }

                // The path is only checked for existence, and any start failure still lands in the
                // catch.
                System.Diagnostics.Process.Start(exePath, "/mcrev");
            }
            catch (Exception e)
            {
                ShowException(e, GarnoNexPluginForRevit.ThisPluginName);
            }
        }

        /// <summary>
        /// Returns the UI language setted by user. 
        /// If nothing found returns english
        /// </summary>
        /// <param name="registrySubKey"></param>
        /// <returns></returns>
        private string GetUILanguage(string registrySubKey)
        {
            var uiLanguage = "en";

            if (!string.IsNullOrEmpty(registrySubKey))
            {
                // Only a string value counts, because ReadRegistryObject discards values of other
                // registry types. For example, a DWORD stored under InterfaceLng yields null, and
                // the default "en" is kept.
                var uiLanguageStored = ReadRegistryObject<String>(registrySubKey, "InterfaceLng");

                if (!string.IsNullOrEmpty(uiLanguageStored))
                {
                    uiLanguage = uiLanguageStored;
                }
            }

            return uiLanguage;
        }

        /// <summary>
        /// Looks in HKEY_CURRENT_USER first and falls back to HKEY_LOCAL_MACHINE, so a per-user
        /// setting overrides a machine-wide one. Returns default(T) when neither hive has the
        /// subkey or a value of type T. Errors while reading a value are swallowed, but errors from
        /// OpenSubKey are not.
        /// </summary>
        private T ReadRegistryObject<T>(string subKey, string keyName)
        {
            var baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            var tempKey = baseKey.OpenSubKey(subKey);

            if (tempKey != null)
            {
                try
                {
                    var tempValue = tempKey.GetValue(keyName);

                    if (tempValue is T)
                    {
                        return (T)tempValue;
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            tempKey = baseKey.OpenSubKey(subKey);

            if (tempKey != null)
            {
                try
                {
                    var tempValue = tempKey.GetValue(keyName);

                    if (tempValue is T)
                    {
                        return (T)tempValue;
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }

            return default(T);
        }

        private ImageSource ToImageSource(Bitmap bitmap)
        {
            IntPtr hBitmap = bitmap.GetHbitmap();

            ImageSource wpfBitmap = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            // The handle is released only after the WPF bitmap has been created from it. A failed
            // release raises Win32Exception, which reaches OnStartup's catch.
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }

            return wpfBitmap;
        }

        private RibbonPanel GetPluginRibbonPanel(UIControlledApplication application)
        {
            RibbonPanel panel = null;
            try
            {
                // Revit throws ArgumentException when a panel with this name already exists on the
                // tab, for example one made by another add-in sharing it. The catch then reuses
                // that panel.
                panel = application.CreateRibbonPanel(Tab.AddIns, "BelviLix Databases");
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                var panels = application.GetRibbonPanels(Tab.AddIns);
                // The loop has no break, so if several panels match, the last one is used. If none
                // match, null is returned.
                foreach (var p in panels)
                {
                    if (p.Name.Equals("BelviLix Databases"))
                    {
                        panel = p;
                    }
                }
            }

            return panel;
        }

        private void AddPluginButton(Assembly assembly, RibbonPanel panel, string commandName, string className, ImageSource largeImage = null, ImageSource image = null, string toolTip = null, string longDescription = null, ImageSource toolTipImage = null)
        {
            // The same string serves as the internal command name and, with underscores replaced
            // by spaces, as the visible button text.
            PushButton pushButton = panel.AddItem(new PushButtonData(
                commandName,
                commandName.Replace("_", " "),
                assembly.Location,
                className)) as PushButton;

            pushButton.Image = image;
            pushButton.LargeImage = largeImage;
            pushButton.ToolTip = toolTip;
            pushButton.LongDescription = longDescription;
            pushButton.ToolTipImage = toolTipImage;
        }

        private void AddPluginButton(Assembly assembly, SplitButton splitButton, string commandName, string className, ImageSource largeImage = null, ImageSource image = null, string toolTip = null, string longDescription = null, ImageSource toolTipImage = null)
        {
            // Here only the internal name is trimmed, and the label keeps commandName exactly as
            // given.
            PushButtonData pushButtonData = new PushButtonData(commandName.Trim(), commandName, assembly.Location, className);

            pushButtonData.ToolTip = toolTip;
            pushButtonData.LongDescription = longDescription;
            pushButtonData.Image = image;
            pushButtonData.LargeImage = largeImage;
            pushButtonData.ToolTipImage = toolTipImage;

            splitButton.AddPushButton(pushButtonData);
        }

        public void ShowException(Exception ex, string applicationNameVersion)
        {
            // Shows only the exception message, without type or stack trace, and the second
            // argument becomes the window title.
            MessageBox.Show(ex.Message, applicationNameVersion);
        }
    }
}
