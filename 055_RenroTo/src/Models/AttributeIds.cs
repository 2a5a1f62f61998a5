/*
 * Re-exposes the same aid constants under the names different models use, so members of separate
 * enums with one source have equal numbers and can be converted by casting. The file also holds
 * the fixed values of the Behaviour attribute and the database's "not given" marker. Each enum is
 * backed by short, so every aid constant it uses must fit a short; the compiler checks this.
 */
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models
{
    // Attribute ids under the names the models use for them; each value is the id of the attribute table (aid), or for
    // an element of the exchange format the id its readers look it up by.

    public enum AttributeId : short
    {
        AirDeviceDimensionData = aid.AirDeviceDimData,
        CustomAttributes = aid.CustomAttributes,
        DerivedInformationDim1 = aid.dim1,
        DerivedInformationDim2 = aid.dim2,
        DerivedInformationDp = aid.dp,
        DerivedInformationQv = aid.qv,
        /// <summary>
        /// The Dp range bounds come from the device_ApL18s ids, while the Qv bounds come from
        /// range_max and range_min.
        /// </summary>
        DerivedInformationRangeMaxAvgDp = aid.device_ApL18s_max,
        DerivedInformationRangeMaxAvgQv = aid.range_max,
        DerivedInformationRangeMinAvgDp = aid.device_ApL18s_min,
        DerivedInformationRangeMinAvgQv = aid.range_min,
        DeviceDim1 = aid.DeviceDim1,
        DeviceDim2 = aid.DeviceDim2,
        /// <summary>
        /// Equal in value to ClassPropertyID.PP_DeviceType_COMPONENT and EAIDtoMCname.deviceType.
        /// </summary>
        DeviceType = aid.deviceType,
        Function = aid.function,
        MinSystemPressure = aid.MinSystemPressure,
        OrgQModel = aid.OrgQModel,
        ProductAttribute = aid.ProductAttribute,
        Q = aid.Q,
        SelectedVarFlow = aid.SelectedVarFlow,
        Usage = aid.Usage,
        unit = aid.unit
    }

    public enum PropertyId : short
    {
        ADpCurvesPiping = aid.ADpCurvesPiping,
        HDiameter = aid.HDiameter,
        /// <summary>
        /// HnDeviceDimData is repeated in AttIds, MyMagiQpdMapper, ClassPropertyID and
        /// EAIDtoMCname; changing aid.HnDeviceDimData changes all of them together.
        /// </summary>
        HnDeviceDimData = aid.HnDeviceDimData,
        PortSizeA = aid.PortSizeA,
        QvDpPoints = aid.QvDpPoints,
        QvDpPointsPump = aid.QvDpPointsPump
    }

    public enum MCAttr : short
    {
        Behaviour = aid.Behaviour,
        CodeNumber = aid.CodeNumber,
        DividerAttenuation = aid.DividerAttenuation,
        EquivalentLength = aid.EquivalentLength,
        Model1stMill = aid.Model1stMill,
        ModelId = aid.ModelId,
        SilencerMaintitle = aid.SilencerMaintitle,
        SizingMode = aid.SizingMode,
        VariantMethod = aid.VariantMethod,
        Zeta_Value = aid.Zeta_Value
    }

    public enum AttIds : short
    {
        CnDeviceDimData = aid.CnDeviceDimData,
        CnDpCurve = aid.CnDpCurve,
        HnDeviceDimData = aid.HnDeviceDimData,
        HnDpCurve = aid.HnDpCurve,
        SystemVolume = aid.SystemVolume,
        dcol = aid.dcol
    }

    public enum MyMagiQpdMapper : short
    {
        AirDeviceDimData = aid.AirDeviceDimData,
        HnDeviceDimData = aid.HnDeviceDimData,
        McrQMDParamsMapping = aid.McrQMDParamsMapping,
        PressureRange = aid.PressureRange,
        QvDpLimits = aid.QvDpLimits,
        Shape = aid.Shape,
        qpdVendorParams = aid.qpdVendorParams,
        aDpCurves = aid.aDpCurves,
        ConstPressureValve = aid.ConstPressureValve
    }

    public enum ProductAttributeDB : short
    {
        /// <summary>
        /// Same value as ClassPropertyID.PP_DpCurve_String.
        /// </summary>
        DB_DpCurve_String = aid.DpCurve
    }

    public enum ClassPropertyID : short
    {
        PP_DeviceType_COMPONENT = aid.deviceType,
        PP_DpCurve_String = aid.DpCurve,
        PP_HnDeviceDimData_String = aid.HnDeviceDimData
    }

    /// <summary>
    /// Constants rather than enum members, so they can be passed where a short is expected without
    /// a cast.
    /// </summary>
    public static class eAID
    {
        public const short standard_functions_classification = aid.standard_functions_classification;
    }

    public enum EAid : short
    {
        QMODEL_SIMULATION = aid.QMODEL_SIMULATION
    }

    /// <summary> Attribute ids used in the mandatory-attribute lists of the models. </summary>
    public static class EAIDtoMCname
    {
        /// <summary>
        /// These constants repeat values found in the enums above, as plain shorts for use in
        /// lists.
        /// </summary>
        public const short airDeviceDimData = aid.AirDeviceDimData;
        public const short deviceType = aid.deviceType;
        public const short hnDeviceDimData = aid.HnDeviceDimData;
    }

    /// <summary> Values of attributes with a fixed set of values. </summary>
    public static class MCAttrVal
    {
        /// <summary> Values of the attribute Behaviour (1221). </summary>
        public enum Behaviour : long
        {
            SetValveSetting = 0,
            PL1Y = 1,
            PL2Y = 2,
            PL1YMaxFlow = 3,
            PL2YMaxFlow = 4,
            PL1YFullling = 5,
            PL2YFullling = 6,
            Momentarily = 7
        }
    }

    /// <summary>
    /// -999 is exactly representable as a float, so a stored marker compares equal to
    /// DefaultNegative999Number.
    /// </summary>
    public static class DataUtils
    {
        /// <summary> The value the database uses for "not given". </summary>
        public const float DefaultNegative999Number = -999f;
    }
}
