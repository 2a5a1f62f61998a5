namespace RenroTo.Models
{
    /// <summary> Operating area type of an electrical product (attribute operAreaTypeId). </summary>
    public enum AreaType : short
    {
        None = 0,
    }

    /// <summary> Number of phases of an electrical connection (attribute countOfPhases). </summary>
    public enum ElectricalPhase : short
    {
        NotSet = 0,
    }

    /// <summary> Which dimension a safety distance is multiplied with. </summary>
    public enum MultiplyCandidate
    {
        NotSet = 0,
        Width = 1,
        DiagonalLength = 2,
        HydraulicDiameter = 3
    }

    /// <summary> Function code of a pump's HnDeviceDimData: a fixed (constant) pump or a pump with a Qv-Dp curve. </summary>
    public enum PumpType : short
    {
        IsFixedPump = 10,
        IsPump = 60
    }
}
