/*
 * Extends the general ventilation product with installation-point handling for air terminal
 * devices. After a read or a model change, ResolveInstallationPoints turns model connection ids
 * 111, 112 and 113 into three flags. It then rebuilds the comma-separated InstallationDef
 * attribute from those flags, and AddInstallation and RemoveInstallation edit that same string.
 * Around the base read and save calls, shape and rectangle data move between their array form and
 * their list form. The static attribute tables and Fill add attribute 1513 on top of the base
 * tables, built once per process under locks.
 */
using RenroTo.Models.OverridedMagiQpd;
using RenroTo.Utils;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace RenroTo.Models.Products
{
    public class AirTerminalDevicesProduct : GeneralVentilationProduct
    {

        #region Properties
        public bool IsCeilingUp { get; set; }

        public bool IsCeilingDown { get; set; }

        public bool IsCeilingHorizontal { get; set; }

        public bool IsCUInstallation { get; set; }

        public bool IsWBInstallation { get; set; }

        public bool IsFDInstallation { get; set; }

        /// <summary>
        /// Number of entries in InstallationDef; ResolveInstallationPoints recomputes it from the
        /// string, while AddInstallation and RemoveInstallation move it by one.
        /// </summary>
        public int InstallationPointCount { get; set; }

        #endregion

        public override void ProductUpdateAfterRead(uint classId, QbaseHandlers.QbaseController qbaseController, bool isCreateMissingQmodelParams = true)
        {
            // Installation flags are resolved before the base call, so they are set even for
            // third-party products, whose base read returns early.
            ResolveInstallationPoints();
            // Only in sizing mode 5 are the stored rectangle arrays expanded into the editable
            // lists; in other modes the lists keep whatever they held.
            if (IsSizingMode5())
            {
                ShapeList = new List<Shape>(RectanglesArrayToList());
                DistinctShapeList = DistinctRectanglesArrayToList();
                RectangleRangeList = RectangleRangeArrayToList();
            }

            base.ProductUpdateAfterRead(classId, qbaseController, isCreateMissingQmodelParams);
        }

        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // When IsNotSModeTwo is false, nothing below runs and only the base save happens.
            if (IsNotSModeTwo())
            {
                if (Variants.Count > 0)
                {
                    // Q and SelectedVarFlow both receive the first variant's QModelParams
                    // attribute; with no variants they keep their current values.
                    Attributes[CommonUtils.GetName(new { AttributeId.Q })] = Variants[0].Attributes["QModelParams"];
                    Attributes[CommonUtils.GetName(new { AttributeId.SelectedVarFlow })] = Variants[0].Attributes["QModelParams"];
                }

                // Turns the edited lists back into their array form before the base save persists
                // them, the reverse of the sizing-mode-5 step in ProductUpdateAfterRead.
                ShapeListToArray();
                DistinctShapeListToArray();
                RectangleRangeListToArray();
            }

            base.ProductUpdateBeforeSave(updateVersion);
        }

        public override void HandleExcludeApplication(string exclude = "")
        {
            // An explicit exclusion list wins; otherwise one is picked from the duct setup,
            // checked in order: extra duct connections, LOD-only, more than one duct connection,
            // then the default.
            if (!exclude.Equals(String.Empty))
            {
                base.HandleExcludeApplication(exclude);
            }
            else if (ExtraDuctConnectionCount > 0)
            {
                // Example: ExtraDuctConnectionCount 2 with IsLodOnly false gives "MC221,MRV162";
                // with IsLodOnly true it gives "MC221,MRV182".
                string exclusion = "MC221,";
                exclusion += IsLodOnly ? "MRV182" : "MRV162";
                base.HandleExcludeApplication(exclusion);
            }
            else if (IsLodOnly)
            {
                base.HandleExcludeApplication("MC182,MRV182");
            }
            else if (NofDuctConnections > 1)
            {
                base.HandleExcludeApplication("MC162,MRV162");
            }
            else
            {
                base.HandleExcludeApplication("MC142,MRV142");
            }
        }

        public override void AfterModelChanged()
        {
            // Flags are re-resolved first so they match the new model before the base handler
            // runs.
            ResolveInstallationPoints();
            base.AfterModelChanged();
        }

        public void ResolveInstallationPoints()
        {
            // If no points come back, the three flags keep their previous values and only the
            // InstallationDef rebuild below runs.
            var points = GetConnectionPointsFromModel(111, 113);
            if (points != null)
            {
                // Flags are cleared first so an id absent from the new model turns its flag off; a
                // repeated id just sets the same flag again.
                IsCUInstallation = false;
                IsWBInstallation = false;
                IsFDInstallation = false;
                foreach (var point in points)
                {
                    // Id 111 maps to CU, 112 to WB and 113 to FD; any other id is ignored.
                    switch (point.connectionId())
                    {
                        case 111:
                            IsCUInstallation = true;
                            continue;
                        case 112:
                            IsWBInstallation = true;
                            continue;
                        case 113:
                            IsFDInstallation = true;
                            continue;
                        default:
                            continue;
                    }
                }
            }
            if (IsEditEnabled && Attributes.ContainsKey("InstallationDef"))
            {
                // The string is cleared and rebuilt in the fixed order CU, FD, WB, so the same
                // flags always give the same text; with CU and WB set it becomes "CU,WB".
                Attributes["InstallationDef"].SetValue(string.Empty);
                if (IsCUInstallation)
                    AddInstallation("CU");
                if (IsFDInstallation)
                    AddInstallation("FD");
                if (IsWBInstallation)
                    AddInstallation("WB");
                // Recounted from the string itself, so the increments made by AddInstallation
                // during the rebuild do not decide the result; "CU,WB" gives 2 and an empty string
                // gives 0.
                InstallationPointCount = Attributes["InstallationDef"].GetValue<string>().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Length;
            }
        }

        public void AddInstallation(string installation)
        {
            // Appends the code after a comma, or as the sole entry when the string is empty, so
            // adding "FD" to "CU" gives "CU,FD"; nothing changes when the value is null.
            if (Attributes["InstallationDef"].GetValue<string>() != null)
            {
                string str = Attributes["InstallationDef"].GetValue<string>();
                if (!string.IsNullOrEmpty(str))
                {
                    str = str + "," + installation;
                }
                else
                {
                    str = installation;
                }
                InstallationPointCount++;
                Attributes["InstallationDef"].SetValue(str);
            }
        }

        public void RemoveInstallation(string installation)
        {
            if (Attributes["InstallationDef"].GetValue<string>() != null)
            {
                string str = Attributes["InstallationDef"].GetValue<string>();
                string result = string.Empty;
                if (!string.IsNullOrEmpty(str))
                {
                    result = str;
                    // Removes the first ordinal match together with one comma, three characters in
                    // all, a two-letter code plus its separator. Removing "CU" from "CU,FD,WB"
                    // takes Substring(3) and gives "FD,WB". Removing "FD" drops ",FD" starting at
                    // index 2 and gives "CU,WB". Removing "CU" from "CU" gives an empty string.
                    int index = str.IndexOf(installation, StringComparison.Ordinal);
                    if (index == 0)
                    {
                        if (str.Length > 2)
                        {
                            result = str.Substring(3);
                        }
                        else
                        {
                            result = string.Empty;
                        }
                    }
                    if (index > 0)
                    {
                        result = str.Remove(index - 1, 3);
                    }
                }
                Attributes["InstallationDef"].SetValue(result);
                InstallationPointCount--;
            }
        }

        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // The duct connection counts are set on the clone explicitly after the base clone is
            // made.
            var clone = base.Clone<AirTerminalDevicesProduct>(selectedAttributes, cloneClassID, selectedDatasets) as AirTerminalDevicesProduct;

            clone.NofDuctConnections = this.NofDuctConnections;
            clone.ExtraDuctConnectionCount = this.ExtraDuctConnectionCount;

            return clone;
        }

        #region Override methods

        private static readonly object MandatoryAttributesLock = new object();
        private static List<short> mandatoryAttributesForTheType = null;
        /// <summary>
        /// Built once per process and shared by every instance: the base list plus 1513, checked
        /// for duplicates, with MinSystemPressure then taken out.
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
                        mandatoryAttributesForTheType.AddRange(new short[]
                        {
                            1513
                        });
                        // A value counts as duplicated when its first and last indices differ; for
                        // example, 1513 already present in the base list makes this throw.
                        if (mandatoryAttributesForTheType.Exists(item => (mandatoryAttributesForTheType.FindIndex(pred => pred == item) != mandatoryAttributesForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesForTheType list!");
                        }
                        mandatoryAttributesForTheType.Remove((short)AttributeId.MinSystemPressure);
                    }
                }
                return mandatoryAttributesForTheType;
            }
        }

        private static readonly object MandatoryAttributesWithSpecialValidationLock = new object();
        private static List<short> mandatoryAttributesWithSpecialValidationForTheType = null;
        /// <summary>
        /// Uses the same once-per-process build as MandatoryAttributes, but this type adds no ids,
        /// so the list equals the base list after the duplicate check.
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
                        });
                        if (mandatoryAttributesWithSpecialValidationForTheType.Exists(item => (mandatoryAttributesWithSpecialValidationForTheType.FindIndex(pred => pred == item) != mandatoryAttributesWithSpecialValidationForTheType.FindLastIndex(pred => pred == item))))
                        {
                            throw new Exception("There is a duplicate in mandatoryAttributesWithSpecialValidationForTheType list!");
                        }
                    }
                }
                return mandatoryAttributesWithSpecialValidationForTheType;
            }
        }

        private static readonly object AIDToElemNamesLock = new object();
        private static Dictionary<short, string> aidToElemNamesForTheType = null;
        /// <summary>
        /// Fills the static map on first access; the returned dictionary is the same object for
        /// every instance.
        /// </summary>
        protected override Dictionary<short, string> AIDToElemNames
        {
            get
            {
                lock (AIDToElemNamesLock)
                {
                    lock (AIDToElemNamesLock)
                    {
                        if (aidToElemNamesForTheType == null)
                        {
                            aidToElemNamesForTheType = new Dictionary<short, string>();
                            InitAIDToElemNames();
                        }
                    }
                }
                return aidToElemNamesForTheType;
            }
        }

        /// <summary>
        /// Copies the base id-to-element-name map, then adds 1513 as "installation_definition";
        /// Dictionary.Add throws if the base map already holds 1513.
        /// </summary>
        private void InitAIDToElemNames()
        {
            foreach (var item in base.AIDToElemNames)
            {
                aidToElemNamesForTheType.Add(item.Key, item.Value);
            }

            aidToElemNamesForTheType.Add(1513, "installation_definition");
        }

        public override bool Fill(XElement productInfo)
        {
            if (productInfo == null)
            {
                return false;
            }

            // The base fill runs first, then the function classification is set to
            // CombinedFunctions if that attribute key exists.
            bool isOk = base.Fill(productInfo);
            SetValueForAttributeIfKeyExist(eaid.GetMCName(eAID.standard_functions_classification), (short)MC5FunctionType.CombinedFunctions);
            foreach (var item in new short[] { 1513 })
            {
                // The non-short-circuit | always calls SetAttribute. A failed set clears isOk only
                // when 1513 is mandatory, which this type's MandatoryAttributes list makes it.
                isOk &= !MandatoryAttributes.Contains(item) | SetAttribute(productInfo, typeof(XElement), item);
            }

            return isOk;
        }

        public override bool Validate()
        {
            // Adds no checks of its own, so the result is the base validation.
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
