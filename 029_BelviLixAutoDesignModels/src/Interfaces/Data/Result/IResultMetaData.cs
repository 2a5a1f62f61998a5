/*
 * Summary of a routing result: success flag and result code, design domain, the coordinate system
 * actually used, performance metrics, country code, and start, end and duration; start and end may
 * be null.
 */
using System;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Enums;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Result
{
    public interface IResultMetaData
    {
        bool Success { get; }

        ResultCode Result { get; }

        DesignDomain DesignDomain { get; }

        ICoordinateSystem2D UsedCoordinateSystem2D { get; }

        IRoutingPerformanceMetrics PerformanceMetrics { get; }

        string CountryCode { get; }

        DateTime? StartTime { get; }

        DateTime? EndTime { get; }

        TimeSpan Duration { get; }
    }
}
