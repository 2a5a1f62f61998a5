/*
 * Models manifold products fitted with stop or balancing valves. On read, the valve type is taken
 * from the Func code in HnDeviceDimData, and it decides how pressure-drop data is kept. Balancing
 * valves exchange rows between the exp_ADpCurves array and ADpCurvesPipingList. Stop valves keep a
 * single row that is mirrored to the DpCurve attribute. Before save, the semicolon-separated
 * qmodel string (keys MP1 to MP4) and the connection port sizes are parsed into diameters and main
 * and sub connection counts, which are stored in Qpd attributes. For class 4607304 the subtype
 * list holds two shorts: index 0 is 1 for one-way or 2 for two-way, and index 1 is the valve
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.QbaseHandlers;
using RenroTo.Utils;

namespace RenroTo.Models.Products
{
    public class ManifoldProduct : Product
    {
        public enum ValveTypes
        {
            StopValve = 1,
            BalancingValve = 2
        }

        public enum ValvePositions
        {
            ValveOnSupply = 1,
            ValveOnReturn = 2
        }

        /// <summary>
        /// Starts as a stop valve with an empty row list. The type stays stop valve until
        /// DefineValveTypeFromProduct reads a Func code.
        /// </summary>
        public ManifoldProduct()
        {
            ADpCurvesPipingList = new List<ADpCurvesPiping>();
            ValveType = ValveTypes.StopValve;
        }

        public override List<string> DiagramLimitAttributes
        {
            get
            {
                // Builds a new list, so adding HnDeviceDimData does not change the list returned
                // by the base.
                var ret = new List<string>();
                base.DiagramLimitAttributes.ForEach(x => ret.Add(x));
                ret.Add(CommonUtils.GetName<HnDeviceDimData>(() => new HnDeviceDimData()));
                return ret;
            }
        }
        /// <summary>
        /// Holds the editable pressure-drop rows. InitializeADpCurvesManifoldList fills it from
        /// exp_ADpCurves or DpCurve, and ADpCurvesManifoldListToArray writes it back.
        /// </summary>
        public List<ADpCurvesPiping> ADpCurvesPipingList { get; set; }
        public ValveTypes ValveType { get; set; }

        public ValvePositions ValvePosition
        {
            get
            {
                var valve = ValvePositions.ValveOnSupply;
                // Only class 4607304 reads the subtype attribute. Every other class reports
                // ValveOnSupply.
                if (ClassID == 4607304u)
                {
                    ProductAttribute attributeSubtype;
                    TryGetAttribute(CommonUtils.GetName(() => new CasProdSubTypeDblSeq()), out attributeSubtype);
                    // The getter changes the attribute: a one-element list is padded with 1. For
                    // example, [2] becomes [2, 1] and reports ValveOnSupply.
                    if (attributeSubtype != null && attributeSubtype.GetValue<List<Int16>>() != null
                                                 && attributeSubtype.GetValue<List<Int16>>().Count == 1)
                        //Make sure that there are two values in this attribute even if only one value exist
                        attributeSubtype.GetValue<List<short>>().Insert(1, 1);
                    // Index 1 is cast directly to ValvePositions.
                    if (attributeSubtype != null && attributeSubtype.GetValue<List<Int16>>() != null
                                                 && attributeSubtype.GetValue<List<Int16>>().Count >= 2)
                        valve = (ValvePositions) attributeSubtype.GetValue<List<Int16>>()[1];
                }

                return valve;
            }
            set
            {
                // Writes only a changed value that is a defined enum member. An empty list first
                // gets 2 at index 0, and the value then lands at index 1. For example, setting
                // ValveOnReturn on [] gives [2, 2].
                if (ValvePosition != value && Enum.IsDefined(value.GetType(), value))
                {
                    ProductAttribute attributeSubtype;
                    TryGetAttribute(CommonUtils.GetName(() => new CasProdSubTypeDblSeq()), out attributeSubtype);
                    if (attributeSubtype != null && attributeSubtype.GetValue<List<short>>() != null)
                    {
                        if (attributeSubtype.GetValue<List<short>>().Count == 0)
                            attributeSubtype.GetValue<List<short>>().Insert(0, 2);
                        if (attributeSubtype.GetValue<List<short>>().Count == 1)
                            attributeSubtype.GetValue<List<short>>().Insert(1, (short) value);
                        else
                            attributeSubtype.GetValue<List<short>>()[1] = (short) value;
                    }
                }
            }
        }

        public bool IsStopValve
        {
            get => ValveType == ValveTypes.StopValve;
            set
            {
                // Assigning false does nothing, so ValveType can only be switched by setting the
                // other flag to true.
                if (value)
                    ValveType = ValveTypes.StopValve;
            }
        }

        public bool IsBalancingValve
        {
            get => ValveType == ValveTypes.BalancingValve;
            set
            {
                if (value)
                    ValveType = ValveTypes.BalancingValve;
            }
        }

        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate,
            QbaseController qbaseController)
        {
            // Only products created without a template have their device dimension data seeded
            // with a DpMin of 1.0.
            if (!isCreatedByTemplate)
            {
                ProductAttribute attributeHnDeviceDimData;
                TryGetAttribute(CommonUtils.GetName(() => new HnDeviceDimData()), out attributeHnDeviceDimData);
                if (attributeHnDeviceDimData != null)
                    attributeHnDeviceDimData.SetValue<object>(new HnDeviceDimData {DpMin = 1.0f});
            }
        }

        public bool IsOneWayManifold()
        {
            var qmodelParams = QmodelParams.GetQmodelParams(this);
            // Counts as one-way only when a qmodel string exists and lacks "MP3". For example,
            // "MP1=25;MP2=32" is one-way. A missing param or string makes IsTwoWayManifold true.
            if (qmodelParams != null && qmodelParams.GetValue<string>() != null &&
                !qmodelParams.GetValue<string>().Contains("MP3"))
                return true;
            return false;
        }

        public bool IsTwoWayManifold()
        {
            return !IsOneWayManifold();
        }

        public void UpdateQpdSubTypeCode()
        {
            // Class 4607304 is the only class whose subtype list is maintained.
            if (ClassID == 4607304u)
            {
                ProductAttribute attributeSubTypeCode;
                var result = TryGetAttribute(
                    CommonUtils.GetName(() => new CasProdSubTypeDblSeq()), out attributeSubTypeCode);
                if (attributeSubTypeCode.GetValue<List<short>>() == null)
                    attributeSubTypeCode.SetValue(new List<short>());

                // An empty list receives the direction code at index 0: 1 for one-way, 2 for
                // two-way.
                if (!result || attributeSubTypeCode.GetValue<List<short>>().Count == 0)
                {
                    if (attributeSubTypeCode.GetValue<List<short>>().Count > 1)
                        attributeSubTypeCode.GetValue<List<short>>().RemoveAt(0);
                    if (IsOneWayManifold())
                        attributeSubTypeCode.GetValue<List<short>>().Insert(0, 1);
                    else
                        attributeSubTypeCode.GetValue<List<short>>().Insert(0, 2);
                }

                // Pads to two entries with ValveOnSupply. For example, an empty list on a one-way
                // manifold ends as [1, 1].
                if (attributeSubTypeCode.GetValue<List<short>>() != null &&
                    attributeSubTypeCode.GetValue<List<short>>().Count == 1)
                    //Make sure that there are two values in this attribute even if only one value exist
                    attributeSubTypeCode.GetValue<List<short>>().Insert(1, 1);
            }
        }

        public override void ProductUpdateAfterRead(uint classId, QbaseController qbaseController,
            bool isCreateMissingQmodelParams = true)
        {
            // Always update the qmodel params after read and before everything else.
            UpdateDimensionsFromQmodelParams(isCreateMissingQmodelParams);

            // Must precede the HnDeviceDimData seeding and the list initialization below, because
            // both branch on ValveType.
            DefineValveTypeFromProduct();

            ProductAttribute attributeHnDeviceDimData;
            TryGetAttribute(CommonUtils.GetName(() => new HnDeviceDimData()), out attributeHnDeviceDimData);
            if (attributeHnDeviceDimData != null && attributeHnDeviceDimData.GetValue<object>() == null)
            {
                // Prepare initial data in HnDeviceDimData
                var hnDeviceDimData = new HnDeviceDimData();
                // Func 10 and 20 are the codes DefineValveType maps to stop and balancing, so a
                // later read derives the same type.
                if (ValveType == ValveTypes.StopValve)
                    hnDeviceDimData.Func = 10;
                else
                    hnDeviceDimData.Func = 20;
                attributeHnDeviceDimData.SetValue<object>(hnDeviceDimData);
            }

            // Loading the rows and writing them straight back normalises the stored array. For
            // balancing valves, rows are sorted by A when complete, and rows containing -999 are
            // dropped.
            InitializeADpCurvesManifoldList();
            ADpCurvesManifoldListToArray();
            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);

            // Update the values required for Qpd
            UpdateQpdSubTypeCode();
        }


        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            UpdateQmodelParamsFromDimensions();
            // Pushes edited balancing rows into exp_ADpCurves.
            if (IsBalancingValve)
                ADpCurvesManifoldListToArray();
            if (IsStopValve) //Update DpCurve if stop valve
            {
                var dpCurve = Attributes[CommonUtils.GetName(() => new DpCurve())].GetValue<object>() as DpCurve;
                if (dpCurve == null)
                {
                    dpCurve = new DpCurve();
                    Attributes[CommonUtils.GetName(() => new DpCurve())].SetValue<object>(dpCurve);
                }

                // With no rows, DpCurve is replaced and InitializeADpCurvesManifoldList builds one
                // row from it. This guarantees that index 0 below exists.
                if (ADpCurvesPipingList.Count == 0)
                {
                    dpCurve = new DpCurve();
                    Attributes[CommonUtils.GetName(() => new DpCurve())].SetValue<object>(dpCurve);
                    InitializeADpCurvesManifoldList();
                }

                dpCurve.Qv = ADpCurvesPipingList[0].QvAsFloat;
                dpCurve.Dp = ADpCurvesPipingList[0].DpAsFloat;
                // The all -999 row is the empty placeholder, so an untouched stop valve saves no
                // DpCurve.
                if (dpCurve.Dp == -999 && dpCurve.Qv == -999)
                    Attributes[CommonUtils.GetName(() => new DpCurve())].SetValue<object>(null);
            }


            // The diameters are the MP1 value followed by the outlet port size. They are stored
            // only when at least the MP1 value was found.
            var diameters = GetDiameters();
            if (diameters.Count > 0)
            {
                ProductAttribute attributeSubTypeCode;
                if (TryGetAttribute(CommonUtils.GetName(() => new Qpd3D_sizesDblSeq()), out attributeSubTypeCode))
                    attributeSubTypeCode.SetValue(diameters);
            }


            var mainConnections = GetMainConnections();
            if (mainConnections.Count > 0)
            {
                ProductAttribute nMainConnections;
                if (TryGetAttribute(CommonUtils.GetName(() => new QpdNr_main_connectionsDblSeq()), out nMainConnections))
                    nMainConnections.SetValue(mainConnections);
            }


            // Derived from the main connection counts. The attribute is written even when the
            // result is an empty list.
            var nSubConnections = GetNumberOfSubConnections(mainConnections);
            ProductAttribute nSubConnectionsProductAttribute;
            if (TryGetAttribute(CommonUtils.GetName(() => new QpdNr_sub_connectionsDblSeq()),
                out nSubConnectionsProductAttribute))
                nSubConnectionsProductAttribute.SetValue(nSubConnections);

            UpdateConnectionPortSizes();

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // Exclude default value = MC141
            if (exclude.Equals(string.Empty))
            {
                // Uses the same default exclusion pairs and LOD-only choice as the other product
                // classes shown.
                if (IsLodOnly)
                    base.HandleExcludeApplication("MC182,MRV182");
                else
                    base.HandleExcludeApplication("MC141,MRV141");
            }
            else
            {
                base.HandleExcludeApplication(exclude);
            }
        }

        public void MoveADpCurvesManifoldToADpCurves(List<ADpCurves> adpCurvesList)
        {
            foreach (var pipe in ADpCurvesPipingList)
            {
                // Appends to the caller's list without clearing it. A row is skipped when any of
                // its A, Dp or Qv values is the -999 placeholder.
                var curve = new ADpCurves {a = pipe.AAsFloat, Dp = pipe.DpAsFloat, Qv = pipe.QvAsFloat};
                if (curve.a != -999 && curve.Dp != -999 && curve.Qv != -999)
                    adpCurvesList.Add(curve);
            }
        }

        public void DefineValveTypeFromProduct()
        {
            ProductAttribute attributeHnDeviceDimData;
            TryGetAttribute(CommonUtils.GetName(() => new HnDeviceDimData()), out attributeHnDeviceDimData);
            // If the attribute or its value is missing, ValveType keeps its current value.
            var hnDeviceDimData = attributeHnDeviceDimData?.GetValue<object>() as HnDeviceDimData;
            if (hnDeviceDimData != null)
                DefineValveType(hnDeviceDimData.Func);
        }

        public void InitializeADpCurvesManifoldList()
        {
            // Balancing valves rebuild the rows from the stored array. The rows are sorted by A
            // only when the first row has a Kv text. A missing attribute leaves the list as it
            // was.
            if (IsBalancingValve)
            {
                ProductAttribute attributeDPCurves;
                TryGetAttribute(CommonUtils.GetName(() => new exp_ADpCurvesDblSeq()),
                    out attributeDPCurves);

                if (attributeDPCurves != null)
                {
                    ADpCurvesManifoldArrayToList(attributeDPCurves);

                    if (ADpCurvesPipingList != null && ADpCurvesPipingList.Count > 0 &&
                        !ADpCurvesPipingList[0].Kv.Equals(string.Empty))
                    {
                        var sortedCopy = new List<ADpCurvesPiping>();
                        sortedCopy.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                        ADpCurvesPipingList.Clear();
                        ADpCurvesPipingList.AddRange(sortedCopy);
                    }
                }
            }

            // Stop valves always end with exactly one row, whose A is -999. Qv and Dp come from
            // DpCurve, or are -999 when there is no DpCurve.
            if (IsStopValve && ADpCurvesPipingList != null)
            {
                // Reset adpcurves table since we store even though it is a stop valve
                ADpCurvesPipingList.Clear();

                // Initialize from the dp curve (only one pipe)
                var dpCurve = Attributes.ContainsKey(CommonUtils.GetName(() => new DpCurve()))
                    ? Attributes[CommonUtils.GetName(() => new DpCurve())].GetValue<object>() as DpCurve
                    : null;
                ADpCurvesPiping adpCurve;
                if (dpCurve != null)
                    adpCurve = new ADpCurvesPiping(-999f, dpCurve.Qv, dpCurve.Dp, GetBranchPipeDiameter());
                else
                    // Default empty adpCurve
                    adpCurve = new ADpCurvesPiping(-999f, -999f, -999f,
                        GetBranchPipeDiameter());
                ADpCurvesPipingList.Add(adpCurve);
            }
        }


        /// <summary>
        /// Each stored ADpCurves element becomes a row carrying the current branch diameter. A null
        /// array yields an empty list. The list reference is replaced, not refilled.
        /// </summary>
        public void ADpCurvesManifoldArrayToList(ProductAttribute attribute)
        {
            var list = new List<ADpCurvesPiping>();

            if (attribute.GetValue<object[]>() != null)
                foreach (ADpCurves inList in attribute.GetValue<object[]>())
                {
                    var adpCurves = new ADpCurvesPiping(inList.a, inList.Qv, inList.Dp, GetBranchPipeDiameter());
                    list.Add(adpCurves);
                }

            // Make sure we inform the new added list object
            ADpCurvesPipingList = list;
        }


        /// <summary>
        /// Returns the second diameter, which is the outlet port size, or 0 when fewer than two
        /// diameters were found.
        /// </summary>
        public double GetBranchPipeDiameter()
        {
            double branchPipeDiameter = 0;
            var diameters = GetDiameters();
            if (diameters.Count > 1) branchPipeDiameter = diameters[1];
            return branchPipeDiameter;
        }


        public void ADpCurvesManifoldListToArray()
        {
            var adpCurves = new List<ADpCurves>();

            if (ADpCurvesPipingList != null)
            {
                bool copyTable = true;
                // A single row with an empty A, Qv, Kv or Zeta text leaves the row order unsorted.
                foreach (ADpCurvesPiping adpPipeCurveRow in ADpCurvesPipingList)
                {
                    if (adpPipeCurveRow.A.Equals(string.Empty) || adpPipeCurveRow.Qv.Equals(string.Empty) ||
                        adpPipeCurveRow.Kv.Equals(string.Empty) || adpPipeCurveRow.Zeta.Equals(string.Empty))
                        copyTable = false;
                }

                if (copyTable)
                {
                    var sortedCopy = new List<ADpCurvesPiping>();
                    sortedCopy.AddRange(ADpCurvesPipingList.OrderBy(x => x.AAsFloat));
                    ADpCurvesPipingList.Clear();
                    ADpCurvesPipingList.AddRange(sortedCopy);
                }

                MoveADpCurvesManifoldToADpCurves(adpCurves);
            }

            ProductAttribute attribute;
            // The attribute is overwritten even when the rows are null, in which case it is set to
            // an empty array.
            if (TryGetAttribute(CommonUtils.GetName(() => new exp_ADpCurvesDblSeq()), out attribute))
                attribute.SetValue<object[]>(adpCurves.ToArray());
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null,
            uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            return base.Clone<ManifoldProduct>(selectedAttributes, cloneClassID, selectedDatasets);
        }


        private void DefineValveType(short func)
        {
            // Codes 30 and 40 also mean balancing. Any other code only logs a debug message and
            // leaves ValveType unchanged.
            switch (func)
            {
                case 10: //Hnp_Stop
                    ValveType = ValveTypes.StopValve;
                    break;
                case 20: //Hnp_AB
                    ValveType = ValveTypes.BalancingValve;
                    break;
                case 30: //Hnp_SB
                case 40: //Hnp_PB
                    ValveType = ValveTypes.BalancingValve;
                    break;
                default:
                    var ex = new ErrorHandler();
                    ex.AddDebug("Check hnDeviceDimData for manifold.");
                    break;
            }
        }

        private List<short> GetNumberOfSubConnections(List<short> nmainConnections)
        {
            var nSubConnections = new List<short>();
            var connectionPorts = GetConnectionPortsWithCurrentDimensions();

            // The number of sub connections are the number of ports that are not main connections.
            var value = 0;
            // A two-way manifold counts only ports 320 to 349, while a one-way manifold counts
            // every port. The first main count is then subtracted. For example, two-way ports 301,
            // 321, 322 and 323 with main [2] give 3 - 2 = 1, so the result is [1]. A result of
            // zero or less gives an empty list.
            if (connectionPorts != null && connectionPorts.Length != 0)
            {
                foreach (var cnp in connectionPorts)
                    if (IsTwoWayManifold())
                    {
                        var portId = cnp.connectionId();
                        if (portId >= 320 && portId < 350)
                            value++;
                    }
                    else
                    {
                        value++;
                    }

                var nMainConn = 0;
                if (nmainConnections != null && nmainConnections.Count > 0)
                    nMainConn = nmainConnections[0];
                value -= nMainConn;
                if (value > 0)
                    nSubConnections.Add((short) value);
            }

            return nSubConnections;
        }

        private List<short> GetDiameters()
        {
            var diameters = new List<Int16>();
            var qmodelParams = QmodelParams.GetQmodelParams(this);
            if (qmodelParams?.GetValue<string>() == null) return diameters;
            var substrings = qmodelParams.GetValue<string>().Split(';');

            bool hasMP2 = false;
            // Takes the value of the first key starting with MP1 as the inlet diameter.
            foreach (var substring in substrings) //extract q value
            {
                if (substring.Length <= 0) continue;
                var key = substring.Substring(0, substring.IndexOf("=", StringComparison.Ordinal));
                if (key.StartsWith("MP1"))
                {
                    var inDimension = Convert.ToInt16(QmodelParams.GetValue(qmodelParams, key));
                    diameters.Add(inDimension);
                    break;
                }
            }
            
            // Only the presence of an MP2-prefixed key is recorded. It decides which outlet port
            // IDs are searched below.
            foreach (var substring in substrings) //extract q value
            {
                if (substring.Length <= 0) continue;
                var key = substring.Substring(0, substring.IndexOf("=", StringComparison.Ordinal));
                if (key.StartsWith("MP2"))
                {
                    hasMP2 = true;
                    break;
                }
            }

            // The outlet size is added only after an MP1 value exists. It uses port 303 or 323
            // when MP2 is present, otherwise 302 or 322. For example, "MP1=25;MP2=32" with port
            // 323 at size 20 gives [25, 20].
            if (diameters.Count > 0)
            {
                //extract the OutMain dimension from connection point data
                var portConditions = GetConnectionPortSizeList(false);
                
                // Get the port size for outMain
                var portSizeOutMain = hasMP2
                    ? portConditions?.FirstOrDefault(cpa =>
                        cpa.connectionpointID == 303 || cpa.connectionpointID == 323)
                    : portConditions?.FirstOrDefault(cpa =>
                        cpa.connectionpointID == 302 || cpa.connectionpointID == 322);

                if (portSizeOutMain != null)
                    diameters.Add((short) portSizeOutMain.b);
            }

            return diameters;
        }

        private List<short> GetMainConnections()
        {
            var mainConnections = new List<Int16>();
            var maniparas = QmodelParams.GetQmodelParams(this);
            if (maniparas?.GetValue<string>() == null)
                return mainConnections;

            var instMP1 = false;
            var instMP2 = false;
            var instMP3 = false;
            var instMP4 = false; //Tabletop
            //extract q value
            foreach (var substring in maniparas.GetValue<string>().Split(';'))
            {
                if (substring.Length <= 0)
                    continue;

                var keymanipara = substring.Substring(0, substring.IndexOf("=", StringComparison.Ordinal));
                if (keymanipara.Equals("MP1"))
                    instMP1 = true;
                if (keymanipara.Equals("MP2"))
                    instMP2 = true;
                if (keymanipara.Equals("MP3"))
                    instMP3 = true;
                if (keymanipara.Equals("MP4")) //Tabletop
                    instMP4 = true;
            }

            // MP1 alone gives [1], and MP1 with MP3 gives [1, 1]. MP1 with MP2 gives [2], or [2,
            // 2] when MP3 and MP4 are also present. Any other combination returns an empty list,
            // and the sub connection count then subtracts zero.
            if (instMP1 && !instMP2 && !instMP3 && !instMP4)
                mainConnections.Add(1);
            else if (instMP1 && !instMP2 && instMP3 && !instMP4)
            {
                mainConnections.Add(1);
                mainConnections.Add(1);
            }
            else if (instMP1 && instMP2)
            {
                mainConnections.Add(2);
                if (instMP3 && instMP4) //Tabletop
                    mainConnections.Add(2);
            }

            return mainConnections;
        }
    }
}
