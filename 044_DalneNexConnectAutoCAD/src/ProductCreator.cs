/*
 * Inserts a catalog product into the active drawing and the attached BelviLix project. Insert
 * first checks that the plugin is loaded and which disciplines (HPV, MCE) the part class belongs
 * to; this sets the isHPV and isMCE fields that later steps read. It then applies the active
 * button settings and writes the product database to a temp file. From there it hands the file to
 * BelviLixProductDialog or dispatches on the part class ID to routines that register the device in
 * the project, create a drawing object and let the user jig it into place. A second Insert
 * overload inserts whole air device packages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;
using BelviLix.Plugins;
using BelviLix.Plugins.CAD.ACAD;
using BelviLix.Plugins.CAD.Utils;
using BelviLix.Plugins.CAD.Ventilation;
using BelviLix.Plugins.Extensions;
using BelviLix.Plugins.MagiCOM;
using BelviLix.Plugins.Services;
using DalneNex.Connect.AutoCAD.Product;
using DalneNex.Connect.AutoCAD.Utils;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Models;
using DalneNex.Connect.Common.ViewModels;
using DalneNex.Connect.Common.Views;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using RenriRix.Handlers;
using Autodesk.AutoCAD.DatabaseServices;

using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD
{
    public partial class ProductCreator
    {
        #region Private members

        /// <summary>
        /// Set by the parameterless constructor, which the settings constructor chains to, so it
        /// holds the document active at construction.
        /// </summary>
        protected Autodesk.AutoCAD.ApplicationServices.Document acadDoc;
        protected ApplicationSettings settings;
        private ProductData productData;
        /// <summary>
        /// Set by the IsBelviLixLoaded checks and read later when the BelviLixProductDialog is
        /// built. The dataset check only ORs into these fields, so values carry over between calls
        /// on the same instance.
        /// </summary>
        private bool isHPV = false;
        private bool isMCE = false;

        #endregion

        #region Constructor

        public ProductCreator(ApplicationSettings settings, ProductData productData) : this()
        {
            this.settings = settings;
            this.productData = productData;
        }
        public ProductCreator()
        {
            acadDoc = AcadApp.DocumentManager.MdiActiveDocument;
        }
        #endregion

        #region Create catalog product

        /// <summary>
        /// InsertState becomes Processing first, then Finished or Error from the final boolean. A
        /// failed load or settings check skips all inserting. A part class ID that matches no case
        /// in the switch leaves result true from UpdateActiveSettings, so it ends as Finished with
        /// nothing inserted.
        /// </summary>
        public bool Insert()
        {
            productData.InsertState = InsertState.Processing;
            bool result = false;
            if (IsBelviLixLoaded(productData))
            {
                result = UpdateActiveSettings(productData);
                if (result)
                {
                    // The path is only used by the dialog route and by the distribution box route;
                    // the other device routines read the in-memory QpdStream. An empty path has
                    // already raised an error message, but the flow continues.
                    string qpdFile = SaveDatabaseToTempFile(productData);
                    // A non-null per-product setting overrides the active button's setting.
                    if (productData.UseBelviLixDialogs ?? settings.ActiveButton.UseBelviLixDialogs)
                    {
                        result = InsertProductToBelviLix(productData, qpdFile);
                    }
                    else
                    {
                        switch ((int)productData.PartClassID)
                        {
                            case 207:
                            case 208:
                                result = InsertVentilationDevice(productData);
                                break;
                            case 130:
                                result = InsertDistributionBox(productData, qpdFile);
                                break;
                            case 301:
                                result = InsertHeatingRadiator(productData);
                                break;
                            case 1302:
                                result = InsertRadiatorCoupling(productData);
                                break;
                        }
                    }
                }
            }
            productData.InsertState = result ? InsertState.Finished : InsertState.Error;
            return result;
        }

        /// <summary>
        /// Registering the device in the project comes first. If CreateInstanceToDrawing is off,
        /// that alone counts as success; otherwise the new drawing object is jigged at the height
        /// the creator returns. The check reads the field, which Insert passes in as the argument,
        /// so both are the same object on that path.
        /// </summary>
        private bool InsertRadiatorCoupling(ProductData productData)
        {
            if (!AddDeviceToBelviLixProject(productData))
                return false; // FAILED ...
                              //3. If we are not going to finalize just return
            if (!this.productData.CreateInstanceToDrawing)
                return true;
            //4. Add the part to drawing
            double height;
            string objectHandle = AddRadiatorCouplingDrawingObject(productData, out height);
            if (objectHandle == null)
                return false; // FAILED ...
                              //5. Move object copy to coordinates given
            AcadHandlesList jiggedHandles = new AcadHandlesList() { objectHandle };
            return JiggObjects(jiggedHandles, height);
        }

        /// <summary>
        /// Follows the same register, optional drawing object, then jig sequence as the coupling
        /// and ventilation routines, with the radiator object creator.
        /// </summary>
        private bool InsertHeatingRadiator(ProductData productData)
        {
            //2. Generate the project database
            if (!AddDeviceToBelviLixProject(productData))
                return false; // FAILED ...
                              //3. If we are not going to finalize just return
            if (!this.productData.CreateInstanceToDrawing)
                return true;
            //4. Add the part to drawing
            double height;
            string objectHandle = AddRadiatorDrawingObject(productData, out height);
            if (objectHandle == null)
                return false; // FAILED ...
                              //5. Move object copy to coordinates given
            AcadHandlesList jiggedHandles = new AcadHandlesList() { objectHandle };
            return JiggObjects(jiggedHandles, height);
        }
        #endregion

        #region Ventiliziation stuff

        /// <summary>
        /// Replaces the stored settings and checks the plugin and disciplines across all products
        /// in the set. Only air terminal and air handling unit packages are inserted; any other
        /// package type returns false. InsertState is not touched on this path.
        /// </summary>
        public bool Insert(ApplicationSettings applicationSettings, ProductDataSet productDataSet)
        {
            var result = false;
            settings = applicationSettings;

            if (IsBelviLixLoaded(productDataSet))
            {
                switch (productDataSet.ProductPackageInfo.ProductPackageType)
                {
                    case ProductPackageType.AirTerminalPackage:
                    case ProductPackageType.AirHandlingUnitPackage:
                        VentilationService belvilixService = new VentilationCADService();
                        var package = ProductPackageCreator.CreateAirDevicePackage(productDataSet);
                        belvilixService.InsertAirDevicePackage(package);
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same register, optional drawing object, then jig sequence, using the air terminal device
        /// creator.
        /// </summary>
        private bool InsertVentilationDevice(ProductData productData)
        {
            //2. Generate the project database
            if (!AddDeviceToBelviLixProject(productData))
                return false; // FAILED ...
                              //3. If we are not go to finalize just return
            if (!this.productData.CreateInstanceToDrawing)
                return true;
            //4. Add the part to drawing
            double height;
            string objectHandle = AddAirTerminalDeviceDrawingObject(productData, out height);
            if (objectHandle == null)
                return false; // FAILED ...
                              //5. Move object copy to coordinates given
            AcadHandlesList jiggedHandles = new AcadHandlesList() { objectHandle };
            return JiggObjects(jiggedHandles, height);
        }

        /// <summary>
        /// The jig starts at the origin raised to the given height and transformed into the current
        /// UCS. Any exception from the transform or the jig is swallowed and reported as false, so
        /// callers cannot tell which step failed.
        /// </summary>
        private bool JiggObjects(AcadHandlesList handles, double height)
        {
            try
            {
                var ucsPos = ACADUtils.TransformByUCSNoInverse(new Point3D(0, 0, height));
                JigglerUtils.Jigg(handles, ucsPos, height);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// heightMm is returned to the caller for the jig and also becomes the Z of the insertion
        /// point.
        /// </summary>
        private string AddAirTerminalDeviceDrawingObject(ProductData productData, out double heightMm)
        {
            heightMm = productData.AdditionalData.Position.Height;

            string userCode = productData.AdditionalData.UserCode;
            string systemId = productData.AdditionalData.VentilationData.SystemData.Id;
            float airflow = productData.AdditionalData.VentilationData.AirFlow;
            var ucsPos = ACADUtils.TransformByUCSNoInverse(new Point3D(0, 0, heightMm));
            // The X direction goes through TransformByUCS while the position uses the NoInverse
            // variant; the normal stays world Z.
            var ucsXdir = ACADUtils.TransformByUCS(new Vector3D(1, 0, 0));
            var normal = new Vector3D(0, 0, 1);

            // The user code is cut to at most 10 characters, e.g. "AB-12345678X" becomes
            // "AB-1234567". A family insert passes ProductID as the first identifier and VariantID
            // otherwise; the variant ID is also passed separately.
            return MagiComUtils.GetMagiComUtilsInstance().CreateAirTerminalDevice(
                productData.ClassName,
                userCode.Substring(0, Math.Min(10, userCode.Length)),
                productData.IsFamilyInsert ? productData.ProductID : productData.VariantID,
                productData.VariantID,
                productData.ClassName.ToClassId().ToTypeDefine(),
                systemId,
                ucsPos,
                ucsXdir,
                normal,
                airflow, 0, 0);
        }
        #endregion

        #region BelviLix

        /// <summary>
        /// Succeeds only when the call returns 0. A non-zero code shows an error message and
        /// returns false, and an exception returns false without any message. The same 10-character
        /// cut and identifier choice as the air terminal creator apply here.
        /// </summary>
        private bool AddDeviceToBelviLixProject(ProductData productData)
        {
            try
            {
                //2. Generate the plant, if it does allready exist its allways replaced with the current data
                string userCode = productData.AdditionalData.UserCode;
                string handle;
                int result = MagiComUtils.GetMagiComUtilsInstance().AddDeviceToBelviLixProject(productData.QpdStream,
                    productData.ClassName,
                    userCode.Substring(0, Math.Min(10, userCode.Length)),
                    productData.IsFamilyInsert ? productData.ProductID : productData.VariantID,
                    productData.VariantID,
                     out handle);
                if (result != 0)
                {
                    ErrorUtils.ShowErrorMessage($"{Resources.ErrorToAddProduct} { Common.Enums.ConnectErrorCode.API_ENVIRONMETN_ERROR}");
                }
                return result == 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// TakeActiveSettings fills activeButton by ref. settings.ActiveButton takes whatever value
        /// comes back even when the call reports false, including null if the call left it
        /// unchanged.
        /// </summary>
        private bool UpdateActiveSettings(ProductData productData)
        {
            AutoCADButton activeButton = null;
            var result = MCUtils.TakeActiveSettings(settings, productData, ref activeButton);
            settings.ActiveButton = activeButton;
            return result;
        }

        /// <summary>
        /// FinalizeProductDataDataStream reads settings.ActiveButton, so UpdateActiveSettings must
        /// have run first, as Insert ensures. The HPV and MCE flags given to the dialog come from
        /// the preceding IsBelviLixLoaded call.
        /// </summary>
        private bool InsertProductToBelviLix(ProductData productData, string qpdFile)
        {
            FinalizeProductDataDataStream(productData);
            var dialog = new BelviLixProductDialog(settings, productData, qpdFile, isHPV, isMCE);
            return dialog.Insert();
        }

        /// <summary>
        /// The dialog and the follow-up insert run under the BelviLix language culture. Only a
        /// confirmed dialog leads to AddDistributionBox, and a null productData returns false
        /// without showing anything.
        /// </summary>
        private bool InsertDistributionBox(ProductData productData, string qpdFile)
        {
            bool results = false;
            using (new CultureSettings(DalneNex.Connect.AutoCAD.Utils.MCUtils.GetBelviLixLanguage()))
            {
                List<BelviLixProjectSystem> ventilationSystems = CADSystemsService.GetVentilationSystems();

                if (productData != null)
                {
                    DistributionBoxInsertView view = new DistributionBoxInsertView();
                    // Passing view.Close to the view model lets it close the window, after which
                    // ShowDialog returns and DialogResult is read.
                    DistributionBoxVM viewModel = new DistributionBoxVM($"{settings.AppName} - Installation Properties", productData, Common.Enums.PluginPlatform.AutoCAD, ventilationSystems) { CloseWindow = view.Close };
                    view.DataContext = viewModel;
                    view.ShowDialog();
                    results = viewModel.DialogResult;
                    if (results)
                        results = AddDistributionBox(settings, viewModel.CurrentDistBox);
                }
            }
            return results;
        }

        /// <summary>
        /// For each connection whose diameter matches a configured duct size, creates a straight
        /// duct of ductStubLen along the connection direction. Nothing is created while
        /// DuctSeriesId is negative, as with its default of -1. Example: a connection at (0,0,500)
        /// with direction (0,0,1) and length 20 ends at (0,0,520).
        /// </summary>
        private void CreateDuctStubs(MagiComUtils magiCOM, string connHandle, string systemId, int systemTypeId,
            List<uint> ductSizeList, uint ductStubLen)
        {
            if (settings.DuctSettings.DuctSeriesId >= 0)
            {
                // The count comes back as a double, and the loop runs while the integer index is
                // below it.
                double conCount = magiCOM.GetPartAttribute<double>(connHandle, "Count(/Part/Connection)");
                for (int i = 0; i < conCount; i++)
                {
                    int diameter = magiCOM.GetPartAttribute<int>(connHandle,
                        $"/part/connection[{i}]/DuctSize/Diameter");

                    foreach (uint ductSizeD in ductSizeList)
                    {
                        if (diameter == ductSizeD)
                        {
                            var conPos = magiCOM.GetPartAttribute<Point3D>(connHandle, $"/part/connection[{i}]/position/wcs");
                            var conDir = magiCOM.GetPartAttribute<Point3D>(connHandle, $"/part/connection[{i}]/direction/wcs");
                            var conNormal = magiCOM.GetPartAttribute<Point3D>(connHandle, $"/part/connection[{i}]/normal/wcs");
                            Point3D ductEndPos = new Point3D(conPos.X + conDir.X * ductStubLen, conPos.Y + conDir.Y * ductStubLen, conPos.Z + conDir.Z * ductStubLen);
                            Vector3D ductTurnNormal = new Vector3D(conNormal.X, conNormal.Y, conNormal.Z);

                            // The series ID is formatted to six digits, e.g. 12 becomes "000012".
                            magiCOM.CreateDuct(connHandle, conPos, null, ductEndPos, systemId, systemTypeId, ductTurnNormal,
                                settings.DuctSettings.DuctSeriesId.ToString("000000"),
                                true, diameter, 0, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites this.settings with the passed settings. results becomes true once the plugin
        /// check passes, even if the temp file path was empty and nothing was created. Any
        /// exception, including the Qmodel one below, shows its message and returns false.
        /// </summary>
        private bool AddDistributionBox(ApplicationSettings settings, DistributionBoxModel distBox)
        {
            bool results = false;
            try
            {
                this.settings = settings;
                if (IsBelviLixLoaded(distBox.Data))
                {
                    // Save database to temp file
                    string filepath = SaveDatabaseToTempFile(distBox.Data);

                    if (!string.IsNullOrWhiteSpace(filepath))
                    {
                        // An empty Qmodel file name throws, and the catch below turns that into an
                        // error message.
                        string qmodelFileName =
                            Common.QbaseHandler.GetQmodel(distBox.Data.QpdStream, distBox.Data.ClassID,
                                distBox.Data.ProductID);
                        if (string.IsNullOrWhiteSpace(qmodelFileName))
                        {
                            throw new System.Exception("Could not read Qmodel for " + distBox.Data.ProductID);
                        }

                        // Create part
                        var services = MagiComUtils.GetMagiComUtilsInstance();
                        // The part is placed at the origin with Z set to the box's bottom level
                        // and is oriented along world X with a Z normal, before the jig moves it.
                        var objHdl = services.CreateCustomObject(
                            distBox.BelviLixSystem.ID,
                            new Point3D(0, 0, distBox.BottomLevel),
                            new Vector3D(1, 0, 0),
                            new Vector3D(0, 0, 1),
                            "",
                            distBox.Data.ProductID,
                            "");
                        services.SetPartAttribute<string>(objHdl, "/Part/Geometry/Source[0]/QModel/Filename", qmodelFileName);
                        // Only the modification whose OriginalID equals the product ID is used. If
                        // there is none, or it has no attributes, the loop runs over an empty
                        // sequence. Names are lowered before comparison, so "QModelParams" also
                        // matches.
                        foreach (ModifiedQpdAttribute att in distBox.Data.Modifications
                                     .FirstOrDefault(z => z.OriginalID == distBox.Data.ProductID)?.ProductAttributes
                                 ?? Enumerable.Empty<ModifiedQpdAttribute>())
                        {
                            if (string.Equals(att.Name.ToLower(), "qmodelparams"))
                                services.SetPartAttribute<string>(objHdl,
                                    "/Part/Geometry/Source[0]/QModel/Params", att.Value);
                        }

                        AcadHandlesList toJigg = new AcadHandlesList();

                        string connHandle = MCUtils.CreateConnectionStubs(objHdl, distBox.Data.QpdStream, distBox.Data.ClassID, distBox.Data.ProductID, distBox.BelviLixSystem.ID);

                        if (!string.IsNullOrWhiteSpace(connHandle))
                        {
                            toJigg.Add(connHandle);
                        }

                        // The package is created while the list holds at most the stub handle. The
                        // main object is added afterwards so the jig moves it together with the
                        // stubs.
                        services.CreateProductPackage(objHdl, toJigg, "All", "Hide", "Main",
                            string.Empty);
                        toJigg.Add(objHdl);

                        // moving elements to position
                        JigglerUtils.Jigg(toJigg, new Point3D(0, 0, 0));

                        // Stubs are a fixed 20 long and use the duct sizes from the current duct
                        // settings.
                        CreateDuctStubs(services, connHandle, distBox.BelviLixSystem.ID, (int)distBox.BelviLixSystem.SystemTypeID, settings.DuctSettings.DuctSizeList, 20);

                        // remove temp files
                        GenericUtils.DeleteTempFile(qmodelFileName);
                        // Temp files are removed only on the success path; an exception above
                        // leaves them in place.
                        GenericUtils.DeleteTempFile(filepath);
                    }

                    results = true;
                }
            }
            catch (System.Exception exc)
            {
                ErrorUtils.ShowErrorMessage(exc.Message);
            }

            return results;
        }

        /// <summary>
        /// Maps the part class to a discipline and sets isHPV and isMCE from the MCUtils discipline
        /// lists. When a discipline counts for both, the side whose project is not connected is
        /// dropped, and the insert is refused if neither is connected. Each refusal shows an info
        /// message and returns false.
        /// </summary>
        private bool IsBelviLixLoaded(ProductData productData)
        {
            MCUtils.IsBelviLixLoaded(20173206, false);
            if (IsBelviLixLoaded())
            {
                MagiQpdSrv.disciplineId discipline =
                    MagiQpdSrv.CProductSearch.disciplineOfPartClass((MagiQpdSrv.partClassId)(int)productData
                        .PartClassID);
                isHPV = MCUtils.HPVdisciplines.Contains(discipline);
                isMCE = MCUtils.MCEdisciplines.Contains(discipline);
                if (isHPV && isMCE)
                {
                    bool HPVConnected = MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForHpvLoaded();
                    bool MCEConnected = MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForMceLoaded();
                    if (!HPVConnected && !MCEConnected)
                    {
                        ErrorUtils.ShowInfoMessage(
                            $"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.ConnectToEPJProject}");
                        return false;
                    }
                    else if (!HPVConnected)
                        isHPV = false;
                    else if (!MCEConnected)
                        isMCE = false;
                }
                else if (isHPV)
                {
                    if (!MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForHpvLoaded())
                    {
                        ErrorUtils.ShowInfoMessage(
                            $"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.ConnectToEPJProject}");
                        return false;
                    }
                }
                else if (isMCE)
                {
                    if (!MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForMceLoaded())
                    {
                        ErrorUtils.ShowInfoMessage(
                            $"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.ConnectToMEPProject}");
                        return false;
                    }
                }

                return true;
            }

            ErrorUtils.ShowInfoMessage($"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.InstallBelviLixVersion}");
            return false;
        }

        /// <summary>
        /// The flags are ORed over all products. When both end up set, only the HPV connection is
        /// checked, because the MCE branch is an else.
        /// </summary>
        private bool IsBelviLixLoaded(ProductDataSet productDataSet)
        {
            if (IsBelviLixLoaded())
            {
                foreach (ProductData productData in productDataSet.ProductDataList)
                {
                    MagiQpdSrv.disciplineId discipline =
                        MagiQpdSrv.CProductSearch.disciplineOfPartClass((MagiQpdSrv.partClassId)(int)productData
                            .PartClassID);
                    isHPV |= MCUtils.HPVdisciplines.Contains(discipline);
                    isMCE |= MCUtils.MCEdisciplines.Contains(discipline);
                }

                if (isHPV)
                {
                    if (!MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForHpvLoaded())
                    {
                        ErrorUtils.ShowInfoMessage(
                            $"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.ConnectToEPJProject}");
                        return false;
                    }
                }
                else if (isMCE)
                {
                    if (!MagiComUtils.GetMagiComUtilsInstance().IsBelviLixForMceLoaded())
                    {
                        ErrorUtils.ShowInfoMessage(
                            $"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.ConnectToMEPProject}");
                        return false;
                    }
                }

                return true;
            }

            ErrorUtils.ShowInfoMessage($"{Resources.ErrorToAddProduct}{Environment.NewLine}{Resources.InstallBelviLixVersion}");
            return false;
        }

        private bool IsBelviLixLoaded()
        {
            return MCUtils.IsBelviLixLoaded(20173206, true);
        }
        /// <summary>
        /// A null or empty path shows the missing-QPD error but is still returned, leaving callers
        /// to decide how to go on.
        /// </summary>
        private string SaveDatabaseToTempFile(ProductData productData)
        {
            var retVal = GenericUtils.SaveDatabaseFile(productData);
            if (string.IsNullOrEmpty(retVal))
            {
                ErrorUtils.ShowErrorMessage(Resources.MissingQPD);
            }

            return retVal;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Needs settings.ActiveButton to be set; it passes that button's connection settings on.
        /// </summary>
        protected void FinalizeProductDataDataStream(ProductData productData)
        {
            FinalizeProductDataDataStream(settings.ActiveButton.ConnSettings, productData);
        }

        /// <summary>
        /// Acts only for MCE disciplines. It switches the connection info to size-database mode
        /// while FinalizeData runs, then sets family true and size false; these are fixed values,
        /// not the ones held before the call. An exception inside FinalizeData leaves size mode
        /// set.
        /// </summary>
        public static void FinalizeProductDataDataStream(DalneNexConnectionInfo info, ProductData productData)
        {
            MagiQpdSrv.disciplineId discipline =
                MagiQpdSrv.CProductSearch.disciplineOfPartClass((MagiQpdSrv.partClassId)(int)productData.PartClassID);
            if (MCUtils.MCEdisciplines.Contains(discipline))
            {
                info.CreateFamilyDatabase = false;
                info.CreateSizeDatabase = true;

                ProductDataHandler.FinalizeData(info, productData);

                info.CreateFamilyDatabase = true;
                info.CreateSizeDatabase = false;
            }
        }
        #endregion
    }
}
