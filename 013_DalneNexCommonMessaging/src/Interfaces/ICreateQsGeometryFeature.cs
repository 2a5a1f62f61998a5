/*
 * Extends the base message directly, so it has no Keyword or Language, and adds a geometry hash,
 * codes and measures.
 */
namespace DalneNex.Common.Messaging.Interfaces
{
    public interface ICreateQsGeometryFeature : IBaseCreateQsMessage
    {
        string GeometryHashCode { get; }

        string CategoryCode { get; }

        string ComponentCode { get; }

        double AreaMoment { get; }

        double Area { get; }

        double Volume { get; }
    }
}
