/*
 * Conduit fitting product using ElectricalFittingProductBase behaviour unchanged.
 */
namespace RenroTo.Models.Products
{
    public class ConduitFittingsProduct : ElectricalFittingProductBase
    {        
    }
}
