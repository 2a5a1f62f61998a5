using BelviLix.AutoDesign.Common.Enums;
using BelviLix.AutoDesign.Common.Extensions;
using BelviLix.AutoDesign.Common.Interfaces.Exceptions;
using System;
using System.Runtime.Serialization;

namespace BelviLix.AutoDesign.Common.Models
{
  /// <summary>
  /// Contains serialization-specific exception data in a message.
  /// </summary>
  [DataContract( IsReference = false, Name = "MADParameter", Namespace = "" )]
  public class MADExceptionData : IMADException
  {
    /// <summary>
    /// Is this exception handled already before being sent to the host? (
    /// means that logging, reporting or UI messaging should be omitted)
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = false )]
    public bool IsHandled { get; set; }

    /// <summary>
    /// Should this exception be logged or not?
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = false )]
    public bool ShouldLogException
    {
      get
      {
        // When reading, any status that IsActionRequired accepts reads as true. When writing, only
        // Ready or NotSet can be set, so a restored status is limited to those two.
        return LogExceptionStatus.IsActionRequired();
      }
      set
      {
        // On deserialization a missing member leaves the status unset. False emits nothing because
        // EmitDefaultValue is false.
        LogExceptionStatus = value ? HandleErrorStatus.Ready : HandleErrorStatus.NotSet;
      }
    }

    /// <summary>
    /// If this exception should be logged (not serialized)
    /// </summary>
    [IgnoreDataMember]
    public HandleErrorStatus LogExceptionStatus
    {
      get;
      set;
    }

    /// <summary>
    /// Should this exception be reported or not?
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = false )]
    public bool ShouldReportException
    {
      get
      {
        return ReportExceptionStatus.IsActionRequired();
      }
      set
      {
        ReportExceptionStatus = value ? HandleErrorStatus.Ready : HandleErrorStatus.NotSet;
      }
    }

    /// <summary>
    /// If this exception should be reported (not serialized)
    /// </summary>
    [IgnoreDataMember]
    public HandleErrorStatus ReportExceptionStatus
    {
      get;
      set;
    }

    /// <summary>
    /// Should this exception be shown to the user or not?
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = false )]
    public bool ShouldShowException
    {
      get
      {
        return ShowExceptionStatus.IsActionRequired();
      }
      set
      {
        ShowExceptionStatus = value ? HandleErrorStatus.Ready : HandleErrorStatus.NotSet;
      }
    }

    /// <summary>
    /// If this exception should be shown to the user (not serialized)
    /// </summary>
    [IgnoreDataMember]
    public HandleErrorStatus ShowExceptionStatus
    {
      get;
      set;
    }

    /// <summary>
    /// Should this exception be sent to the telemetry backed or not?
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = false )]
    public bool ShouldSendTelemetryException
    {
      get
      {
        return SendTelemetryExceptionStatus.IsActionRequired();
      }
      set
      {
        SendTelemetryExceptionStatus = value ? HandleErrorStatus.Ready : HandleErrorStatus.NotSet;
      }
    }

    /// <summary>
    /// If this exception should be sent to the telemetry backend (not serialized)
    /// </summary>
    [IgnoreDataMember]
    public HandleErrorStatus SendTelemetryExceptionStatus
    {
      get;
      set;
    }

    /// <summary>
    /// Code of this error.
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public string ErrorCode { get; set; }

    /// <summary>
    /// Log message level of this exception (not serialized)
    /// </summary>
    [IgnoreDataMember]
    public ErrorLevel Level { get; set; } = ErrorLevel.Error;

    /// <summary>
    /// String representation of the log message level of this exception (fixes issues in serialization)
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true, Name = "Level" )]
    public string LevelStr
    {
      get
      {
        // Level is sent by name so the wire format is independent of the enum's numeric values.
        return Level.ToString("G");
      }
      set
      {
        // The match ignores case, and unknown or null text falls back to Error instead of
        // throwing.
        Level = Enum.TryParse<ErrorLevel>( value, true, out var result ) ? result : ErrorLevel.Error;
      }
    }

    /// <summary>
    /// Timestamp of this exception.
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public DateTime Timestamp { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// Friendly error message of this exception.
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public string FriendlyMessage { get; set; }

    /// <summary>
    /// Error message of this exception.
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public string Message { get; set; }

    /// <summary>
    /// Developer message of this exception.
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public string DeveloperMessage { get; set; }

    /// <summary>
    /// What is in this exception in a string representation.
    /// <para>Useful in log files for debugging purposes.</para>
    /// </summary>
    [DataMember( EmitDefaultValue = false, IsRequired = true )]
    public string AsString { get; set; }

    /// <summary>
    /// Returns a well formatted complete string representation of this error.
    /// </summary>
    /// <returns>log friendly version of this error</returns>
    public override string ToString()
    {
      // Returns AsString unchanged, so the result is null unless a caller filled it in.
      return AsString;
    }
  }
}
