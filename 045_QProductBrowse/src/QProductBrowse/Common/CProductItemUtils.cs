/*
 * Static helpers that classify product search items and build calculators for them, plus a
 * comparer that orders items by code. Each get…ProductOf builds a calculator only when its ref
 * argument is null. It fills the calculator from the shared product searcher when the item is a
 * product size or family of the matching kind, then applies the active presentation units; a
 * non-null argument is left unchanged. The flow and pump kind checks fall back to the first size
 * node of a family or subfamily. Other helpers climb to the owning database, take a product id
 * from the item's semicolon-separated id path, and make a preview file name from it.
 */
using System;
using System.Collections;
using MagiQpdSrv;
using QProductBrowse.QProductBrowserForm;
using QProductBrowse.QProductBrowserForm.QProductBrowseThreading;
using System.Text.RegularExpressions;
using System.IO;

namespace QProductBrowse.Common
{
    class CProductItemUtils: IComparer
    {
        /// <summary>
        /// An item that is not a flow product size or family still gets a new calculator, just one
        /// the searcher has not filled.
        /// </summary>
        static public void getFlowProductOf(CProductSearchItem psi, ref CFlowProductCalculator fpc)
        {
            if (fpc == null)
            {
                fpc = new CFlowProductCalculator();

                if (psi != null && (psi.isProductSize() || psi.isProductFamily()))
                {
                    if (psi.isFlowProductItem())
                    {
                        CProductSearchManager.instance.productSearcher.getAsFlowProduct(ref psi, ref fpc);
                    }
                }

                // Setup value sound level
                fpc.setSoundValueLabel("Lp10A");

                CProcessPresentation.applyActivePresentationUnits(fpc);
            }
        }

        static public void getRadiatorProductOf(CProductSearchItem psi, ref CRadiatorCalculator rpc)
        {
            if (rpc == null)
            {
                rpc = new CRadiatorCalculator();

                if (psi != null && (psi.isProductSize() || psi.isProductFamily()))
                {
                    if (psi.isRadiatorItem())
                    {
                        CProductSearchManager.instance.productSearcher.getAsRadiatorProduct(ref psi, ref rpc);
                    }
                }

                CProcessPresentation.applyActivePresentationUnits(rpc);
            }
        }

        static public void getAhuProductOf(CProductSearchItem psi, ref CAHUCalculator apc)
        {
            if (apc == null)
            {
                apc = new CAHUCalculator();

                if (psi != null && (psi.isProductSize() || psi.isProductFamily()))
                {
                    if(psi.isAHUItem())
                    {
                        CProductSearchManager.instance.productSearcher.getAsAHUProduct(ref psi, ref apc);
                    }
                }

                CProcessPresentation.applyActivePresentationUnits(apc);
            }
        }

        static public void getPumpProductOf(CProductSearchItem psi, ref CPumpCalculator ppc)
        {
            if (ppc == null)
            {
                ppc = new CPumpCalculator();

                if (psi != null && (psi.isProductSize() || psi.isProductFamily()))
                {
                    if (psi.isPumpItem())
                    {
                        CProductSearchManager.instance.productSearcher.getAsPumpProduct(ref psi, ref ppc);
                    }
                }

                CProcessPresentation.applyActivePresentationUnits(ppc);
            }
        }

        /// <summary>
        /// Only the first size node is checked; a failed lookup or an empty list gives false.
        /// </summary>
        static public bool isFlowProductItem(CProductSearchItem psi)
        {
            bool isFlowProduct = psi.isFlowProductItem();

            // Check at product family level instead of size
            if (!isFlowProduct)
            {
                if (psi.isProductFamily() || psi.isProductSubFamily())
                {
                    CProductSearchItem[] sizeItems = new CProductSearchItem[] { };

                    if (!(CProductSearchManager.instance.productSearcher.getSizeNodesOf(ref psi, ref sizeItems)))
                    {
                        return isFlowProduct;
                    }

                    foreach (CProductSearchItem p in sizeItems)
                    {
                        isFlowProduct = p.isFlowProductItem();
                        break;
                    }
                }
            }

            return isFlowProduct;
        }

        /// <summary>
        /// True for a fixed set of six part classes, false for all others.
        /// </summary>
        static public bool isPipeComponentProductItem(CProductSearchItem psi)
        {
            partClassId pcId = psi.pcId();

            if (pcId == partClassId.pcIdHorisShear || pcId == partClassId.pcIdHorisSlide || pcId == partClassId.pcIdVertAdjust ||
                pcId == partClassId.pcIdVertPipeShoe || pcId == partClassId.pcIdRoofPlatformPipe || pcId == partClassId.pcIdVibFricSlideBearing)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        static public bool isPumpProductItem(CProductSearchItem psi)
        {
            bool isPumpProduct = psi.isPumpItem();

            // Check at product family level instead of size
            if (!isPumpProduct)
            {
                if (psi.isProductFamily() || psi.isProductSubFamily())
                {
                    CProductSearchItem[] sizeItems = new CProductSearchItem[] { };

                    if (!(CProductSearchManager.instance.productSearcher.getSizeNodesOf(ref psi, ref sizeItems)))
                    {
                        return isPumpProduct;
                    }

                    foreach (CProductSearchItem p in sizeItems)
                    {
                        isPumpProduct = p.isPumpItem();
                        break;
                    }
                }
            }

            return isPumpProduct;
        }

        static public bool isRadiatorProductItem(CProductSearchItem psi)
        {
            return psi.isRadiatorItem();
        }

        static public bool isAHUProductItem(CProductSearchItem psi)
        {
            return psi.isAHUItem();
        }

        /// <summary>
        /// Checks are tried in order flow, radiator, pump, AHU, and 0 is returned when none apply.
        /// For flow items a temporary calculator is built just to read its default process.
        /// Radiator and pump items both return processId.procRadiator.
        /// </summary>
        static public processId defaultProcessIdOf(CProductSearchItem psi)
        {
            processId prId = (processId)0;

            if (isFlowProductItem(psi))
            {
                CFlowProductCalculator fpc = null;

                getFlowProductOf(psi, ref fpc);

                if (fpc != null)
                {
                    prId = fpc.getDefaultProcessId();
                }
            }
            else if (isRadiatorProductItem(psi))
            {
                prId = processId.procRadiator;
            }
            else if (isPumpProductItem(psi))
            {
                prId = processId.procRadiator;
            }
            else if (isAHUProductItem(psi))
            {
                prId = processId.procAHU;
            }

            return prId;
        }

        /// <summary>
        /// Part classes are grouped as fan, pump, pipe and radiator, and AHU; any class outside
        /// these lists returns false.
        /// </summary>
        static public bool isCategorizablePartClass(partClassId pcId)
        {
            // HW items
            if (partClassId.pcIdHvacFan == pcId ||
                partClassId.pcIdHvacFanShell == pcId ||
                partClassId.pcIdHvacFanImpeller == pcId ||
                partClassId.pcIdHvacFanMotor == pcId ||
                partClassId.pcIdHvacFanCover == pcId ||
                partClassId.pcIdHvacFanGuard == pcId ||
                partClassId.pcIdHvacFanRail == pcId ||
                partClassId.pcIdHvacFanDamper == pcId ||
                partClassId.pcIdHvacFanFilter == pcId ||
                partClassId.pcIdHvacFanBelts == pcId ||
                partClassId.pcIdHvacFanThreePhasePower == pcId)
            {
                return true;
            }
            else if (partClassId.pcIdPump == pcId ||
                     partClassId.pcIdPumpImpeller == pcId ||
                     partClassId.pcIdPumpMotor == pcId ||
                     partClassId.pcIdPumpCasing == pcId ||
                     partClassId.pcIdPumpShaftSeal == pcId ||
                     partClassId.pcIdPumpBearing == pcId ||
                     partClassId.pcIdPumpJokePlate == pcId ||
                     partClassId.pcIdPumpCoupling == pcId ||
                     partClassId.pcIdPumpManifoldSetup == pcId ||
                     partClassId.pcIdPumpThreePhasePower == pcId)
            {
                return true;
            }
            else if (partClassId.pcIdPipe == pcId ||
                     partClassId.pcIdPipeBend == pcId ||
                     partClassId.pcIdPipeWye == pcId ||
                     partClassId.pcIdPipeOffset == pcId ||
                     partClassId.pcIdPipeBase == pcId ||
                     partClassId.pcIdPipeCDevice == pcId ||
                     partClassId.pcIdPipeReducer == pcId ||
                     partClassId.pcIdRadiator == pcId ||
                     partClassId.pcIdRadiatorImpellers == pcId ||
                     partClassId.pcIdRadiatorMotorFans == pcId ||
                     partClassId.pcIdRadiatorSMotor15 == pcId ||
                     partClassId.pcIdRadiatorSMotor25 == pcId ||
                     partClassId.pcIdRadiatorSMotor40 == pcId ||
                     partClassId.pcIdRadiatorSMotor75 == pcId ||
                     partClassId.pcIdRadiatorMotorThreePhasePower == pcId ||
                     partClassId.pcIdRadiatorHGBeam == pcId ||
                     partClassId.pcIdRadiatorHGWhiffle == pcId ||
                     partClassId.pcIdRadiatorSpiders == pcId ||
                     partClassId.pcIdRadiatorGuardGrill == pcId)
            {
                return true;
            }
            else if (partClassId.pcIdAHU == pcId ||
                     partClassId.pcIdAHUMixer == pcId ||
                     partClassId.pcIdAHUPreHTC == pcId ||
                     partClassId.pcIdAHUVRUnit == pcId ||
                     partClassId.pcIdAHUVRHX == pcId ||
                     partClassId.pcIdAHUVRCond == pcId ||
                     partClassId.pcIdAHUVREvap == pcId ||
                     partClassId.pcIdAHUCoil == pcId ||
                     partClassId.pcIdAHUHumidifier == pcId ||
                     partClassId.pcIdAHUHeateRecovery == pcId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the searcher bound to the current thread by the thread manager, not the shared one.
        /// It climbs owner nodes until it reaches a database item. Returns false with no searcher,
        /// a failed lookup, or a top reached without a database.
        /// </summary>
        static public bool getDatabaseItemOf(CProductSearchItem psi, out CProductSearchItem dbItem)
        {
            dbItem = null;
            CProductSearchItem ownerItem = null;
            CProductSearchItem[] siblingItems = new CProductSearchItem[] { };

            CProductSearch pSearcher = CThreadManager.instance.productSearcherByThread(System.Threading.Thread.CurrentThread);

            if (pSearcher == null)
            {
                return false;
            }

            while (pSearcher.getOwnerAndSiblingNodesOf(ref psi, ref ownerItem, ref siblingItems))
            {
                if (ownerItem == null)
                {
                    return false;
                }

                if (ownerItem.isDatabase())
                {
                    dbItem = ownerItem;
                    return true;
                }

                // The owner becomes the next node to climb from, and the reset makes each lookup
                // fill in a fresh owner.
                psi = ownerItem;
                ownerItem = null;
            }

            return false;
        }

        /// <summary>
        /// The id is split on ';'. For sizes, field 3 is read as a level number: below 3 the id is
        /// field 5, otherwise field 4. Families and subfamilies use field 4. Example: "a;b;c;2;x;y"
        /// gives "y", "a;b;c;4;x;y" gives "x". A non-numeric level or a path that is too short
        /// gives "".
        /// </summary>
        static public string productId(CProductSearchItem psi)
        {
            if (psi.isProductFamily() || psi.isProductSubFamily() || psi.isProductSize())
            {
                string[] pathIds = psi.id.Split(';');

                try
                {
                    if (psi.isProductSize())
                    {
                        int sizeLevelNumber = -1;

                        if (!(int.TryParse(pathIds[3], out sizeLevelNumber)))
                        {
                            return "";
                        }

                        if (sizeLevelNumber < 3)
                        {
                            return pathIds[5];
                        }
                        else
                        {
                            return pathIds[4];
                        }
                    }
                    else
                    {
                        return pathIds[4];
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Characters not allowed in file names are removed before ".png" is added; for example
        /// "AB/12" becomes "AB12.png". An item without a product id yields ".png".
        /// </summary>
        static public string previewFileName(CProductSearchItem psi)
        {
            string previewFileName = ReplaceIllegalFileNameChars(productId(psi)) + ".png";
            return previewFileName;
        }

        #region IComparer

        /// <summary>
        /// Rejects nulls and non-items with ArgumentException, since the is test fails for null;
        /// otherwise the order follows CompareTo on the two codes.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            // If x or y is not an type of "CProductSearchItem" throw an exception
            if ((!(x is CProductSearchItem)) || (!(y is CProductSearchItem)))
            {
                throw new ArgumentException("Both arguments must be type of \"CProductSearchItem\"");
            }

            // Cast x and y
            CProductSearchItem psItem_X = x as CProductSearchItem;
            CProductSearchItem psItem_Y = y as CProductSearchItem;

            // Compare the codes
            return psItem_X.code.CompareTo(psItem_Y.code);
        }

        #endregion

        #region Private methods

        static private string ReplaceIllegalFileNameChars(string fileName)
        {
            // Both invalid-character sets are escaped into one regex character class, so each such
            // character is removed wherever it occurs.
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            Regex regEx = new Regex(string.Format("[{0}]", Regex.Escape(invalidChars)));
            string validFileName = regEx.Replace(fileName, string.Empty);
            return validFileName;
        }
        #endregion
    }
}
