/*
 * Result of a design run: metadata, routing solutions, an optional error and validation errors,
 * each mirrored by an interface view. The parameterless constructor leaves every member null.
 * Passing true pre-builds empty lists and metadata with DesignDomain None and a 2D coordinate
 * system whose axes are the unit vectors.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Data.Result;
using BelviLix.AutoDesign.Models.Enums;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Math.Interfaces.Geometry;
using BelviLix.AutoDesign.Models.Data.Numerics;

namespace BelviLix.AutoDesign.Models
{
    [DataContract(Name = "MADResult", Namespace = "")]
    public class MADResult : IMADResult
    {
        /// <summary>
        /// Delegates with false, so nothing is allocated; members stay null until assigned or read
        /// from data.
        /// </summary>
        public MADResult() : this(false)
        {
        }

        public MADResult(bool init)
        {
            if (init)
            {
                Solutions = new List<RoutingSolution>();
                ValidationErrors = new List<ValidationError>();
                // Axes (1,0) and (0,1) form the standard unit frame, so the metadata already has a
                // coordinate system before any solution is added.
                MetaData = new ResultMetaData
                {
                    DesignDomain = DesignDomain.None,
                    UsedCoordinateSystem2D = new CoordinateSystem2D
                    {
                        XAxis = new Vector2(1f, 0f),
                        YAxis = new Vector2(0f, 1f)
                    }
                };
            }
        }

        /// <summary>
        /// Neither constructor sets Id.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Results meta info
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "MetaData")]
        public ResultMetaData MetaData { get; set; }
        [IgnoreDataMember]
        IResultMetaData IMADResult.MetaData => MetaData;


        /// <summary>
        /// Proposed, valid routing solutions.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = true, Name = "Solutions")]
        public List<RoutingSolution> Solutions { get; set; }
        [IgnoreDataMember]
        IEnumerable<IRoutingSolution> IMADResult.Solutions => Solutions;



        /// <summary>
        /// Routing errors, if any.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "Error")]
        public Error Error { get; set; }
        [IgnoreDataMember]
        IError IMADResult.Error => Error;

        /// <summary>
        /// Returned when only validation failures occur.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false, Name = "ValidationErrors")]
        public List<ValidationError> ValidationErrors { get; set; }
        /// <summary>
        /// The interface views return the same lists, so they are null whenever the constructor ran
        /// with false.
        /// </summary>
        [IgnoreDataMember]
        IEnumerable<IValidationError> IMADResult.ValidationErrors => ValidationErrors;

    }
}
