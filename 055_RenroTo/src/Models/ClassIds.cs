namespace RenroTo.Models
{
    // Class ids and codes the models compare with. The ids of classes that the code names only symbolically are
    // not known here: they stand in a range of their own (from 9000001) so that they match no class id of the database.

    /// <summary> Class ids of the piping product classes. </summary>
    public enum ClassType : uint
    {
        BalancingValve = 9000001,
        MixingValve = 9000002,
        OtherPipeComponent = 9000003,
        OtherValve = 9000004,
        RadiatorValve = 9000005,
        RadiatorValve2 = 9000006,
        StopValve = 9000007,
        ThreePortValve = 9000008,
    }

    /// <summary> Connection point ids of the 3D models. </summary>
    public enum ConnectionPortID : short
    {
        ChilledBeamInletDefaultPort = 111,
        ChilledBeamInletTopPort = 113,
        DefaultPipingValveInletPort = 111,
        SewerEndPort = 112,
        SewerStartPort = 111,
    }

    /// <summary> Class ids of air terminal device classes. </summary>
    public enum EClassId : uint
    {
        ANEMOSTAT = 9000009,
        CONSIS_CEILING_DIFFUSER_FOUR_SLOT_TWO_ROWS = 9000010,
        CONSIS_CEILING_DIFFUSER_ONE_ROW_FLUSH = 9000011,
        CONSIS_CEILING_DIFFUSER_ONE_ROW_SURFACE = 9000012,
        DGR_ROUND_GRILLE_ONE_ROW = 9000013,
        DGR_ROUND_GRILLE_ONE_ROW_FLUSH = 9000014,
        DGR_ROUND_GRILLE_ONE_ROW_SURFACE = 9000015,
        GRILLE_CROSS = 9000016,
        GRILLE_RADIAL = 9000017,
        GRILLE_ROUND = 9000018,
        GRILLE_ROUND_LOUVRE_NOZZLE_ONE_ROW = 9000019,
        GRILLE_ROUND_LOUVRE_NOZZLE_ONE_ROW_CEILING = 9000020,
        GRILLE_TOP_ROUND = 9000021,
        GRILLE_TOP_ROUND_ONE_ROW = 9000022,
        LIUVRE_GRILLE_ONE_ROW = 9000023,
        LIUVRE_GRILLE_TWO_ROWS = 9000024,
        PANEL_COMPACT_GRILLE_ONE_ROW = 9000025,
        PANEL_RECTANGULAR_GRILLE_ONE_ROW = 9000026,
        PANEL_RECTANGULAR_GRILLE_ONE_ROW_FLUSH = 9000027,
        PANEL_RECTANGULAR_GRILLE_ONE_ROW_SURFACE = 9000028,
        SISD_CEILING_DIFFUSER_FOUR_SLOT_ONE_ROW = 9000029,
        SISD_CEILING_DIFFUSER_FOUR_SLOT_TWO_ROWS = 9000030,
        STAR_GRILLE_ONE_ROW = 9000031,
        STAR_GRILLE_ONE_ROW_FLUSH = 9000032,
        STAR_GRILLE_ONE_ROW_SURFACE = 9000033,
        SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS = 9000034,
        SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS_FLUSH = 9000035,
        SWIRLTI_SWIRL_DIFFUSER_THREE_ROWS_SURFACE = 9000036,
        SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS = 9000037,
        SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS_FLUSH = 9000038,
        SWIRLTI_SWIRL_DIFFUSER_TWO_ROWS_SURFACE = 9000039,
    }

    /// <summary> Standard function classification values. </summary>
    public enum MC5FunctionType : short
    {
        SingleFunction = 1,
        CombinedFunctions = 2,
    }

    /// <summary> Ids of the applications a product can be excluded from (ExcludeApplication). </summary>
    public enum MCAppId
    {
        CRV,
        MC,
        MC151,
        MC161,
        MC182,
        MC212,
        MCRV,
        MRV,
        MRV151,
        MRV182,
        MRV190,
        MRV201,
    }

    /// <summary> Connection point ids of the piping ports of the 3D models. </summary>
    public enum ModelPortID : short
    {
        FirstPipingPort = 111,
        SecondPipingPort = 112,
    }

    /// <summary> Class ids of plumbing (piping valve) product classes. </summary>
    public enum PlumbingProductType : uint
    {
        PRODUCT_PIPING_OTER = 9000040,
        PRODUCT_PIPING_RADIATOR_VALVE_INTEGRATED = 9000041,
        PRODUCT_PIPING_RADIATOR_VALVE_PRESSURE_INDEPENDENT = 9000042,
        PRODUCT_PIPING_STOP = 9000043,
        PRODUCT_PIPING_VALVE_BALANCING = 9000044,
        PRODUCT_PIPING_VALVE_DISTRIBUTION = 9000045,
        PRODUCT_PIPING_VALVE_MIXING = 9000046,
        PRODUCT_PIPING_VALVE_OTHER = 9000047,
    }

    /// <summary> Class ids of special ventilation product classes. </summary>
    public enum ProductType : uint
    {
        OvrlmDevice = 9000048,
        OvrlmRectFlow = 9000049,
        QCircularVav = 9000050,
    }

    /// <summary> Class ids of piping and duct component classes. </summary>
    public enum QCT : uint
    {
        BalancingValveProduct = 9000051,
        BlindFlange = 9000052,
        CompoundPipingLoop = 9000053,
        DRV = 9000054,
        DynamicPipingLoop = 9000055,
        ElbowComp = 9000056,
        EndPiece = 9000057,
        FittingsComp = 9000058,
        FlangeComp = 9000059,
        FlangeWithGasket = 9000060,
        Flexibleduct = 9000061,
        MiterElbowJoin = 9000062,
        MixingValveProduct = 9000063,
        OtherPipeComp = 9000064,
        RV = 9000065,
        ReducerComp = 9000066,
        ReferenceComp = 9000067,
        SafetyValve = 9000068,
        SlipElement = 9000069,
        StopValveProduct = 9000070,
        TConnComp = 9000071,
        ThreePortValveProduct = 9000072,
        VariableOrifice = 9000073,
        WeldingNeckFlange = 9000074,
    }

    /// <summary> Class ids of sewer component classes. </summary>
    public enum SewerComponentProductType : uint
    {
        PRODUCT_PLUMBING_GULLEY = 9000075,
    }
}
