using System;
using System.Collections.Generic;
using System.Linq;
using BelviLix.Plugins;
using DalneNex.Connect.Common.Enums;
using RenriRix.Data;

namespace DalneNex.Connect.Common.Models
{
    /// <summary>
    /// A product of a ventilation ceiling: its kind, airflow, length along the ceiling row and system.
    /// </summary>
    public class VentilationCeilingProduct : SelectionToolProduct
    {
        public VentilationCeilingProduct() { }

        /// <summary> The ceiling product of one product the ceiling selection gave. </summary>
        public VentilationCeilingProduct(ProductData data, string manufacturerName)
        {
            ManufacturerName = manufacturerName;
            SelectionToolProductDatas = new SelectionToolProductDataSet { ProductDataList = { data } };
            UserCode = data.AdditionalData?.UserCode;
            Airflow = data.AdditionalData?.VentilationData?.AirFlow ?? 0;
            ProductType = Enum.TryParse(data.DeviceType, true, out CeilingProductType type) && Enum.IsDefined(type) ? type : CeilingProductType.Other;
        }

        public CeilingProductType ProductType { get; set; }
        public double Airflow { get; set; }

        /// <summary> Length of the product along the ceiling row (mm). </summary>
        public double Length { get; set; }

        /// <summary> Width of the product across the ceiling row (mm). </summary>
        public double Width { get; set; }

        public bool CreateInfoText { get; set; }

        public BelviLixProjectSystem System { get; set; }
        public string InfoText { get; set; }
    }

    /// <summary>
    /// The products of one ventilation ceiling selection, placed in a row at the ceiling's top level.
    /// </summary>
    public class VentCeilingProductGroup
    {
        public VentCeilingProductGroup() { }

        public VentCeilingProductGroup(ProductDataSet productDataSet, string manufacturerName)
        {
            ManufacturerName = manufacturerName;
            CeilingProducts = (productDataSet?.ProductDataList ?? new List<ProductData>())
                .Where(p => p != null)
                .Select(p => new VentilationCeilingProduct(p, manufacturerName))
                .ToList();
        }

        public string ManufacturerName { get; set; }
        public List<VentilationCeilingProduct> CeilingProducts { get; set; } = new List<VentilationCeilingProduct>();
        public BelviLixProjectSystem SelectedSystem { get; set; }

        /// <summary> Level of the ceiling's top (mm). </summary>
        public double TopHeightLevel { get; set; }

        public bool AttachProducts { get; set; }
        public bool CreateInfoText { get; set; }
    }

    /// <summary>
    /// What the ceiling selection in the product page starts from: the measured area and the airflows of the selected
    /// devices by kind.
    /// </summary>
    public class VentilationCeilingInputData
    {
        public double AreaLength { get; set; }
        public double AreaWidth { get; set; }
        public double ExtractDevicesAirflow { get; set; }
        public double SupplyDevicesAirflow { get; set; }
        public double OzonatorsAirflow { get; set; }
    }

    /// <summary>
    /// The measured area of a device group (a hood's or a ceiling's).
    /// </summary>
    public class DeviceGroupArea
    {
        public double Length { get; set; }
        public double Width { get; set; }
        public HoodInstallationType InstallationType { get; set; }

        /// <summary> The user wants to pick the existing devices of the area. </summary>
        public bool SelectProducts { get; set; }
    }

    /// <summary>
    /// A distribution box to insert: its product, system and height levels. Status tells whether it can be inserted.
    /// </summary>
    public class DistributionBoxModel : System.ComponentModel.INotifyPropertyChanged
    {
        private BelviLixProjectSystem belviLixSystem;
        private double bottomLevel;
        private double topLevel;

        public DistributionBoxModel(ProductData data, PluginPlatform platform, List<BelviLixProjectSystem> systems)
        {
            Data = data;
            Platform = platform;
            belviLixSystem = systems?.FirstOrDefault();
            bottomLevel = data?.AdditionalData?.Position?.Height ?? 0;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ProductData Data { get; }
        public PluginPlatform Platform { get; }

        public BelviLixProjectSystem BelviLixSystem
        {
            get => belviLixSystem;
            set { belviLixSystem = value; Changed(nameof(BelviLixSystem)); }
        }

        public double BottomLevel
        {
            get => bottomLevel;
            set { bottomLevel = value; Changed(nameof(BottomLevel)); }
        }

        public double TopLevel
        {
            get => topLevel;
            set { topLevel = value; Changed(nameof(TopLevel)); }
        }

        /// <summary> A system is chosen (Revit can define it later) and the top is not below the bottom. </summary>
        public bool Status => (BelviLixSystem != null || Platform == PluginPlatform.Revit) && (TopLevel == 0 || TopLevel >= BottomLevel);

        private void Changed(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Status)));
        }
    }
}
