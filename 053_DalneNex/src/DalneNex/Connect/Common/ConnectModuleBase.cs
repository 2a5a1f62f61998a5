using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DalneNex.Connect.Common.Data;
using DalneNex.Connect.Common.Interfaces;

namespace DalneNex.Connect.Common
{
    /// <summary>
    /// Base of the modules: key, manufacturer, loading of the settings and the module's feature classes.
    /// </summary>
    public abstract class ConnectModuleBase
    {
        /// <summary>
        /// Name of the static property through which each feature class holds its feature info.
        /// </summary>
        public const string FeatureInfoPropertyName = "FeatureInfo";

        public abstract string Key { get; protected set; }

        public abstract string ManufacturerId { get; }

        /// <summary>
        /// The module runs on its own, not inside the Connect app (which then does the loading).
        /// </summary>
        public bool IsStandalone { get; set; }

        public bool IsLoaded { get; protected set; }

        /// <summary>
        /// The feature classes found in the module's assembly.
        /// </summary>
        public List<Type> FeatureTypes { get; } = new List<Type>();

        public abstract void LoadModule<T>(bool checkForUpdates, out T appSettings, params object[] parameters) where T : CommonSettings;

        public abstract bool IsRibbonTabVisible();

        public abstract bool TryUpdateModuleFeaturesAndUI(List<ConnectFeatureInfo> featureInfos);

        /// <summary>
        /// Collects the non-abstract classes of the assembly that implement T.
        /// </summary>
        protected void InitializeFeatureListForModule<T>(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            FeatureTypes.Clear();
            FeatureTypes.AddRange(types.Where(t => !t.IsAbstract && typeof(T).IsAssignableFrom(t)));
        }

        /// <summary>
        /// Puts each given feature info in place of the module's feature with the same key.
        /// </summary>
        public void ApplyChanges(List<ConnectFeatureInfo> featureInfos)
        {
            if (featureInfos == null) return;
            foreach (var type in FeatureTypes)
            {
                // The feature info is a static property, or a static field where a module passes it by ref.
                var property = type.GetProperty(FeatureInfoPropertyName, BindingFlags.Public | BindingFlags.Static);
                var field = property == null ? type.GetField(FeatureInfoPropertyName, BindingFlags.Public | BindingFlags.Static) : null;
                if (property == null ? field == null : !property.CanWrite) continue;
                var current = (property != null ? property.GetValue(null) : field.GetValue(null)) as ConnectFeatureInfo;
                var info = featureInfos.FirstOrDefault(f => f != null && f.Key == current?.Key);
                if (info == null) continue;
                // The command class stays the one the module set.
                info.CommandType ??= current.CommandType;
                if (property != null)
                    property.SetValue(null, info);
                else
                    field.SetValue(null, info);
            }
        }
    }
}
