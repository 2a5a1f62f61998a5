/*
 * View models of the two ventilation ceiling dialogs. Each closes through a CloseWindow delegate
 * that its view assigns, and OK gives true only when a system is selected. The insert model stores
 * nothing of its own: it writes every choice through to the VentCeilingProductGroup, which holds
 * them after the dialog closes. The import model pushes the selected system into each imported
 * product.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BelviLix.Plugins;
using DalneNex.Connect.Common.Models;
using Welvidor.WPFAPI.Utils;
using Welvidor.WPFAPI.ViewModels;

namespace DalneNex.Connect.Common.ViewModels
{
    /// <summary>
    /// The ceiling insert dialog: the products of the selection, the system they join, the ceiling's top level and
    /// whether the products are attached and get info texts.
    /// </summary>
    public class VentilationCeilingProductsViewModel : VMBase
    {
        public VentilationCeilingProductsViewModel(VentCeilingProductGroup productGroup, List<BelviLixProjectSystem> systems)
        {
            ProductGroup = productGroup;
            Systems = systems ?? new List<BelviLixProjectSystem>();
            // A system already on the group is kept; productGroup must not be null, since it is
            // dereferenced here.
            ProductGroup.SelectedSystem ??= Systems.FirstOrDefault();
            // With no systems, OK closes with false, the same result as Cancel.
            OkCommand = new RelayCommand(_ => Close(ProductGroup.SelectedSystem != null));
            CancelCommand = new RelayCommand(_ => Close(false));
        }

        public VentCeilingProductGroup ProductGroup { get; }
        /// <summary>
        /// This is the group's own list, so edits made through the dialog change the group.
        /// </summary>
        public List<VentilationCeilingProduct> Products => ProductGroup.CeilingProducts;
        public List<BelviLixProjectSystem> Systems { get; }

        public BelviLixProjectSystem SelectedSystem
        {
            get => ProductGroup.SelectedSystem;
            set { ProductGroup.SelectedSystem = value; NotifyPropertyChanged(); }
        }

        public double TopHeightLevel
        {
            get => ProductGroup.TopHeightLevel;
            set { ProductGroup.TopHeightLevel = value; NotifyPropertyChanged(); }
        }

        public bool AttachProducts
        {
            get => ProductGroup.AttachProducts;
            set { ProductGroup.AttachProducts = value; NotifyPropertyChanged(); }
        }

        public bool CreateInfoText
        {
            get => ProductGroup.CreateInfoText;
            set { ProductGroup.CreateInfoText = value; NotifyPropertyChanged(); }
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary> Set by the view: closes it with the given result. </summary>
        public System.Action<bool> CloseWindow { get; set; }

        /// <summary>
        /// Until the view sets CloseWindow, both commands do nothing.
        /// </summary>
        private void Close(bool result) => CloseWindow?.Invoke(result);
    }

    /// <summary>
    /// The ceiling import dialog: the imported products and the system they join.
    /// </summary>
    public class VentilationCeilingImportViewModel : VMBase
    {
        private BelviLixProjectSystem selectedSystem;

        public VentilationCeilingImportViewModel(List<VentilationCeilingProduct> products, List<BelviLixProjectSystem> systems)
        {
            Products = products ?? new List<VentilationCeilingProduct>();
            Systems = systems ?? new List<BelviLixProjectSystem>();
            // Preselects the first listed system that some product already uses (compared by ID),
            // otherwise the first system. With systems A (ID 1) and B (ID 2) and a product in
            // system 2, B is chosen. Because this goes through the setter, every product is then
            // assigned B.
            SelectedSystem = Systems.FirstOrDefault(s => Products.Any(p => p.System?.ID == s.ID)) ?? Systems.FirstOrDefault();
            OkCommand = new RelayCommand(_ => CloseWindow?.Invoke(SelectedSystem != null));
            CancelCommand = new RelayCommand(_ => CloseWindow?.Invoke(false));
        }

        public List<VentilationCeilingProduct> Products { get; }
        public List<BelviLixProjectSystem> Systems { get; }

        /// <summary> The system of every imported product. </summary>
        public BelviLixProjectSystem SelectedSystem
        {
            get => selectedSystem;
            set
            {
                selectedSystem = value;
                // The value is assigned even when it is null, so clearing the selection clears
                // every product's system.
                Products.ForEach(p => p.System = value);
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Raises no change notification, unlike SelectedSystem.
        /// </summary>
        public string SelectedLevel { get; set; }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public System.Action<bool> CloseWindow { get; set; }
    }
}
