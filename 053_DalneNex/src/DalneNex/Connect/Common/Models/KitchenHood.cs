using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins;
using BelviLix.Plugins.MagiDefines;
using DalneNex.Connect.Common.Enums;
using RenriRix.Data;

namespace DalneNex.Connect.Common.Models
{
    /// <summary>
    /// A kitchen hood from the hood selection: the hood product and its extract/supply devices with their airflows, the
    /// systems it joins and its height levels.
    /// </summary>
    public class KitchenHood : SelectionToolProduct, System.ComponentModel.INotifyPropertyChanged
    {
        private List<BelviLixProjectSystem> systems;
        private BelviLixProjectSystem selectedExtractSystem;
        private BelviLixProjectSystem selectedSupplySystem;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public KitchenHood() { }

        /// <summary>
        /// The hood of a hood selection: the product without a device type is the hood (else the first), the products of
        /// type Extract/Supply are its devices with their airflows.
        /// </summary>
        public KitchenHood(ProductDataSet productDataSet, List<BelviLixProjectSystem> systems, string manufacturerName)
        {
            ManufacturerName = manufacturerName;
            SelectionToolProductDatas = new SelectionToolProductDataSet(productDataSet);
            Init(false);
            Systems = systems;
        }

        public string ProductCode { get; set; }
        public Dictionary<string, double> QmodelParams { get; set; } = new Dictionary<string, double>();
        public HoodInstallationType InstallationType { get; set; }
        public string StoredEditData { get; set; }
        public List<HoodDevice> Devices { get; set; } = new List<HoodDevice>();

        /// <summary> Installation height of the hood's bottom (mm). </summary>
        public int InstallationHeight { get; set; }

        /// <summary> The hood's own height (mm). </summary>
        public int Height { get; set; }

        public int BottomLevelOfTheHood { get; set; }
        public int TopLevelOfTheHood { get; set; }
        public string SelectedLevel { get; set; }

        public bool IncludesSupplyDevice => Devices != null && Devices.Any(d => d.DeviceType == HoodDeviceType.Supply);

        public double ExtractAirflow => Devices?.Where(d => d.DeviceType == HoodDeviceType.Extract).Sum(d => d.Airflow) ?? 0;
        public double SupplyAirflow => Devices?.Where(d => d.DeviceType == HoodDeviceType.Supply).Sum(d => d.Airflow) ?? 0;

        /// <summary> The project's systems; the extract and supply systems are chosen from them. </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<BelviLixProjectSystem> Systems
        {
            get => systems;
            set
            {
                systems = value;
                ExtractSystems = value?.Where(s => s.SystemTypeID == EWA_SystemType.Extract).ToList();
                SupplySystems = value?.Where(s => s.SystemTypeID == EWA_SystemType.Supply).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<BelviLixProjectSystem> ExtractSystems { get; private set; }

        [Newtonsoft.Json.JsonIgnore]
        public List<BelviLixProjectSystem> SupplySystems { get; private set; }

        public BelviLixProjectSystem SelectedExtractSystem
        {
            get => selectedExtractSystem;
            set { selectedExtractSystem = value; OnPropertyChanged(nameof(SelectedExtractSystem)); }
        }

        public BelviLixProjectSystem SelectedSupplySystem
        {
            get => selectedSupplySystem;
            set { selectedSupplySystem = value; OnPropertyChanged(nameof(SelectedSupplySystem)); }
        }

        public string ExtractSystemID => SelectedExtractSystem?.ID ?? string.Empty;
        public string SupplySystemID => SelectedSupplySystem?.ID ?? string.Empty;

        /// <summary>
        /// Reads the hood and its devices from its product data. An import keeps the levels it was exported with; a new
        /// hood starts from its installation height.
        /// </summary>
        public void Init(bool isImport)
        {
            var list = SelectionToolProductDatas?.ProductDataList ?? new List<ProductData>();
            var hood = list.FirstOrDefault(p => p != null && ParseDeviceType(p.DeviceType) == null) ?? list.FirstOrDefault();
            if (hood == null)
                return;

            ProductCode = hood.ProductCode;
            UserCode ??= hood.AdditionalData?.UserCode;
            if (!isImport)
            {
                InstallationHeight = (int)Math.Round(hood.AdditionalData?.Position?.Height ?? 0);
                BottomLevelOfTheHood = 0;
                TopLevelOfTheHood = 0;
            }
            Devices = list.Where(p => p != null && ParseDeviceType(p.DeviceType) != null)
                .Select(p => new HoodDevice
                {
                    ProductCode = p.ProductCode,
                    DeviceType = ParseDeviceType(p.DeviceType).Value,
                    Airflow = p.AdditionalData?.VentilationData?.AirFlow ?? 0,
                    SystemId = p.AdditionalData?.VentilationData?.SystemData?.Id
                }).ToList();
        }

        /// <summary>
        /// True when the edited hood is the same hood with the same devices (its values can be updated in place); false
        /// when it must be replaced.
        /// </summary>
        public bool Compare(KitchenHood other)
        {
            if (other == null || other.ProductCode != ProductCode || other.InstallationType != InstallationType)
                return false;
            var mine = (Devices ?? new List<HoodDevice>()).Select(d => (d.ProductCode, d.DeviceType)).OrderBy(d => d.ProductCode).ThenBy(d => d.DeviceType);
            var theirs = (other.Devices ?? new List<HoodDevice>()).Select(d => (d.ProductCode, d.DeviceType)).OrderBy(d => d.ProductCode).ThenBy(d => d.DeviceType);
            return mine.SequenceEqual(theirs);
        }

        private static HoodDeviceType? ParseDeviceType(string deviceType) =>
            Enum.TryParse(deviceType, true, out HoodDeviceType type) && Enum.IsDefined(type) ? type : null;

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// An extract or supply device of a hood and its airflow.
    /// </summary>
    public class HoodDevice
    {
        public string ProductCode { get; set; }
        public HoodDeviceType DeviceType { get; set; }
        public double Airflow { get; set; }
        public string SystemId { get; set; }
    }

    /// <summary>
    /// What the hood edit in the product page starts from.
    /// </summary>
    public class HoodEditData
    {
        public string ProductCode { get; set; }
        public Dictionary<string, double> QmodelParams { get; set; }
        public double ExtractAirflow { get; set; }
        public double SupplyAirflow { get; set; }
        public int InstallationType { get; set; }
        public string StoredEditData { get; set; }
    }
}
