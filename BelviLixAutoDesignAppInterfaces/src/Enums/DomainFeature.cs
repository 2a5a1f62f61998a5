namespace BelviLix.AutoDesign.AppInterfaces.Enums
{
  /// <summary>
  /// Feature of a design domain that a domain extension class implements.
  /// </summary>
  public enum DomainFeature
  {
    Undefined = 0,
    Radiator,
    UnderfloorHeating,
    SnowMelting,
    MainPipeThermalFlow
  }
}
