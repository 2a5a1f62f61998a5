using MagiQpdSrv;

namespace RenriRix.Interfaces
{
    /// <summary>
    /// What a host gives to open a product's properties page.
    /// </summary>
    public interface IDalneNexProductPropertiesArgs
    {
        string Application { get; set; }
        string AppVersion { get; set; }
        string Platform { get; set; }
        string Language { get; set; }
        partClassId PartClassId { get; set; }
        string FamilyQpdId { get; set; }
        string VariantQpdId { get; set; }
        bool HideNotFoundException { get; set; }
        bool HideFailedToGetPermalinkExceptions { get; set; }
        Args.CloudOperationData OperationData { get; set; }
    }

    /// <summary>
    /// What a host gives to open a page of its own in the browser.
    /// </summary>
    public interface IDalneNexCustomBrowseArgs
    {
        string Application { get; }
        string AppVersion { get; }
        string Platform { get; }
        string Language { get; }
        string Url { get; }
    }

    public interface IPresentationUnits
    {
        unitId DpUnit { get; }
        unitId QvUnit { get; }
        unitId VeUnit { get; }
    }

    public interface IRadiatorPresentationUnits : IPresentationUnits
    {
    }

    public interface IPropertiesResult
    {
        bool Success { get; set; }
    }

    public interface ICustomResult
    {
        bool Success { get; set; }
    }

    /// <summary>
    /// Where products are browsed: the cloud, or only the databases of this computer.
    /// </summary>
    public enum CloudMode
    {
        OnPremisesOnly,
        Cloud
    }
}
