/*
 * Holds one general ventilation product variant and converts its stored attribute arrays (pressure
 * curves, flow and pressure points, sound points, sound attenuation, octave correction rows and
 * L02 points) to editable lists and back. A function code kept in the AirDeviceDimData attribute
 * drives most behaviour: the Is… flags read and rewrite it, and it decides whether a variant loads
 * adjustment curves or fixed pressure points. It also decides whether sound points get their
 * position from an external flow calculator or their pressure from a k-value formula.
 * VariantUpdateAfterRead expands attributes into lists after loading, VariantUpdateBeforeSave
 * filters, sorts and writes them back, and Fill builds the variant from XML. Static caches shared
 * by all instances hold the mandatory attribute lists and the element-name map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MagiQpdSrv;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Variants
{
    public class GeneralVentilationVariant : Variant
    {
        /// <summary>
        /// Filled by UpdateDNForDeviceDimData with connection point IDs 331–339 (heating) and
        /// 341–349 (cooling) taken from the port size list.
        /// </summary>
        private List<short> heatingSupplyConnectionIds = new List<short>();
        private List<short> coolingSupplyConnectionIds = new List<short>();

        /// <summary>
        /// The lists are created here so that the XML fill methods can Add to them before
        /// VariantUpdateAfterRead rebuilds them. AdLwList and DLwList are not created here and stay
        /// null until VariantUpdateAfterRead assigns them, which is why their ToArray methods check
        /// for null.
        /// </summary>
        public GeneralVentilationVariant()
        {
            ADpCurvesList = new List<ADpCurves>();
            QvDpLwPointsList = new List<QvDpLwPointsGeneral>();
            QvDpPointsList = new List<QvDpPointsExtension>();
            KoctSupplyList = new List<KoctGeneral>();
            QvL02PointsList = new List<QvL02Points>();
            KQvL02PointsList = new List<KQvL02Points>();
        }

        /// <summary>
        /// Editable lists mirrored from array attributes; each is rebuilt by an ArrayToList method
        /// after reading and written back by a ListToArray step or by VariantUpdateBeforeSave.
        /// </summary>
        public List<QvL02Points> QvL02PointsList { get; set; }
        public List<KQvL02Points> KQvL02PointsList { get; set; }
        public List<QvDpPointsExtension> QvDpPointsList { get; set; }
        public List<ADpCurves> ADpCurvesList { get; set; }
        public List<QvDpLwPointsGeneral> QvDpLwPointsList { get; set; }
        public List<QvDpLwPointsGeneral> AdLwList { get; set; }
        public List<QvDpLwPointsGeneral> DLwList { get; set; }
        public List<KoctGeneral> KoctSupplyList { get; set; }

        /// <summary>
        /// Set from the connection ports by DefinePipingProperties and forced to true by
        /// FillHnDeviceDimData; it decides whether heating attributes are kept or cleared.
        /// </summary>
        public virtual bool IsHeating { get; set; }

        /// <summary>
        /// Set from the connection ports by DefinePipingProperties and forced to true by
        /// FillCnDeviceDimData; it decides whether cooling attributes are kept or cleared.
        /// </summary>
        public virtual bool IsCooling { get; set; }

        /// <summary>
        /// Maps slot 0 of the seven-float SafetyDistanceRect attribute to an enum: 0 gives NotSet,
        /// 1 Width, 2 DiagonalLength and 3 HydraulicDiameter. Any other code, a missing key, a null
        /// value or a list whose length is not seven also yields NotSet.
        /// </summary>
        public MultiplyCandidate SafetyDistanceMultiplyCandidate
        {
            get
            {
                if (Attributes.ContainsKey("SafetyDistanceRect"))
                {
                    var safetyDistanceRectAttrValue = Attributes["SafetyDistanceRect"]?.GetValue<List<float>>();
                    // The length check is exact: a list of six or eight floats is treated as unset
                    // rather than read partially.
                    if (safetyDistanceRectAttrValue != null && safetyDistanceRectAttrValue.Count == 7)
                    {
                        float multiplyCandidateCode = safetyDistanceRectAttrValue[0];
                        if (0f.Equals(multiplyCandidateCode))
                        {
                            return MultiplyCandidate.NotSet;
                        }

                        if (1f.Equals(multiplyCandidateCode))
                        {
                            return MultiplyCandidate.Width;
                        }

                        if (2f.Equals(multiplyCandidateCode))
                        {
                            return MultiplyCandidate.DiagonalLength;
                        }

                        if (3f.Equals(multiplyCandidateCode))
                        {
                            return MultiplyCandidate.HydraulicDiameter;
                        }
                    }
                }

                return MultiplyCandidate.NotSet;
            }
            set
            {
                // Assigning NotSet (enum value 0) does nothing, so this setter cannot clear a
                // stored choice back to zero.
                if (Attributes.ContainsKey("SafetyDistanceRect") && (int) value != 0)
                {
                    var safetyDistanceRectAttrValue = Attributes["SafetyDistanceRect"]?.GetValue<List<float>>();
                    if (safetyDistanceRectAttrValue != null)
                    {
                        // When a list is already stored, only slot 0 of the list returned by
                        // GetValue is changed, and only when it has exactly seven entries; no
                        // SetValue call follows on this path.
                        if (safetyDistanceRectAttrValue.Count == 7)
                        {
                            safetyDistanceRectAttrValue[0] = (float) value;
                        }
                    }
                    else
                    {
                        // With no stored value, a fresh list of seven zeros is built, the code
                        // goes in slot 0 and the list is stored; for example, Width becomes
                        // [1,0,0,0,0,0,0].
                        List<float> attrValue = Enumerable.Repeat(0f, 7).ToList();
                        attrValue[0] = (float) value;
                        Attributes["SafetyDistanceRect"].SetValue(attrValue);
                    }
                }
            }
        }

        /// <summary>
        /// A variant counts as round when its AirDeviceDimData has d2 equal to 0, which matches
        /// UpdateDNForDeviceDimData writing d2 = 0 for a port of shape 0. A missing attribute or
        /// value gives false here and in the rectangular check, so a variant can be neither.
        /// </summary>
        public bool IsRoundDamper
        {
            get
            {
                TryGetAttribute(eaid.GetMCName(1650), out var dimLenDataAttr);
                return (dimLenDataAttr?.GetValue<object>() is AirDeviceDimData airDeviceDimData &&
                        airDeviceDimData.d2 == 0);
            }
        }

        /// <summary>
        /// The same round test as IsRoundDamper, but true only for the OvrlmDevice product class.
        /// </summary>
        public bool IsRoundFlowDamper
        {
            get
            {
                TryGetAttribute(eaid.GetMCName(1650), out var dimLenDataAttr);
                return (dimLenDataAttr?.GetValue<object>() is AirDeviceDimData airDeviceDimData &&
                        airDeviceDimData.d2 == 0 &&
                        ClassID == (uint) ProductType.OvrlmDevice);
            }
        }

        /// <summary>
        /// Rectangular means d2 is non-zero, that is, the first duct port supplied a height as well
        /// as a width.
        /// </summary>
        public bool IsRectDamper
        {
            get
            {
                TryGetAttribute(eaid.GetMCName(1650), out var dimLenDataAttr);
                return (dimLenDataAttr?.GetValue<object>() is AirDeviceDimData airDeviceDimData &&
                        airDeviceDimData.d2 != 0);
            }
        }

        /// <summary>
        /// The same rectangular test as IsRectDamper, but limited to the OvrlmDevice product class.
        /// </summary>
        public bool IsRectFlowDamper
        {
            get
            {
                TryGetAttribute(eaid.GetMCName(1650), out var dimLenDataAttr);
                return (dimLenDataAttr?.GetValue<object>() is AirDeviceDimData airDeviceDimData &&
                        airDeviceDimData.d2 != 0 &&
                        ClassID == (uint) ProductType.OvrlmDevice);
            }
        }

        /// <summary>
        /// The function code is adjustable when it is 20, 22, 120 or 122. Codes are read through
        /// GetFncFromAirDeviceDimData, so an inactive QCircularVav product always reads code 0 and
        /// is never adjustable.
        /// </summary>
        public bool IsAdjustable
        {
            get
            {
                bool retVal = false;

                short fnc = GetFncFromAirDeviceDimData(this);

                switch (fnc)
                {
                    case 20: retVal = true; break;
                    case 22: retVal = true; break;
                    case 120: retVal = true; break;
                    case 122: retVal = true; break;
                }

                return retVal;
            }
            set
            {
                // Turning on maps 10 and 12 to 20, 11 to 22, 110 and 112 to 120 and 111 to 122;
                // turning off reverses only the base pairs. A variant that was 12 therefore comes
                // back as 10 after an on-off round trip. Codes outside these tables, such as 130,
                // are written back unchanged.
                short fnc = GetFncFromAirDeviceDimData(this);
                short newFnc = fnc;

                if (value)
                {
                    switch (fnc)
                    {
                        case 10: newFnc = 20; break;
                        case 12: newFnc = 20; break;
                        case 11: newFnc = 22; break;
                        case 110: newFnc = 120; break;
                        case 112: newFnc = 120; break;
                        case 111: newFnc = 122; break;
                    }
                }
                else
                {
                    switch (fnc)
                    {
                        case 20: newFnc = 10; break;
                        case 22: newFnc = 11; break;
                        case 120: newFnc = 110; break;
                        case 122: newFnc = 111; break;
                    }
                }

                SetFncToAirDeviceDimData(newFnc);
            }
        }

        /// <summary>
        /// The hundreds digit marks total pressure drop: 110, 111, 112, 120 and 122 answer true,
        /// and so does 130.
        /// </summary>
        public bool IsTotalPressureDrop
        {
            get
            {
                bool retVal = false;

                short fnc = GetFncFromAirDeviceDimData(this);

                if (fnc == 110 ||
                    fnc == 111 ||
                    fnc == 112 ||
                    fnc == 120 ||
                    fnc == 122 ||
                    fnc == 130)
                {
                    retVal = true;
                }

                return retVal;
            }
            set
            {
                // The setter adds or removes 100 for 10, 11, 20 and 22 and their 1xx partners
                // only; 12, 112 and 130 are left as they are, so for example setting false on 130
                // leaves the getter still returning true.
                short fnc = GetFncFromAirDeviceDimData(this);
                short newFnc = fnc;

                if (value)
                {
                    switch (fnc)
                    {
                        case 10: newFnc = 110; break;
                        case 11: newFnc = 111; break;
                        case 20: newFnc = 120; break;
                        case 22: newFnc = 122; break;
                    }
                }
                else
                {
                    switch (fnc)
                    {
                        case 110: newFnc = 10; break;
                        case 111: newFnc = 11; break;
                        case 120: newFnc = 20; break;
                        case 122: newFnc = 22; break;
                    }
                }

                SetFncToAirDeviceDimData(newFnc);
            }
        }

        /// <summary>
        /// Flow-based codes are 10, 12, 110, 112, 20 and 120; the same set receives no default qv
        /// range in SetFncToAirDeviceDimData.
        /// </summary>
        public bool IsUsingFlow
        {
            get
            {
                bool retVal = false;

                short fnc = GetFncFromAirDeviceDimData(this);

                switch (fnc)
                {
                    case 10: retVal = true; break;
                    case 12: retVal = true; break;
                    case 110: retVal = true; break;
                    case 112: retVal = true; break;
                    case 20: retVal = true; break;
                    case 120: retVal = true; break;
                }

                return retVal;
            }
            set
            {
                // Switching flow on maps 11→10, 111→110, 22→20 and 122→120, and switching it off
                // applies the reverse; codes 12, 112 and 130 are not touched.
                short fnc = GetFncFromAirDeviceDimData(this);
                short newFnc = fnc;

                if (value)
                {
                    switch (fnc)
                    {
                        case 11: newFnc = 10; break;
                        case 111: newFnc = 110; break;
                        case 22: newFnc = 20; break;
                        case 122: newFnc = 120; break;
                    }
                }
                else
                {
                    switch (fnc)
                    {
                        case 10: newFnc = 11; break;
                        case 110: newFnc = 111; break;
                        case 20: newFnc = 22; break;
                        case 120: newFnc = 122; break;
                    }
                }

                SetFncToAirDeviceDimData(newFnc);
            }
        }

        /// <summary>
        /// Several pressure points are marked by codes 12 and 112, which QvDpPointsArrayToList uses
        /// to choose the point array over the single DpCurve.
        /// </summary>
        public bool IsSeveralPressurePoints
        {
            get
            {
                bool retVal = false;

                short fnc = GetFncFromAirDeviceDimData(this);

                if (fnc == 12 || fnc == 112)
                {
                    retVal = true;
                }

                return retVal;
            }
            set
            {
                // Only 10↔12 and 110↔112 are switched. QvDpPointsListToArray calls this setter, so
                // on an adjustable variant (20, 120…) the flag assignment there leaves the code
                // unchanged.
                short fnc = GetFncFromAirDeviceDimData(this);
                short newFnc = fnc;

                if (value)
                {
                    switch (fnc)
                    {
                        case 10: newFnc = 12; break;
                        case 110: newFnc = 112; break;
                    }
                }
                else
                {
                    switch (fnc)
                    {
                        case 12: newFnc = 10; break;
                        case 112: newFnc = 110; break;
                    }
                }
                SetFncToAirDeviceDimData(newFnc);
            }
        }

        /// <summary>
        /// Code 130 alone means constant flow. Setting false always writes 120, whatever the code
        /// was before, so it does not restore a previous non-constant code.
        /// </summary>
        public bool IsConstantQvDamper
        {
            get
            {
                bool retVal = false;

                if (GetFncFromAirDeviceDimData(this) == 130)
                {
                    retVal = true;
                }

                return retVal;
            }
            set
            {
                if (value)
                {
                    SetFncToAirDeviceDimData(130);
                }
                else
                {
                    SetFncToAirDeviceDimData(120);
                }
            }
        }

        /// <summary>
        /// Unlike IsAdjustable, this reads Fnc straight from the attribute, with no activity check
        /// and no creation of default dimension data.
        /// </summary>
        public bool DefineIfAdjustable()
        {
            bool retVal = false;

            TryGetAttribute(eaid.GetMCName(1650), out var dimLenDataAttr);
            AirDeviceDimData dimLenData = dimLenDataAttr.GetValue<object>() as AirDeviceDimData;
            if (dimLenData != null)
            {
                if (dimLenData.Fnc == 20 ||
                    dimLenData.Fnc == 22 ||
                    dimLenData.Fnc == 120 ||
                    dimLenData.Fnc == 122)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Order matters: piping flags and the function code must be settled before IsAdjustable
        /// picks which curve data to load, and ADpCurvesList must be filled before
        /// QvDpLwPointsArrayToList uses it to interpolate fan speeds and choose the sort direction.
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();

            // Sets IsHeating and IsCooling from the ports and clears the coil attributes of a side
            // that is absent, before the checks on those flags further down.
            UpdatePipingProperties();

            TryGetAttribute(eaid.GetMCName(1650), out var airDeviceDimDataAttr);

            // A function code is only set when the dimension attribute exists but holds no value.
            // With several variants the product's current code is shared. A single variant with
            // code 0 gets a class default: 122 for OvrlmDevice, 110 for QCircularVav, 111
            // otherwise.
            if (airDeviceDimDataAttr != null && (AirDeviceDimData) airDeviceDimDataAttr.GetValue<object>() == null)
            {
                if (Parent is GeneralVentilationProduct generalVentilationProduct)
                {
                    if (generalVentilationProduct.Variants.Count > 1)
                    {
                        SetFncToAirDeviceDimData(generalVentilationProduct.CurrentFnc);
                    }
                    else if (generalVentilationProduct.CurrentFnc == 0)
                    {
                        if (generalVentilationProduct.ClassID == (uint) ProductType.OvrlmDevice)
                        {
                            SetFncToAirDeviceDimData(122);
                        }
                        else if (generalVentilationProduct.ClassID == (uint) ProductType.QCircularVav)
                        {
                            SetFncToAirDeviceDimData(110);
                        }
                        else
                        {
                            SetFncToAirDeviceDimData(111);
                        }
                    }
                    else
                    {
                        SetFncToAirDeviceDimData(generalVentilationProduct.CurrentFnc);
                    }
                }
            }

            // L02Limits defaults are added only for OvrlmRectFlow, or for QCircularVav when
            // dimension data exists, and only when the attribute is present but empty.
            if (ClassID == (uint) ProductType.OvrlmRectFlow ||
                (ClassID == (uint) ProductType.QCircularVav && airDeviceDimDataAttr?.Value != null))
            {
                TryGetAttribute(eaid.GetMCName(1671), out var attribute);
                if (attribute != null && attribute.GetValue<object>() == null)
                {
                    L02Limits l02Limits = new L02Limits();
                    attribute.SetValue<object>(l02Limits);
                }
            }

            // Empty dimension-data attributes for the two coils get a default object, so later
            // code can read them without a null check on the value.
            TryGetAttribute(eaid.GetMCName(1649), out var attr);
            if (attr != null && attr.GetValue<object>() == null)
            {
                HnDeviceDimData hnDeviceDimdata = new HnDeviceDimData();
                attr.SetValue<object>(hnDeviceDimdata);
            }

            TryGetAttribute(eaid.GetMCName(1648), out var coolAttr);
            if (coolAttr != null && coolAttr.GetValue<object>() == null)
            {
                CnDeviceDimData cnDeviceDimdata = new CnDeviceDimData();
                coolAttr.SetValue<object>(cnDeviceDimdata);
            }

            // Adjustable variants load the position-dependent curves; all others load fixed flow
            // and pressure points, one or several depending on the function code.
            if (!IsAdjustable)
            {
                QvDpPointsArrayToList();
            }
            else
            {
                TryGetAttribute(eaid.GetMCName(1652), out var arrayAttr);
                ADpCurvesArrayToList(arrayAttr);
            }

            UpdateDNForDeviceDimData();

            TryGetAttribute(eaid.GetMCName(1655), out attr);
            AdLwList = CommonUtils.AdLwArrayToList(attr);

            TryGetAttribute(eaid.GetMCName(1654), out attr);
            DLwList = CommonUtils.DLwArrayToList(attr);

            TryGetAttribute(eaid.GetMCName(6602), out attr);
            KoctSupplyList = KoctSupplyArrayToList(attr, FanVariant.DevicePart.Supply);

            TryGetAttribute(eaid.GetMCName(1653), out var qvdpLwAttr);
            TryGetAttribute(eaid.GetMCName(6606), out var soundPointsAttr);
            // False is passed so that GetSearchItem runs in its after-read mode rather than its
            // before-save mode.
            var withUpdateBeforeSave = false;
            QvDpLwPointsList = QvDpLwPointsArrayToList(qvdpLwAttr, soundPointsAttr, withUpdateBeforeSave);

            // For an inactive product the exponent attribute is emptied; DefineExponent then falls
            // back to its default of 2 unless the stored value is still above zero.
            if (Parent is GeneralVentilationProduct product && !product.IsActive)
            {
                Attributes["qpdAirDpExponent"].Clear();
            }

            // Coil exponents default to 2 when unset. A ProductAttribute created here for a
            // missing ID is not added to Attributes.
            if (IsHeating)
            {
                TryGetAttribute(eaid.GetMCName(1366), out var hnAttribute);
                if (hnAttribute == null)
                {
                    hnAttribute = new ProductAttribute();
                    hnAttribute.SetValue(2f);
                }
                else if(!hnAttribute.IsValueSet)
                {
                    hnAttribute.SetValue(2f);
                }
            }

            if (IsCooling)
            {
                TryGetAttribute(eaid.GetMCName(1367), out var cnAttribute);
                if (cnAttribute == null)
                {
                    cnAttribute = new ProductAttribute();
                    cnAttribute.SetValue(2f);
                }
                else if(!cnAttribute.IsValueSet)
                {
                    cnAttribute.SetValue(2f);
                }
            }

            // The L02 point attributes are copied last; they do not depend on the function code or
            // the curve lists.
            TryGetAttribute(eaid.GetMCName(1660), out var kQvL02PointsAttr);
            AQvL02PointsArrayToList(kQvL02PointsAttr);

            TryGetAttribute(eaid.GetMCName(1659), out var qvL02PointsAttr);
            QvL02PointsArrayToList(qvL02PointsAttr);
        }

        /// <summary>
        /// Writes every editable list back to its attribute after refreshing the duct dimensions,
        /// then drops empty single curves and L02 rows and sorts the remaining L02 rows.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();

            UpdateDNForDeviceDimData();
            ADpCurvesListToArray();
            QvDpPointsListToArray();
            QvDpLwPointsListToArray();
            AdLwListToArray();
            DLwListToArray();
            KoctSupplyListToArray();

            TryGetAttribute(eaid.GetMCName(1651), out var dpCurveAttr);
            // A DpCurve with both Dp and Qv at -999 is the placeholder built by
            // QvDpPointsArrayToList, so it is stored as null rather than saved as a point.
            if (dpCurveAttr?.GetValue<object>() is DpCurve dpCurve)
            {
                if (dpCurve.Dp == -999f && dpCurve.Qv == -999f)
                {
                    Attributes["DpCurve"].SetValue<object>(null);
                }
            }

            TryGetAttribute(eaid.GetMCName(1660), out var kqvAttribute);
            // The kQvL02 rows are read straight from the attribute, not from KQvL02PointsList.
            // Rows with Qv or L02 at -999 are dropped and the rest are sorted by Qv/√L02; an empty
            // result stores null instead of an empty array.
            if (kqvAttribute?.GetValue<object[]>() is KQvL02Points[] kQvL02PointsArray)
            {
                var kQvL02PointsList = new List<KQvL02Points>();
                foreach (var kQvL02Point in kQvL02PointsArray)
                {
                    if ((kQvL02Point == null || kQvL02Point.Qv != -999f)
                        && kQvL02Point.L02 != -999f)
                    {
                        kQvL02PointsList.Add(kQvL02Point);
                    } 
                }
                kQvL02PointsList = kQvL02PointsList.OrderBy(x => GetKValue(x.Qv, x.L02)).ToList();

                if (kQvL02PointsList.Count == 0)
                {
                    Attributes["kQvL02Points"].SetValue<object[]>(null);
                }
                else
                {
                    Attributes["kQvL02Points"].SetValue<object[]>(kQvL02PointsList.ToArray());
                }
            }

            TryGetAttribute(eaid.GetMCName(1659), out var qvAttribute);
            // The same filter, K-value sort and empty-to-null rule are applied to the plain Qv/L02
            // rows.
            if (qvAttribute?.GetValue<object[]>() is QvL02Points[] qvL02PointsArray)
            {
                var qvL02PointsList = new List<QvL02Points>();
                foreach (var qvL02Point in qvL02PointsArray)
                {
                    if ((qvL02Point == null || qvL02Point.Qv != -999f)
                        && qvL02Point.L02 != -999f)
                    {
                        qvL02PointsList.Add(qvL02Point);
                    }
                }

                qvL02PointsList = qvL02PointsList.OrderBy(x => GetKValue(x.Qv, x.L02)).ToList();

                if (qvL02PointsList.Count == 0)
                {
                    Attributes["QvL02Points"].SetValue<object[]>(null);
                }
                else
                {
                    Attributes["QvL02Points"].SetValue<object[]>(qvL02PointsList.ToArray());
                }
            }

            // Pipe connection info is refreshed only for these three class IDs, and only when the
            // attribute named by GetMCName(1695) exists.
            if (ClassID == 5724225u || ClassID == 4476737u || ClassID == 4474177u)
            {
                TryGetAttribute(eaid.GetMCName(1695), out var attribute);
                if (attribute != null)
                {
                    UpdateQpdPipeConnectionInfo();
                }
            }
        }

        /// <summary>
        /// Returns flow divided by the square root of throw length, used only as a sort key; for
        /// example, flow 4 and throw length 16 give 4/4 = 1. A zero in either input returns 0 so
        /// that √0 never becomes a divisor.
        /// </summary>
        private static double GetKValue(float flow, float throwLength)
        {
            if (flow == 0 || throwLength == 0)
            {
                return 0;
            }

            return flow / Math.Sqrt(throwLength);
        }

        /// <summary>
        /// Rebuilds QvDpPointsList from scratch. With several points, each array element is cast to
        /// QvDpPoints and wrapped. Otherwise a single DpCurve is used, and a missing value becomes
        /// a -999/-999 placeholder, so the list holds exactly one entry whenever the attribute
        /// exists.
        /// </summary>
        public void QvDpPointsArrayToList()
        {
            QvDpPointsList = new List<QvDpPointsExtension>();

            if (IsSeveralPressurePoints)
            {
                TryGetAttribute(eaid.GetMCName(1657), out var attribute);
                if (attribute != null && attribute.GetValue<object[]>() != null)
                {
                    foreach (object item in attribute.GetValue<object[]>())
                    {
                        QvDpPointsExtension qvDpPoint = new QvDpPointsExtension((QvDpPoints) item);
                        QvDpPointsList.Add(qvDpPoint);
                    }
                }
            }
            else
            {
                TryGetAttribute(eaid.GetMCName(1651), out var attribute);
                if (attribute != null)
                {
                    DpCurve dpCurve = (DpCurve) attribute.GetValue<object>() ?? new DpCurve()
                    {
                        Qv = -999f,
                        Dp = -999f
                    };
                    QvDpPointsExtension point = new QvDpPointsExtension()
                    {
                        Dp = dpCurve.Dp,
                        Qv = dpCurve.Qv
                    };
                    QvDpPointsList.Add(point);
                }
            }
        }

        /// <summary>
        /// Copies each stored CaDpCurves into an ADpCurves with the same a, Dp and Qv and replaces
        /// ADpCurvesList. A null array yields an empty list; the attribute itself must not be null.
        /// </summary>
        public void ADpCurvesArrayToList(ProductAttribute attribute)
        {
            var adpCurvesList = new List<ADpCurves>();
            if (attribute.GetValue<object[]>() != null)
            {
                foreach (CaDpCurves dpCurve in attribute.GetValue<object[]>())
                {
                    ADpCurves adpPoint = new ADpCurves()
                    {
                        a = dpCurve.a,
                        Dp = dpCurve.Dp,
                        Qv = dpCurve.Qv
                    };
                    adpCurvesList.Add(adpPoint);
                }
            }

            ADpCurvesList = adpCurvesList;
        }

        /// <summary>
        /// Converts stored CkQvL02Points elements into KQvL02Points with k, L02 and Qv copied; a
        /// missing attribute or value leaves an empty list.
        /// </summary>
        public void AQvL02PointsArrayToList(ProductAttribute attribute)
        {
            var kQvL02PointsList = new List<KQvL02Points>();
            if (attribute != null && attribute.GetValue<object[]>() != null)
            {
                foreach (CkQvL02Points kQvL02Point in attribute.GetValue<object[]>())
                {
                    KQvL02Points kqvPoint = new KQvL02Points()
                    {
                        k = kQvL02Point.k,
                        L02 = kQvL02Point.L02,
                        Qv = kQvL02Point.Qv
                    };
                    kQvL02PointsList.Add(kqvPoint);
                }
            }

            KQvL02PointsList = kQvL02PointsList;
        }

        /// <summary>
        /// Converts stored CQvL02Points elements into QvL02Points with L02 and Qv copied; a missing
        /// attribute or value leaves an empty list.
        /// </summary>
        public void QvL02PointsArrayToList(ProductAttribute attribute)
        {
            var qvL02PointsList = new List<QvL02Points>();
            if (attribute != null && attribute.GetValue<object[]>() != null)
            {
                foreach (CQvL02Points qvL02Point in attribute.GetValue<object[]>())
                {
                    QvL02Points qvPoint = new QvL02Points()
                    {
                        L02 = qvL02Point.L02,
                        Qv = qvL02Point.Qv
                    };
                    qvL02PointsList.Add(qvPoint);
                }
            }

            QvL02PointsList = qvL02PointsList;
        }

        /// <summary>
        /// Builds one point per stored row with fan speed 0 and takes RefLw from the sound point at
        /// the same index when one exists. For adjustable, non-constant variants it then finds each
        /// point's fan speed, and finally it orders the points by fan speed and then by Qv.
        /// </summary>
        public List<QvDpLwPointsGeneral> QvDpLwPointsArrayToList(ProductAttribute qvdpLwPointsAttribute, ProductAttribute soundPointsAttribute, bool withUpdateBeforeSave)
        {
            var qvdpLwPointsList = new List<QvDpLwPointsGeneral>();
            bool strSoundPointsAttributeNotEmpty = soundPointsAttribute != null && soundPointsAttribute.GetValue<object[]>() != null && soundPointsAttribute.GetValue<object[]>().Length > 0;

            if (qvdpLwPointsAttribute != null && qvdpLwPointsAttribute.GetValue<object[]>() != null)
            {
                var i = 0;

                foreach (CQvDpLwPoints qvdpLwPoint in qvdpLwPointsAttribute.GetValue<object[]>())
                {
                    short refLw = 0;
                    // Sound points are matched to rows by position only; rows beyond the end of
                    // the sound point array get RefLw 0.
                    if(strSoundPointsAttributeNotEmpty && i < soundPointsAttribute.GetValue<object[]>().Length)
                    {
                        refLw = ((CMcrSoundPointsSupply) soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                    }
                    QvDpLwPointsGeneral stQvDpLwPoint = new QvDpLwPointsGeneral(0F, refLw, qvdpLwPoint.Qv, qvdpLwPoint.Dp, qvdpLwPoint.Lw63, qvdpLwPoint.Lw125,
                        qvdpLwPoint.Lw250, qvdpLwPoint.Lw500, qvdpLwPoint.Lw1000, qvdpLwPoint.Lw2000, qvdpLwPoint.Lw4000, qvdpLwPoint.Lw8000);
                    qvdpLwPointsList.Add(stQvDpLwPoint);

                    i++;
                }
            }

            if (!IsConstantQvDamper)
            {
                if (IsAdjustable)
                {
                    SearchItemRetriever searchItemRetriever = new SearchItemRetriever();
                    CProductSearch searchList = null;
                    CProductSearchItem searchItem = null;
                    bool skipCheckStandard = false;

                    searchItemRetriever.GetSearchItem(this, ref searchList, ref searchItem, skipCheckStandard, withUpdateBeforeSave);

                    CFlowProductCalculator flowProducts = new CFlowProductCalculator();
                    // The fan speed step runs only when the search item can be turned into a flow
                    // product calculator; otherwise every fan speed stays 0.
                    if (searchList.getAsFlowProduct(ref searchItem, ref flowProducts))
                    {
                        double dpCurveLimQvMin = 0;
                        double dpCurveLimQvMax = 0;
                        double exponent = 0;
                        bool trueAdapterCurvesPresented = false;

                        // Limits come from the first and last curves as (Dp/100000)/(Qv·3.6)^n.
                        // For example, a first curve with Dp 100, Qv 10 and exponent 2 gives
                        // 0.001/36² ≈ 7.7e-7. With fewer than two curves the limits and the
                        // exponent stay 0.
                        if (ADpCurvesList != null && ADpCurvesList.Count > 1)
                        {
                            trueAdapterCurvesPresented = true;
                            exponent = DefineExponent();

                            double dpCurveDp = ADpCurvesList[0].Dp / 100000F;
                            float dpCurveQv = ADpCurvesList[0].Qv * 3.6F;
                            dpCurveLimQvMin = dpCurveDp / Math.Pow(dpCurveQv, exponent);

                            dpCurveDp = ADpCurvesList[ADpCurvesList.Count - 1].Dp / 100000F;
                            dpCurveQv = ADpCurvesList[ADpCurvesList.Count - 1].Qv * 3.6F;
                            dpCurveLimQvMax = dpCurveDp / Math.Pow(dpCurveQv, exponent);
                        }

                        foreach (QvDpLwPointsGeneral qvDpLwPoint in qvdpLwPointsList)
                        {
                            float adjPos = 0;
                            float dp = qvDpLwPoint.DpAsFloat;
                            // getAdjPos expects total pressure, so a static pressure point is
                            // converted first unless the variant already stores total pressure
                            // drop.
                            if (!IsTotalPressureDrop)
                            {
                                flowProducts.dpStToDpTot((processId) 10, qvDpLwPoint.QvAsFloat, qvDpLwPoint.DpAsFloat, ref dp);
                            }

                            if (flowProducts.getAdjPos((processId) 10, qvDpLwPoint.QvAsFloat, dp, ref adjPos, false))
                            {
                                // A position found by the calculator is rounded to one decimal and
                                // becomes the fan speed.
                                qvDpLwPoint.FanSpeedAsFloat = (float) Math.Round(adjPos, 1);
                            }
                            else
                            {
                                // When no position is found, the point's own ratio is compared
                                // with the curve limits. Above the first curve's limit it takes
                                // the first curve's a, below the last curve's limit it takes the
                                // last curve's a, and in between it takes 99. Without two curves
                                // the exponent is 0, so the ratio is just the scaled pressure, and
                                // for a positive pressure the fan speed stays 0.
                                double dpStatic = dp / 100000F;
                                double pointQV = qvDpLwPoint.QvAsFloat * 3.6F;
                                double res = dpStatic / Math.Pow(pointQV, exponent);
                                if (res > dpCurveLimQvMin)
                                {
                                    if (trueAdapterCurvesPresented)
                                    {
                                        qvDpLwPoint.FanSpeedAsFloat = ADpCurvesList[0].a;
                                    }
                                }
                                else if (res < dpCurveLimQvMax)
                                {
                                    if (trueAdapterCurvesPresented)
                                    {
                                        qvDpLwPoint.FanSpeedAsFloat = ADpCurvesList[ADpCurvesList.Count - 1].a;
                                    }
                                }
                                else
                                {
                                    qvDpLwPoint.FanSpeedAsFloat = 99F;
                                }
                                    
                            }
                        }
                    }
                }
            }

            // Points are ordered by fan speed, ascending or descending to match the curve
            // direction, and ties are broken by Qv.
            if (IsPressureCurvesAscending(ADpCurvesList.OrderBy(c => c.a).ToList()))
            {
                qvdpLwPointsList = qvdpLwPointsList
                    .OrderBy(x => x.FanSpeedAsFloat)
                    .ThenBy(x => x.QvAsFloat).ToList();
            }
            else
            {
                qvdpLwPointsList = qvdpLwPointsList
                    .OrderByDescending(x => x.FanSpeedAsFloat)
                    .ThenBy(x => x.QvAsFloat).ToList();
            }


            return qvdpLwPointsList;
        }

        /// <summary>
        /// Rebuilds points from the stored rows but keeps the fan speed already at the same index
        /// in QvDpLwPointsList, then recomputes each pressure from that position. QvDpLwPointsList
        /// must have at least as many entries as the stored array, or the index lookup throws.
        /// </summary>
        public List<QvDpLwPointsGeneral> UpdateQvDpLwPointsAdj(ProductAttribute qvdpLwPointsAttribute, ProductAttribute soundPointsAttribute, bool withUpdateBeforeSave)
        {
            var qvdpLwPointsList = new List<QvDpLwPointsGeneral>();
            bool strSoundPointsAttributeNotEmpty = soundPointsAttribute != null && soundPointsAttribute.GetValue<object[]>() != null && soundPointsAttribute.GetValue<object[]>().Length > 0;

            if (qvdpLwPointsAttribute != null && qvdpLwPointsAttribute.GetValue<object[]>() != null)
            {
                var i = 0;

                foreach (CQvDpLwPoints qvdpLwPoint in qvdpLwPointsAttribute.GetValue<object[]>())
                {
                    short refLw = 0;
                    if (strSoundPointsAttributeNotEmpty && i < soundPointsAttribute.GetValue<object[]>().Length)
                    {
                        refLw = ((CMcrSoundPointsSupply) soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                    }
                    QvDpLwPointsGeneral stQvDpLwPoint = new QvDpLwPointsGeneral(QvDpLwPointsList[i].FanSpeedAsFloat,
                        refLw, qvdpLwPoint.Qv, qvdpLwPoint.Dp, qvdpLwPoint.Lw63, qvdpLwPoint.Lw125,
                        qvdpLwPoint.Lw250, qvdpLwPoint.Lw500, qvdpLwPoint.Lw1000, qvdpLwPoint.Lw2000, qvdpLwPoint.Lw4000, qvdpLwPoint.Lw8000);
                    qvdpLwPointsList.Add(stQvDpLwPoint);
                    i++;
                }
            }

            UpdateQvDpLwPointsDpAdj(qvdpLwPointsList, withUpdateBeforeSave);

            return qvdpLwPointsList;
        }

        /// <summary>
        /// Gives the air exponent, and the heating and cooling exponents when those sides exist, a
        /// default of 2 when unset; each attribute must already exist, because the result of
        /// TryGetAttribute is used without a null check.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            TryGetAttribute(eaid.GetMCName(1365), out var qvdpExponentAttr);
            if (!qvdpExponentAttr.IsValueSet)
            {
                qvdpExponentAttr.SetValue(2F);
            }

            if (IsHeating)
            {
                TryGetAttribute(eaid.GetMCName(1366), out var hnAttr);
                if (!hnAttr.IsValueSet)
                {
                    hnAttr.SetValue(2F);
                }
            }

            if (IsCooling)
            {
                TryGetAttribute(eaid.GetMCName(1367), out var cnAttr);
                if (!cnAttr.IsValueSet)
                {
                    cnAttr.SetValue(2F);
                }
            }
        }

        /// <summary>
        /// For adjustable, non-constant variants, each point's pressure is read from the calculator
        /// at its Qv and fan speed, converted to static pressure unless total pressure drop is
        /// stored, and rounded to eight decimals; other variants keep their pressures.
        /// </summary>
        public void UpdateQvDpLwPointsDpAdj(List<QvDpLwPointsGeneral> qvdplwPointsList, bool withUpdateBeforeSave)
        {
            if (!IsConstantQvDamper)
            {
                if (IsAdjustable)
                {
                    SearchItemRetriever searchItemRetriever = new SearchItemRetriever();
                    CProductSearch searchList = null;
                    CProductSearchItem searchItem = null;

                    searchItemRetriever.GetSearchItem(this, ref searchList, ref searchItem, false, withUpdateBeforeSave);

                    CFlowProductCalculator flowProducts = new CFlowProductCalculator();
                    if (searchList.getAsFlowProduct(ref searchItem, ref flowProducts))
                    {
                        foreach (var qvDpLwPoint in qvdplwPointsList)
                        {
                            float dpTotalOrigUOM = 0;
                            float dpStaticNewUOM = 0;

                            flowProducts.getDpTotAtAdjPos((processId) 10, qvDpLwPoint.QvAsFloat, qvDpLwPoint.FanSpeedAsFloat, ref dpTotalOrigUOM);
                            if (IsTotalPressureDrop)
                            {
                                dpStaticNewUOM = dpTotalOrigUOM;
                            }
                            else
                            {
                                flowProducts.dpTotToDpSt((processId) 10, qvDpLwPoint.QvAsFloat, dpTotalOrigUOM, ref dpStaticNewUOM);
                            }

                            qvDpLwPoint.DpAsFloat = (float) Math.Round(dpStaticNewUOM, 8);
                        }
                    }
                }
            }

            // The sort runs only when curves exist and uses the same direction test as the other
            // list conversions.
            if (ADpCurvesList != null && ADpCurvesList.Count > 0)
            {
                if (IsPressureCurvesAscending(ADpCurvesList.OrderBy(c => c.a).ToList()))
                {
                    qvdplwPointsList = qvdplwPointsList
                        .OrderBy(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat).ToList();
                }
                else
                {
                    qvdplwPointsList = qvdplwPointsList
                        .OrderByDescending(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat).ToList();
                }
            }
        }

        /// <summary>
        /// Like UpdateQvDpLwPointsAdj, it keeps fan speeds by index from QvDpLwPointsList, but
        /// pressures come from the fixed-point k-value rather than the calculator, and
        /// constant-flow variants keep their stored pressures.
        /// </summary>
        public List<QvDpLwPointsGeneral> UpdateQvDpLwPointsNonAdj(ProductAttribute qvdpLwPointsAttribute, ProductAttribute soundPointsAttribute)
        {
            var qvdpLwPointsList = new List<QvDpLwPointsGeneral>();
            bool strSoundPointsAttributeNotEmpty = soundPointsAttribute != null && soundPointsAttribute.GetValue<object[]>() != null && soundPointsAttribute.GetValue<object[]>().Length > 0;

            if (qvdpLwPointsAttribute != null && qvdpLwPointsAttribute.GetValue<object[]>() != null)
            {
                var i = 0;

                foreach (CQvDpLwPoints qvdpLwPoint in qvdpLwPointsAttribute.GetValue<object[]>())
                {
                    short refLw = 0;
                    if (strSoundPointsAttributeNotEmpty && i < soundPointsAttribute.GetValue<object[]>().Length)
                    {
                        refLw = ((CMcrSoundPointsSupply) soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                    }

                    QvDpLwPointsGeneral stQvDpLwPoint = new QvDpLwPointsGeneral(QvDpLwPointsList[i].FanSpeedAsFloat, refLw,
                        qvdpLwPoint.Qv, qvdpLwPoint.Dp, qvdpLwPoint.Lw63, qvdpLwPoint.Lw125,
                        qvdpLwPoint.Lw250, qvdpLwPoint.Lw500, qvdpLwPoint.Lw1000, qvdpLwPoint.Lw2000, qvdpLwPoint.Lw4000, qvdpLwPoint.Lw8000);
                    qvdpLwPointsList.Add(stQvDpLwPoint);

                    i++;
                }
            }

            if (!IsConstantQvDamper)
            {
                UpdateQvDpLwPointsDpNonAdj(qvdpLwPointsList);
            }

            return qvdpLwPointsList;
        }

        /// <summary>
        /// Pressure follows dp = k·(Qv·3.6)^n·100000, with k taken from the first fixed pressure
        /// point. For example, a reference of Qv 100 and Dp 50 with n = 2 gives k ≈ 3.86e-9, and a
        /// point at Qv 200 then gets 200, four times the pressure for twice the flow. When k is
        /// -999 every pressure becomes 0.
        /// </summary>
        public void UpdateQvDpLwPointsDpNonAdj(List<QvDpLwPointsGeneral> qvdplwPointsList)
        {
            double kValue = CalculateKValue(0F, 0F, false);
            foreach (var qvDpLwPoint in qvdplwPointsList)
            {
                float dpStatic = 0F;
                if (kValue != -999)
                {
                    double flow = (double) qvDpLwPoint.QvAsFloat;
                    double exponent = DefineExponent();

                    dpStatic = (float) (kValue * Math.Pow(flow * 3.6F, exponent) * 100000F);
                }

                qvDpLwPoint.DpAsFloat = (float) Math.Round(dpStatic, 8);
            }
        }

        /// <summary>
        /// Copies each CMcrKoctSupply into a KoctGeneral with a and the eight octave-band values;
        /// the attribute must not be null.
        /// </summary>
        public List<KoctGeneral> KoctSupplyArrayToList(ProductAttribute attribute, FanVariant.DevicePart devicePart)
        {
            var koctList = new List<KoctGeneral>();
            if (attribute.GetValue<object[]>() != null)
            {
                foreach (CMcrKoctSupply koct in attribute.GetValue<object[]>())
                {
                    KoctGeneral koctPoint = new KoctGeneral(koct.a, koct.Lw63, koct.Lw125,
                        koct.Lw250, koct.Lw500, koct.Lw1000, koct.Lw2000, koct.Lw4000, koct.Lw8000);
                    koctList.Add(koctPoint);
                }
            }

            return koctList;
        }

        /// <summary>
        /// Refreshes duct dimensions from the first duct port (IDs 200–299) on active products,
        /// while inactive products get the dimension attribute cleared. It records the heating and
        /// cooling supply port IDs and then lets the base class continue.
        /// </summary>
        public override void UpdateDNForDeviceDimData()
        {
            ProductAttribute attr = null;
            AirDeviceDimData airDeviceDimData = null;

            TryGetAttribute(eaid.GetMCName(1650), out attr);
            if (attr != null)
            {
                airDeviceDimData = (AirDeviceDimData) attr.GetValue<object>();
            }

            if (airDeviceDimData != null)
            {
                if (Parent is GeneralVentilationProduct product)
                {
                    if (product.IsActive)
                    {
                        // Ports 210–219 inside the duct range are counted separately as extra duct
                        // connections; both counts are stored on the product.
                        List<CConnectionPortSizes> ductPorts = GetConnectionPortSizeList(false).FindAll(cps => cps.connectionpointID > 199 && cps.connectionpointID < 300);
                        product.NofDuctConnections = ductPorts.Count;

                        product.ExtraDuctConnectionCount = ductPorts.Count(p => p.connectionpointID >= 210 && p.connectionpointID <= 219);

                        if (ductPorts.Count > 0)
                        {
                            // Shape 0 stores only width b with d2 = 0, which the IsRound… checks
                            // read as round; any other shape stores b and h, which they read as
                            // rectangular.
                            if (ductPorts[0].shape == 0)
                            {
                                airDeviceDimData.d1 = (short)ductPorts[0].b;
                                airDeviceDimData.d2 = 0;
                            }
                            else
                            {
                                airDeviceDimData.d1 = (short)ductPorts[0].b;
                                airDeviceDimData.d2 = (short)ductPorts[0].h;
                            }

                            attr.SetValue<object>(airDeviceDimData);
                        }
                    }
                    else
                    {
                        attr.Clear();
                    }
                }
            }

            // IDs are appended to the lists, which are not cleared first, so each call adds to
            // what earlier calls stored.
            var heatingSupplyPorts = GetConnectionPortSizeList(false).FindAll(cps => cps.connectionpointID > 330 && cps.connectionpointID < 350);
            foreach (var heatingSupplyPort in heatingSupplyPorts)
            {
                if (heatingSupplyPort.connectionpointID > 330 && heatingSupplyPort.connectionpointID < 340)
                {
                    HeatingSupplyConnectionIds.Add(heatingSupplyPort.connectionpointID);
                }

                if (heatingSupplyPort.connectionpointID > 340 && heatingSupplyPort.connectionpointID < 350)
                {
                    CoolingSupplyConnectionIds.Add(heatingSupplyPort.connectionpointID);
                }
            }

            base.UpdateDNForDeviceDimData();
        }

        /// <summary>
        /// Splits curves into complete ones and ones with any -999 field. Complete curves are
        /// sorted by a in the direction IsPressureCurvesAscending reports, and the list is rebuilt
        /// as sorted complete curves followed by the incomplete ones. Only the complete curves go
        /// to the attribute, and a null list stores an empty array.
        /// </summary>
        public void ADpCurvesListToArray()
        {
            var excludedFromSorting = new List<ADpCurves>();
            var emptyOnes = new List<ADpCurves>();
            var finallySorted = new List<ADpCurves>();

            if (ADpCurvesList != null)
            {
                foreach (var adpCurve in ADpCurvesList)
                {
                    if (adpCurve.a == -999f ||
                        adpCurve.Dp == -999f ||
                        adpCurve.Qv == -999f)
                    {
                        emptyOnes.Add(adpCurve);
                    }
                    else
                    {
                        excludedFromSorting.Add(adpCurve);
                    }
                }

                var sorted = excludedFromSorting.OrderBy(c => c.a).ToList();

                if (IsPressureCurvesAscending(sorted))
                {
                    finallySorted.AddRange(excludedFromSorting.OrderBy(x => x.a));
                }
                else
                {
                    finallySorted.AddRange(excludedFromSorting.OrderByDescending(x => x.a));
                }

                ADpCurvesList.Clear();
                ADpCurvesList.AddRange(finallySorted);
                ADpCurvesList.AddRange(emptyOnes);
            }

            if (TryGetAttribute(eaid.GetMCName(1652), out var attribute))
            {
                attribute.SetValue<object[]>(finallySorted.ToArray());
            }
        }

        /// <summary>
        /// Points are sorted by Qv only when none holds a -999 value. A point is kept for saving
        /// when either Dp or Qv is set. Zero or one kept point goes into the single DpCurve (null
        /// for zero) and clears the array; two or more go into the array and clear the DpCurve. The
        /// matching several-points flag is then set.
        /// </summary>
        public void QvDpPointsListToArray()
        {
            var qvDpPoints = new List<QvDpPoints>();

            if (QvDpPointsList != null)
            {
                var isValid = true;
                foreach (var point in QvDpPointsList)
                {
                    if (point.Qv == -999f ||
                        point.Dp == -999f)
                    {
                        isValid = false;
                    }
                }
                if (isValid)
                {
                    var points = new List<QvDpPointsExtension>();
                    points.AddRange(QvDpPointsList.OrderBy(x => x.Qv));
                    QvDpPointsList.Clear();
                    QvDpPointsList.AddRange(points);
                }
            }

            if (QvDpPointsList != null)
            {
                foreach (var item in QvDpPointsList)
                {
                    var qvDpPoint = new QvDpPoints();
                    if (item != null)
                    {
                        qvDpPoint.Dp = item.Dp;
                        qvDpPoint.Qv = item.Qv;
                    }

                    if (qvDpPoint.Dp != -999f ||
                        qvDpPoint.Qv != -999f)
                    {
                        qvDpPoints.Add(qvDpPoint);
                    }
                }
            }

            if (qvDpPoints.Count == 1 || qvDpPoints.Count == 0)
            {
                if (TryGetAttribute(eaid.GetMCName(1651), out var attribute))
                {
                    // An existing DpCurve object is reused and overwritten rather than replaced,
                    // and a fresh one is created only when none is stored.
                    var qvDpPoint = (DpCurve)attribute.GetValue<object>() ?? new DpCurve();
                    if (qvDpPoints.Count == 1)
                    {
                        qvDpPoint.Dp = qvDpPoints[0].Dp;
                        qvDpPoint.Qv = qvDpPoints[0].Qv;
                    }
                    else
                    {
                        qvDpPoint = null;
                    }

                    attribute.SetValue<object>(qvDpPoint);
                }
                if (TryGetAttribute(eaid.GetMCName(1657), out var qvdpPointsAttribute))
                {
                    qvdpPointsAttribute.SetValue<object[]>(null);
                }

                IsSeveralPressurePoints = false;
            }
            else
            {
                if (TryGetAttribute(eaid.GetMCName(1657), out var attribute))
                {
                    attribute.SetValue<object[]>(qvDpPoints.ToArray());
                }

                if (TryGetAttribute(eaid.GetMCName(1651), out var qvdpPointsAttribute))
                {
                    qvdpPointsAttribute.SetValue<object>(null);
                }

                IsSeveralPressurePoints = true;
            }
        }

        /// <summary>
        /// Only points with fan speed, Dp and Qv all set are saved. Both the full list and the
        /// saved subset are sorted by fan speed in the curve direction, then by Qv and Dp. Sound
        /// reference points are written only when some point has RefLw above 0; otherwise the sound
        /// point attribute gets an empty array.
        /// </summary>
        public void QvDpLwPointsListToArray()
        {
            var qvDpLwPointsGeneralList = new List<CQvDpLwPoints>();
            var soundPointsList = new List<CMcrSoundPointsSupply>();
            bool isInitialStSoundPoints = IsSoundPointsInUse(QvDpLwPointsList);

            if (QvDpLwPointsList != null)
            {
                var excludedFromSorting = new List<QvDpLwPointsGeneral>();

                foreach (var item in QvDpLwPointsList)
                {
                    if (item.FanSpeedAsFloat != -999f &&
                        item.DpAsFloat != -999f &&
                        item.QvAsFloat != -999f)
                    {
                        excludedFromSorting.Add(item);
                    }
                }

                // The direction test uses ADpCurvesList without a null check, so that list must
                // exist before this runs.
                if (IsPressureCurvesAscending(ADpCurvesList.OrderBy(c => c.a).ToList()))
                {
                    QvDpLwPointsList = QvDpLwPointsList
                        .OrderBy(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat)
                        .ThenBy(x => x.DpAsFloat).ToList();

                    excludedFromSorting = excludedFromSorting
                        .OrderBy(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat)
                        .ThenBy(x => x.DpAsFloat).ToList();
                }
                else
                {
                    QvDpLwPointsList = QvDpLwPointsList
                        .OrderByDescending(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat)
                        .ThenBy(x => x.DpAsFloat)                        
                        .ToList();

                    excludedFromSorting = excludedFromSorting
                        .OrderByDescending(x => x.FanSpeedAsFloat)
                        .ThenBy(x => x.QvAsFloat)
                        .ThenBy(x => x.DpAsFloat).ToList();
                }

                foreach (var item in excludedFromSorting)
                {
                    var stQvDpLwPoint = SetSoundStructure(item);
                    qvDpLwPointsGeneralList.Add(stQvDpLwPoint);

                    if (isInitialStSoundPoints)
                    {
                        // Each saved point produces a sound point whose a is the fan speed and
                        // whose RefLw is cast to byte, keeping the two arrays aligned by index for
                        // QvDpLwPointsArrayToList.
                        var soundPoint = new CMcrSoundPointsSupply()
                        {
                            a = item.FanSpeedAsFloat,
                            RefLw = (byte) item.RefLwAsLong
                        };
                        soundPointsList.Add(soundPoint);
                    }
                }
            }

            if (TryGetAttribute(eaid.GetMCName(1653), out var qvdpLwPointsAttr))
            {
                qvdpLwPointsAttr.SetValue<object[]>(qvDpLwPointsGeneralList.ToArray());
            }

            if (TryGetAttribute(eaid.GetMCName(6606), out var soundPointsAttr))
            {
                soundPointsAttr.SetValue<object[]>(soundPointsList.ToArray());
            }
        }

        /// <summary>
        /// A correction row is saved when at least one of its eight bands differs from -999; band
        /// values are cast to short.
        /// </summary>
        public void KoctSupplyListToArray()
        {
            var koctList = new List<CMcrKoctSupply>();

            if (KoctSupplyList != null)
            {
                foreach (var koctPoint in KoctSupplyList)
                {
                    if (koctPoint.Lw63AsLong != -999 ||
                        koctPoint.Lw125AsLong != -999 ||
                        koctPoint.Lw250AsLong != -999 ||
                        koctPoint.Lw500AsLong != -999 ||
                        koctPoint.Lw1000AsLong != -999 ||
                        koctPoint.Lw2000AsLong != -999 ||
                        koctPoint.Lw4000AsLong != -999 ||
                        koctPoint.Lw8000AsLong != -999)
                    {
                        CMcrKoctSupply koct = new CMcrKoctSupply()
                        {
                            a = koctPoint.AAsFloat,
                            Lw63 = (short)(koctPoint.Lw63AsLong),
                            Lw125 = (short)(koctPoint.Lw125AsLong),
                            Lw250 = (short)(koctPoint.Lw250AsLong),
                            Lw500 = (short)(koctPoint.Lw500AsLong),
                            Lw1000 = (short)(koctPoint.Lw1000AsLong),
                            Lw2000 = (short)(koctPoint.Lw2000AsLong),
                            Lw4000 = (short)(koctPoint.Lw4000AsLong),
                            Lw8000 = (short)(koctPoint.Lw8000AsLong)
                        };

                        koctList.Add(koct);
                    }
                }
            }

            if (TryGetAttribute(eaid.GetMCName(6602), out var koctAttr))
            {
                koctAttr.SetValue<object[]>(koctList.ToArray());
            }
        }

        /// <summary>
        /// Attenuation rows are saved under the same any-band-set rule; a null list leaves the
        /// attribute unchanged rather than emptying it.
        /// </summary>
        public void AdLwListToArray()
        {
            if (AdLwList != null)
            {
                var adLwList = new List<CadLw>();
                foreach (var adLw in AdLwList)
                {
                    if (adLw.Lw63AsLong != -999 ||
                        adLw.Lw125AsLong != -999 ||
                        adLw.Lw250AsLong != -999 ||
                        adLw.Lw500AsLong != -999 ||
                        adLw.Lw1000AsLong != -999 ||
                        adLw.Lw2000AsLong != -999 ||
                        adLw.Lw4000AsLong != -999 ||
                        adLw.Lw8000AsLong != -999)
                    {
                        CadLw adLwStr = SetAdLwSoundAttenuationStructure(adLw);
                        adLwList.Add(adLwStr);
                    }
                }

                if (TryGetAttribute(eaid.GetMCName(1655), out var attribute))
                {
                    attribute.SetValue<object[]>(adLwList.ToArray());
                }
            }
        }

        /// <summary>
        /// Only the first row is stored, and it counts as present when its 63 Hz band is not -999;
        /// otherwise the attribute is set to null.
        /// </summary>
        public void DLwListToArray()
        {
            if (DLwList != null && DLwList.Count > 0 &&
                DLwList[0].Lw63AsLong != -999)
            {
                var dLwStr = SetDLwSoundAttenuationStructure(DLwList[0]);

                if (TryGetAttribute(eaid.GetMCName(1654), out var attribute))
                {
                    attribute.SetValue<object>(dLwStr);
                }
            }
            else
            {
                if (TryGetAttribute(eaid.GetMCName(1654), out var attribute))
                {
                    attribute.SetValue<object>(null);
                }
            }
        }

        /// <summary>
        /// Compares Dp/Qv^n for the first two curves of the list passed in, which callers sort by
        /// a. It returns true when the first ratio is larger; for example, Dp 100 and Qv 10 versus
        /// Dp 50 and Qv 10 with n = 2 give 1 and 0.5, so the result is true. Multiplying both
        /// ratios by the same Qv^n keeps that order. With fewer than two usable curves it returns
        /// false.
        /// </summary>
        public bool IsPressureCurvesAscending(List<ADpCurves> orderedADpCurves)
        {
            float standardExponent = 2f;

            TryGetAttribute(eaid.GetMCName(1365), out var exponentAttr);
            if (exponentAttr != null)
            {
                float exponent = exponentAttr.GetValue<float>();
                if (exponent > 0)
                {
                    standardExponent = exponent;
                }
            }

            bool descending = false;
            int curves = 0;
            double dRatioCurve1 = 0;
            foreach (var curve in orderedADpCurves)
            {
                // A curve is skipped only when all three fields are -999; a partly filled curve
                // still takes part in the comparison.
                if (curve.a != -999f ||
                    curve.Dp != -999f ||
                    curve.Qv != -999f)
                {
                    if (curves == 0)
                    {
                        dRatioCurve1 = curve.Dp / Math.Pow(curve.Qv, standardExponent);
                        curves++;
                    }
                    else if (curves == 1)
                    {
                        double dRatioCurve2 = curve.Dp / Math.Pow(curve.Qv, standardExponent);

                        double flow1 = dRatioCurve1 * Math.Pow(curve.Qv, standardExponent); // calculate back dp from ratio using Dp step2
                        double flow2 = dRatioCurve2 * Math.Pow(curve.Qv, standardExponent); // calculate back dp from ratio using Dp step2

                        if (!(flow1 > flow2))
                        {
                            descending = false;
                            break;
                        }
                        else
                        {
                            descending = true;
                            break;
                        }
                    }
                }
            }

            return descending;
        }

        /// <summary>
        /// Returns k = (static pressure/100000)/(Qv·3.6)^n, or -999 when no value can be formed.
        /// Adjustable variants take the pressure from the calculator at the given flow and
        /// position; others use the first fixed point, ignoring the arguments. An empty point list
        /// or a failed calculator lookup leaves -999, which UpdateQvDpLwPointsDpNonAdj checks for.
        /// </summary>
        public double CalculateKValue(float qvalue, float adjustment, bool updateBeforeSave)
        {
            double kValue = -999;
            double exponent = DefineExponent();

            if (IsAdjustable)
            {
                CFlowProductCalculator flowProducts = new CFlowProductCalculator();
                CProductSearch searchList = null;
                CProductSearchItem searchItem = null;

                var searchItemRetriever = new SearchItemRetriever();
                searchItemRetriever.GetSearchItem(this, ref searchList, ref searchItem, false, updateBeforeSave);

                if (searchList.getAsFlowProduct(ref searchItem, ref flowProducts))
                {
                    float dpTotalOrigUOM = 0F;
                    float dpStaticNewUOM = 0F;

                    flowProducts.getDpTotAtAdjPos((processId)10, qvalue, adjustment, ref dpTotalOrigUOM);
                    if (IsTotalPressureDrop)
                    {
                        dpStaticNewUOM = dpTotalOrigUOM;
                    }
                    else
                    {
                        flowProducts.dpTotToDpSt((processId)10, qvalue, dpTotalOrigUOM, ref dpStaticNewUOM);
                    }

                    kValue = (dpStaticNewUOM / 100000) / Math.Pow(qvalue * 3.6F, exponent);
                }
            }
            else
            {
                if (QvDpPointsList != null && QvDpPointsList.Count > 0)
                {
                    var dpstat = QvDpPointsList[0].Dp / 100000;
                    var q = QvDpPointsList[0].Qv * 3.6F;

                    kValue = dpstat / Math.Pow(q, exponent);
                }
            }

            return kValue;
        }

        /// <summary>
        /// Uses the stored air exponent when it is above 0; a missing attribute or a value of 0 or
        /// less gives 2.
        /// </summary>
        public double DefineExponent()
        {
            double exponent = 2;

            TryGetAttribute(eaid.GetMCName(1365), out var exponentAttr);
            if (exponentAttr != null)
            {
                float exp = exponentAttr.GetValue<float>();
                if (exp > 0)
                {
                    exponent = exp;
                }
            }

            return exponent;
        }

        public List<short> HeatingSupplyConnectionIds => heatingSupplyConnectionIds;

        public List<short> CoolingSupplyConnectionIds => coolingSupplyConnectionIds;

        /// <summary>
        /// A side counts as connected only when it has a port in its supply range (331–339 heating,
        /// 341–349 cooling) and one in its second range (361–369 heating, 371–379 cooling). The
        /// result is true only when neither side is connected. A null port list registers a fatal
        /// error on editable products and returns true.
        /// </summary>
        public bool PipingPortsMissing()
        {
            bool heatingConnection = false;
            bool coolingConnection = false;
            var connectionPorts = GetConnectionPortsWithCurrentDimensions();
            if (connectionPorts != null)
            {
                heatingConnection = connectionPorts.Any(cport => cport.connectionId() > 330 && cport.connectionId() < 340)
                                                && connectionPorts.Any(cport => cport.connectionId() > 360 && cport.connectionId() < 370);
                coolingConnection = connectionPorts.Any(cport => cport.connectionId() > 340 && cport.connectionId() < 350)
                                                && connectionPorts.Any(cport => cport.connectionId() > 370 && cport.connectionId() < 380);
            }
            else
            {
                // A direct cast, so a parent of another type throws InvalidCastException and a
                // null parent gives null, which the property pattern then rejects.
                var prod = (Product) Parent;
                if (prod is {IsEditEnabled: true})
                {
                    var errorHandler = new ErrorHandler();
                    errorHandler.AddFatalError(new PException("Connection ports not found"));
                }
            }

            return !heatingConnection && !coolingConnection;
        }

        /// <summary>
        /// Uses the same port ranges as PipingPortsMissing to set IsHeating and IsCooling. When
        /// ports cannot be found, the flags keep their previous values and editable products only
        /// get a warning.
        /// </summary>
        public void DefinePipingProperties()
        {
            var connectionPorts = GetConnectionPortsWithCurrentDimensions();
            if (connectionPorts != null)
            {
                IsHeating = connectionPorts.Any(cport => cport.connectionId() > 330 && cport.connectionId() < 340)
                            && connectionPorts.Any(cport => cport.connectionId() > 360 && cport.connectionId() < 370);
                IsCooling = connectionPorts.Any(cport => cport.connectionId() > 340 && cport.connectionId() < 350)
                            && connectionPorts.Any(cport => cport.connectionId() > 370 && cport.connectionId() < 380);
            }
            else
            {
                var prod = (Product)Parent;
                if (prod is { IsEditEnabled: true })
                {
                    var errorHandler = new ErrorHandler();
                    errorHandler.AddWarning("Connection ports not found");
                }
            }
        }

        public void UpdatePipingProperties()
        {
            DefinePipingProperties();
            ClearUnusedPipingAttributes();
        }

        /// <summary>
        /// Must run after DefinePipingProperties; it empties the dimension data and curve
        /// attributes of whichever coil side is missing, so stale values are not saved.
        /// </summary>
        public void ClearUnusedPipingAttributes()
        {
            if (!IsHeating)
            {
                TryGetAttribute(eaid.GetMCName(1649), out var hnAttr);
                hnAttr?.Clear();

                TryGetAttribute(eaid.GetMCName(1631), out var hnDPCurveAttr);
                hnDPCurveAttr?.Clear();

            }

            if (!IsCooling)
            {
                TryGetAttribute(eaid.GetMCName(1648), out var cnAttr);
                cnAttr?.Clear();

                TryGetAttribute(eaid.GetMCName(1632), out var cnDPCurveAttr);
                cnDPCurveAttr?.Clear();
            }
        }

        #region private methods

        /// <summary>
        /// Converts a point into the stored structure. Each octave band at 0 or below is stored as
        /// 0 and any higher value is cast to byte, so -999 placeholders never reach the attribute.
        /// </summary>
        private CQvDpLwPoints SetSoundStructure(QvDpLwPointsGeneral qvdplwPointsGeneral)
        {
            var soundStructure = new CQvDpLwPoints()
            {
                Dp = qvdplwPointsGeneral.DpAsFloat,
                Qv = qvdplwPointsGeneral.QvAsFloat,
            };

            #region soundSetting
            if (qvdplwPointsGeneral.Lw63AsLong <= 0)
            {
                soundStructure.Lw63 = 0;
            }
            else
            {
                soundStructure.Lw63 = (byte) qvdplwPointsGeneral.Lw63AsLong;
            }

            if (qvdplwPointsGeneral.Lw125AsLong <= 0)
            {
                soundStructure.Lw125 = 0;
            }
            else
            {
                soundStructure.Lw125 = (byte) qvdplwPointsGeneral.Lw125AsLong;
            }

            if (qvdplwPointsGeneral.Lw250AsLong <= 0)
            {
                soundStructure.Lw250 = 0;
            }
            else
            {
                soundStructure.Lw250 = (byte) qvdplwPointsGeneral.Lw250AsLong;
            }

            if (qvdplwPointsGeneral.Lw500AsLong <= 0)
            {
                soundStructure.Lw500 = 0;
            }
            else
            {
                soundStructure.Lw500 = (byte) qvdplwPointsGeneral.Lw500AsLong;
            }

            if (qvdplwPointsGeneral.Lw1000AsLong <= 0)
            {
                soundStructure.Lw1000 = 0;
            }
            else
            {
                soundStructure.Lw1000 = (byte) qvdplwPointsGeneral.Lw1000AsLong;
            }

            if (qvdplwPointsGeneral.Lw2000AsLong <= 0)
            {
                soundStructure.Lw2000 = 0;
            }
            else
            {
                soundStructure.Lw2000 = (byte) qvdplwPointsGeneral.Lw2000AsLong;
            }

            if (qvdplwPointsGeneral.Lw4000AsLong <= 0)
            {
                soundStructure.Lw4000 = 0;
            }
            else
            {
                soundStructure.Lw4000 = (byte) qvdplwPointsGeneral.Lw4000AsLong;
            }

            if (qvdplwPointsGeneral.Lw8000AsLong <= 0)
            {
                soundStructure.Lw8000 = 0;
            }
            else
            {
                soundStructure.Lw8000 = (byte) qvdplwPointsGeneral.Lw8000AsLong;
            }
            #endregion soundSetting

            return soundStructure;
        }

        /// <summary>
        /// Builds an attenuation structure with the point's fan speed as a; bands at 0 or below
        /// become 0, and others are cast to byte.
        /// </summary>
        private CadLw SetAdLwSoundAttenuationStructure(QvDpLwPointsGeneral qvdplwPointsGeneral)
        {
            var adLw = new CadLw()
            {
                a = qvdplwPointsGeneral.FanSpeedAsFloat,
            };

            #region soundSetting
            if (qvdplwPointsGeneral.Lw63AsLong <= 0)
            {
                adLw.dLw63 = 0;
            }
            else
            {
                adLw.dLw63 = (byte) qvdplwPointsGeneral.Lw63AsLong;
            }

            if (qvdplwPointsGeneral.Lw125AsLong <= 0)
            {
                adLw.dLw125 = 0;
            }
            else
            {
                adLw.dLw125 = (byte) qvdplwPointsGeneral.Lw125AsLong;
            }

            if (qvdplwPointsGeneral.Lw250AsLong <= 0)
            {
                adLw.dLw250 = 0;
            }
            else
            {
                adLw.dLw250 = (byte) qvdplwPointsGeneral.Lw250AsLong;
            }

            if (qvdplwPointsGeneral.Lw500AsLong <= 0)
            {
                adLw.dLw500 = 0;
            }
            else
            {
                adLw.dLw500 = (byte) qvdplwPointsGeneral.Lw500AsLong;
            }

            if (qvdplwPointsGeneral.Lw1000AsLong <= 0)
            {
                adLw.dLw1000 = 0;
            }
            else
            {
                adLw.dLw1000 = (byte) qvdplwPointsGeneral.Lw1000AsLong;
            }

            if (qvdplwPointsGeneral.Lw2000AsLong <= 0)
            {
                adLw.dLw2000 = 0;
            }
            else
            {
                adLw.dLw2000 = (byte) qvdplwPointsGeneral.Lw2000AsLong;
            }

            if (qvdplwPointsGeneral.Lw4000AsLong <= 0)
            {
                adLw.dLw4000 = 0;
            }
            else
            {
                adLw.dLw4000 = (byte) qvdplwPointsGeneral.Lw4000AsLong;
            }

            if (qvdplwPointsGeneral.Lw8000AsLong <= 0)
            {
                adLw.dLw8000 = 0;
            }
            else
            {
                adLw.dLw8000 = (byte) qvdplwPointsGeneral.Lw8000AsLong;
            }
            #endregion soundSetting

            return adLw;
        }

        /// <summary>
        /// Builds the single attenuation structure without a position value, with the same
        /// 0-or-byte rule for each band.
        /// </summary>
        private CdLw SetDLwSoundAttenuationStructure(QvDpLwPointsGeneral qvdplwPointsGeneral)
        {
            var dLw = new CdLw();
            #region soundSetting
            if (qvdplwPointsGeneral.Lw63AsLong <= 0)
            {
                dLw.dLw63 = 0;
            }
            else
            {
                dLw.dLw63 = (byte) qvdplwPointsGeneral.Lw63AsLong;
            }

            if (qvdplwPointsGeneral.Lw125AsLong <= 0)
            {
                dLw.dLw125 = 0;
            }
            else
            {
                dLw.dLw125 = (byte) qvdplwPointsGeneral.Lw125AsLong;
            }

            if (qvdplwPointsGeneral.Lw250AsLong <= 0)
            {
                dLw.dLw250 = 0;
            }
            else
            {
                dLw.dLw250 = (byte) qvdplwPointsGeneral.Lw250AsLong;
            }

            if (qvdplwPointsGeneral.Lw500AsLong <= 0)
            {
                dLw.dLw500 = 0;
            }
            else
            {
                dLw.dLw500 = (byte) qvdplwPointsGeneral.Lw500AsLong;

            }
            if (qvdplwPointsGeneral.Lw1000AsLong <= 0)
            {
                dLw.dLw1000 = 0;
            }
            else
            {
                dLw.dLw1000 = (byte) qvdplwPointsGeneral.Lw1000AsLong;

            }
            if (qvdplwPointsGeneral.Lw2000AsLong <= 0)
            {
                dLw.dLw2000 = 0;
            }
            else
            {
                dLw.dLw2000 = (byte) qvdplwPointsGeneral.Lw2000AsLong;

            }
            if (qvdplwPointsGeneral.Lw4000AsLong <= 0)
            {
                dLw.dLw4000 = 0;
            }
            else
            {
                dLw.dLw4000 = (byte) qvdplwPointsGeneral.Lw4000AsLong;

            }
            if (qvdplwPointsGeneral.Lw8000AsLong <= 0)
            {
                dLw.dLw8000 = 0;
            }
            else
            {
                dLw.dLw8000 = (byte) qvdplwPointsGeneral.Lw8000AsLong;

            }
            #endregion soundSetting

            return dLw;
        }

        /// <summary>
        /// True as soon as one point has a RefLw above 0; an empty list gives false.
        /// </summary>
        private bool IsSoundPointsInUse(List<QvDpLwPointsGeneral> qvdpLwPointsGeneralList)
        {
            bool isSoundPointsInUse = false;
            foreach (var qvdpLwPoint in qvdpLwPointsGeneralList)
            {
                if (qvdpLwPoint.RefLwAsLong > 0)
                {
                    isSoundPointsInUse = true;
                    break;
                }
            }

            return isSoundPointsInUse;
        }

        /// <summary>
        /// Returns 0 when the parent is null or when it is an inactive QCircularVav. Otherwise it
        /// reads Fnc from the variant's dimension data, creating and storing empty data (d1 and d2
        /// at 0, hence code 0) when none exists, so even the Is… getters can write an attribute.
        /// </summary>
        private short GetFncFromAirDeviceDimData(Variant variant)
        {
            short fnc = 0;

            var product = (GeneralVentilationProduct) Parent;
            if (product != null)
            {
                // A product without a class name has its activity reloaded from the model before
                // the check below depends on it.
                if (product.ClassName == null)
                {
                    product.IsActive = product.GetIsActiveInfoFromModel();
                }

                if (product.IsActive || product.ClassID != (uint) ProductType.QCircularVav)
                {
                    ProductAttribute attr;
                    variant.TryGetAttribute(eaid.GetMCName(1650), out attr);
                    if (attr != null)
                    {
                        AirDeviceDimData airDeviceDimData = (AirDeviceDimData) attr.GetValue<object>();
                        if (airDeviceDimData == null)
                        {
                            airDeviceDimData = new AirDeviceDimData();
                            airDeviceDimData.d1 = 0;
                            airDeviceDimData.d2 = 0;
                            attr.SetValue<object>(airDeviceDimData);
                        }

                        fnc = airDeviceDimData.Fnc;
                    }
                }
            }

            return fnc;
        }

        /// <summary>
        /// Only active products get the code written into their dimension data, but the product's
        /// CurrentFnc is updated in every case, and VariantUpdateAfterRead later copies that code
        /// to sibling variants.
        /// </summary>
        private void SetFncToAirDeviceDimData(short fnc)
        {
            var product = (GeneralVentilationProduct) Parent;
            if (product != null)
            {
                if (product.IsActive)
                {
                    TryGetAttribute(eaid.GetMCName(1650), out var attr);

                    if (attr != null)
                    {
                        AirDeviceDimData airDeviceDimData = (AirDeviceDimData) attr.GetValue<object>();
                        if (airDeviceDimData == null)
                        {
                            airDeviceDimData = new AirDeviceDimData();
                            airDeviceDimData.d1 = 0;
                            airDeviceDimData.d2 = 0;

                            // New data for codes outside the flow-based set (10, 12, 110, 112, 20,
                            // 120) gets a default qv range of 0.5 to 10; existing data keeps its
                            // range.
                            switch (fnc)
                            {
                                case 10:
                                case 12:
                                case 110:
                                case 112:
                                case 20:
                                case 120:
                                    break;
                                default:
                                    airDeviceDimData.qvmin = 0.5f;
                                    airDeviceDimData.qvmax = 10f;
                                    break;
                            }
                        }

                        airDeviceDimData.Fnc = fnc;

                        attr.SetValue<object>(airDeviceDimData);
                        // The attribute is stored again under the AirDeviceDimData key so that
                        // Attributes refers to the updated object.
                        Attributes["AirDeviceDimData"] = attr;
                    }
                }

                product.CurrentFnc = fnc;
            }
        }

        #endregion private methods

        #region general

        /// <summary>
        /// These caches are static, so the first instance to ask builds each list from its base
        /// values and every later instance of this type reuses it; the locks keep two threads from
        /// building them at once.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        /// <summary>
        /// Adds device type, air dimension data, the single curve and the curve array to the base
        /// list, then throws when any ID appears twice, which keeps the base and this class from
        /// claiming the same ID.
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[] { (short) eaid.device_type, (short) eaid.air_device_dimension_data, (short) eaid.dp_curve, (short) eaid.adp_curves });

                        if (mandatoryAttributesForTheType.Exists(item => (mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// The special-validation list also covers the coil dimension data, the coil curves and the
        /// attenuation attribute, with the same duplicate check as MandatoryAttributes.
        /// </summary>
        protected override List<short> MandatoryAttributesWithSpecialValidation
        {
            get
            {
                lock (MandatoryAttributesWithSpecialValidationLock)
                {
                    if (mandatoryAttributesWithSpecialValidationForTheType == null)
                    {
                        mandatoryAttributesWithSpecialValidationForTheType = new List<short>(base.MandatoryAttributesWithSpecialValidation);
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[] { (short) eaid.device_type, (short) eaid.air_device_dimension_data, (short) eaid.cn_device_dimension_data, (short) eaid.hn_device_dimension_data, (short) eaid.dp_curve, (short) eaid.cn_dp_curve, (short) eaid.hn_dp_curve, (short) eaid.adp_curves, (short) eaid.dNLw });

                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => (mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        /// <summary>
        /// The dictionary is assigned before it is filled, and the lock is held for both steps, so
        /// no other caller can see a half-built map.
        /// </summary>
        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    if (aidToElemNamesForTheType == null)
                    {
                        aidToElemNamesForTheType = new Dictionary<short, string>();
                        InitAIDToElemNames();
                    }
                }
                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Copies the base names and adds this type's XML element names. Several IDs share a name
        /// (min, max, dp, qv, point, system, a), so the map is not reversible. Dictionary.Add
        /// throws if the base already holds any of these IDs.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var item in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(item.Key, item.Value);
            }
            aidToElemNamesForTheType.Add((short) eaid.device_type, "device_type");
            aidToElemNamesForTheType.Add((short) eaid.air_device_dimension_data, "air_device_dimension_data");
            aidToElemNamesForTheType.Add((short) eaid.function, "function");

            aidToElemNamesForTheType.Add((short) eaid.dim1, "dim1");
            aidToElemNamesForTheType.Add((short) eaid.dim2, "dim2");

            aidToElemNamesForTheType.Add((short) eaid.qv, "qv");
            aidToElemNamesForTheType.Add((short) eaid.range_min, "min");
            aidToElemNamesForTheType.Add((short) eaid.range_max, "max");

            aidToElemNamesForTheType.Add((short) eaid.dp, "dp");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL18s_min, "min");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL18s_max, "max");

            aidToElemNamesForTheType.Add((short) eaid.unit, "unit");

            aidToElemNamesForTheType.Add((short) eaid.custom_attributes, "custom_attributes");
            aidToElemNamesForTheType.Add((short) eaid.attribute, "attribute");

            aidToElemNamesForTheType.Add((short) eaid.cn_device_dimension_data, "cn_device_dimension_data");
            aidToElemNamesForTheType.Add((short) eaid.hn_device_dimension_data, "hn_device_dimension_data");
            aidToElemNamesForTheType.Add((short) eaid.DN, "dn");

            aidToElemNamesForTheType.Add((short) eaid.dp_curve, "dp_curve");
            aidToElemNamesForTheType.Add((short) eaid.adp_curves, "adp_curves");
            aidToElemNamesForTheType.Add((short) eaid.adp_curve, "adp_curve");
            aidToElemNamesForTheType.Add((short) eaid.cn_dp_curve, "cn_dp_curve");
            aidToElemNamesForTheType.Add((short) eaid.hn_dp_curve, "hn_dp_curve");
            aidToElemNamesForTheType.Add((short) eaid.a, "a");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL18s, "qv");
            aidToElemNamesForTheType.Add((short) 20132, "dp");

            aidToElemNamesForTheType.Add((short) eaid.qpd_air_dp_exponent, "qpd_air_dp_exponent");
            aidToElemNamesForTheType.Add((short) eaid.qpd_cn_dp_exponent, "qpd_cn_dp_exponent");
            aidToElemNamesForTheType.Add((short) eaid.qpd_hn_dp_exponent, "qpd_hn_dp_exponent");

            aidToElemNamesForTheType.Add((short) eaid.qv_dp_points, "qv_dp_points");
            aidToElemNamesForTheType.Add((short) eaid.point, "point");
            aidToElemNamesForTheType.Add((short) eaid.system, "system");
            aidToElemNamesForTheType.Add((short) eaid.SUPPLY, "SUPPLY");
            aidToElemNamesForTheType.Add((short) eaid.OUTDOOR, "OUTDOOR");
            aidToElemNamesForTheType.Add((short) eaid.EXTRACT, "EXTRACT");
            aidToElemNamesForTheType.Add((short) eaid.EXHAUST, "EXHAUST");
            aidToElemNamesForTheType.Add((short) eaid.FanSpeed, "fan_speed");
            aidToElemNamesForTheType.Add((short) 20111, "dp");
            aidToElemNamesForTheType.Add((short) eaid.voltage, "voltage");

            aidToElemNamesForTheType.Add((short) eaid.qv_dp_lw_points, "qv_dp_lw_points");
            aidToElemNamesForTheType.Add((short) 20102, "point");
            aidToElemNamesForTheType.Add((short) 20104, "system");
            aidToElemNamesForTheType.Add((short) eaid.SUPPLY_SOUND, "SUPPLY");
            aidToElemNamesForTheType.Add((short) eaid.OUTDOOR_SOUND, "OUTDOOR");
            aidToElemNamesForTheType.Add((short) eaid.EXTRACT_SOUND, "EXTRACT");
            aidToElemNamesForTheType.Add((short) eaid.EXHAUST_SOUND, "EXHAUST");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL18s_ref, "lw_reference_level");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL63s, "lw63");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL125s, "lw125");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL250s, "lw250");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL500s, "lw500");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL1000s, "lw1000");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL2000s, "lw2000");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL4000s, "lw4000");
            aidToElemNamesForTheType.Add((short) eaid.device_ApL8000s, "lw8000");
            aidToElemNamesForTheType.Add((short) 20129, "a");
            aidToElemNamesForTheType.Add((short) eaid.dNLw, "dlw");
            aidToElemNamesForTheType.Add((short) eaid.dALw, "adlw");
            aidToElemNamesForTheType.Add((short) eaid.adALws, "adlws");
        }

        /// <summary>
        /// Returns false for null input. Each fill step is combined as !mandatory | result; the
        /// non-short-circuit | means every step runs, while a failed step only lowers the result
        /// when its attribute is mandatory.
        /// </summary>
        public override bool Fill(XElement variantInfo)
        {
            if (variantInfo == null)
            {
                return false;
            }

            bool retVal;
            #region mandatory attributes general        
            retVal = base.Fill(variantInfo);

            SetValueForAttributeIfKeyExist(eaid.GetMCName(1150), (short) 2);

            List<short> excludedShorts = new List<short>() {(short) eaid.qpd_air_dp_exponent, (short) eaid.qpd_cn_dp_exponent, (short) eaid.qpd_hn_dp_exponent};
            foreach (short id in excludedShorts)
            {
                // Exponents are read only when mandatory; a non-mandatory exponent is still
                // attempted because | evaluates both sides.
                retVal &= (!MandatoryAttributes.Contains(id)) | SetAttribute(variantInfo, typeof(XElement), id);
            }

            retVal &= (!MandatoryAttributes.Contains((short) eaid.air_device_dimension_data)) | FillAirDeviceDimensionData(variantInfo);
            retVal &= (!MandatoryAttributes.Contains((short) eaid.cn_device_dimension_data)) | FillCnDeviceDimensionData(variantInfo);
            retVal &= (!MandatoryAttributes.Contains((short) eaid.hn_device_dimension_data)) | FillHnDeviceDimensionData(variantInfo);

            // Runs after the dimension data is filled, because it resets and recomputes d1 and d2
            // from the ports.
            retVal &= FinishFillDimDatasUsingQmodel();

            // Curves fail the result only when both the single curve and the curve array are
            // mandatory.
            retVal &= ((!MandatoryAttributes.Contains((short) eaid.dp_curve)) && (!MandatoryAttributes.Contains((short) eaid.adp_curves))) | FillADpCurvesOrDpCurves(variantInfo);
            retVal &= ((!MandatoryAttributes.Contains((short) eaid.cn_dp_curve)) | FillCnCurve(variantInfo));
            retVal &= ((!MandatoryAttributes.Contains((short) eaid.hn_dp_curve)) | FillHnCurve(variantInfo));

            retVal &= ((!MandatoryAttributes.Contains((short) eaid.qv_dp_points)) | FillQvDpLwPoints(variantInfo));
            retVal &= ((!MandatoryAttributes.Contains((short) eaid.dNLw)) && (!MandatoryAttributes.Contains((short) eaid.dALw))) | FillSoundDamping(variantInfo);

            #endregion mandatory attributes general        

            return retVal;
        }

        /// <summary>
        /// For products with a supported model that are active, the stored d1 and d2 are zeroed and
        /// then rebuilt from the first duct port by UpdateDNForDeviceDimData. An exception turns
        /// the result false only when both coil dimension data are mandatory.
        /// </summary>
        protected override bool FinishFillDimDatasUsingQmodel()
        {
            bool retVal = true;
            if (HasSupportedQmodel())
            {
                try
                {
                    if (Parent is GeneralVentilationProduct product)
                    {
                        if (product.IsActive)
                        {
                            if (TryGetAttribute((short) eaid.air_device_dimension_data, out var attribute) &&
                                attribute.IsValueSet)
                            {
                                AirDeviceDimData airDeviceDimData = attribute.GetValue<AirDeviceDimData>();
                                airDeviceDimData.d1 = 0;
                                airDeviceDimData.d2 = 0;
                            }

                            UpdateDNForDeviceDimData();
                        }
                    }
                }
                catch (Exception)
                {
                    retVal &= (!MandatoryAttributes.Contains((short)eaid.cn_device_dimension_data)) && (!MandatoryAttributes.Contains((short)eaid.hn_device_dimension_data));
                }
            }

            return retVal;
        }

        /// <summary>
        /// After the base fill succeeds, ADpCurvesList is replaced by a copy of the stored curve
        /// array; a null array leaves the list as it was.
        /// </summary>
        protected override bool FillADpCurvesOrDpCurves(XElement parentElem)
        {
            bool retVal = base.FillADpCurvesOrDpCurves(parentElem);
            if (retVal && TryGetAttribute((short) eaid.adp_curves, out var attribute))
            {
                var curves = attribute.GetValue<ADpCurves[]>();
                if (curves != null)
                {
                    ADpCurvesList = new List<ADpCurves>(curves);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Declared without override, so it hides the base method and is reached only through this
        /// type. Points are kept only for flow-based function codes; otherwise, or on an exception,
        /// it returns null, which AddQvDpPoint then counts as a failure.
        /// </summary>
        protected QvDpPointsExtension ParseQvDpPoint(XElement qvDpPointElem)
        {
            var basePoint = base.ParseQvDpPoint(qvDpPointElem);
            QvDpPointsExtension pointExtension = null;

            try
            {
                if (IsUsingFlow)
                {
                    pointExtension = new QvDpPointsExtension
                    {
                        Qv = basePoint.Qv,
                        Dp = basePoint.Dp
                    };
                }
            }
            catch (Exception)
            {
                pointExtension = null;
            }

            return pointExtension;
        }

        /// <summary>
        /// A missing element fails the fill. Every point is attempted even after one fails, and the
        /// collected list is then written to the single-curve or point-array attribute by
        /// QvDpPointsListToArray.
        /// </summary>
        protected bool FillQvDpPoints(XElement parentElem)
        {
            bool retVal = true;

            try
            {
                var qvdpPointsElem = GetXElement(parentElem, eaid.qv_dp_points, true);
                if (qvdpPointsElem == null)
                {
                    retVal = false;
                }
                else
                {
                    // The system value comes from an XML attribute; if that attribute is missing,
                    // reading .Value throws and the catch below returns false.
                    string system = (string)GetXAttribute(qvdpPointsElem, eaid.system).Value;
                    foreach (var point in GetXElements(qvdpPointsElem, eaid.point, true))
                    {
                        retVal &= AddQvDpPoint(ParseQvDpPoint(point), system);
                    }

                    QvDpPointsListToArray();
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Fails for a null point or an empty system name; otherwise the point is appended to
        /// QvDpPointsList.
        /// </summary>
        protected bool AddQvDpPoint(QvDpPointsExtension qvDpPoint, string system)
        {
            var retVal = true;
            if ((qvDpPoint == null) || String.IsNullOrEmpty(system))
            {
                retVal = false;
            }
            else
            {
                try
                {
                    system = system.ToUpper();
                    this.QvDpPointsList.Add(qvDpPoint);
                }
                catch (System.Exception)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Parses every point and makes sure the air exponent exists, storing 2 when unset. Custom
        /// sound fixes are applied only if every point was added, and the points are saved only
        /// when some point has a non-zero Dp and some point a non-zero Qv. Any exception clears the
        /// list and returns false.
        /// </summary>
        protected bool FillQvDpLwPoints(XElement parentElem)
        {
            var retval = true;

            try
            {
                var qvdpLwPointsElem = GetXElement(parentElem, eaid.qv_dp_lw_points, true);
                if (qvdpLwPointsElem == null)
                {
                    retval = false;
                }
                else
                {
                    string system = GetXAttribute(qvdpLwPointsElem, (short) 20104).Value.ToUpper();
                    foreach (var point in GetXElements(qvdpLwPointsElem, (short) 20102, true))
                    {
                        retval &= AddQvDpLwPoint(ParseQvDpLwPoint(point), system);
                    }

                    float standardExponent = 2f;

                    // The exponent read or defaulted here is the one passed to the sound-data fix
                    // operations below.
                    if (TryGetAttribute(eaid.GetMCName((Int16) eaid.qpd_air_dp_exponent), out var exponentAttr))
                    {
                        if (exponentAttr.IsValueSet)
                        {
                            standardExponent = exponentAttr.GetValue<float>();
                        }
                        else
                        {
                            exponentAttr.SetValue(standardExponent);
                        }
                    }

                    TryGetAttribute(eaid.GetMCName((Int16) eaid.adp_curves), out var adpCurvesAttr);
                    List<ADpCurves> ADpCurves = adpCurvesAttr?.GetValue<ADpCurves[]>()?.ToList();

                    if (retval)
                    {
                        if (GetCustomOperations(qvdpLwPointsElem) is eaid.CustomOperation[] operations)
                        {
                            foreach (var operation in operations)
                            {
                                switch (operation)
                                {
                                    case eaid.CustomOperation.Unknown:
                                        // An unknown or unsupported operation throws; the
                                        // surrounding catch turns this into a false result with an
                                        // empty point list.
                                        throw new ArgumentOutOfRangeException("Unknown operation. (Custom operations given: " + qvdpLwPointsElem?.Value + ".)");
                                    case eaid.CustomOperation.FixSoundDataWithoutNewMinAndMax:
                                        // The two fix operations differ only in the final flag,
                                        // which selects whether new minimum and maximum values are
                                        // applied.
                                        BaseElement.FixQvDpLwPointsAndADpCurves(ADpCurves, this.QvDpLwPointsList, standardExponent, false);
                                        break;
                                    case eaid.CustomOperation.FixSoundData:
                                        BaseElement.FixQvDpLwPointsAndADpCurves(ADpCurves, this.QvDpLwPointsList, standardExponent, true);
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException("Not supported operation '" + operation + "'.");
                                }
                            }
                        }
                    }

                    if (retval)
                    {
                        // Points whose Dp or Qv are all zero are treated as empty and discarded
                        // rather than saved.
                        if (QvDpLwPointsList.Exists(p => p.DpAsFloat != 0) && QvDpLwPointsList.Exists(p => p.QvAsFloat != 0))
                        {
                            this.QvDpLwPointsListToArray();
                        }
                        else
                        {
                            QvDpLwPointsList.Clear();
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                retval = false;
                QvDpLwPointsList.Clear();
            }

            return retval;
        }

        /// <summary>
        /// Fails for a null point or an empty system name; otherwise the point is appended to
        /// QvDpLwPointsList.
        /// </summary>
        protected bool AddQvDpLwPoint(QvDpLwPointsGeneral qvDpLwPoint, string system)
        {
            bool retVal = true;
            if ((qvDpLwPoint == null) || String.IsNullOrEmpty(system))
            {
                retVal = false;
            }
            else
            {
                try
                {
                    system = system.ToUpper();
                    this.QvDpLwPointsList.Add(qvDpLwPoint);
                }
                catch (Exception)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// A successful cooling dimension fill marks the variant as cooling; a failure leaves the
        /// flag as it was.
        /// </summary>
        protected virtual bool FillCnDeviceDimensionData(XElement parentElem)
        {
            bool retVal = base.FillCnDeviceDimensionData(parentElem);
            if (retVal)
            {
                IsCooling = true;
            }
            
            return retVal;
        }

        /// <summary>
        /// A successful heating dimension fill marks the variant as heating; a failure leaves the
        /// flag as it was.
        /// </summary>
        protected virtual bool FillHnDeviceDimensionData(XElement parentElem)
        {
            bool retVal = base.FillHnDeviceDimensionData(parentElem);
            if (retVal)
            {
                IsHeating = true;
            }
            
            return retVal;
        }

        /// <summary>
        /// Adds no checks of its own and returns the base validation result.
        /// </summary>
        public override bool Validate()
        {
            var retVal = base.Validate();
            if (!retVal)
            {
                return false;
            }

            return true;
        }
		#endregion general

    }
}
