/*
 * Places ventilation ceiling products into the drawing through a MagiCOM utility instance.
 * ImportProducts inserts a list at positions the products already carry, while InsertProductGroup
 * starts a layout group at the UCS origin on the ceiling top height and lets the user drag it into
 * place with a jig, either as one chained group or product by product. Magnet inductors go through
 * the inherited CreateOtherPartTypeObject; every other product is first registered in the BelviLix
 * project and then created as an air terminal device. Each created part gets its product stored as
 * JSON in an Xrecord, which needs the inherited settings field set by the public entry point
 * beforehand, and info texts are added last from the parts' positions read back from the drawing.
 */
using Autodesk.AutoCAD.Geometry;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.Models.Ventilation;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Models;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Media3D;
using BelviLix.Plugins.Extensions;

namespace DalneNex.Connect.AutoCAD.Product
{
    public class VentilationCeilingService : ProductCreator
    {
        /// <summary>
        /// Fetched once in the constructor and used for every registration, creation, attribute
        /// read and move.
        /// </summary>
        private MagiComUtils magiCOM;

        /// <summary>
        /// Ventilation ceiling service class constructor
        /// </summary>
        public VentilationCeilingService()
        {
            magiCOM = MagiComUtils.GetMagiComUtilsInstance();
        }

        /// <summary>
        /// Inserts ceiling products to the model space
        /// </summary>
        /// <param name="settings">Application related settings</param>
        /// <param name="products">List of products that need to be imported</param>
        /// <returns>True if all the products were imported successfully</returns>
        public bool ImportProducts(ApplicationSettings settings, List<VentilationCeilingProduct> products)
        {
            // Turns false when any registration fails; that product gets no part, handle or
            // Xrecord, and the loop goes on.
            bool importSuccessfull = true;
            // Must be set before StoreXrecordMetadata, which reads the app name, keys and
            // manufacturer name from it.
            this.settings = settings;

            foreach (VentilationCeilingProduct product in products)
            {
                string handle;
                // Magnet inductors are created as other part types, not through the BelviLix device
                // database, so they skip AddDeviceToBelviLixProject.
                if (product.ProductType == CeilingProductType.RectangularExhaustMagnetInductor ||
                    product.ProductType == CeilingProductType.RectangularSupplyMagnetInductor)
                {
                    // Uses the product's own position and direction and its first selection-tool
                    // data entry.
                    handle = CreateOtherPartTypeObject(product,
                        product.SelectionToolProductDatas[0],
                        product.Position,
                        product.Direction,
                        product.System.ID);
                    product.ObjectHandle = handle;
                    StoreXrecordMetadata(product, handle);
                    continue;
                }

                // Only the first selection-tool data entry is used; the casts below throw if it is
                // not cloud product data.
                ProductData productData = product.SelectionToolProductDatas[0];
                string productID = ((ProductDataCloud)productData).ProductID;
                string variantID = ((ProductDataCloud)productData).VariantID;
                string className = productData.ClassName;
                string userCode = product.UserCode;
                MemoryStream qpdStream = productData.QpdStream;

                // A nonzero return means the device could not be registered; the out value is not
                // used.
                if (magiCOM.AddDeviceToBelviLixProject(qpdStream, className, userCode, productID, variantID, out _) != 0)
                {
                    importSuccessfull = false;
                    continue;
                }
                // Unlike the group paths, the normal comes from the product itself rather than the
                // fixed Z axis.
                handle = magiCOM.CreateAirTerminalDevice(
                    productData.ClassName,
                    product.UserCode,
                    productID,
                    variantID,
                    productData.ClassName.ToClassId().ToTypeDefine(),
                    product.System.ID,
                    product.Position,
                    product.Direction,
                    product.Normal,
                    product.Airflow,
                    90,   // Always at a 90 degree angle for ceiling products.
                    1);

                // The handle is set on the product before the product is serialized into the
                // Xrecord.
                product.ObjectHandle = handle;
                StoreXrecordMetadata(product, handle);
            }

            // The first product's flag decides whether info texts are added for the whole list.
            if (products[0].CreateInfoText)
            {
                AddInfoTexts(products);
            }
            return importSuccessfull;
        }

        /// <summary>
        /// Inserts ceiling products to the model space as per given layout group.
        /// </summary>
        /// <param name="settings">Application related settings</param>
        /// <param name="productGroup">Ceiling product group settings</param>
        /// <returns>True if all the products were imported successfully</returns>
        public bool InsertProductGroup(ApplicationSettings settings, VentCeilingProductGroup productGroup)
        {
            this.settings = settings;
            // Without a loaded BelviLix that meets the given version value, nothing is inserted.
            if (!MagiComUtils.GetMagiComUtilsInstance().IsBelviLixLoaded(20_17_23_00))
            {
                return false;
            }

            // Attached products are chained end to end and jigged as one set; otherwise each
            // product is jigged on its own.
            if (productGroup.AttachProducts)
            {
                return InsertCeilingProductsAsGroup(productGroup);
            }

            return InsertCeilingProductsOneByOne(productGroup);
        }

        /// <summary>
        /// Places products end to end from the UCS origin at the top height, jigs all parts
        /// together from the first part's position, then drops each part back to the top height.
        /// Example: with direction along UCS Y and lengths 1200 then 600, the parts start at Y 0
        /// and Y 1200.
        /// </summary>
        private bool InsertCeilingProductsAsGroup(VentCeilingProductGroup productGroup)
        {
            bool isFirstHandle = true;
            bool success = true;
            string firstHandle = string.Empty;
            AcadHandlesList handles = new AcadHandlesList();
            // Calculate starting point and direction in WCS.
            Point3D position = ACADUtils.TransformByUCS(new Point3D(0, 0, productGroup.TopHeightLevel));
            // The chain runs along the UCS Y axis mapped into WCS.
            Vector3D direction = ACADUtils.TransformByUCS(new Vector3D(0, 1, 0));

            foreach (VentilationCeilingProduct product in productGroup.CeilingProducts)
            {
                ProductData productData = product.SelectionToolProductDatas[0];

                string productId = ((ProductDataCloud)productData).ProductID;
                string variantId = ((ProductDataCloud)productData).VariantID;
                string className = productData.ClassName;
                MemoryStream qpdStream = productData.QpdStream;

                // A failed device insert leaves an empty handle, and that product is skipped below.
                string handle = string.Empty;

                if (product.ProductType == CeilingProductType.RectangularExhaustMagnetInductor ||
                    product.ProductType == CeilingProductType.RectangularSupplyMagnetInductor)
                {
                    handle = CreateOtherPartTypeObject(
                        product,
                        productData,
                        position,
                        direction,
                        productGroup.SelectedSystem.ID
                    );
                }
                else
                {
                    // A failed registration marks the group as not fully inserted and skips the
                    // product without adding a handle.
                    if (magiCOM.AddDeviceToBelviLixProject(
                        qpdStream, className, product.UserCode, productId, variantId, out _)
                        == 0)
                    {
                        handle = magiCOM.CreateAirTerminalDevice(
                            productData.ClassName,
                            product.UserCode,
                            productId,
                            variantId,
                            productData.ClassName.ToClassId().ToTypeDefine(),
                            productGroup.SelectedSystem.ID,
                            position,
                            direction,
                            new Vector3D(0, 0, 1),
                            product.Airflow,
                            90,
                            1);
                    }
                    else
                    {
                        success = false;
                        // Skipping here also skips the position step at the loop end, so the next
                        // product takes this product's place in the chain.
                        continue;
                    }
                }

                // Handles are collected in insertion order; the jig and the move loop below use
                // this list.
                handles.Add(handle);
                product.ObjectHandle = handle;

                if (isFirstHandle)
                {
                    // The first part created becomes the base point for the jig, even if earlier
                    // products failed.
                    firstHandle = handle;
                    isFirstHandle = false;
                }

                StoreXrecordMetadata(product, handle);

                // Calculate the position of the next device according to the length and direction of this one.
                Vector3d vectorToNextPosition = new Vector3d(direction.X, direction.Y, direction.Z);
                // Moves the insertion point by this product's length along the chain direction;
                // for direction (0,1,0) and length 1200, a start at (0,0,2700) becomes
                // (0,1200,2700).
                vectorToNextPosition = vectorToNextPosition.MultiplyBy(product.Length);
                position = ACADUtils.MovePointByVector(position, ACADUtils.AcadVectorToDotNetVector(vectorToNextPosition));
            }

            // Jigg first object of the group.
            Point3D firstPosition = magiCOM.GetPartAttribute<Point3D>(firstHandle, "/part/position/wcs");
            JigglerUtils.Jigg(handles, firstPosition);

            // Move the group of objects back on top of the ceiling.
            for (int i = 0; i < handles.Count; i++)
            {
                // Each part is moved on its own from where the jig left it to the same X and Y at
                // the top height, keeping its direction and normal, so only Z changes; a part at
                // (500,2000,0) with top height 2700 goes to (500,2000,2700).
                string handle = handles[i];
                Point3D partPosition = magiCOM.GetPartAttribute<Point3D>(handle, "/part/position/wcs");
                Point3D newPosition = new Point3D(partPosition.X, partPosition.Y, productGroup.TopHeightLevel);
                Vector3D partDirection = magiCOM.GetPartAttribute<Vector3D>(handle, "/part/direction/wcs");
                Vector3D partNormal = magiCOM.GetPartAttribute<Vector3D>(handle, "/part/normal/wcs");

                // A list of one handle makes MovePart act on this part only.
                AcadHandlesList listOfOne = new AcadHandlesList(handle);

                magiCOM.MovePart(
                    listOfOne,
                    partPosition,
                    partDirection,
                    partNormal,
                    newPosition,
                    partDirection,
                    partNormal);
            }

            // Info texts are added after the moves so they are placed from the final positions.
            if (productGroup.CreateInfoText)
            {
                AddInfoTexts(productGroup.CeilingProducts);
            }
            return success;
        }

        /// <summary>
        /// Reads each part's current WCS position, direction and normal back from the drawing by
        /// its handle, since jigging and moving leave the values on the product out of date, then
        /// places its text.
        /// </summary>
        private void AddInfoTexts(List<VentilationCeilingProduct> products)
        {
            foreach (VentilationCeilingProduct product in products)
            {
                product.Position = magiCOM.GetPartAttribute<Point3D>(product.ObjectHandle, "/part/position/wcs");
                product.Direction = magiCOM.GetPartAttribute<Vector3D>(product.ObjectHandle, "/part/direction/wcs");
                product.Normal = magiCOM.GetPartAttribute<Vector3D>(product.ObjectHandle, "/part/normal/wcs");
                AddInfoText(product);
            }
        }

        /// <summary>
        /// Inserts every product at the same UCS origin on the top height and jigs each one alone
        /// before the next is inserted, so the position is never advanced; each jigged part is then
        /// dropped back to the top height.
        /// </summary>
        private bool InsertCeilingProductsOneByOne(VentCeilingProductGroup productGroup)
        {
            Point3D position = ACADUtils.TransformByUCS(new Point3D(0, 0, productGroup.TopHeightLevel));
            Vector3D direction = ACADUtils.TransformByUCS(new Vector3D(0, 1, 0));
            bool success = true;

            foreach (VentilationCeilingProduct product in productGroup.CeilingProducts)
            {
                ProductData productData = product.SelectionToolProductDatas[0];
                string productId = ((ProductDataCloud)productData).ProductID;
                string variantId = ((ProductDataCloud)productData).VariantID;
                string className = productData.ClassName;
                MemoryStream qpdStream = productData.QpdStream;
                string handle = string.Empty;
                // Stays true for magnet inductors; only a failed registration clears it.
                bool deviceAdded = true;

                // The exhaust magnet inductor uses the UCS X axis as its direction, while the
                // supply one and the other products use the UCS Y axis.
                if (product.ProductType == CeilingProductType.RectangularExhaustMagnetInductor)
                {
                    // This one inserted in other direction.
                    Vector3D exhaustDirection = ACADUtils.TransformByUCS(new Vector3D(1, 0, 0));
                    handle = CreateOtherPartTypeObject(
                        product,
                        productData,
                        position,
                        exhaustDirection,
                        productGroup.SelectedSystem.ID);
                }
                else if (product.ProductType == CeilingProductType.RectangularSupplyMagnetInductor)
                {
                    handle = CreateOtherPartTypeObject(
                        product,
                        productData,
                        position,
                        direction,
                        productGroup.SelectedSystem.ID);
                }
                else
                {
                    // On failure the product is left without a part, and the group result becomes
                    // false.
                    if (magiCOM.AddDeviceToBelviLixProject(qpdStream, className, product.UserCode, productId, variantId, out _) != 0)
                    {
                        success = false;
                        deviceAdded = false;
                    }
                    else
                    {
                        handle = magiCOM.CreateAirTerminalDevice(
                            productData.ClassName,
                            product.UserCode,
                            productId,
                            variantId,
                            productData.ClassName.ToClassId().ToTypeDefine(),
                            productGroup.SelectedSystem.ID,
                            position,
                            direction,
                            new Vector3D(0, 0, 1),
                            product.Airflow,
                            90,
                            1);
                    }
                }

                // A device that fails to be added is skipped; later products are still handled.
                if (!deviceAdded)
                {
                    continue;
                }

                // Jigg the object.
                AcadHandlesList handles = new AcadHandlesList();
                handles.Add(handle);
                product.ObjectHandle = handle;
                StoreXrecordMetadata(product, handle);

                // The jig uses the UCS origin as its base point, not the part's read-back position
                // as in the group path.
                Point3D firstPosition = ACADUtils.TransformByUCS(new Point3D(0, 0, 0));
                JigglerUtils.Jigg(handles, firstPosition);
                Point3D partPosition = magiCOM.GetPartAttribute<Point3D>(handle, "/part/position/wcs");
                // The jigged X and Y are kept and Z is set to the top height, with direction and
                // normal unchanged.
                Point3D newPosition = new Point3D(partPosition.X, partPosition.Y, productGroup.TopHeightLevel);
                Vector3D partDirection = magiCOM.GetPartAttribute<Vector3D>(handle, "/part/direction/wcs");
                Vector3D partNormal = magiCOM.GetPartAttribute<Vector3D>(handle, "/part/normal/wcs");

                magiCOM.MovePart(
                    handles,
                    partPosition,
                    partDirection,
                    partNormal,
                    newPosition,
                    partDirection,
                    partNormal);
            }

            if (productGroup.CreateInfoText)
            {
                AddInfoTexts(productGroup.CeilingProducts);
            }

            return success;
        }

        /// <summary>
        /// Writes two Xrecords on the part under the app name: the whole product as JSON under the
        /// record key, and the manufacturer name under its own key.
        /// </summary>
        private void StoreXrecordMetadata(VentilationCeilingProduct ceilingProduct, string handle)
        {
            string jsonString = JsonConvert.SerializeObject(ceilingProduct);
            XDataUtils.SetXrecord(handle, settings.AppName, settings.XRecordKey, jsonString);
            XDataUtils.SetXrecord(handle, settings.AppName, settings.XRecordKeyManufacturerName, settings.ManufacturerName);
        }

        /// <summary>
        /// Add product info text in the rectangle model space
        /// </summary>
        /// <param name="ceilingProduct">Ventilation ceiling product</param>
        private void AddInfoText(VentilationCeilingProduct ceilingProduct)
        {
            Point3D position = ceilingProduct.Position;
            Vector3D direction = ceilingProduct.Direction;
            // The text is the user code and the info text with one space between them, for example
            // S1 and 125 l/s giving S1 125 l/s.
            string text = string.Format("{0} {1}", ceilingProduct.UserCode, ceilingProduct.InfoText);

            // Magnet inductor text is moved half the width sideways and half the length along the
            // direction; with width 600 and length 1200 the point moves 300 sideways and 600
            // forward. Supply and exhaust inductors are offset by opposite rotation angles.
            if (ceilingProduct.ProductType is CeilingProductType.RectangularSupplyMagnetInductor or CeilingProductType.RectangularExhaustMagnetInductor)
            {
                // Calculate starting position for text insert
                double angle = ceilingProduct.ProductType == CeilingProductType.RectangularSupplyMagnetInductor ? -90 : 90;
                Vector3D perpendicularDir = ACADUtils.RotateVector(ceilingProduct.Direction, ACADUtils.ToRadians(angle));
                Vector3d vectorToMoveByWidth = new Vector3d(perpendicularDir.X, perpendicularDir.Y, perpendicularDir.Z);
                vectorToMoveByWidth = vectorToMoveByWidth.MultiplyBy(ceilingProduct.Width / 2d);
                position = ACADUtils.MovePointByVector(position, ACADUtils.AcadVectorToDotNetVector(vectorToMoveByWidth));

                // Move also by length.
                Vector3d vectorToMoveByLength = new Vector3d(ceilingProduct.Direction.X, ceilingProduct.Direction.Y, ceilingProduct.Direction.Z);
                vectorToMoveByLength = vectorToMoveByLength.MultiplyBy(ceilingProduct.Length / 2d);
                position = ACADUtils.MovePointByVector(position, ACADUtils.AcadVectorToDotNetVector(vectorToMoveByLength));

                ACADUtils.CreateMultilineText(
                    text,
                    position,
                    direction,
                    ceilingProduct.Length / 2,
                    "Ceiling luminaire",
                    "luminaireTxt",
                    35,
                    65535,  // White
                    MtextAlign.MiddleCenter);
                return;
            }

            // Ceiling or Ozonator 
            string textStyle = "Ventilation Ceiling Text";
            string textLayer = "Ceiling_Txt";
            double textHeight = 50;
            int widthDivider = 4;   // Move for a quarter of a ceiling width

            if (ceilingProduct.ProductType == CeilingProductType.Ozonator)
            {
                textStyle = "Ozonator Text";
                textLayer = "Ozonator_Txt";
                textHeight = 30;
                // An ozonator text is moved half the width sideways instead of a quarter; with
                // width 400 it moves 200.
                widthDivider = 2;
            }

            // Here the sideways offset always uses a -90 degree rotation of the direction; for a
            // ceiling of width 2400 it is 600.
            Vector3D vectorRight = ACADUtils.RotateVector(ceilingProduct.Direction, ACADUtils.ToRadians(-90));
            Vector3d moveByWidth = new Vector3d(vectorRight.X, vectorRight.Y, vectorRight.Z);
            moveByWidth = moveByWidth.MultiplyBy(ceilingProduct.Width / widthDivider);
            position = ACADUtils.MovePointByVector(position, ACADUtils.AcadVectorToDotNetVector(moveByWidth));

            Vector3d moveByLength = new Vector3d(ceilingProduct.Direction.X, ceilingProduct.Direction.Y, ceilingProduct.Direction.Z);
            // The text is also moved half the length forward, as for magnet inductors.
            moveByLength = moveByLength.MultiplyBy(ceilingProduct.Length / 2d);
            position = ACADUtils.MovePointByVector(position, ACADUtils.AcadVectorToDotNetVector(moveByLength));

            // Add info text
            ACADUtils.CreateMultilineText(
                text,
                position,
                direction,
                ceilingProduct.Length / 2,
                textStyle,
                textLayer,
                textHeight,
                65535,   // White
                MtextAlign.MiddleCenter);
        }
    }
}
