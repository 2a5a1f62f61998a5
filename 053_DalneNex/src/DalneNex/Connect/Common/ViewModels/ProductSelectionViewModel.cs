/*
 * Two WPF dialog view models, one for a distribution box and one for a project system. Each stores
 * a title and the system list, starts with DialogResult false, and wires OK and Cancel relay
 * commands to Continue and Cancel. Both of those call CloseWindow, so the view must assign that
 * delegate before either command runs. On Revit a non-empty system list gets a placeholder entry
 * at the front. ControlVisibility shows extra controls only on AutoCAD.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BelviLix.Plugins;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Models;
using Welvidor.WPFAPI.Utils;
using Welvidor.WPFAPI.ViewModels;

namespace DalneNex.Connect.Common.ViewModels
{
    public class DistributionBoxVM : VMBase
    {
        /// <summary>
        /// True only on AutoCAD; ControlVisibility turns it into Visible or Collapsed.
        /// </summary>
        private bool controlVisibility;
        private PluginPlatform platform;

        public DistributionBoxVM(string title, RenriRix.Data.ProductData distBoxData, 
            PluginPlatform platform, List<BelviLixProjectSystem> systems)
        {
            Title = title;
            this.platform = platform;
            BelviLixSystems = systems;
            DialogResult = false;
            OkButtonEnabled = true;
            OkCommand = new RelayCommand((p) =>
            {
                Continue();
            });

            CancelCommand = new RelayCommand((c) =>
            {
                Cancel();
            });

            controlVisibility = platform == PluginPlatform.AutoCAD;

            // BelviLixSystems holds the caller's list itself, not a copy, so the placeholder added
            // at index 0 also appears in the caller's list. The model built below receives that
            // same list with the placeholder already first.
            if (BelviLixSystems != null && BelviLixSystems.Count() > 0 &&
                                            (platform == PluginPlatform.Revit))
            {
                BelviLixSystems.Insert(0, BelviLixProjectSystem.DummySystem("Can be defined later",
                    BelviLix.Plugins.MagiDefines.EWA_SystemType.__undefined__));
            }

            CurrentDistBox = new DistributionBoxModel(distBoxData, platform, systems);
            // Every property change raised by the model copies its Status into OkButtonEnabled and
            // notifies the view, so the OK button follows the model's validity.
            CurrentDistBox.PropertyChanged += ModelPropertyChanged;
        }

        public DistributionBoxModel CurrentDistBox { get; set; }

        public string Title { get; private set; }

        public List<BelviLixProjectSystem> BelviLixSystems { get; private set; }

        public bool DialogResult { get; private set; }

        public bool OkButtonEnabled { get; private set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public System.Action CloseWindow { get; set; }

        public Visibility ControlVisibility
        {
            get
            {
                return controlVisibility ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A disabled OK still closes the window but leaves DialogResult false. The return value is
        /// true only when OK was enabled at the moment of the call.
        /// </summary>
        public bool Continue()
        {
            if (OkButtonEnabled)
            {
                DialogResult = true;
            }

            CloseWindow();

            return DialogResult;
        }

        /// <summary>
        /// Returns false unless an earlier Continue call already set the result to true.
        /// </summary>
        public bool Cancel()
        {
            CloseWindow();

            return DialogResult;
        }

        private void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OkButtonEnabled = CurrentDistBox.Status;
            NotifyPropertyChanged(nameof(OkButtonEnabled));
        }
    }

    public class SystemSelectionViewModel : VMBase
    {
        private string userCode;
        private PluginPlatform platform;
        private bool controlVisibility;

        public SystemSelectionViewModel(string title, PluginPlatform platform, List<BelviLixProjectSystem> systems)
        {
            Title = title;
            BelviLixSystems = systems;
            DialogResult = false;
            // On Revit OK is enabled from the start; on other platforms it stays disabled until
            // UserCode gets a non-empty value.
            OkButtonEnabled = platform == PluginPlatform.Revit;
            this.platform = platform;
            controlVisibility = this.platform == PluginPlatform.AutoCAD;

            if (BelviLixSystems != null && BelviLixSystems.Count() > 0)
            {
                if (this.platform == PluginPlatform.Revit)
                {
                    BelviLixSystems.Insert(0, BelviLixProjectSystem.DummySystem("Can be defined later",
                        BelviLix.Plugins.MagiDefines.EWA_SystemType.__undefined__));
                }

                // Preselects the first entry, which on Revit is the "Can be defined later"
                // placeholder. BelviLixSystem stays null when the list is null or empty.
                BelviLixSystem = BelviLixSystems.FirstOrDefault();
            }

            OkCommand = new RelayCommand((p) =>
            {
                Continue();
            });

            CancelCommand = new RelayCommand((c) =>
            {
                Cancel();
            });
        }

        public string Title { get; private set; }

        public List<BelviLixProjectSystem> BelviLixSystems { get; private set; }

        public BelviLixProjectSystem BelviLixSystem { get; private set; }

        public Visibility ControlVisibility
        {
            get
            {
                return controlVisibility ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string UserCode
        {
            get { return userCode; }
            set
            {
                userCode = value;
                // Recomputed on every assignment. For example, on AutoCAD "" keeps OK disabled and
                // "A1" enables it, while on Revit OK stays enabled whatever the code is.
                OkButtonEnabled = userCode.Length > 0 || platform == PluginPlatform.Revit;
                NotifyPropertyChanged(nameof(OkButtonEnabled));
            }
        }

        public bool DialogResult { get; private set; }

        public bool OkButtonEnabled { get; private set; }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public System.Action CloseWindow { get; set; }

        public bool Continue()
        {
            if (OkButtonEnabled)
            {
                DialogResult = true;
            }

            CloseWindow();

            return DialogResult;
        }

        public bool Cancel()
        {
            CloseWindow();

            return DialogResult;
        }
    }
}
