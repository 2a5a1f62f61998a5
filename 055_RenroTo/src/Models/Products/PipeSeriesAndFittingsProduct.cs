/*
 * Keeps the pipe-series and fitting table attributes as typed lists while in memory. After a read,
 * dimensions are first taken from model parameters. Then each table attribute that is present and
 * set is copied into a fresh list, so a missing attribute yields an empty list, and the base read
 * runs last. Before a save the direction reverses: model parameters are updated from dimensions,
 * the lists are filtered and written back by class id, and the base save runs last. Creation sets
 * roughness and Hazen-Williams defaults, and the exclude list depends on the class id and on the
 * current manufacturer.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenroTo.Models.Products
{
    public class PipeSeriesAndFittingsProduct : CodeStructProduct
    {
        /// <summary>
        /// Assigned in ProductUpdateAfterRead and read in ProductUpdateBeforeSave, which expects
        /// these lists to be set for the classes it handles.
        /// </summary>
        public List<TubeSeries> TubeSeries { get; set; }

        public List<EquivalentLength> EquivalentLengths { get; set; }

        public List<ZetaValue> ZetaValues { get; set; }

        public List<FittingParameters> FittingParameters { get; set; }

        public List<FlexiblePipe> FlexiblePipes { get; set; }

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController, Boolean isCreateMissingQmodelParams = true)
        {
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            // Each list is reset before filling, so a read never keeps rows from an earlier read.
            TubeSeries = new List<TubeSeries>();
            if (Attributes.ContainsKey("TubeSerieSize") && Attributes["TubeSerieSize"].IsValueSet)
                CommonUtils.ForEach(Attributes["TubeSerieSize"].GetValue<Object[]>(), x =>
                {
                    var tubeSerie = (OverridedMagiQpd.TubeSeries)x;
                    TubeSeries.Add(new TubeSeries() { DN = tubeSerie.DN, Din = tubeSerie.Din, Dout = tubeSerie.Dout, Size = tubeSerie.Size });
                });

            EquivalentLengths = new List<EquivalentLength>();
            if (Attributes.ContainsKey("EquivalentLength") && Attributes["EquivalentLength"].IsValueSet)
                CommonUtils.ForEach(Attributes["EquivalentLength"].GetValue<Object[]>(), x =>
                {
                    var equivalentLength = (OverridedMagiQpd.EquivalentLength)x;
                    EquivalentLengths.Add(new EquivalentLength() { Leqv1 = equivalentLength.Leqv1, Leqv2 = equivalentLength.Leqv2, DN1 = equivalentLength.DN1, DN2 = equivalentLength.DN2 });
                });

            FlexiblePipes = new List<FlexiblePipe>();
            if (Attributes.ContainsKey("FlexiblePipe") && Attributes["FlexiblePipe"].IsValueSet)
                CommonUtils.ForEach(Attributes["FlexiblePipe"].GetValue<Object[]>(), x =>
                {
                    var flexiblePipe = (OverridedMagiQpd.FlexiblePipe)x;
                    FlexiblePipes.Add(new FlexiblePipe(flexiblePipe.Size, flexiblePipe.Length, flexiblePipe.EquivalentLength_mm));
                });

            ZetaValues = new List<ZetaValue>();
            if (Attributes.ContainsKey(CommonUtils.GetName(() => (MCAttr.Zeta_Value))) && Attributes[CommonUtils.GetName(() => (MCAttr.Zeta_Value))].IsValueSet)
            {
                var cZetaValues = new List<CZeta_Value>();
                // Each raw zeta entry is copied into a new CZeta_Value, and the whole batch is
                // then converted into the zeta list in one call.
                CommonUtils.ForEach(Attributes[CommonUtils.GetName(() => (MCAttr.Zeta_Value))].GetValue<Object[]>(), x =>
                {
                    var zetaVal = (OverridedMagiQpd.CZeta_Value)x;
                    var czeta_Value = new OverridedMagiQpd.CZeta_Value() { Code = zetaVal.Code, Size = zetaVal.Size, Zeta_value = zetaVal.Zeta_value };
                    cZetaValues.Add(czeta_Value);
                });
                ZetaValues = ZetaValue.ConvertFromCZetaValues(cZetaValues);
            }

            FittingParameters = new List<FittingParameters>();
            if (Attributes.ContainsKey("FittingParameters") && Attributes["FittingParameters"].IsValueSet)
                CommonUtils.ForEach(Attributes["FittingParameters"].GetValue<Object[]>(), x =>
                {
                    var codeRecord = (OverridedMagiQpd.CFittingParameters)x;
                    var fittingParameters = new FittingParameters
                    {
                        ArticleNro = codeRecord.ArticleNro,
                        Angle = codeRecord.Angle,
                        Diameter1 = codeRecord.Diameter1,
                        Diameter2 = codeRecord.Diameter2,
                        Diameter3 = codeRecord.Diameter3,
                        Diameter4 = codeRecord.Diameter4,
                        GTIN_13 = codeRecord.GTIN_13,
                        Reserved1 = codeRecord.Reserved1,
                        Reserved2 = codeRecord.Reserved2,
                        Weight = codeRecord.Weight
                    };
                    FittingParameters.Add(fittingParameters);
                });

            // Backwards comp: Set values for roughness cols if not set 
            if (Attributes.ContainsKey("kRoughness") && !Attributes["kRoughness"].IsValueSet)
            {
                // Roughness is filled only when the attribute exists but has no value, using the
                // two defaults 0.15 and 1.00.
                Attributes["kRoughness"].SetValue<List<float>>(new List<float> { 0.15f, 1.00f });
            }

            // The base read runs after all the lists are built.
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }


        public override void ProductUpdateBeforeSave(Boolean updateVersion = true)
        {
            UpdateQmodelParamsFromDimensions();

            var tubeSeriesList = new List<TubeSeries>();
            // For these two class ids, tube rows whose Din or Dout is 0 or -999 are dropped, and
            // each kept row's DN is set to its Size before the array is stored. Example: rows (Din
            // 10, Dout 12) and (Din 0, Dout 12) save only the first row.
            if (ClassID == 6243408u || ClassID == 6243411u)
            {
                var filteredList = TubeSeries.Where(x => x.Din != 0 && x.Dout != 0 && x.Din != -999 && x.Dout != -999).ToArray();
                tubeSeriesList = filteredList.ToList();
                CommonUtils.ForEach(filteredList, x => x.DN = x.Size);
                Attributes["TubeSerieSize"].SetValue(filteredList);
            }

            if (ClassID == 6243408u)
            {
                // A flexible pipe is kept only when its length and equivalent length are both
                // neither 0 nor -999 and its size matches a tube row kept above. That block also
                // covers this class, so tubeSeriesList is filled here.
                var notEmptyFlexiblePipeArray = FlexiblePipes.Where(x => x.Length != 0 && x.Length != -999 && x.EquivalentLength_mm != 0 && x.EquivalentLength_mm != (float)-999)
                    .Where(p => tubeSeriesList.Exists(x => x.Size == p.Size)).ToArray();
                Attributes["FlexiblePipe"].SetValue(notEmptyFlexiblePipeArray.ToArray());
            }

            if (ClassID == (uint)QCT.FittingsComp || ClassID == (uint)QCT.ElbowComp || ClassID == (uint)QCT.TConnComp || ClassID == (uint)QCT.ReducerComp)
            {
                // A row is dropped only when DN1, DN2, Leqv1 and Leqv2 are all zero; any non-zero
                // field keeps it.
                var notEmptyEquivalentLengths = EquivalentLengths.Where(x => x.DN1 != 0 || x.DN2 != 0 || x.Leqv1 != 0 || x.Leqv2 != 0).ToArray();
                Attributes[CommonUtils.GetName(() => (MCAttr.EquivalentLength))].SetValue(notEmptyEquivalentLengths);
            }

            if (ClassID == (uint)QCT.FittingsComp || ClassID == (uint)QCT.ReducerComp || ClassID == (uint)QCT.TConnComp || ClassID == (uint)QCT.ElbowComp)
            {
                // For the same four fitting classes, zeta values go back through the inverse
                // conversion, and fitting parameters are stored as an object array.
                var czetaValue = ZetaValue.ConvertToCZetaValues(ZetaValues).ToArray();
                Attributes[CommonUtils.GetName(() => (MCAttr.Zeta_Value))].SetValue(czetaValue);
                Attributes["FittingParameters"].SetValue(FittingParameters.Select(x => (Object)x).ToArray());
            }

            if (ClassID == (uint)QCT.ReferenceComp || ClassID == (uint)QCT.FlangeComp || ClassID == (uint)QCT.SlipElement
                || ClassID == (uint)QCT.WeldingNeckFlange || ClassID == (uint)QCT.BlindFlange || ClassID == (uint)QCT.FlangeWithGasket
                || ClassID == (uint)QCT.DynamicPipingLoop || ClassID == (uint)QCT.CompoundPipingLoop || ClassID == (uint)QCT.VariableOrifice
                || ClassID == (uint)QCT.EndPiece || ClassID == (uint)QCT.MiterElbowJoin)
            {
                // These classes store only fitting parameters, without zeta values or equivalent
                // lengths.
                Attributes["FittingParameters"].SetValue(FittingParameters.Select(x => (Object)x).ToArray());
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void ProductSpecificInitializationOnCreate(Boolean isCreatedByTemplate, QbaseController qbaseController)
        {
            // Defaults are set only for attributes the type defines. Unlike the read path,
            // existing values are overwritten here.
            if (Attributes.ContainsKey("kRoughness"))
            {
                Attributes["kRoughness"].SetValue<List<float>>(new List<float> { 0.15f, 1.00f });
            }

            // EA13807
            if (Attributes.ContainsKey("kHazenWilliams"))
            {
                Attributes["kHazenWilliams"].SetValue<float>(120.00f);
            }
        }

        public override void HandleExcludeApplication(String exclude = "")
        {
            // A null or empty exclude selects a list by class id; a given list goes straight to
            // the base.
            if (CommonUtils.IsNullOrEmpty(exclude))
            {
                switch (ClassID)
                {
                    case 6243408:
                    case 6243411:
                        exclude = string.Format("{0},{1},{2},{3}", MCAppId.MC, MCAppId.MRV182, MCAppId.MCRV, MCAppId.CRV);
                        break;
                    case (uint)QCT.BlindFlange:
                        exclude = string.Format("{0},{1},{2}", MCAppId.MC, MCAppId.MRV190, MCAppId.MCRV);
                        break;
                    case 6245968:
                    case 6246227:
                    case 6248784:
                    case 6248787:
                        exclude = string.Format("{0},{1}", MCAppId.MC, MCAppId.MRV);

                        if (CommonUtils.IsGenericOrStandard(QbaseController.Current.Manufacturer))
                        {
                            exclude += $",CLOUD,{MCAppId.MCRV}";
                        }

                        // These four classes build their own list, adding CLOUD and MCRV for a
                        // generic or standard manufacturer. They then recurse with the non-empty
                        // list, which skips the CLOUD step below and reaches the base directly.
                        HandleExcludeApplication(exclude);
                        return;
                    default:
                        exclude = string.Format("{0},{1},{2}", MCAppId.MC, MCAppId.MRV182, MCAppId.MCRV);
                        break;
                }

                // Example: class 6243408 with a generic manufacturer excludes MC, MRV182, MCRV,
                // CRV and then CLOUD.
                if (CommonUtils.IsGenericOrStandard(QbaseController.Current.Manufacturer))
                {
                    exclude += ",CLOUD";
                }
            }
            base.HandleExcludeApplication(exclude, false);
        }

        public override Product Clone<T>(Dictionary<String, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // Always clones as PipeSeriesAndFittingsProduct, whatever T is passed.
            return base.Clone<PipeSeriesAndFittingsProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }
    }
}
