/*
 * Runs a product insert through the host's command line. Insert picks a command and an identifier
 * tag from the HPV or MCE flag, then runs the command in the active document's editor with the
 * temporary qpd file path, class name and tag. It then judges the outcome by whether that file
 * still exists. The outcome and the insert state are written back onto the shared ProductData,
 * which the caller also reads.
 */
using System;
using System.IO;
using DalneNex.Connect.Common;
using DalneNex.Connect.Common.Enums;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Enums;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalneNex.Connect.AutoCAD
{
    public class BelviLixProductDialog
    {
        /// <summary>
        /// Captured in the constructor, so the command goes to the document that was active when
        /// this object was created.
        /// </summary>
        private readonly Document mdiActiveDoc;

        private ApplicationSettings settings;
        private ProductData productData;
        private string qpdFile;
        /// <summary>
        /// When both flags are set, the HPV branch wins because it is tested first, both for the
        /// command and for the error text.
        /// </summary>
        private bool isHPV;
        private bool isMCE;
        public BelviLixProductDialog(ApplicationSettings settings, ProductData productData, string qpdFile, bool isHpv, bool isMce)
        {
            this.settings = settings;
            mdiActiveDoc = AcadApp.DocumentManager.MdiActiveDocument;
            this.productData = productData;
            this.qpdFile = qpdFile;
            isHPV = isHpv;
            isMCE = isMce;
        }

        public bool Insert()
        {
            bool results;
            try
            {
                // Both stay empty when neither flag is set; then no command runs and the outcome
                // rests only on the file check below.
                string parameter = string.Empty;
                string tag = string.Empty;
                productData.InsertState = InsertState.Processing;
                if (isHPV)
                {
                    // HPV passes the variant ID for variant inserts and the product ID otherwise,
                    // while the MCE branch passes the variant ID in every case.
                    tag = productData.IsVariantInsert
                        ? productData.VariantID
                        : productData.ProductID;
                    parameter = productData.CreateInstanceToDrawing
                        ? "-MAGIINSTALLNEWPRODUCT"
                        : "-MAGIIMPPROD";
                }
                else if (isMCE)
                {
                    tag = productData.VariantID;
                    parameter = productData.CreateInstanceToDrawing
                        ? "-MEINSTALLNEWPRODUCT"
                        : "-MEIMPPROD";
                }

                if (!string.IsNullOrEmpty(parameter))
                {
                    // Editor.Command runs synchronously, so the file check below sees the state
                    // after the command has finished.
                    mdiActiveDoc.Editor.Command(parameter, qpdFile, productData.ClassName,
                        tag);
                }
                // A qpd file still present after the command is read as a cancelled insert.
                // Example: the file is gone, so IsCancelled is false, the result is Success, the
                // state is Finished and Insert returns true.
                var qpdExists = File.Exists(qpdFile);
                productData.IsCancelled = qpdExists;
                productData.InsertToDatasetResult =
                    qpdExists ? BelviLixApiResultType.Cancelled : BelviLixApiResultType.Success;
                results = !qpdExists;
                productData.InsertState = productData.IsCancelled ? InsertState.Error : InsertState.Finished;
                // The temp file is deleted only on this path; an exception thrown above skips the
                // deletion.
                GenericUtils.DeleteTempFile(qpdFile);
            }
            catch (Exception ex)
            {
                results = false;
                productData.InsertState = InsertState.Error;
                productData.InsertToDatasetResult = BelviLixApiResultType.ExceptionOccoured;
                if (isHPV)
                {
                    ErrorUtils.ShowErrorMessage($"{Resources.ErrorToAddProductToEPJ} {ex.Message}");
                }
                else if (isMCE)
                {
                    ErrorUtils.ShowErrorMessage($"{Resources.ErrorToAddProductToMEP} {ex.Message}");
                }
                else
                {
                    ErrorUtils.ShowErrorMessage($"{Resources.ErrorToAddProduct} {ex.Message}");
                }
            }
            return results;
        }
    }
}
