using System;
using System.Collections.Generic;
using BelviLix.AutoDesign.Models;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Data.Numerics;
using BelviLix.AutoDesign.Models.Data.Parameter;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;

namespace BelviLix.AutoDesign.Logic.Extensions;

/// <summary>
///  Extensions for the MADParameter object.
/// </summary>
public static class MADParameterExtensions
{
    /// <summary>
    ///  Finalizes a parameter object by filling in any missing metadata information required for the routing:
    ///  - Id -> if not set, will be set to a new GUID.
    ///  - StartTime -> if not set, will be set to the current time.
    ///  - RequestTime -> if not set, will be set to the start time.
    /// </summary>
    /// <param name="parameter">A given parameter object.</param>
    public static void FillMissingMetaData(this MADParameter parameter)
    {
        // A null parameter is ignored rather than rejected, so callers can call this
        // unconditionally.
        if (parameter == null) return;

        if (parameter.MetaData == null) parameter.MetaData = new ParameterMetaData();

        ParameterMetaData meta = parameter.MetaData;
        // A generated Id is an upper-case "D"-format GUID with hyphens, and it is written back to
        // the parameter itself.
        if (string.IsNullOrEmpty(parameter.Id)) parameter.Id = Guid.NewGuid().ToString("D").ToUpper();

        // The metadata Id always mirrors the parameter Id, even when both were already set.
        meta.Id = parameter.Id;

        // Both null and DateTime.MinValue count as unset, so a default-constructed value is also
        // replaced with UTC now.
        if (meta.StartTime == null || meta.StartTime == default(DateTime)) meta.StartTime = DateTime.UtcNow;
        // RequestTime falls back to StartTime, which is set on the line above, so this order keeps
        // both values equal when neither was given.
        if (meta.RequestTime == null || meta.RequestTime == default(DateTime)) meta.RequestTime = meta.StartTime;
    }

    /// <summary>
    ///  Tool function to clone a MADParameter-derived object and this way return a fully populated MADParameter.
    /// </summary>
    /// <param name="parameter">Any object deriving from <see cref="IMADParameter"/>.</param>
    /// <returns>
    ///     Returns a new deep copy of the given object as the actual MADParameter object itself. In case of error, an
    ///     exception is thrown.
    /// </returns>
    internal static MADParameter MADClone(this IMADParameter parameter)
    {
        // The clone maps interfaces to concrete types through TypeMap. An interface type missing
        // from the map cannot be turned into a concrete object during the deep copy.
        return parameter.Clone<IMADParameter, MADParameter>(TypeMap);
    }

    /// <summary>
    ///  Internal type mapping dictionary, to be kept up-to-date with any new interface/type combination.
    /// </summary>
    private static Dictionary<Type, Type> TypeMap { get; } = new Dictionary<Type, Type>
    {
        { typeof(IMADParameter), typeof(MADParameter) },
        { typeof(IOptions), typeof(Options) },
        { typeof(ISpace), typeof(Space) },
        { typeof(IParameterMetaData), typeof(ParameterMetaData) },
        { typeof(IRouteOptions), typeof(RouteOptions) },
        { typeof(ICoordinateSystem2D), typeof(CoordinateSystem2D) },
        { typeof(IRoutePoint), typeof(RoutePoint) },
        { typeof(IRoom), typeof(Room) },
        { typeof(IObstacle), typeof(Obstacle) },
        { typeof(ITerminal), typeof(Terminal) },
        { typeof(IConnectionPoint), typeof(ConnectionPoint) }
    };
}
