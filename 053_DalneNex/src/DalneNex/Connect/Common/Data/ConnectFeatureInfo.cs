using System;
using Newtonsoft.Json;
using RenriRix.Data;

namespace DalneNex.Connect.Common.Data
{
    /// <summary>
    /// A feature of a Connect module: the configured feature data plus what the plug-in needs to run it.
    /// </summary>
    public class ConnectFeatureInfo : FeatureData
    {
        /// <summary>
        /// The command class that runs the feature.
        /// </summary>
        [JsonIgnore]
        public Type CommandType { get; set; }

        /// <summary>
        /// Full name of the command class; a button with the same ClassName belongs to the feature.
        /// </summary>
        [JsonIgnore]
        public string ClassName => CommandType?.FullName;

        public bool? UseBelviLixDialogs { get; set; }
        public bool ShouldGetDatasetStream { get; set; }
        public bool ShouldInitDatasetMetaImmediatelyAfterReceivingStream { get; set; }

        /// <summary>
        /// Collect the handles of the objects the insert creates or replaces.
        /// </summary>
        public bool CollectObjectHandles { get; set; }
    }
}
