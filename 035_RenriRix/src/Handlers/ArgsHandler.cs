/*
 * Turns the various DalneNex argument interfaces into DalneNexConnectionInfo objects that carry a
 * feature key, an application, a language and a landing URL. For search args, properties are
 * copied by reflection, and each value passes through GetControllerEquivalentClone. That method
 * recursively replaces implementations of the interfaces in its lookup table with new instances of
 * the program's own classes. The product-properties and custom-browse paths instead build a fresh
 * object. They fill a null Application with "belvilix" and a null Language with the current UI
 * culture name, and tag the object with the matching feature key from ControllerFeatureHandler.
 */
using RenriRix.Args;
using RenriRix.Data;
using RenriRix.Data.Cloud;
using RenriRix.Extensions;
using RenriRix.Handlers;
using RenriRix.Interfaces;
using RenriRix.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace RenriRix.Handlers
{
    internal static class ArgsHandler
    {
        /// <summary>
        /// Maps each supported interface to the concrete class that GetControllerEquivalentClone
        /// instantiates. The class needs a public parameterless constructor for
        /// Activator.CreateInstance. Only these three interfaces are converted; any other object is
        /// passed through unchanged.
        /// </summary>
        static Dictionary<Type, Type> InterfaceToControllerEquivalentClassDictionary { get; } = new Dictionary<Type, Type>
        {
            { typeof(IPresentationUnits), typeof(PresentationUnits) },
            { typeof(IRadiatorPresentationUnits), typeof(RadiatorPresentationUnits) },
            { typeof(IDalneNexBelviLixDatasetInfo), typeof(BelviLixDatasetInfo) },
        };

        static string DefaultApplication => "belvilix";
        /// <summary>
        /// Read on every access, so the language follows the UI culture of the calling thread at
        /// call time.
        /// </summary>
        static string CurrentLanguage => CultureInfo.CurrentUICulture.Name; // Name gives e.g. "en-GB", EnglishName gives e.g. "National English (United Kingdom)".

        /// <summary>
        /// Converts search args to connection info. Args that are already DalneNexConnectionInfo
        /// are returned as they are, not copied.
        /// </summary>
        internal static DalneNexConnectionInfo ToDalneNexConnectionInfo(IDalneNexSearchProductsArgs args)
        {

            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // An instance that is already the concrete type skips copying, so the caller gets back
            // the very object it passed in, and later changes to one are seen in the other.
            var connectionInfo = args as DalneNexConnectionInfo;
            if (connectionInfo == null)
            {
                connectionInfo = new DalneNexConnectionInfo();

                // Copies properties by exact, case-sensitive name. Interface properties with no
                // matching property on DalneNexConnectionInfo are skipped.
                foreach (var argPI in typeof(IDalneNexSearchProductsArgs).GetProperties())
                {

                    var cInfoPI = typeof(DalneNexConnectionInfo).GetProperty(argPI.Name); // Name ==  Case sensitive search
                    var value = argPI.GetValue(args);
                    // Nested values are converted too, so any value implementing a mapped
                    // interface ends up as an instance of its mapped class.
                    value = GetControllerEquivalentClone(value);
                    cInfoPI?.SetValue(connectionInfo, value);
                }
            }

            return connectionInfo;
        }

        /// <summary>
        /// Gets an instance of a Controller class that is a "clone" of the given object.
        /// Used to ensure no interface implementations are used in the controller classes.
        /// </summary>
        static object GetControllerEquivalentClone(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            var type = obj.GetType();
            // Value types is value "clones" w.r.t. regards to this recursive "clone"-like function.
            if (type.IsValueType)
            {
                return obj;
            }
            // Many namespaces are either 100% or has sub-namespaces that can not be implemented in the controller.
            if (type.Namespace != null)
            {
                // Framework types such as string or List<T> are returned as they are. The check
                // needs the trailing dot, so a namespace named exactly Microsoft is not matched.
                if (type.Namespace == nameof(System) || type.Namespace.StartsWith($"{nameof(System)}.") || type.Namespace.StartsWith($"{nameof(Microsoft)}."))
                {
                    return obj;
                }
            }

            // Only the first implemented interface found in the table decides the conversion, and
            // the order is whatever GetInterfaces returns.
            foreach (var inter in type.GetInterfaces())
            {
                if (InterfaceToControllerEquivalentClassDictionary.TryGetValue(inter, out var controllerType))
                {
                    if (type == controllerType)
                    {
                        return obj;
                    }

                    var result = Activator.CreateInstance(controllerType);

                    // Copies each property the interface declares onto the same-named property of
                    // the new instance, converting nested values recursively. Names with no match
                    // on the class are dropped.
                    foreach (var argPI in inter.GetProperties())
                    {

                        var resultPI = controllerType.GetProperty(argPI.Name); // Name ==  Case sensitive search
                        var value = argPI.GetValue(obj);
                        value = GetControllerEquivalentClone(value);
                        resultPI?.SetValue(result, value);
                    }

                    return result;
                }
            }

            return obj;                       
        }


        internal static DalneNexConnectionInfo ToDalneNexConnectionInfo(IDalneNexProductPropertiesArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // Receives the args values before the defaults below are applied, so a null
            // Application or Language reaches GetPermalink as null.
            var url = DalneNexUtils.GetPermalink(args.PartClassId, args.FamilyQpdId, args.VariantQpdId, args.Application, args.Language);

            // Platform is lower-cased with the current culture and stays null when missing.
            // OperationData is passed on only on this path.
            return new DalneNexConnectionInfo()
            {
                FeatureKey = ControllerFeatureHandler.PureControllerPropertiesFeature.Key,
                Application = args.Application ?? DefaultApplication,
                AppVersion = args.AppVersion,
                Platform = args.Platform?.ToLower(),
                Language = args.Language ?? CurrentLanguage,
                LandingPageUrl = url,
                IsCustom = true,
                OperationData = args.OperationData
            };
        }         

        internal static DalneNexConnectionInfo ToDalneNexConnectionInfo(IDalneNexCustomBrowseArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            if (String.IsNullOrEmpty(args.Url))
            {
                // An empty URL is rejected with the same ArgumentNullException as a null one.
                throw new ArgumentNullException("args.Url");
            }

            return new DalneNexConnectionInfo()
            {
                FeatureKey = ControllerFeatureHandler.PureControllerCustomBrowseFeature.Key,
                Application = args.Application ?? DefaultApplication,
                AppVersion = args.AppVersion,
                Platform = args.Platform?.ToLower(),
                Language = args.Language ?? CurrentLanguage,
                LandingPageUrl = args.Url,
                IsCustom = true
            };
        }

        /// <summary>
        /// Unlike the overloads above, this sets no FeatureKey, AppVersion or Platform and does not
        /// check the url, so null or empty values pass through.
        /// </summary>
        internal static DalneNexConnectionInfo CreateConnectionInfoForCustomBrowse(string url) =>
            new DalneNexConnectionInfo()
            {
                Application = DefaultApplication,
                Language = CurrentLanguage,
                LandingPageUrl = url,
                IsCustom = true
            };

        [Obsolete]
        internal static DalneNexProductPropertiesArgs ToDalneNexProductPropertiesArgs(IDalneNexProductPropertiesArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            // As with search args, a concrete instance is returned itself. Otherwise every
            // interface property is copied as is, without the controller-class conversion used for
            // search args.
            var ppArgs = args as DalneNexProductPropertiesArgs;
            if (ppArgs == null)
            {
                ppArgs = new DalneNexProductPropertiesArgs();

                foreach (var argPI in typeof(IDalneNexProductPropertiesArgs).GetProperties())
                {
                    argPI.SetValue(ppArgs, argPI.GetValue(args));
                }
            }

            return ppArgs;

        }

    }
}
