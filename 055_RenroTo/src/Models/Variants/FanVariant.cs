/*
 * Keeps a fan or air-handling variant's performance data in two forms: part-neutral lists that the
 * rest of the program edits, and attribute arrays of part-specific structures that are stored with
 * the variant. VariantUpdateAfterRead turns the stored arrays into the lists.
 * VariantUpdateBeforeSave sorts, filters and writes the lists back, and gives every part that the
 * current DeviceType lacks an empty array. Fill builds the variant from an XML element and sets
 * the device type before the curve points, because the attribute writes inside the point fills
 * consult IsSupply and its siblings, which read DeviceType. Static caches hold the mandatory
 * attribute ids and the id-to-element-name map shared by all instances, and FixQmodelParams snaps
 * duct sizes to nearby standard sizes.
 */
using log4net;
using log4net.Repository.Hierarchy;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Models.Products;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RenroTo.Models.Variants
{
    /// <summary>
    /// Expects its Parent to be a FanProduct. Several members cast Parent to FanProduct directly,
    /// which throws InvalidCastException for another parent type. A null Parent passes those casts
    /// in GetFncFromAirDeviceDimData and SetFncToAirDeviceDimData and makes both do nothing.
    /// </summary>
    public class FanVariant : Variant
    {
        /// <summary>
        /// Selects which typed structure a conversion routine casts the stored array elements to.
        /// QvDpPointsArrayToList has cases only for Supply and Extract and returns an empty list
        /// for the other two, while LwCurveArrayToList and KoctArrayToList handle all four.
        /// </summary>
        public enum DevicePart
        {
            Supply = 1,
            Extract = 2,
            Outdoor = 3,
            Exhaust = 4
        }

        /// <summary>
        /// Each lock guards the lazy build of the static cache declared beneath it. The caches are
        /// static, so each list or map is built once on first use and then shared by every
        /// FanVariant, and the base values seen by the first instance that triggers the build
        /// decide its content.
        /// </summary>
        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType;

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;

        // giving 5mm tolerance for connection 
        protected const int connectionToStandardThreshold = 5;

        /// <summary>
        /// Starts every curve and Koct list empty rather than null, so the Add and AddRange calls
        /// in Fill, AddQvDpPoint and AddQvDpLwPoint can append before any stored data has been
        /// read.
        /// </summary>
        public FanVariant() : base()
        {
            QvDpPointsSupplyList = new List<QvDpPointsGeneral>();
            QvDpPointsExtractList = new List<QvDpPointsGeneral>();
            QvDpLwPointsSupplyList = new List<QvDpLwPointsGeneral>();
            QvDpLwPointsExtractList = new List<QvDpLwPointsGeneral>();
            QvDpLwPointsOutdoorList = new List<QvDpLwPointsGeneral>();
            QvDpLwPointsExhaustList = new List<QvDpLwPointsGeneral>();

            KoctSupplyList = new List<KoctGeneral>();
            KoctExtractList = new List<KoctGeneral>();
            KoctOutdoorList = new List<KoctGeneral>();
            KoctExhaustList = new List<KoctGeneral>();
        }

        #region PropertyOverrides

        /// <summary>
        /// Drives IsSupply, IsExtract, IsOutdoor and IsExhaust, and therefore which part attributes
        /// receive data on save. It is copied from the parent FanProduct in VariantUpdateAfterRead
        /// and in Fill, and FillDeviceType may then replace it with the value parsed from the XML.
        /// </summary>
        public FanProduct.DeviceType DeviceType
        { get; set; }

        /// <summary>
        /// Points here are appended to by FillQvDpPoints and AddQvDpPoint and are reordered in
        /// place by QvDpPointsSupplyListToArray, so a reference a caller keeps to this list sees
        /// the sorted order after a save.
        /// </summary>
        public List<QvDpPointsGeneral> QvDpPointsSupplyList
        { get; set; }

        public List<QvDpPointsGeneral> QvDpPointsExtractList
        { get; set; }

        /// <summary>
        /// The four sound-point lists mirror the Lw attribute of each part. Each point also carries
        /// the RefLw taken from the companion sound-points attribute at the same index.
        /// </summary>
        public List<QvDpLwPointsGeneral> QvDpLwPointsSupplyList
        { get; set; }

        public List<QvDpLwPointsGeneral> QvDpLwPointsExtractList
        { get; set; }

        public List<QvDpLwPointsGeneral> QvDpLwPointsOutdoorList
        { get; set; }

        public List<QvDpLwPointsGeneral> QvDpLwPointsExhaustList
        { get; set; }

        /// <summary>
        /// The Koct lists mirror the four Koct attributes one to one. Unlike the curve lists, they
        /// are never sorted on read or on save.
        /// </summary>
        public List<KoctGeneral> KoctSupplyList
        { get; set; }

        public List<KoctGeneral> KoctExtractList
        { get; set; }

        public List<KoctGeneral> KoctOutdoorList
        { get; set; }

        public List<KoctGeneral> KoctExhaustList
        { get; set; }

        /// <summary>
        /// Builds a fresh dictionary on every read. The base datasets are copied first and the four
        /// fan datasets are then added, so Dictionary.Add throws ArgumentException if the base
        /// already holds one of those four keys.
        /// </summary>
        public override Dictionary<Dataset, List<string>> AvailableDatasets
        {
            get
            {
                Dictionary<Dataset, List<string>> returnDictionary = new Dictionary<Dataset, List<string>>();
                CommonUtils.ForEach(base.AvailableDatasets, x => returnDictionary.Add(x.Key, x.Value));

                returnDictionary.Add(Dataset.DiagramLimits, DiagramLimitAttributes);
                returnDictionary.Add(Dataset.Pressure, PressureAttributes);
                returnDictionary.Add(Dataset.Sound, SoundAttributes);
                returnDictionary.Add(Dataset.Power, PowerAttributes);

                return returnDictionary;
            }
        }

        /// <summary>
        /// This getter and the two below return a new list on every call, so a caller that adds to
        /// the result changes nothing held by the variant.
        /// </summary>
        public override List<string> DiagramLimitAttributes
        {
            get
            {
                List<string> retVal = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => retVal.Add(x));
                retVal.Add("AirDeviceDimData");
                return retVal; //{ "AirDeviceDimData" }
            }
        }

        public override List<string> PressureAttributes
        {
            get
            {
                List<string> retVal = new List<string>();
                base.PressureAttributes.ForEach(x => retVal.Add(x));
                retVal.Add("QvDpPointsSupply");
                retVal.Add("QvDpPointsExtract");
                return retVal; //{ "QvDpPointsSupply", "QvDpPointsExtract" }
            }
        }

        /// <summary>
        /// Starts from the entries of base.PressureAttributes and appends the four sound attribute
        /// names, one per device part.
        /// </summary>
        public override List<string> SoundAttributes
        {
            get
            {
                List<string> retVal = new List<string>();
                base.PressureAttributes.ForEach(x => retVal.Add(x));
                retVal.Add("QvDpLwPointsSupply");
                retVal.Add("QvDpLwPointsExtract");
                retVal.Add("QvDpLwPointsOutdoor");
                retVal.Add("QvDpLwPointsExhaust");
                return retVal;
            }
        }

        /// <summary>
        /// Rebuilds the editable lists from the stored attributes after a read. DeviceType is taken
        /// from the parent first, and UpdateDNForDeviceDimData then refreshes d1 and d2 of the
        /// dimension data from the connection port sizes. Each attribute that is present is
        /// converted to its list. A missing attribute leaves the corresponding list as it was,
        /// which for a new instance is the empty list from the constructor.
        /// </summary>
        public override void VariantUpdateAfterRead()
        {
            base.VariantUpdateAfterRead();

            // The 'as' cast means a parent that is not a FanProduct leaves DeviceType unchanged
            // instead of throwing.
            FanProduct fanProduct = Parent as FanProduct;
            if(fanProduct != null)
            {
                DeviceType = fanProduct.FanDeviceType;
            }
            
            // Needs the dimension data attribute to exist, because UpdateDNForDeviceDimData reads
            // it without a null check.
            UpdateDNForDeviceDimData();

            ProductAttribute suppAttr, extrAttr, suppAttrT, extrAttrT, outdoAttr, outdoSoundAttr, exhaAttr, exhaSoundAttr, koctSuppAttr, koctExtrAttr, koctOutdoAttr, koctExhaAttr;
            // The id 1679 here and each id read below are the same ids the save routines write to,
            // so every read-and-save pair works on one attribute.
            TryGetAttribute(CommonUtils.GetName(new cw<short>(1679)), out suppAttr);
            if (suppAttr != null)
            {
                // Supply elements are cast to CQvDpPointsSupply, so this attribute must be paired
                // with DevicePart.Supply; an element of another type would throw
                // InvalidCastException in the typed foreach.
                QvDpPointsSupplyList = QvDpPointsArrayToList(suppAttr, FanVariant.DevicePart.Supply);
                List<QvDpPointsGeneral> temp = new List<QvDpPointsGeneral>();
                // Sorts by fan speed and then by Qv: points (2, 100), (1, 300), (1, 200) become
                // (1, 200), (1, 300), (2, 100). The sorted copy is put back into the same list
                // object instead of assigning a new one.
                temp.AddRange(QvDpPointsSupplyList.OrderBy(x => x.FanSpeed).ThenBy(x => x.Qv));
                QvDpPointsSupplyList.Clear();
                QvDpPointsSupplyList.AddRange(temp);
            }

            TryGetAttribute(CommonUtils.GetName(new cx<short>(1680)), out extrAttr);
            if (extrAttr != null)
            {
                QvDpPointsExtractList = QvDpPointsArrayToList(extrAttr, FanVariant.DevicePart.Extract);
                List<QvDpPointsGeneral> temp = new List<QvDpPointsGeneral>();
                temp.AddRange(QvDpPointsExtractList.OrderBy(x => x.FanSpeed).ThenBy(x => x.Qv));
                QvDpPointsExtractList.Clear();
                QvDpPointsExtractList.AddRange(temp);
            }

            // The Lw curve and its companion sound-points attribute are read as a pair. suppAttr
            // is reused for the sound-points attribute because the pressure attribute it held is
            // no longer needed. If the sound attribute is absent or empty, LwCurveArrayToList
            // gives every point RefLw 0.
            TryGetAttribute(CommonUtils.GetName(new cy<short>(1683)), out suppAttrT);
            TryGetAttribute(CommonUtils.GetName(new bc<short>(6606)), out suppAttr);
            if (suppAttrT != null)
            {
                QvDpLwPointsSupplyList = LwCurveArrayToList(suppAttrT, suppAttr, FanVariant.DevicePart.Supply);
            }

            TryGetAttribute(CommonUtils.GetName(new cz<short>(1684)), out extrAttrT);
            TryGetAttribute(CommonUtils.GetName(new da<short>(6607)), out extrAttr);
            if (extrAttrT != null)
            {
                QvDpLwPointsExtractList = LwCurveArrayToList(extrAttrT, extrAttr, FanVariant.DevicePart.Extract);
            }

            TryGetAttribute(CommonUtils.GetName(new db<short>(1685)), out outdoAttr);
            TryGetAttribute(CommonUtils.GetName(new dc<short>(6608)), out outdoSoundAttr);
            if (outdoAttr != null)
            {
                QvDpLwPointsOutdoorList = LwCurveArrayToList(outdoAttr, outdoSoundAttr, FanVariant.DevicePart.Outdoor);
            }

            TryGetAttribute(CommonUtils.GetName(new dd<short>(1686)), out exhaAttr);
            TryGetAttribute(CommonUtils.GetName(new de<short>(6609)), out exhaSoundAttr);
            if (exhaAttr != null)
            {
                QvDpLwPointsExhaustList = LwCurveArrayToList(exhaAttr, exhaSoundAttr, FanVariant.DevicePart.Exhaust);
            }

            // The Koct arrays are converted in stored order, without sorting.
            TryGetAttribute(CommonUtils.GetName(new ba<short>(6602)), out koctSuppAttr);
            if (koctSuppAttr != null)
            {
                KoctSupplyList = KoctArrayToList(koctSuppAttr, FanVariant.DevicePart.Supply);
            }

            TryGetAttribute(CommonUtils.GetName(new df<short>(6603)), out koctExtrAttr);
            if (koctExtrAttr != null)
            {
                KoctExtractList = KoctArrayToList(koctExtrAttr, FanVariant.DevicePart.Extract);
            }

            TryGetAttribute(CommonUtils.GetName(new dg<short>(6604)), out koctOutdoAttr);
            if (koctOutdoAttr != null)
            {
                KoctOutdoorList = KoctArrayToList(koctOutdoAttr, FanVariant.DevicePart.Outdoor);
            }

            TryGetAttribute(CommonUtils.GetName(new dh<short>(6605)), out koctExhaAttr);
            if (koctExhaAttr != null)
            {
                KoctExhaustList = KoctArrayToList(koctExhaAttr, FanVariant.DevicePart.Exhaust);
            }
        }

        /// <summary>
        /// Writes the lists back into the attributes before saving. The dimension data, connection
        /// sizes and pipe information are refreshed first. Each part conversion that follows
        /// consults IsSupply, IsExtract, IsOutdoor or IsExhaust, so DeviceType must already be
        /// final when this runs. A part that the device type lacks gets an empty array even when
        /// its list still holds points.
        /// </summary>
        public override void VariantUpdateBeforeSave()
        {
            base.VariantUpdateBeforeSave();

            UpdateDNForDeviceDimData();
            UpdateConnectionPortSizes();
            UpdateQpdPipeConnectionInfo();

            // Clears the stored pressure curve of any part the device type lacks before the
            // conversions below run.
            if (!IsExtract())
                Attributes["QvDpPointsExtract"].SetValue<object[]>(null);
            if (!IsSupply())
                Attributes["QvDpPointsSupply"].SetValue<object[]>(null);

            // Pressure lists are written first, then the four sound pairs and the four Koct
            // arrays. Each routine writes only its own attributes.
            QvDpPointsSupplyListToArray();
            QvDpPointsExtractListToArray();
            UpdateSupplySoundStructure();
            UpdateExtractSoundStructure();
            UpdateOutdoorSoundStructure();
            UpdateExhaustSoundStructure();
            UpdateKoctSupplyStructure();
            UpdateKoctExtractStructure();
            UpdateKoctOutdoorStructure();
            UpdateKoctExhaustStructure();

            ProductAttribute deviceTypeAttr;
            // Stores the device type as text: the product's string for DeviceType or, when that
            // string is empty, the value of the product's own 'deviceType' attribute.
            TryGetAttribute(CommonUtils.GetName(new an<short>(1517)), out deviceTypeAttr);
            if (deviceTypeAttr != null)
            {
                // This is a direct cast, so once the attribute exists, a parent that is not a
                // FanProduct throws InvalidCastException.
                FanProduct product = (FanProduct)Parent;
                string deviceTypeEN = product.GetDeviceTypeString(DeviceType);
                // Only an empty string triggers the fallback; a null string fails this test and is
                // stored as it is.
                if(deviceTypeEN == string.Empty)
                {
                    deviceTypeEN = product.Attributes["deviceType"].GetValue<string>();
                }
                deviceTypeAttr.SetValue<string>(deviceTypeEN);
            }
        }
        /// <summary>
        /// Refreshes dimensions from the qmodel parameters, then makes sure the dimension data
        /// attribute holds an AirDeviceDimData object, so later reads of d1, d2 or Fnc find an
        /// instance. An object that already exists is left untouched.
        /// </summary>
        public override void ClassSpecificInitializationOfVariant()
        {
            UpdateDimensionsFromQmodelParams(true);

            ProductAttribute dimData;
            TryGetAttribute(CommonUtils.GetName(new at<short>(1650)), out dimData);
            if (dimData != null && dimData.GetValue<object>() == null)
            {
                AirDeviceDimData val = new AirDeviceDimData();
                dimData.SetValue<object>(val);
            }
        }

        /// <summary>
        /// Replaces QvDpPointsSupplyList with the stored supply points in stored order, without the
        /// sorting that VariantUpdateAfterRead applies. A null array gives an empty list, and an
        /// element of another type makes the typed foreach throw InvalidCastException.
        /// </summary>
        public void SupplyCurveArrayToList(ProductAttribute attribute)
        {
            List<QvDpPointsGeneral> retVal = new List<QvDpPointsGeneral>();
            if (attribute.GetValue<object[]>() != null)
            {
                foreach (CQvDpPointsSupply qvDpPoint in attribute.GetValue<object[]>())
                {
                    QvDpPointsGeneral qvDpPointsGeneral =
                        new QvDpPointsGeneral(qvDpPoint.FanSpeed, qvDpPoint.Voltage, qvDpPoint.Qv, qvDpPoint.Dp);
                    retVal.Add(qvDpPointsGeneral);
                }
            }

            QvDpPointsSupplyList = retVal;
        }

        /// <summary>
        /// Returns a new list and assigns no property; callers store and sort the result. Supply
        /// and Extract elements are cast to their own structure types and copied field by field
        /// into part-neutral points. Outdoor and Exhaust have no case, so they always yield an
        /// empty list, as does a null array.
        /// </summary>
        public List<QvDpPointsGeneral> QvDpPointsArrayToList(ProductAttribute attribute, FanVariant.DevicePart devicePart)
        {
            List<QvDpPointsGeneral> retVal = new List<QvDpPointsGeneral>();

            switch (devicePart)
            {
                case FanVariant.DevicePart.Supply:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CQvDpPointsSupply qvDpPoint in attribute.GetValue<object[]>())
                            {
                                QvDpPointsGeneral qvDpPointsGeneral = new QvDpPointsGeneral(qvDpPoint.FanSpeed, qvDpPoint.Voltage, qvDpPoint.Qv, qvDpPoint.Dp);
                                retVal.Add(qvDpPointsGeneral);
                            }
                        }
                        break;
                    }
                case FanVariant.DevicePart.Extract:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CQvDpPointsExtract qvDpPoint in attribute.GetValue<object[]>())
                            {
                                QvDpPointsGeneral qvDpPointsGeneral = new QvDpPointsGeneral(qvDpPoint.FanSpeed, qvDpPoint.Voltage, qvDpPoint.Qv, qvDpPoint.Dp);
                                retVal.Add(qvDpPointsGeneral);
                            }
                        }
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Builds part-neutral sound points by pairing the i-th Lw point with the i-th entry of the
        /// sound-points attribute, taking only RefLw from it. The pairing is by position only: with
        /// three Lw points and two sound points, the first two get the stored RefLw values and the
        /// third gets 0. A null attribute, a null array or an empty array gives every point 0.
        /// </summary>
        public List<QvDpLwPointsGeneral> LwCurveArrayToList(ProductAttribute qvdpLwPointsAttribute, ProductAttribute soundPointsAttribute, DevicePart devicePart)
        {
            List<QvDpLwPointsGeneral> retVal = new List<QvDpLwPointsGeneral>();

            // Evaluated once, so the per-point loop only has to check the index bound.
            bool useRefLwFromSoundAttr = soundPointsAttribute != null &&
                soundPointsAttribute.GetValue<object[]>() != null &&
                soundPointsAttribute.GetValue<object[]>().Any();

            switch (devicePart)
            {
                case DevicePart.Supply:
                    {
                        if (qvdpLwPointsAttribute.GetValue<object[]>() != null)
                        {
                            int i = 0;
                            foreach (CQvDpLwPointsSupply qvDpLw in qvdpLwPointsAttribute.GetValue<object[]>())
                            {
                                // This default is kept when no sound point exists at this index.
                                short refLw = 0;
                                if (useRefLwFromSoundAttr && i < soundPointsAttribute.GetValue<object[]>().Length)
                                {
                                    refLw = ((CMcrSoundPointsSupply)soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                                }
                                QvDpLwPointsGeneral qvDpLwPointsGeneral = new QvDpLwPointsGeneral(qvDpLw.FanSpeed, refLw, qvDpLw.Qv, qvDpLw.Dp,
                                   qvDpLw.Lw63, qvDpLw.Lw125, qvDpLw.Lw250, qvDpLw.Lw500, qvDpLw.Lw1000, qvDpLw.Lw2000, qvDpLw.Lw4000, qvDpLw.Lw8000);
                                retVal.Add(qvDpLwPointsGeneral);
                                i++;
                            }
                        }
                        break;
                    }
                case DevicePart.Extract:
                    {
                        if (qvdpLwPointsAttribute.GetValue<object[]>() != null)
                        {
                            int i = 0;
                            foreach (CQvDpLwPointsExtract qvDpLw in qvdpLwPointsAttribute.GetValue<object[]>())
                            {

                                short refLw = 0;
                                if (useRefLwFromSoundAttr && i < soundPointsAttribute.GetValue<object[]>().Length)
                                {
                                    refLw = ((CMcrSoundPointsExtract)soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                                }
                                QvDpLwPointsGeneral qvDpLwPointsGeneral = new QvDpLwPointsGeneral(qvDpLw.FanSpeed, refLw, qvDpLw.Qv, qvDpLw.Dp,
                                   qvDpLw.Lw63, qvDpLw.Lw125, qvDpLw.Lw250, qvDpLw.Lw500, qvDpLw.Lw1000, qvDpLw.Lw2000, qvDpLw.Lw4000, qvDpLw.Lw8000);
                                retVal.Add(qvDpLwPointsGeneral);
                                i++;
                            }
                        }
                        break;
                    }
                case DevicePart.Outdoor:
                    {
                        if (qvdpLwPointsAttribute.GetValue<object[]>() != null)
                        {
                            int i = 0;
                            foreach (CQvDpLwPointsOutdoor qvDpLw in qvdpLwPointsAttribute.GetValue<object[]>())
                            {
                                short refLw = 0;
                                if (useRefLwFromSoundAttr && i < soundPointsAttribute.GetValue<object[]>().Length)
                                {
                                    refLw = ((CMcrSoundPointsOutdoor)soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                                }
                                QvDpLwPointsGeneral qvDpLwPointsGeneral = new QvDpLwPointsGeneral(qvDpLw.FanSpeed, refLw, qvDpLw.Qv, qvDpLw.Dp,
                                   qvDpLw.Lw63, qvDpLw.Lw125, qvDpLw.Lw250, qvDpLw.Lw500, qvDpLw.Lw1000, qvDpLw.Lw2000, qvDpLw.Lw4000, qvDpLw.Lw8000);
                                retVal.Add(qvDpLwPointsGeneral);
                                i++;
                            }
                        }
                        break;
                    }
                case DevicePart.Exhaust:
                    {
                        if (qvdpLwPointsAttribute.GetValue<object[]>() != null)
                        {
                            int i = 0;
                            foreach (CQvDpLwPointsExhaust qvDpLw in qvdpLwPointsAttribute.GetValue<object[]>())
                            {
                                short refLw = 0;
                                if (useRefLwFromSoundAttr && i < soundPointsAttribute.GetValue<object[]>().Length)
                                {
                                    refLw = ((CMcrSoundPointsOutdoor)soundPointsAttribute.GetValue<object[]>()[i]).RefLw;
                                }
                                QvDpLwPointsGeneral qvDpLwPointsGeneral = new QvDpLwPointsGeneral(qvDpLw.FanSpeed, refLw, qvDpLw.Qv, qvDpLw.Dp,
                                   qvDpLw.Lw63, qvDpLw.Lw125, qvDpLw.Lw250, qvDpLw.Lw500, qvDpLw.Lw1000, qvDpLw.Lw2000, qvDpLw.Lw4000, qvDpLw.Lw8000);
                                retVal.Add(qvDpLwPointsGeneral);
                                i++;
                            }
                        }
                        break;
                    }
            }
            return retVal;
        }

        /// <summary>
        /// Copies each part's Koct structures into KoctGeneral objects in stored order. A null
        /// array returns an empty list, and an element of a different structure type makes the
        /// typed foreach throw InvalidCastException.
        /// </summary>
        public List<KoctGeneral> KoctArrayToList(ProductAttribute attribute, FanVariant.DevicePart devicePart)
        {
            List<KoctGeneral> retVal = new List<KoctGeneral>();

            switch (devicePart)
            {
                case FanVariant.DevicePart.Supply:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CMcrKoctSupply koct in attribute.GetValue<object[]>())
                            {
                                KoctGeneral koctGeneral = new KoctGeneral(koct.a, koct.Lw63, koct.Lw125, koct.Lw250, koct.Lw500, koct.Lw1000, koct.Lw2000, koct.Lw4000, koct.Lw8000);
                                retVal.Add(koctGeneral);
                            }
                        }
                        break;
                    }
                case FanVariant.DevicePart.Extract:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CMcrKoctExtract koct in attribute.GetValue<object[]>())
                            {
                                KoctGeneral koctGeneral = new KoctGeneral(koct.a, koct.Lw63, koct.Lw125, koct.Lw250, koct.Lw500, koct.Lw1000, koct.Lw2000, koct.Lw4000, koct.Lw8000);
                                retVal.Add(koctGeneral);
                            }
                        }
                        break;
                    }
                case FanVariant.DevicePart.Outdoor:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CMcrKoctOutdoor koct in attribute.GetValue<object[]>())
                            {
                                KoctGeneral koctGeneral = new KoctGeneral(koct.a, koct.Lw63, koct.Lw125, koct.Lw250, koct.Lw500, koct.Lw1000, koct.Lw2000, koct.Lw4000, koct.Lw8000);
                                retVal.Add(koctGeneral);
                            }
                        }
                        break;
                    }
                case FanVariant.DevicePart.Exhaust:
                    {
                        if (attribute.GetValue<object[]>() != null)
                        {
                            foreach (CMcrKoctExhaust koct in attribute.GetValue<object[]>())
                            {
                                KoctGeneral koctGeneral = new KoctGeneral(koct.a, koct.Lw63, koct.Lw125, koct.Lw250, koct.Lw500, koct.Lw1000, koct.Lw2000, koct.Lw4000, koct.Lw8000);
                                retVal.Add(koctGeneral);
                            }
                        }
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Keeps the dimension data in step with the connection ports. The attribute must exist,
        /// because a null out value makes the GetValue call throw NullReferenceException. A missing
        /// object is replaced by a new one. Both a new object and one whose Fnc is 120 get Fnc 40,
        /// while other Fnc values, such as the 42 written through IsConstantFlowFan, are kept.
        /// </summary>
        public override void UpdateDNForDeviceDimData()
        {
            ProductAttribute attribute;
            TryGetAttribute(CommonUtils.GetName(new at<short>(1650)), out attribute);
            AirDeviceDimData data = (AirDeviceDimData)attribute.GetValue<object>() ?? new AirDeviceDimData();

            // Re-reads the attribute, because data is never null by this point and cannot tell a
            // newly created object from a stored one.
            if ((AirDeviceDimData)attribute.GetValue<object>() == null || data.Fnc == 120)
            {
                data.Fnc = 40;
            }

            List<CConnectionPortSizes> cpsList = GetConnectionPortSizeList(false); //Get without protection and leak factor

            // Runs only when some port id lies from 200 to 299, and the sizes are then taken from
            // the first entry of the list. Shape 0 stores b as d1 and sets d2 to 0, and any other
            // shape stores b and h. The casts to short truncate toward zero, so b 199.6 becomes d1
            // 199.
            if (cpsList.FirstOrDefault(cs => cs.connectionpointID >= 200 && cs.connectionpointID < 300) != null) //Supply
            {
                if (cpsList[0].shape == 0)
                {
                    data.d1 = (short)cpsList[0].b;
                    data.d2 = 0;
                }
                else
                {
                    data.d1 = (short)cpsList[0].b;
                    data.d2 = (short)cpsList[0].h;
                }
            }

            // Written back even when nothing changed, so a newly created object ends up in the
            // attribute.
            attribute.SetValue<object>(data);
        }

        /// <summary>
        /// Reads Fnc from the given variant's dimension data. When none is set, it creates an
        /// AirDeviceDimData with d1 and d2 at 0, stores it, and returns that new object's Fnc. It
        /// returns 0 when this instance's Parent is null or the attribute is missing. The parent
        /// check is on this instance, while the attribute is read from the argument.
        /// </summary>
        private short GetFncFromAirDeviceDimData(Variant variant)
        {
            short retVal = 0;
            if ((FanProduct)Parent != null)
            {
                ProductAttribute attribute;
                variant.TryGetAttribute(CommonUtils.GetName(new at<short>(1650)), out attribute);
                if (attribute != null)
                {
                    AirDeviceDimData data = (AirDeviceDimData)attribute.GetValue<object>();
                    if (data == null)
                    {
                        data = new AirDeviceDimData();
                        data.d1 = 0;
                        data.d2 = 0;
                        attribute.SetValue<object>(data);
                    }

                    retVal = data.Fnc;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Changes Fnc only when the dimension data object already exists; otherwise nothing is
        /// written. The updated attribute is also stored under the key 'AirDeviceDimData' of
        /// Attributes.
        /// </summary>
        private void SetFncToAirDeviceDimData(short fnc)
        {
            if ((FanProduct)Parent != null)
            {
                ProductAttribute attribute;
                TryGetAttribute(CommonUtils.GetName(new at<short>(1650)), out attribute);
                if (attribute != null)
                {
                    AirDeviceDimData data = (AirDeviceDimData)attribute.GetValue<object>();

                    if (data != null)
                    {
                        data.Fnc = fnc;

                        attribute.SetValue<object>(data);
                        Attributes["AirDeviceDimData"] = attribute;
                    }
                }
            }
        }

        /// <summary>
        /// DUCTFAN and FAN_ONE_SYSTEM count as supply here but not as outdoor, and ROOFFAN counts
        /// as extract but not as exhaust. AHU_ANY2 passes none of the four checks, so all its part
        /// curves are saved as empty arrays.
        /// </summary>
        public bool IsSupply()
        {
            if (DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                DeviceType == FanProduct.DeviceType.AHU_SUP ||
                DeviceType == FanProduct.DeviceType.DUCTFAN ||
                DeviceType == FanProduct.DeviceType.FAN_SUP ||
                DeviceType == FanProduct.DeviceType.FAN_ONE_SYSTEM)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Of the listed types, only AHU_SUP_EXH is both supply and extract. These checks gate the
        /// pressure, sound and Koct attributes of each part on save.
        /// </summary>
        public bool IsExtract()
        {
            if (DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                DeviceType == FanProduct.DeviceType.AHU_EXH ||
                DeviceType == FanProduct.DeviceType.ROOFFAN ||
                DeviceType == FanProduct.DeviceType.FAN_EXH)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A subset of IsSupply: AHU_SUP_EXH, AHU_SUP and FAN_SUP.
        /// </summary>
        public bool IsOutdoor()
        {
            if (DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                DeviceType == FanProduct.DeviceType.AHU_SUP ||
                DeviceType == FanProduct.DeviceType.FAN_SUP)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A subset of IsExtract: AHU_SUP_EXH, AHU_EXH and FAN_EXH.
        /// </summary>
        public bool IsExhaust()
        {
            if (DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                DeviceType == FanProduct.DeviceType.AHU_EXH ||
                DeviceType == FanProduct.DeviceType.FAN_EXH)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the dimension data's Fnc is 42 and the device type is one of the four AHU
        /// types. Reading it can write to the variant, because GetFncFromAirDeviceDimData stores a
        /// new dimension data object when none is set.
        /// </summary>
        public bool IsConstantFlowFan
        {
            get
            {
                bool retVal = false;
                if (GetFncFromAirDeviceDimData(this) == 42)
                {
                    if (DeviceType == FanProduct.DeviceType.AHU_SUP ||
                        DeviceType == FanProduct.DeviceType.AHU_EXH ||
                        DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                        DeviceType == FanProduct.DeviceType.AHU_ANY2)
                    {
                        retVal = true;
                    }
                }
                return retVal;
            }
            set
            {
                // The setter acts only for the ClassID value tested here and the same four AHU
                // types: true writes Fnc 42 and false writes 40. Any other class or type makes the
                // assignment a no-op, so a following read may not return the value just set.
                // SetFncToAirDeviceDimData also does nothing when no dimension data object exists
                // yet.
                if (ClassID == 4277825u)
                {
                    if (DeviceType == FanProduct.DeviceType.AHU_SUP ||
                        DeviceType == FanProduct.DeviceType.AHU_EXH ||
                        DeviceType == FanProduct.DeviceType.AHU_SUP_EXH ||
                        DeviceType == FanProduct.DeviceType.AHU_ANY2)
                    {
                        if (value)
                            SetFncToAirDeviceDimData(42);
                        else
                            SetFncToAirDeviceDimData(40);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores T and always clones as a FanVariant, passing the other arguments unchanged to
        /// the base.
        /// </summary>
        public override Variant Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null, bool updateAfterRead = true)
        {
            return base.Clone<FanVariant>(selectedAttributes, cloneClassID, selectedDatasets, updateAfterRead);
        }

        /// <summary>
        /// Turns QvDpPointsSupplyList into the stored supply array. If any point has Qv or Dp equal
        /// to -999, the list is not sorted and keeps its order; otherwise it is reordered in place
        /// by fan speed and then Qv. A point is dropped only when both Qv and Dp are -999. The
        /// array is written only for supply device types, and other types get an empty array.
        /// </summary>
        private void QvDpPointsSupplyListToArray()
        {
            List<CQvDpPointsSupply> qvDpPointsSupplyStructureList = new List<CQvDpPointsSupply>();

            ProductAttribute qvDpPointsSupplyAttribute;
            if (QvDpPointsSupplyList != null)
            {
                bool add = true;
                foreach (QvDpPointsGeneral qvdpPC in QvDpPointsSupplyList)
                {
                    if (qvdpPC.Qv == -999 || qvdpPC.Dp == -999)
                    {
                        add = false;
                    }
                }
                // The flag controls only the sorting, not which points are saved.
                if (add == true)
                {
                    //Sort list
                    List<QvDpPointsGeneral> temp = new List<QvDpPointsGeneral>();
                    temp.AddRange(QvDpPointsSupplyList.OrderBy(x => x.FanSpeed).ThenBy(x => x.Qv));
                    QvDpPointsSupplyList.Clear();
                    QvDpPointsSupplyList.AddRange(temp);
                }

                foreach (QvDpPointsGeneral qvdpPoint in QvDpPointsSupplyList)
                {
                    // A point with just one of Qv or Dp at -999 passes this test and is saved.
                    if (qvdpPoint.Dp != -999 || qvdpPoint.Qv != -999)
                    {
                        CQvDpPointsSupply qvDpPointsSupply = new CQvDpPointsSupply
                        {
                            Dp = qvdpPoint.Dp,
                            Qv = qvdpPoint.Qv,
                            FanSpeed = qvdpPoint.FanSpeed,
                            Voltage = qvdpPoint.Voltage
                        };
                        qvDpPointsSupplyStructureList.Add(qvDpPointsSupply);
                    }
                }
            }

            // Nothing is written when the attribute is absent, and the structure list built above
            // is then discarded.
            if (TryGetAttribute(CommonUtils.GetName(new cw<short>(1679)), out qvDpPointsSupplyAttribute))
            {
                if (IsSupply())
                {
                    qvDpPointsSupplyAttribute.SetValue<object[]>(qvDpPointsSupplyStructureList.ToArray());
                }
                else
                {
                    qvDpPointsSupplyAttribute.SetValue<object[]>(new List<CQvDpPointsSupply>().ToArray());
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the supply version, gated by IsExtract and writing the
        /// attribute of id 1680.
        /// </summary>
        private void QvDpPointsExtractListToArray()
        {
            List<CQvDpPointsExtract> qvDpPointsExtractStructureList = new List<CQvDpPointsExtract>();

            ProductAttribute qvDpPointsExtractAttribute;
            if (QvDpPointsExtractList != null)
            {
                bool add = true;
                foreach (QvDpPointsGeneral qvdpPC in QvDpPointsExtractList)
                {
                    if (qvdpPC.Qv == -999 || qvdpPC.Dp == -999)
                    {
                        add = false;
                    }
                }
                if (add == true)
                {
                    //Sort list
                    List<QvDpPointsGeneral> temp = new List<QvDpPointsGeneral>();
                    temp.AddRange(QvDpPointsExtractList.OrderBy(x => x.FanSpeed).ThenBy(x => x.Qv));
                    QvDpPointsExtractList.Clear();
                    QvDpPointsExtractList.AddRange(temp);
                }

                foreach (QvDpPointsGeneral qvdpPoint in QvDpPointsExtractList)
                {
                    if (qvdpPoint.Dp != -999 || qvdpPoint.Qv != -999)
                    {
                        CQvDpPointsExtract qvDpPointsExtract = new CQvDpPointsExtract
                        {
                            Dp = qvdpPoint.Dp,
                            Qv = qvdpPoint.Qv,
                            FanSpeed = qvdpPoint.FanSpeed,
                            Voltage = qvdpPoint.Voltage
                        };
                        qvDpPointsExtractStructureList.Add(qvDpPointsExtract);
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new cx<short>(1680)), out qvDpPointsExtractAttribute))
            {
                if (IsExtract())
                {
                    qvDpPointsExtractAttribute.SetValue<object[]>(qvDpPointsExtractStructureList.ToArray());
                }
                else
                {
                    qvDpPointsExtractAttribute.SetValue<object[]>(new List<CQvDpPointsExtract>().ToArray());
                }
            }
        }

        /// <summary>
        /// Copies Dp, Qv and fan speed, and clamps each band level into a byte: values at or below
        /// 0 become 0. Positive values are cast without an upper bound, so in the default unchecked
        /// context 300 becomes 44 (300 minus 256). The extract, outdoor and exhaust routines reuse
        /// this supply structure and copy it into their own types.
        /// </summary>
        private CQvDpLwPointsSupply SetSoundSupplyStructure(QvDpLwPointsGeneral qvdplwPointsGeneral)
        {
            CQvDpLwPointsSupply retVal = new CQvDpLwPointsSupply
            {
                Dp = qvdplwPointsGeneral.DpAsFloat,
                Qv = qvdplwPointsGeneral.QvAsFloat,
                FanSpeed = qvdplwPointsGeneral.FanSpeedAsFloat
            };
            if (qvdplwPointsGeneral.Lw63AsLong <= 0)
                retVal.Lw63 = 0;
            else
                retVal.Lw63 = (byte)qvdplwPointsGeneral.Lw63AsLong;
            if (qvdplwPointsGeneral.Lw125AsLong <= 0)
                retVal.Lw125 = 0;
            else
                retVal.Lw125 = (byte)qvdplwPointsGeneral.Lw125AsLong;
            if (qvdplwPointsGeneral.Lw250AsLong <= 0)
                retVal.Lw250 = 0;
            else
                retVal.Lw250 = (byte)qvdplwPointsGeneral.Lw250AsLong;
            if (qvdplwPointsGeneral.Lw500AsLong <= 0)
                retVal.Lw500 = 0;
            else
                retVal.Lw500 = (byte)qvdplwPointsGeneral.Lw500AsLong;
            if (qvdplwPointsGeneral.Lw1000AsLong <= 0)
                retVal.Lw1000 = 0;
            else
                retVal.Lw1000 = (byte)qvdplwPointsGeneral.Lw1000AsLong;
            if (qvdplwPointsGeneral.Lw2000AsLong <= 0)
                retVal.Lw2000 = 0;
            else
                retVal.Lw2000 = (byte)qvdplwPointsGeneral.Lw2000AsLong;
            if (qvdplwPointsGeneral.Lw4000AsLong <= 0)
                retVal.Lw4000 = 0;
            else
                retVal.Lw4000 = (byte)qvdplwPointsGeneral.Lw4000AsLong;
            if (qvdplwPointsGeneral.Lw8000AsLong <= 0)
                retVal.Lw8000 = 0;
            else
                retVal.Lw8000 = (byte)qvdplwPointsGeneral.Lw8000AsLong;

            return retVal;
        }

        /// <summary>
        /// Writes QvDpLwPointsSupplyList into the Lw attribute and, alongside it, a sound-points
        /// array holding fan speed and RefLw for each kept point. Sorting and filtering follow the
        /// pressure-curve rules, so the i-th sound point lines up with the i-th Lw point, which
        /// LwCurveArrayToList relies on when reading back. The sound-points array is filled only
        /// when at least one point has RefLw above 0; otherwise an empty array is stored.
        /// </summary>
        private void UpdateSupplySoundStructure()
        {
            List<CQvDpLwPointsSupply> qvdpLwPointsSupplyStructureList = new List<CQvDpLwPointsSupply>();
            List<CMcrSoundPointsSupply> mcrSoundPointsSupplyStructureList = new List<CMcrSoundPointsSupply>();

            // Decided once for the whole list: when any point has RefLw above 0, every kept point
            // gets a sound entry, including points whose RefLw is 0.
            bool useRefLwFromSoundAttr = IsSoundPointsInUse(QvDpLwPointsSupplyList);

            ProductAttribute qvdpLwPointsSupplyAttribute, mcrSoundPointsSupplyAttribute;
            if (QvDpLwPointsSupplyList != null)
            {
                bool add = true;
                foreach (QvDpLwPointsGeneral qvdpPC in QvDpLwPointsSupplyList)
                {
                    if (qvdpPC.QvAsFloat == -999 || qvdpPC.DpAsFloat == -999)
                    {
                        add = false;
                    }
                }
                if (add == true)
                {
                    //Sort list
                    List<QvDpLwPointsGeneral> temp = new List<QvDpLwPointsGeneral>();
                    // Uses the float views for ordering, so fan speed 1.5 sorts between 1 and 2.
                    temp.AddRange(QvDpLwPointsSupplyList.OrderBy(x => x.FanSpeedAsFloat).ThenBy(x => x.QvAsFloat));
                    QvDpLwPointsSupplyList.Clear();
                    QvDpLwPointsSupplyList.AddRange(temp);
                }

                foreach (QvDpLwPointsGeneral qvdplwPoint in QvDpLwPointsSupplyList)
                {
                    if (qvdplwPoint.DpAsFloat != -999 || qvdplwPoint.QvAsFloat != -999)
                    {
                        CQvDpLwPointsSupply qvdpLwPointsSupply = SetSoundSupplyStructure(qvdplwPoint);
                        qvdpLwPointsSupplyStructureList.Add(qvdpLwPointsSupply);

                        if (useRefLwFromSoundAttr)
                        {
                            // RefLw is cast to byte without clamping, unlike the band levels, so a
                            // value above 255 wraps.
                            CMcrSoundPointsSupply mcrSoundPointsSupply = new CMcrSoundPointsSupply
                            {
                                a = qvdplwPoint.FanSpeedAsFloat,
                                RefLw = (byte)qvdplwPoint.RefLwAsLong
                            };

                            mcrSoundPointsSupplyStructureList.Add(mcrSoundPointsSupply);
                        }
                    }
                }
            }

            // Both attributes are written under the same IsSupply check, which keeps the pair
            // aligned: either both hold data or both are empty.
            if (TryGetAttribute(CommonUtils.GetName(new cy<short>(1683)), out qvdpLwPointsSupplyAttribute))
            {
                if (IsSupply())
                {
                    qvdpLwPointsSupplyAttribute.SetValue<object[]>(qvdpLwPointsSupplyStructureList.ToArray());
                }
                else
                {
                    qvdpLwPointsSupplyAttribute.SetValue<object[]>(new List<CQvDpLwPointsSupply>().ToArray());
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new bc<short>(6606)), out mcrSoundPointsSupplyAttribute))
            {
                if (IsSupply())
                {
                    mcrSoundPointsSupplyAttribute.SetValue<object[]>(mcrSoundPointsSupplyStructureList.ToArray());
                }
                else
                {
                    mcrSoundPointsSupplyAttribute.SetValue<object[]>(new List<CMcrSoundPointsSupply>().ToArray());
                }
            }
        }

        /// <summary>
        /// Follows UpdateSupplySoundStructure. Each point is built through SetSoundSupplyStructure,
        /// so the same clamping applies, and CommonUtils.CopyObject is then relied on to carry the
        /// fields into an extract structure.
        /// </summary>
        private void UpdateExtractSoundStructure()
        {
            List<CQvDpLwPointsExtract> qvdpLwPointsExtractStructureList = new List<CQvDpLwPointsExtract>();
            List<CMcrSoundPointsExtract> mcrSoundPointsExtractStructureList = new List<CMcrSoundPointsExtract>();

            bool useRefLwFromSoundAttr = IsSoundPointsInUse(QvDpLwPointsExtractList);

            ProductAttribute qvdpLwPointsExtractAttribute, mcrSoundPointsExtractAttribute;
            if (QvDpLwPointsExtractList != null)
            {
                bool add = true;
                foreach (QvDpLwPointsGeneral qvdpPC in QvDpLwPointsExtractList)
                {
                    if (qvdpPC.QvAsFloat == -999 || qvdpPC.DpAsFloat == -999)
                    {
                        add = false;
                    }
                }
                if (add == true)
                {
                    //Sort list
                    List<QvDpLwPointsGeneral> temp = new List<QvDpLwPointsGeneral>();
                    temp.AddRange(QvDpLwPointsExtractList.OrderBy(x => x.FanSpeedAsFloat).ThenBy(x => x.QvAsFloat));
                    QvDpLwPointsExtractList.Clear();
                    QvDpLwPointsExtractList.AddRange(temp);
                }

                foreach (QvDpLwPointsGeneral qvdplwPoint in QvDpLwPointsExtractList)
                {
                    if (qvdplwPoint.DpAsFloat != -999 || qvdplwPoint.QvAsFloat != -999)
                    {
                        CQvDpLwPointsSupply qvdpLwSupplystructure = SetSoundSupplyStructure(qvdplwPoint);
                        CQvDpLwPointsExtract qvdpLwPointsExtract = new CQvDpLwPointsExtract();
                        CommonUtils.CopyObject(qvdpLwSupplystructure, ref qvdpLwPointsExtract);
                        qvdpLwPointsExtractStructureList.Add(qvdpLwPointsExtract);
                        if (useRefLwFromSoundAttr)
                        {
                            CMcrSoundPointsExtract mcrSoundPointsExtract = new CMcrSoundPointsExtract
                            {
                                a = qvdplwPoint.FanSpeedAsFloat,
                                RefLw = (byte)qvdplwPoint.RefLwAsLong
                            };

                            mcrSoundPointsExtractStructureList.Add(mcrSoundPointsExtract);
                        }
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new cz<short>(1684)), out qvdpLwPointsExtractAttribute))
            {
                if (IsExtract())
                {
                    qvdpLwPointsExtractAttribute.SetValue<object[]>(qvdpLwPointsExtractStructureList.ToArray());
                }
                else
                {
                    qvdpLwPointsExtractAttribute.SetValue<object[]>(new List<CQvDpLwPointsExtract>().ToArray());
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new da<short>(6607)), out mcrSoundPointsExtractAttribute))
            {
                if (IsExtract())
                {
                    mcrSoundPointsExtractAttribute.SetValue<object[]>(mcrSoundPointsExtractStructureList.ToArray());
                }
                else
                {
                    mcrSoundPointsExtractAttribute.SetValue<object[]>(new List<CMcrSoundPointsExtract>().ToArray());
                }
            }
        }

        /// <summary>
        /// Outdoor counterpart, gated by IsOutdoor and writing the attributes of ids 1685 and 6608.
        /// </summary>
        private void UpdateOutdoorSoundStructure()
        {
            List<CQvDpLwPointsOutdoor> qvdpLwPointsOutdoorStructureList = new List<CQvDpLwPointsOutdoor>();
            List<CMcrSoundPointsOutdoor> mcrSoundPointsOutdoorStructureList = new List<CMcrSoundPointsOutdoor>();

            bool useRefLwFromSoundAttr = IsSoundPointsInUse(QvDpLwPointsOutdoorList);

            ProductAttribute qvdpLwPointsOutdoorAttribute, mcrSoundPointsOutdoorAttribute;
            if (QvDpLwPointsOutdoorList != null)
            {
                bool add = true;
                foreach (QvDpLwPointsGeneral qvdpPC in QvDpLwPointsOutdoorList)
                {
                    if (qvdpPC.QvAsFloat == -999 || qvdpPC.DpAsFloat == -999)
                    {
                        add = false;
                    }
                }
                if (add == true)
                {
                    //Sort list
                    List<QvDpLwPointsGeneral> temp = new List<QvDpLwPointsGeneral>();
                    temp.AddRange(QvDpLwPointsOutdoorList.OrderBy(x => x.FanSpeedAsFloat).ThenBy(x => x.QvAsFloat));
                    QvDpLwPointsOutdoorList.Clear();
                    QvDpLwPointsOutdoorList.AddRange(temp);
                }

                foreach (QvDpLwPointsGeneral qvdplwPoint in QvDpLwPointsOutdoorList)
                {
                    if (qvdplwPoint.DpAsFloat != -999 || qvdplwPoint.QvAsFloat != -999)
                    {
                        CQvDpLwPointsSupply qvdpLwSupplystructure = SetSoundSupplyStructure(qvdplwPoint);
                        CQvDpLwPointsOutdoor qvdpLwPointsOutdoor = new CQvDpLwPointsOutdoor();
                        CommonUtils.CopyObject(qvdpLwSupplystructure, ref qvdpLwPointsOutdoor);
                        qvdpLwPointsOutdoorStructureList.Add(qvdpLwPointsOutdoor);
                        if (useRefLwFromSoundAttr)
                        {
                            CMcrSoundPointsOutdoor mcrSoundPointsOutdoor = new CMcrSoundPointsOutdoor
                            {
                                a = qvdplwPoint.FanSpeedAsFloat,
                                RefLw = (byte)qvdplwPoint.RefLwAsLong
                            };

                            mcrSoundPointsOutdoorStructureList.Add(mcrSoundPointsOutdoor);
                        }
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new db<short>(1685)), out qvdpLwPointsOutdoorAttribute))
            {
                if (IsOutdoor())
                {
                    qvdpLwPointsOutdoorAttribute.SetValue<object[]>(qvdpLwPointsOutdoorStructureList.ToArray());
                }
                else
                {
                    qvdpLwPointsOutdoorAttribute.SetValue<object[]>(new List<CQvDpLwPointsOutdoor>().ToArray());
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new dc<short>(6608)), out mcrSoundPointsOutdoorAttribute))
            {
                if (IsOutdoor())
                {
                    mcrSoundPointsOutdoorAttribute.SetValue<object[]>(mcrSoundPointsOutdoorStructureList.ToArray());
                }
                else
                {
                    mcrSoundPointsOutdoorAttribute.SetValue<object[]>(new List<CMcrSoundPointsOutdoor>().ToArray());
                }
            }
        }

        /// <summary>
        /// Exhaust counterpart, gated by IsExhaust. Its sound points are built as
        /// CMcrSoundPointsOutdoor structures, the same type LwCurveArrayToList casts the exhaust
        /// sound entries to when reading them back.
        /// </summary>
        private void UpdateExhaustSoundStructure()
        {
            List<CQvDpLwPointsExhaust> qvdpLwPointsExhaustStructureList = new List<CQvDpLwPointsExhaust>();
            List<CMcrSoundPointsOutdoor> mcrSoundPointsExhaustStructureList = new List<CMcrSoundPointsOutdoor>();

            bool useRefLwFromSoundAttr = IsSoundPointsInUse(QvDpLwPointsExhaustList);

            ProductAttribute qvdpLwPointsExhaustAttribute, mcrSoundPointsExhaustAttribute;
            if (QvDpLwPointsExhaustList != null)
            {
                bool add = true;
                foreach (QvDpLwPointsGeneral qvdpPC in QvDpLwPointsExhaustList)
                {
                    if (qvdpPC.QvAsFloat == -999 || qvdpPC.DpAsFloat == -999)
                    {
                        add = false;
                    }
                }
                if (add == true)
                {
                    //Sort list
                    List<QvDpLwPointsGeneral> temp = new List<QvDpLwPointsGeneral>();
                    temp.AddRange(QvDpLwPointsExhaustList.OrderBy(x => x.FanSpeedAsFloat).ThenBy(x => x.QvAsFloat));
                    QvDpLwPointsExhaustList.Clear();
                    QvDpLwPointsExhaustList.AddRange(temp);
                }

                foreach (QvDpLwPointsGeneral qvdplwPoint in QvDpLwPointsExhaustList)
                {
                    if (qvdplwPoint.DpAsFloat != -999 || qvdplwPoint.QvAsFloat != -999)
                    {
                        CQvDpLwPointsSupply qvdpLwSupplystructure = SetSoundSupplyStructure(qvdplwPoint);
                        CQvDpLwPointsExhaust qvdpLwPointsExhaust = new CQvDpLwPointsExhaust();
                        CommonUtils.CopyObject(qvdpLwSupplystructure, ref qvdpLwPointsExhaust);
                        qvdpLwPointsExhaustStructureList.Add(qvdpLwPointsExhaust);
                        if (useRefLwFromSoundAttr)
                        {
                            CMcrSoundPointsOutdoor mcrSoundPointsExhaust = new CMcrSoundPointsOutdoor
                            {
                                a = qvdplwPoint.FanSpeedAsFloat,
                                RefLw = (byte)qvdplwPoint.RefLwAsLong
                            };

                            mcrSoundPointsExhaustStructureList.Add(mcrSoundPointsExhaust);
                        }
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new dd<short>(1686)), out qvdpLwPointsExhaustAttribute))
            {
                if (IsExhaust())
                {
                    qvdpLwPointsExhaustAttribute.SetValue<object[]>(qvdpLwPointsExhaustStructureList.ToArray());
                }
                else
                {
                    qvdpLwPointsExhaustAttribute.SetValue<object[]>(new List<CQvDpLwPointsExhaust>().ToArray());
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new de<short>(6609)), out mcrSoundPointsExhaustAttribute))
            {
                if (IsExhaust())
                {
                    mcrSoundPointsExhaustAttribute.SetValue<object[]>(mcrSoundPointsExhaustStructureList.ToArray());
                }
                else
                {
                    mcrSoundPointsExhaustAttribute.SetValue<object[]>(new List<CMcrSoundPointsOutdoor>().ToArray());
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one point has RefLwAsLong above 0. An empty list gives false.
        /// </summary>
        private bool IsSoundPointsInUse(List<QvDpLwPointsGeneral> qvdpLwPointsGeneralList)
        {
            bool retVal = false;
            foreach (QvDpLwPointsGeneral qvdpLwPointsGeneral in qvdpLwPointsGeneralList)
            {
                if (qvdpLwPointsGeneral.RefLwAsLong > 0)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes KoctSupplyList to its attribute in list order, with no sorting. An entry is
        /// skipped only when both AAsFloat and Lw63AsLong are -999. The band levels are cast from
        /// long to short, which keeps only the low 16 bits of out-of-range values. The array is
        /// stored only for supply device types, and other types get an empty one.
        /// </summary>
        private void UpdateKoctSupplyStructure()
        {
            ProductAttribute koctSuppAttr;

            List<CMcrKoctSupply> koctSupplyStructureList = new List<CMcrKoctSupply>();
            if (KoctSupplyList != null)
            {
                foreach (KoctGeneral koctPC in KoctSupplyList)
                {
                    if (koctPC.AAsFloat != -999 || koctPC.Lw63AsLong != -999)
                    {
                        CMcrKoctSupply cMcrKoctSupply = new CMcrKoctSupply
                        {
                            a = koctPC.AAsFloat,
                            Lw63 = (short)koctPC.Lw63AsLong,
                            Lw125 = (short)koctPC.Lw125AsLong,
                            Lw250 = (short)koctPC.Lw250AsLong,
                            Lw500 = (short)koctPC.Lw500AsLong,
                            Lw1000 = (short)koctPC.Lw1000AsLong,
                            Lw2000 = (short)koctPC.Lw2000AsLong,
                            Lw4000 = (short)koctPC.Lw4000AsLong,
                            Lw8000 = (short)koctPC.Lw8000AsLong
                        };
                        koctSupplyStructureList.Add(cMcrKoctSupply);
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new ba<short>(6602)), out koctSuppAttr))
            {
                if (IsSupply())
                {
                    koctSuppAttr.SetValue<object[]>(koctSupplyStructureList.ToArray());
                }
                else
                {
                    koctSuppAttr.SetValue<object[]>(new List<CMcrKoctSupply>().ToArray());
                }
            }
        }

        /// <summary>
        /// Extract counterpart of UpdateKoctSupplyStructure, gated by IsExtract and writing the
        /// attribute of id 6603.
        /// </summary>
        private void UpdateKoctExtractStructure()
        {
            ProductAttribute koctExtrAttr;

            List<CMcrKoctExtract> koctExtractStructureList = new List<CMcrKoctExtract>();
            if (KoctExtractList != null)
            {
                foreach (KoctGeneral koctPC in KoctExtractList)
                {
                    if (koctPC.AAsFloat != -999 || koctPC.Lw63AsLong != -999)
                    {
                        CMcrKoctExtract cMcrKoctExtract = new CMcrKoctExtract
                        {
                            a = koctPC.AAsFloat,
                            Lw63 = (short)koctPC.Lw63AsLong,
                            Lw125 = (short)koctPC.Lw125AsLong,
                            Lw250 = (short)koctPC.Lw250AsLong,
                            Lw500 = (short)koctPC.Lw500AsLong,
                            Lw1000 = (short)koctPC.Lw1000AsLong,
                            Lw2000 = (short)koctPC.Lw2000AsLong,
                            Lw4000 = (short)koctPC.Lw4000AsLong,
                            Lw8000 = (short)koctPC.Lw8000AsLong
                        };
                        koctExtractStructureList.Add(cMcrKoctExtract);
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new df<short>(6603)), out koctExtrAttr))
            {
                if (IsExtract())
                {
                    koctExtrAttr.SetValue<object[]>(koctExtractStructureList.ToArray());
                }
                else
                {
                    koctExtrAttr.SetValue<object[]>(new List<CMcrKoctExtract>().ToArray());
                }
            }
        }

        /// <summary>
        /// Outdoor counterpart, gated by IsOutdoor and writing the attribute of id 6604.
        /// </summary>
        private void UpdateKoctOutdoorStructure()
        {
            ProductAttribute koctOutdoAttr;

            List<CMcrKoctOutdoor> koctOutdoorStructureList = new List<CMcrKoctOutdoor>();
            if (KoctOutdoorList != null)
            {
                foreach (KoctGeneral koctPC in KoctOutdoorList)
                {
                    if (koctPC.AAsFloat != -999 || koctPC.Lw63AsLong != -999)
                    {
                        CMcrKoctOutdoor cMcrKoctOutdoor = new CMcrKoctOutdoor
                        {
                            a = koctPC.AAsFloat,
                            Lw63 = (short)koctPC.Lw63AsLong,
                            Lw125 = (short)koctPC.Lw125AsLong,
                            Lw250 = (short)koctPC.Lw250AsLong,
                            Lw500 = (short)koctPC.Lw500AsLong,
                            Lw1000 = (short)koctPC.Lw1000AsLong,
                            Lw2000 = (short)koctPC.Lw2000AsLong,
                            Lw4000 = (short)koctPC.Lw4000AsLong,
                            Lw8000 = (short)koctPC.Lw8000AsLong
                        };
                        koctOutdoorStructureList.Add(cMcrKoctOutdoor);
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new dg<short>(6604)), out koctOutdoAttr))
            {
                if (IsOutdoor())
                {
                    koctOutdoAttr.SetValue<object[]>(koctOutdoorStructureList.ToArray());
                }
                else
                {
                    koctOutdoAttr.SetValue<object[]>(new List<CMcrKoctOutdoor>().ToArray());
                }
            }
        }

        /// <summary>
        /// Exhaust counterpart, gated by IsExhaust and writing the attribute of id 6605.
        /// </summary>
        private void UpdateKoctExhaustStructure()
        {
            ProductAttribute koctExhaAttr;

            List<CMcrKoctExhaust> koctExhaustStructureList = new List<CMcrKoctExhaust>();
            if (KoctExhaustList != null)
            {
                foreach (KoctGeneral koctPC in KoctExhaustList)
                {
                    if (koctPC.AAsFloat != -999 || koctPC.Lw63AsLong != -999)
                    {
                        CMcrKoctExhaust cMcrKoctExhaust = new CMcrKoctExhaust
                        {
                            a = koctPC.AAsFloat,
                            Lw63 = (short)koctPC.Lw63AsLong,
                            Lw125 = (short)koctPC.Lw125AsLong,
                            Lw250 = (short)koctPC.Lw250AsLong,
                            Lw500 = (short)koctPC.Lw500AsLong,
                            Lw1000 = (short)koctPC.Lw1000AsLong,
                            Lw2000 = (short)koctPC.Lw2000AsLong,
                            Lw4000 = (short)koctPC.Lw4000AsLong,
                            Lw8000 = (short)koctPC.Lw8000AsLong
                        };
                        koctExhaustStructureList.Add(cMcrKoctExhaust);
                    }
                }
            }

            if (TryGetAttribute(CommonUtils.GetName(new dh<short>(6605)), out koctExhaAttr))
            {
                if (IsExhaust())
                {
                    koctExhaAttr.SetValue<object[]>(koctExhaustStructureList.ToArray());
                }
                else
                {
                    koctExhaAttr.SetValue<object[]>(new List<CMcrKoctExhaust>().ToArray());
                }
            }
        }

        /// <summary>
        /// Builds the shared list once under the lock: the base ids plus 1517, the id whose
        /// attribute receives the device type text on save. A repeated id throws. The field is
        /// assigned before that check, so after a throw, later reads return the list as it was
        /// built.
        /// </summary>
        protected override List<short> MandatoryAttributes
        {
            get
            {
                lock (FanVariant.MandatoryAttributesLock)
                {
                    if (mandatoryAttributesForTheType == null)
                    {
                        mandatoryAttributesForTheType = new List<short>(base.MandatoryAttributes);
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                             (short)1517
                        });

                        // An id whose first and last positions differ occurs more than once.
                        if (mandatoryAttributesForTheType.Exists(item => mandatoryAttributesForTheType.FindIndex(pred => pred == item) !=
                            mandatoryAttributesForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                    }
                }

                // Callers receive the shared instance, so adding to it changes the mandatory set
                // for every FanVariant.
                return mandatoryAttributesForTheType;
            }
        }

        /// <summary>
        /// Uses the same lazy, locked pattern as MandatoryAttributes and adds 1657 and 1517 to the
        /// base ids, with the same duplicate check.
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
                        mandatoryAttributesWithSpecialValidationForTheType.AddRange(new short[]
                        {
                             (short)1657/*QvDpPoints*/,
                             (short)1517/*DeviceType*/
                        });

                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) !=
                            mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item)))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }

                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        /// <summary>
        /// The field is assigned before InitAIDToElemNames runs. That method reads this property
        /// again, and because lock is reentrant for the same thread and the field is no longer
        /// null, the nested read returns the dictionary under construction instead of recursing.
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
        /// Copies the base map first, then adds the fan entries. Keys must be new, because
        /// Dictionary.Add throws ArgumentException when the base map or an earlier line already has
        /// the key. Values may repeat, so several ids share names such as 'min', 'max', 'point' and
        /// 'a'.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var aidToElemName in base.AIDToElemNames)
            {
                AIDToElemNames.Add(aidToElemName.Key, aidToElemName.Value);
            }

            aidToElemNamesForTheType.Add((short)1517, "device_type");
            aidToElemNamesForTheType.Add((short)1650, "air_device_dimension_data");

            aidToElemNamesForTheType.Add(/*function*/1101, "function");

            aidToElemNamesForTheType.Add(/*dim1*/20113, "dim1");
            aidToElemNamesForTheType.Add(/*dim2*/20114, "dim2");

            aidToElemNamesForTheType.Add(/*qv*/20105, "qv");
            aidToElemNamesForTheType.Add(/*min*/20106, "min");
            aidToElemNamesForTheType.Add(/*max*/20107, "max");

            aidToElemNamesForTheType.Add(/*dp*/1658, "dp");
            aidToElemNamesForTheType.Add(/*min*/20108, "min");
            aidToElemNamesForTheType.Add(/*max*/20109, "max");

            aidToElemNamesForTheType.Add(/*unit*/20011, "unit");

            aidToElemNamesForTheType.Add(/*qvDpPoints*/1657, "qv_dp_points");
            aidToElemNamesForTheType.Add(/*point*/20101, "point");
            aidToElemNamesForTheType.Add(/*system*/20103, "system");


            // The uppercased system attribute of a pressure curve is compared with these names, so
            // a system value of 'supply' selects the supply list.
            aidToElemNamesForTheType.Add((short)1679, "SUPPLY");
            aidToElemNamesForTheType.Add((short)1681, "OUTDOOR");
            aidToElemNamesForTheType.Add((short)1680, "EXTRACT");
            aidToElemNamesForTheType.Add((short)1682, "EXHAUST");


            aidToElemNamesForTheType.Add(/*a*/20110, "a");
            aidToElemNamesForTheType.Add(/*a*/20129, "a");
            aidToElemNamesForTheType.Add(/*dp*/20111, "dp");
            aidToElemNamesForTheType.Add(/*voltage*/1159, "voltage");

            aidToElemNamesForTheType.Add(/*qvDpLwPoints*/1653, "qv_dp_lw_points");
            aidToElemNamesForTheType.Add(/*point*/20102, "point");
            aidToElemNamesForTheType.Add(/*system*/20104, "system");

            // The Lw curves use their own ids for the same four names, and FillQvDpLwPoints and
            // AddQvDpLwPoint look them up.
            aidToElemNamesForTheType.Add((short)1683, "SUPPLY");
            aidToElemNamesForTheType.Add((short)1685, "OUTDOOR");
            aidToElemNamesForTheType.Add((short)1684, "EXTRACT");
            aidToElemNamesForTheType.Add((short)1686, "EXHAUST");

            aidToElemNamesForTheType.Add((short)7605, "lw_reference_level");
            aidToElemNamesForTheType.Add(/*lw63*/20121, "lw63");
            aidToElemNamesForTheType.Add(/*lw125*/20122, "lw125");
            aidToElemNamesForTheType.Add(/*lw250*/20123, "lw250");
            aidToElemNamesForTheType.Add(/*lw500*/20124, "lw500");
            aidToElemNamesForTheType.Add(/*lw1000*/20125, "lw1000");
            aidToElemNamesForTheType.Add(/*lw2000*/20126, "lw2000");
            aidToElemNamesForTheType.Add(/*lw4000*/20127, "lw4000");
            aidToElemNamesForTheType.Add(/*lw8000*/20128, "lw8000");

            aidToElemNamesForTheType.Add(/*customAttributes*/1585, "custom_attributes");
            aidToElemNamesForTheType.Add(/*attribute*/20302, "attribute");
        }

        /// <summary>
        /// Fills the variant from an XML element and returns false when any required step fails.
        /// Null input or a null Parent returns false before anything changes, and a Parent that is
        /// not a FanProduct throws InvalidCastException. The device type is set before the curve
        /// points because the array writes inside FillQvDpPoints and FillQvDpLwPoints consult
        /// IsSupply and its siblings.
        /// </summary>
        public override bool Fill(XElement variantInfo)
        {
            if (variantInfo == null || Parent == null)
            {
                return false;
            }

            FanProduct parent = (FanProduct)Parent;

            // The base fill runs first, and its result seeds the combined result.
            bool retVal = base.Fill(variantInfo);

            DeviceType = parent.FanDeviceType;

            foreach (short mandatoryAttribute in new short[0])
            {
                retVal &= !MandatoryAttributes.Contains(mandatoryAttribute) |
                    SetAttribute(variantInfo, typeof(XElement), mandatoryAttribute);
            }

            // The non-short-circuit '|' evaluates both sides, so every fill step runs even when
            // its id is not mandatory, and a failure lowers the result only when the id is in
            // MandatoryAttributes. For example, a failed FillQvDpLwPoints with 1653 absent from
            // the list gives true | false, which is true.
            retVal &= !MandatoryAttributes.Contains((short)1517) |
                FillDeviceType(variantInfo, parent);
            retVal &= !MandatoryAttributes.Contains((short)1650) |
                FillAirDeviceDimensionData(variantInfo);
            retVal &= !MandatoryAttributes.Contains((short)1657) |
                FillQvDpPoints(variantInfo);
            retVal &= !MandatoryAttributes.Contains((short)1653) |
                FillQvDpLwPoints(variantInfo);

            retVal &= !MandatoryAttributes.Contains((short)1647) |
               FillConnectionPortSizesUsingQmodel();
            // Counted unconditionally, so a failure here always makes Fill return false.
            retVal &= FinishFillDimDatasUsingQmodel();

            return retVal;
        }

        /// <summary>
        /// Sets DeviceType from the XML element of id 1517. Its text is uppercased and parsed as a
        /// DeviceType name, so 'ahu_sup' gives AHU_SUP, and an unknown name makes Enum.Parse throw,
        /// which the catch turns into false. Without the element, the parent's type is used and its
        /// text is written to attribute 1517; without either, the result is false.
        /// </summary>
        protected bool FillDeviceType(XElement parentElem, FanProduct parent)
        {
            bool retVal = true;
            try
            {
                XElement deviceType = GetXElement(parentElem, /*deviceType*/(short)1517, true);
                if (deviceType != null)
                {
                    string valueText = deviceType.Value.ToUpper();
                    FanProduct.DeviceType deviceTypeValue = (FanProduct.DeviceType)Enum.Parse(typeof(FanProduct.DeviceType), valueText);

                    DeviceType = deviceTypeValue;
                }
                else if (parent != null)
                {
                    DeviceType = parent.FanDeviceType;
                    string deviceTypeEN = parent.GetDeviceTypeString(DeviceType);
                    retVal &= SetAttribute((short)1517, deviceTypeEN);
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Reads the pressure-curve points of one system from the element of id 1657. Every point
        /// must parse: a single failure makes the result false, and then none of the points are
        /// added. The uppercased system attribute picks the list, the points are appended to what
        /// it already holds, and the list is written to its attribute right away. EXHAUST and
        /// OUTDOOR throw inside the try and end as false.
        /// </summary>
        protected bool FillQvDpPoints(XElement parentElem)
        {
            bool retVal = true;

            try
            {
                XElement qvDpPoints = GetXElement(parentElem, /*qvDpPoints*/(short)1657, true);
                if (qvDpPoints == null)
                {
                    retVal = false;
                }
                else
                {
                    // If GetXAttribute gives null here, reading Value throws, and the catch turns
                    // that into false.
                    string system = GetXAttribute(qvDpPoints, /*system*/(short)20103).Value.ToUpper();
                    List<QvDpPointsGeneral> tempList = new List<QvDpPointsGeneral>();
                    IEnumerable<XElement> qvDpPointsEnumerable = GetXElements(qvDpPoints, /*point*/(short)20101, true);

                    foreach (XElement qvDpPointElem in qvDpPointsEnumerable)
                    {
                        QvDpPointsGeneral qvDpPoint = ParseQvDpPoint(qvDpPointElem);
                        if (qvDpPoint != null)
                        {
                            tempList.Add(qvDpPoint);
                        }
                        else
                        {
                            retVal = false;
                        }
                    }

                    // Nothing is added unless every point parsed and at least one exists. An
                    // element with no points returns true and changes nothing.
                    if (retVal && tempList.Count > 0)
                    {
                        if (system == AIDToElemNames[(short)1682])
                        {
                            throw new NotImplementedException("FanVarian doesn't contain QvDpPointsExhaustList.");
                        }
                        else if (system == AIDToElemNames[(short)1680])
                        {
                            // AddRange appends, so filling twice without a read in between doubles
                            // the points.
                            QvDpPointsExtractList.AddRange(tempList);
                            QvDpPointsExtractListToArray();
                        }
                        else if (system == AIDToElemNames[(short)1681])
                        {
                            throw new NotImplementedException("FanVarian doesn't contain QvDpPointsOutdoorList.");
                        }
                        else if (system == AIDToElemNames[(short)1679])
                        {
                            QvDpPointsSupplyList.AddRange(tempList);
                            QvDpPointsSupplyListToArray();
                        }
                        else
                        {
                            retVal = false;
                        }

                    }
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Extends the base parse, which supplies Qv and Dp, with the fan speed from the element of
        /// id 20110 and the voltage from id 1159, each rounded by CommonUtils.RoundForQpd.
        /// float.Parse uses the current culture, so the decimal separator in the XML must match it.
        /// A null base result or any exception returns null, which FillQvDpPoints counts as a
        /// failed point.
        /// </summary>
        protected QvDpPointsGeneral ParseQvDpPoint(XElement qvDpPointElem)
        {
            QvDpPoints qvDpPoints = base.ParseQvDpPoint(qvDpPointElem);
            QvDpPointsGeneral retVal = null;

            try
            {
                if (qvDpPoints != null)
                {
                    XElement fanSpeedElem = GetXElement(qvDpPointElem, /*a*/(short)20110, true);
                    XAttribute fsAttr = GetXAttribute(fanSpeedElem, /*unit*/(short)20011);
                    string fsUnit = fsAttr != null ? fsAttr.Value : string.Empty;
                    float fanSpeed = CommonUtils.RoundForQpd(float.Parse(fanSpeedElem.Value));

                    XElement voltageElem = GetXElement(qvDpPointElem, /*voltage*/(short)1159, true);
                    XAttribute vAttr = GetXAttribute(voltageElem, /*unit*/(short)20011);
                    string vUnit = vAttr != null ? vAttr.Value : String.Empty;
                    float voltage = CommonUtils.RoundForQpd(float.Parse(voltageElem.Value));

                    retVal = new QvDpPointsGeneral(fanSpeed, voltage, qvDpPoints.Qv, qvDpPoints.Dp);
                }
            }
            catch (Exception)
            {
                qvDpPoints = null;
            }

            return retVal;
        }

        /// <summary>
        /// Appends a single point to the supply or extract list chosen by the system name; ToUpper
        /// makes the name match case-insensitive. Only the list changes, and the attribute is
        /// written later by VariantUpdateBeforeSave. A null point, an empty system, EXHAUST,
        /// OUTDOOR or any other name gives false.
        /// </summary>
        protected bool AddQvDpPoint(QvDpPointsGeneral qvDpPoint, string system)
        {
            bool retVal = true;
            if (qvDpPoint == null || string.IsNullOrEmpty(system))
            {
                retVal = false;
            }
            else
            {
                try
                {
                    system = system.ToUpper();
                    if (system == AIDToElemNames[(short)1682])
                    {
                        throw new NotImplementedException("FanVarian doesn't contain QvDpPointsExhaustList.");
                    }
                    else if (system == AIDToElemNames[(short)1680])
                    {
                        QvDpPointsExtractList.Add(qvDpPoint);
                    }
                    else if (system == AIDToElemNames[(short)1681])
                    {
                        throw new NotImplementedException("FanVarian doesn't contain QvDpPointsOutdoorList.");
                    }
                    else if (system == AIDToElemNames[(short)1679])
                    {
                        QvDpPointsSupplyList.Add(qvDpPoint);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                catch (Exception)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same flow as FillQvDpPoints for the sound curve of id 1653, except that all
        /// four systems are accepted. Each list is written through its sound-structure routine,
        /// which also rewrites the paired sound-points attribute.
        /// </summary>
        protected bool FillQvDpLwPoints(XElement parentElem)
        {
            bool retVal = true;

            try
            {
                XElement qvDpLwPoints = GetXElement(parentElem, /*qvDpLwPoints*/(short)1653, true);
                if (qvDpLwPoints == null)
                {
                    retVal = false;
                }
                else
                {
                    string system = GetXAttribute(qvDpLwPoints, /*system*/(short)20104).Value.ToUpper();
                    List<QvDpLwPointsGeneral> tempList = new List<QvDpLwPointsGeneral>();
                    IEnumerable<XElement> qvDpLwPointsEnumerable = GetXElements(qvDpLwPoints, /*point*/(short)20102, true);

                    foreach (XElement qvDpLwPointElem in qvDpLwPointsEnumerable)
                    {
                        // Any point that fails to parse blocks the whole batch, as in
                        // FillQvDpPoints.
                        QvDpLwPointsGeneral qvDpLwPoint = ParseQvDpLwPoint(qvDpLwPointElem, true);
                        if (qvDpLwPoint != null)
                        {
                            tempList.Add(qvDpLwPoint);
                        }
                        else
                        {
                            retVal = false;
                        }
                    }

                    ProductAttribute attribute;
                    if (TryGetAttribute(eaid.GetMCName(1365), out attribute))
                    {
                        attribute.GetValue<float>();
                    }

                    if (retVal && tempList.Count > 0)
                    {
                        if (system == AIDToElemNames[(short)1686])
                        {
                            QvDpLwPointsExhaustList.AddRange(tempList);
                            UpdateExhaustSoundStructure();
                        }
                        else if (system == AIDToElemNames[(short)1684])
                        {
                            QvDpLwPointsExtractList.AddRange(tempList);
                            UpdateExtractSoundStructure();
                        }
                        else if (system == AIDToElemNames[(short)1685])
                        {
                            QvDpLwPointsOutdoorList.AddRange(tempList);
                            UpdateOutdoorSoundStructure();
                        }
                        else if (system == AIDToElemNames[(short)1683])
                        {
                            QvDpLwPointsSupplyList.AddRange(tempList);
                            UpdateSupplySoundStructure();
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Single-point counterpart of FillQvDpLwPoints for all four systems. Like AddQvDpPoint, it
        /// changes only the list.
        /// </summary>
        protected bool AddQvDpLwPoint(QvDpLwPointsGeneral qvDpLwPoint, string system)
        {
            bool retVal = true;
            if (qvDpLwPoint == null || string.IsNullOrEmpty(system))
            {
                retVal = false;
            }
            else
            {
                try
                {
                    system = system.ToUpper();
                    if (system == AIDToElemNames[(short)1686])
                    {
                        QvDpLwPointsExhaustList.Add(qvDpLwPoint);
                    }
                    else if (system == AIDToElemNames[(short)1684])
                    {
                        QvDpLwPointsExtractList.Add(qvDpLwPoint);
                    }
                    else if (system == AIDToElemNames[(short)1685])
                    {
                        QvDpLwPointsOutdoorList.Add(qvDpLwPoint);
                    }
                    else if (system == AIDToElemNames[(short)1683])
                    {
                        QvDpLwPointsSupplyList.Add(qvDpLwPoint);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                catch (Exception)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds connection port sizes from named dimensions: 201 from DI or from BI and HI, 202
        /// from DO or from BO and HO, and 208 and 209 from the same names with suffix 2. A diameter
        /// wins over a width and height pair and gives shape 0 with h 0, and a rectangle needs both
        /// values and gives shape 1. A port with neither is left out. No dimensions at all, or a
        /// value float.Parse rejects, gives false.
        /// </summary>
        [Obsolete]
        protected bool FillConnectionPortSizesUsingQmodelParams()
        {
            bool retVal = true;

            try
            {
                retVal &= Dimensions.Count > 0;
                if (retVal)
                {
                    Dimension DI = Dimensions.FirstOrDefault(d => d.Name == "DI");
                    Dimension BI = Dimensions.FirstOrDefault(d => d.Name == "BI");
                    Dimension HI = Dimensions.FirstOrDefault(d => d.Name == "HI");
                    Dimension DO = Dimensions.FirstOrDefault(d => d.Name == "DO");
                    Dimension BO = Dimensions.FirstOrDefault(d => d.Name == "BO");
                    Dimension HO = Dimensions.FirstOrDefault(d => d.Name == "HO");
                    Dimension DI2 = Dimensions.FirstOrDefault(d => d.Name == "DI2");
                    Dimension BI2 = Dimensions.FirstOrDefault(d => d.Name == "BI2");
                    Dimension HI2 = Dimensions.FirstOrDefault(d => d.Name == "HI2");
                    Dimension DO2 = Dimensions.FirstOrDefault(d => d.Name == "DO2");
                    Dimension BO2 = Dimensions.FirstOrDefault(d => d.Name == "BO2");
                    Dimension HO2 = Dimensions.FirstOrDefault(d => d.Name == "HO2");

                    List<CConnectionPortSizes> cpsArray = new List<CConnectionPortSizes>();
                    if (DI != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 201,
                            b = CommonUtils.RoundForQpd(float.Parse(DI.Value)),
                            h = 0.0f,
                            shape = 0
                        });
                    }
                    else if (BI != null && HI != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 201,
                            b = CommonUtils.RoundForQpd(float.Parse(BI.Value)),
                            h = CommonUtils.RoundForQpd(float.Parse(HI.Value)),
                            shape = 1
                        });
                    }

                    if (DO != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 202,
                            b = CommonUtils.RoundForQpd(float.Parse(DO.Value)),
                            h = 0.0f,
                            shape = 0
                        });
                    }
                    else if (BO != null && HO != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 202,
                            b = CommonUtils.RoundForQpd(float.Parse(BO.Value)),
                            h = CommonUtils.RoundForQpd(float.Parse(HO.Value)),
                            shape = 1
                        });
                    }

                    if (DI2 != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 208,
                            b = CommonUtils.RoundForQpd(float.Parse(DI2.Value)),
                            h = 0.0f,
                            shape = 0
                        });
                    }
                    else if (BI2 != null && HI2 != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 208,
                            b = CommonUtils.RoundForQpd(float.Parse(BI2.Value)),
                            h = CommonUtils.RoundForQpd(float.Parse(HI2.Value)),
                            shape = 1
                        });
                    }

                    if (DO2 != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 209,
                            b = CommonUtils.RoundForQpd(float.Parse(DO2.Value)),
                            h = 0.0f,
                            shape = 0
                        });
                    }
                    else if (BO2 != null && HO2 != null)
                    {
                        cpsArray.Add(new CConnectionPortSizes
                        {
                            connectionpointID = 209,
                            b = CommonUtils.RoundForQpd(float.Parse(BO2.Value)),
                            h = CommonUtils.RoundForQpd(float.Parse(HO2.Value)),
                            shape = 1
                        });
                    }

                    // The result of SetAttribute joins the return value, so a failed store also
                    // yields false.
                    retVal &= SetAttribute<object[]>((short)1647, cpsArray.ToArray());
                }
            }
            catch (Exception)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// After the base adjustment, snaps duct sizes to BaseElement's standard sizes when they
        /// are within connectionToStandardThreshold. Circular names are tried in rounds: round 1
        /// checks D, DI and DO, round 2 checks D2, DI2 and DO2, and so on. The loop ends after the
        /// first round in which none of the names exists, so D3 is never read when no round-2 name
        /// is present. int.Parse throws FormatException out of this method for a non-integer value.
        /// </summary>
        protected override bool FixQmodelParams(ref Dictionary<string, string> qmodelParamsDictionary)
        {
            bool retVal = base.FixQmodelParams(ref qmodelParamsDictionary);

            List<int> circularDucts = BaseElement.DuctStandardSizesCircular.ToList();
            List<int[]> rectangularDucts = Enumerable.Range(0, BaseElement.DuctStandardSizesRectangular.GetLength(0)).Select(k => new[] { BaseElement.DuctStandardSizesRectangular[k, 0], BaseElement.DuctStandardSizesRectangular[k, 1] }).ToList();

            //Circular
            int i = 0;
            bool success = true;
            string[] ductLettersList = new string[] { "D", "DI", "DO" };
            while (success)
            {
                success = false;
                i++;
                foreach (string ductLetter in ductLettersList)
                {
                    string ductElementName = ductLetter;
                    // Round 1 uses the bare names; from round 2 the number is appended, so 'D'
                    // becomes 'D2'.
                    if (i > 1)
                        ductElementName += i;

                    if (qmodelParamsDictionary.ContainsKey(ductElementName))
                    {
                        int ductDimension = int.Parse(qmodelParamsDictionary[ductElementName]);
                        int closestStandard = BaseElement.GetClosestStandardCircular(ductDimension);
                        // Example: if D is '198' and the closest standard is 200, the difference
                        // of 2 is within the threshold and D becomes '200'. With '190' and the
                        // same standard, the difference of 10 leaves '190'.
                        if (ductDimension != closestStandard && Math.Abs(closestStandard - ductDimension) <= connectionToStandardThreshold)
                        {
                            qmodelParamsDictionary[ductElementName] = closestStandard.ToString();
                        }
                        // A name that is found keeps the search going whether or not its value was
                        // changed.
                        success = true;
                    }
                }
            }

            //Rectangular
            i = 0;
            success = true;
            // Rectangular sizes come in pairs of width and height names and are checked in the
            // same rounds. A pair counts only when both names exist, and both dimensions must be
            // within the threshold for either to be replaced.
            string[][] ductSizeLettersList = new string[][] { new string[] { "B", "H" }, new string[] { "BI", "HI" }, new string[] { "BO", "HO" } };
            while (success)
            {
                success = false;
                i++;
                foreach (string[] ductSizeLetters in ductSizeLettersList)
                {
                    string b = ductSizeLetters[0];
                    string h = ductSizeLetters[1];
                    if (i > 1)
                    {
                        b += i;
                        h += i;
                    }

                    if (qmodelParamsDictionary.ContainsKey(b) &&
                        qmodelParamsDictionary.ContainsKey(h))
                    {
                        int ductDimensionB = int.Parse(qmodelParamsDictionary[b]);
                        int ductDimensionH = int.Parse(qmodelParamsDictionary[h]);
                        int[] closestStandard = BaseElement.GetClosestStandardRectangular(ductDimensionB, ductDimensionH);
                        // Example: B 598 and H 302 against a closest pair of 600 and 300 differ by
                        // 2 each, so both are rewritten. With B 590, the difference of 10 leaves
                        // both unchanged.
                        if (Math.Abs(closestStandard[0] - ductDimensionB) <= connectionToStandardThreshold &&
                            Math.Abs(closestStandard[1] - ductDimensionH) <= connectionToStandardThreshold)
                        {
                            qmodelParamsDictionary[b] = closestStandard[0].ToString();
                            qmodelParamsDictionary[h] = closestStandard[1].ToString();
                        }
                        success = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Adds no fan-specific checks, so the result is the base validation.
        /// </summary>
        public override bool Validate()
        {
            bool retVal = base.Validate();

            return retVal;
        }
        #endregion PropertyOverrides
    }
}
