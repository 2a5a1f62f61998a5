/*
 * Package kinds; None makes ProductDataSet.IsProductPackage false, as missing package info does.
 */
namespace RenriRix.Enums
{
    public enum ProductPackageType
    {
        None,
        AirTerminalPackage,
        AirHandlingUnitPackage
    }
}
