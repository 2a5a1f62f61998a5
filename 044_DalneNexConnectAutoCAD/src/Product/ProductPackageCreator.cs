/*
 * Builds one air device package from a product data set. The package takes the user code of the
 * first product, then each product is sorted by class. Supply and extract products are added as
 * air devices and set that side's airflow, system and the package height. A roof inlet product
 * fills the inlet and its user code, and other classes are ignored. Both private helpers cast the
 * product to cloud product data to read its IDs, so every supply, extract or inlet item must be
 * that type.
 */
using RenriRix.Data;
using BelviLix.Plugins.Models.Ventilation;
using RenriRix.Data.Cloud;
using System.Collections.Generic;
using BelviLix.Plugins.Models;
using System.Linq;

namespace DalneNex.Connect.AutoCAD.Product
{
    public static class ProductPackageCreator
    {
        public static AirDevicePackage CreateAirDevicePackage(ProductDataSet productDataSet)
        {
            // First throws on an empty list; the user code comes from the first product whatever
            // its class.
            string userCode = productDataSet.ProductDataList.First().AdditionalData.UserCode;

            AirDevicePackage airDevicePackage = new AirDevicePackage()
            {
                Devices = new List<AirDevice>(),
                UserCode = userCode,
            };

            foreach (ProductData productData in productDataSet.ProductDataList)
            {
                switch (productData.ClassID)
                {
                    case (uint)ClassIds.ProductSupply:
                        {
                            airDevicePackage.Devices.Add(CreateAirDeviceForPackage(productData));
                            // Each supply or extract product overwrites the height, so the last
                            // one in the list sets it.
                            airDevicePackage.HeightLevel = productData.AdditionalData.Position.Height;
                            airDevicePackage.OutdoorAirflow = (double)productData.AdditionalData.VentilationData.AirFlow;
                            airDevicePackage.OutdoorSystemId = productData.AdditionalData.VentilationData.SystemData.Id;
                        }
                        break;
                    case (uint)ClassIds.ProductExtract:
                        {
                            airDevicePackage.Devices.Add(CreateAirDeviceForPackage(productData));
                            airDevicePackage.HeightLevel = productData.AdditionalData.Position.Height;
                            airDevicePackage.ExhaustAirflow = (double)productData.AdditionalData.VentilationData.AirFlow;
                            airDevicePackage.ExhaustSystemId = productData.AdditionalData.VentilationData.SystemData.Id;
                        }
                        break;
                    case ((uint)ClassIds.Roofinlets):
                        {
                            // Only one inlet is kept; a later roof inlet replaces an earlier one.
                            airDevicePackage.Inlet = CreateRoofDuctForPackage(productData);
                            airDevicePackage.InletUserCode = productData.AdditionalData.UserCode;
                        }
                        break;
                }
            }

            return airDevicePackage;
        }

        private static RoofInlet CreateRoofDuctForPackage(ProductData productData)
        {
            // A variant insert is identified by its variant ID, otherwise by its product ID; the
            // cast throws if the data is not cloud product data.
            string id = productData.IsVariantInsert
                ? ((ProductDataCloud)productData).VariantID
                : ((ProductDataCloud)productData).ProductID;

            // Whichever ID is used above, the single variant always carries the variant ID and
            // variant code and is marked selected.
            return new RoofInlet
            {
                ID = id,
                Class = productData.ClassName,
                ProductCodes = new List<ProductCode>
                {
                    new ProductCode
                    {
                        // Each product code list holds one entry, with area set to ALL.
                        Area = "ALL",
                        Value = productData.ProductCode
                    }
                },
                QpdMemoryStream = productData.QpdStream,
                Variant = new AirDeviceVariant
                {
                    ID = ((ProductDataCloud)productData).VariantID,
                    ProductCodes = new List<ProductCode>
                    {
                        new ProductCode
                        {
                            Area = "ALL",
                            Value = productData.VariantCode
                        }
                    },
                    Selected = "1"
                },
                DatabaseExistent = true
            };
        }

        /// <summary>
        /// Builds the same shape as the roof inlet, but with a variant list of one entry that also
        /// carries the product's airflow.
        /// </summary>
        private static AirDevice CreateAirDeviceForPackage(ProductData productData)
        {
            string id = productData.IsVariantInsert ?
                            ((ProductDataCloud)productData).VariantID : ((ProductDataCloud)productData).ProductID;

            AirDevice airDevice = new AirDevice
            {
                ID = id,
                Class = productData.ClassName,
                ProductCodes = new List<ProductCode>
                {
                    new ProductCode
                    {
                        Area = "ALL",
                        Value = productData.ProductCode
                    }
                },
                QpdMemoryStream = productData.QpdStream,
                Variants = new List<AirDeviceVariant>
                {
                    new AirDeviceVariant
                    {
                        ID = ((ProductDataCloud)productData).VariantID,
                        ProductCodes = new List<ProductCode>
                        {
                            new ProductCode
                            {
                                Area = "ALL",
                                Value = productData.VariantCode
                            }
                        },
                        AirFlow = productData.AdditionalData.VentilationData.AirFlow,
                        Selected = "1"
                    }
                },
                DatabaseExistent = true
            };

            return airDevice;
        }
    }
}
