using DalneNex.Connect.Common.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MagiQpdSrv;
using BelviLix.Plugins;
using RenriRix;
using RenriRix.Interfaces;
using DalneNex.Connect.Common.Enums;
using DalneNex.Connect.Common.Utils;

namespace DalneNex.Connect.Common
{
    public static class ButtonExtensions
    {
        /// <summary>
        /// Creates a new button, setting its properties to correspond with this FeatureInfo.
        /// </summary>
        /// <param name="info">
        /// ConnectFeatureInfo to copy the properties from.
        /// </param>
        /// <typeparam name="T">
        /// The kind of button to be created.
        /// </typeparam>
        /// <returns>
        /// Returns a new button of the specified kind.
        /// </returns>
        public static Button ConvertToButton<T>(this ConnectFeatureInfo info) where T : Button
        {
            // This requires T to have a public parameterless constructor and throws otherwise.
            var button = Activator.CreateInstance<T>();
            button.ApplyChanges(info);
            return button;
        }

        /// <summary>
        /// Extracts a ConnectFeatureInfo from a Button.
        /// This information can then be provided to MCC to
        /// get a more complete set of data, if needed.
        /// Take a look at ApplyChanges(IEnumerable of Button,
        /// IEnumerable of ConnectFeatureInfo).
        /// </summary>
        /// <param name="button">
        /// Button that may have been connected to MCC.
        /// </param>
        /// <returns>
        /// Returns a ConnectFeatureInfo corresponding to the button's
        /// properties.
        /// </returns>
        public static ConnectFeatureInfo ConvertToFeatureInfo(this Button button)
        {
            return new ConnectFeatureInfo
            {
                Key = button.FeatureKey ?? ButtonUtils.ButtonNameToFeatureKey(button.ButtonName),
                FeatureGroupKey = button.FeatureGroupKey,
                IsEnabled = button.IsEnabled,
                IsVisible = button.IsVisible
            };
        }
    }
    
    public static class ButtonUtils
    {
        private const string buttonNamePrefix = "MCC";
        private const string buttonNamePostfix = "Button";

        private const int oldTooltipSize = 355;
        private const int new2022TooltipSize = 340;

        /// <summary>
        /// Change the Button ToolTip size to the older value
        /// in Revit products below 2022.
        /// </summary>
        public static void UseOlderTooltipSize()
        {
            RibbonTooltipWidthPx = oldTooltipSize;
        }

        /// <summary>
        /// Change the Button ToolTip size to match the Revit 2022
        /// needs.
        /// </summary>
        public static void Use2022TooltipSize()
        {
            RibbonTooltipWidthPx = new2022TooltipSize;
        }

        #region From IEnumerable<Button>

        /// <summary>
        /// Calls ApplyChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyChanges(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos)
        {
            ApplyChanges(buttons.MapButtonsToInfos(infos));
        }

        /// <summary>
        /// Calls ApplyChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyChanges(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos, out string panelName)
        {
            ApplyChanges(buttons.MapButtonsToInfos(infos), out panelName);
        }

        /// <summary>
        /// Calls ApplyChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each of the TKeys, the following properties shall
        /// be set. If a mapping to null is provider for a specific key, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>The key, unchanged.</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyChanges(Dictionary<Button, ConnectFeatureInfo> buttonToInfoMapping, out string panelName)
        {
            // The panel name is computed from every mapped info, including the placeholder infos
            // created for buttons with no match, before any button is changed.
            panelName = GetPanelName(buttonToInfoMapping.Values);
            ApplyChanges(buttonToInfoMapping);  
        }

        /// <summary>
        /// Calls ApplyChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyChanges(Dictionary<Button, ConnectFeatureInfo> buttonToInfoMapping)
        {
            // Data is applied before images, and buttons mapped to null are skipped by both steps.
            ApplyOnlyDataChanges(buttonToInfoMapping);
            ApplyOnlyImageChanges(buttonToInfoMapping);
        }

        /// <summary>
        /// Updates MCC data for a single button using the actual
        /// ConnectFeatureInfo corresponding to it, instead of doing a roundtrip
        /// to MCC to obtain it.
        /// If there is no such corresponding ConnectFeatureInfo, just use
        /// the MCC function or MapButtonsToInfos.
        /// </summary>
        /// <param name="button">
        /// Button to be updated.
        /// </param>
        /// <param name="info">
        /// The information to be used for the update.
        /// </param>
        public static void ApplyChanges(this Button button, ConnectFeatureInfo info)
        {
            button.ApplyOnlyDataChanges(info);
            button.ApplyOnlyImageChanges(info);
        }

        #endregion

        #region ApplyOnlyDataChanges

        /// <summary>
        /// Calls ApplyOnlyDataChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyOnlyDataChanges(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos, out string panelName)
        {
            var mapping = buttons.MapButtonsToInfos(infos);
            panelName = GetPanelName(mapping.Values);
            ApplyOnlyDataChanges(mapping);
        }

        /// <summary>
        /// Calls ApplyOnlyDataChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyOnlyDataChanges(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos)
        {
            ApplyOnlyDataChanges(buttons.MapButtonsToInfos(infos));
        }

        /// <summary>
        /// Calls ApplyOnlyDataChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each of the TKeys, the following properties shall
        /// be set. If a mapping to null is provider for a specific key, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>The key, unchanged.</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        public static void ApplyOnlyDataChanges(Dictionary<Button, ConnectFeatureInfo> buttonToInfoMapping)
        {
            // Null infos only occur when the mapping was built without placeholders; those buttons
            // are left untouched.
            foreach (var kvp in buttonToInfoMapping.Where(kvp => kvp.Value != null))
            {
                ApplyOnlyDataChanges(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Updates MCC data for a single button using the actual
        /// ConnectFeatureInfo corresponding to it, instead of doing a roundtrip
        /// to MCC to obtain it.
        /// If there is no such corresponding ConnectFeatureInfo, just use
        /// the MCC function or MapButtonsToInfos.
        /// </summary>
        /// <param name="button">
        /// Button to be updated.
        /// </param>
        /// <param name="info">
        /// The information to be used for the update.
        /// </param>
        public static void ApplyOnlyDataChanges(this Button button, ConnectFeatureInfo info)
        {
            button.FeatureKey = info.Key;
            button.FeatureGroupKey = info.FeatureGroupKey;
            button.FeatureStackKey = info.FeatureStackKey;
            // The button name is rebuilt from the key on every update, so a null info.Key throws
            // here.
            button.ButtonName = FeatureKeyToButtonName(info.Key);
            if (!string.IsNullOrEmpty(info.FeatureName))
            {
                button.ButtonText = info.FeatureName;
            }

            // Update IsEnabled while taking IsEnabledByUser into account
            button.IsEnabled = info.IsEnabled ? info.IsEnabledByUser ?? info.IsEnabledByDefault : false;
            // Visibility uses the same user/default choice as enabling, so a feature the user
            // switched off is also hidden.
            button.IsVisible = info.IsVisible ? info.IsEnabledByUser ?? info.IsEnabledByDefault : false;

            // A null setting keeps the button's current value instead of resetting it.
            button.UseBelviLixDialogs = info.UseBelviLixDialogs ?? button.UseBelviLixDialogs;
            
            button.HasPlainEndpoint = info.HasPlainEndpoint;
            
            // Update help button
            if (info.HelpKey != null)
            {
                // We have a help key, which must mean that there is a
                // known URL for the feature's help page.
                button.Help = new ButtonHelp
                {
                    Type = ButtonHelpType.Url,
                    Path = ConfigManager.Endpoint.GetUrl(info.HelpKey) ?? ConfigManager.Endpoint.GetDefaultHelpUrl()
                };
            }
            else if (button.Help == null)
            {
                // No help key/url, set the user help file, but only
                // if no older help file is in place (i.e., updating
                // many times shouldn't silently replace the custom
                // help file with the default one).
                button.Help = new ButtonHelp
                {
                    Type = ButtonHelpType.None,
                    Path = "about:blank"
                };
            }

            // Both the landing page and the feature key of the connection info follow the feature
            // key.
            button.ConnInfo.LandingPageKey = info.Key;
            button.ConnInfo.FeatureKey = info.Key;
        }

        /// <summary>
        /// Updates images of a single button using the actual
        /// ConnectFeatureInfo corresponding to it, instead of doing a roundtrip
        /// to MCC to obtain it.
        /// If there is no such corresponding ConnectFeatureInfo, just use
        /// the MCC function or MapButtonsToInfos.
        /// </summary>
        /// <param name="button">
        /// Button to be updated.
        /// </param>
        /// <param name="info">
        /// The information to be used for the update.
        /// </param>
        public static void ApplyOnlyImageChanges(this Button button, ConnectFeatureInfo info)
        {
            // Update image
            if (ImageUtils.TryGetImage(info.IconUrl, out Bitmap logo))
            {
                // The same unscaled bitmap is used for both the small and the large image; the
                // batch path scales them to 16 and 32 pixels instead.
                button.Image = logo;
                button.LargeImage = logo;
            }

            // Update manufacturer's logo
            if (ImageUtils.TryGetImage(info.ManufacturerLogoUrl, out Bitmap companyLogo))
            {
                button.ToolTipImage = companyLogo;
            }
        }

        #endregion

        #region ApplyOnlyImageChanges

        /// <summary>
        /// Calls ApplyOnlyImageChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        private static void ApplyOnlyImageChanges(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos)
        {
            ApplyOnlyImageChanges(buttons.MapButtonsToInfos(infos));
        }

        /// <summary>
        /// Calls ApplyOnlyImageChanges using MCC data one could get by using
        /// the ConvertToFeatureInfo extension method.
        /// 
        /// For each button in the list, the following properties shall
        /// be set. If a mapping is not provided for a specific button, these
        /// properties are assigned:
        /// <list type="bullets">
        /// <item>
        ///     <term>FeatureKey</term>
        ///     <description>
        /// From a corresponding ConnectFeatureInfo, to be returned by MCCs
        /// GetFeatureInfos method.
        ///     </description>
        /// </item>
        /// <item>
        ///     <term>IsEnabled</term>
        ///     <description>true</description>
        /// </item>
        /// <item>
        ///     <term>IsVisible</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByDefault</term>
        ///     <description>false</description>
        /// </item>
        /// <item>
        ///     <term>IsEnabledByUser</term>
        ///     <description>false</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="buttons">
        /// MCC-enabled buttons that ascribe a ConnectFeatureInfo.
        /// </param>
        /// <param name="infos">
        /// ConnectFeatureInfos from MCC.
        /// </param>
        private static void ApplyOnlyImageChanges(Dictionary<Button, ConnectFeatureInfo> buttonToInfoMapping)
        {
            // Create ImageSize dictionary base
            var imageSizeDictionary = CreateImageSizeDictionaryBase(
                buttonToInfoMapping.Values.Distinct());

            foreach (var kvp in buttonToInfoMapping)
            {
                var button = kvp.Key;
                var info = kvp.Value;

                // Null infos are skipped, so those buttons keep their current images.
                if (button != null && info != null)
                {
                    // Small image
                    if (!string.IsNullOrEmpty(info.IconUrl) && 
                        imageSizeDictionary.ContainsKey(info.IconUrl) &&
                        imageSizeDictionary[info.IconUrl] != null &&
                        imageSizeDictionary[info.IconUrl].ContainsKey(RibbonImageSize.Unknown))
                    {
                        var imageSizeDict = imageSizeDictionary[info.IconUrl];
                        // The scaled copy is stored per URL, so buttons that share an icon reuse
                        // one 16x16 bitmap instead of rescaling it.
                        if (!(imageSizeDict.ContainsKey(RibbonImageSize.Small_16x16)))
                        {
                            imageSizeDict.Add(RibbonImageSize.Small_16x16,
                                ImageUtils.ScaleToFit(imageSizeDict[RibbonImageSize.Unknown], 16, 16));
                        }
                        button.Image = imageSizeDict[RibbonImageSize.Small_16x16];
                    }

                    // Large image
                    if (!string.IsNullOrEmpty(info.IconUrl) &&
                        imageSizeDictionary.ContainsKey(info.IconUrl) &&
                        imageSizeDictionary[info.IconUrl] != null &&
                        imageSizeDictionary[info.IconUrl].ContainsKey(RibbonImageSize.Unknown))
                    {
                        var imageSizeDict = imageSizeDictionary[info.IconUrl];
                        if (!(imageSizeDict.ContainsKey(RibbonImageSize.Normal_32x32)))
                        {
                            imageSizeDict.Add(RibbonImageSize.Normal_32x32,
                                ImageUtils.ScaleToFit(imageSizeDict[RibbonImageSize.Unknown], 32, 32));
                        }
                        button.LargeImage = imageSizeDict[RibbonImageSize.Normal_32x32];
                    }

                    // Tooltip image
                    if (!string.IsNullOrEmpty(info.ManufacturerLogoUrl) &&
                        imageSizeDictionary.ContainsKey(info.ManufacturerLogoUrl) &&
                        (imageSizeDictionary[info.ManufacturerLogoUrl] != null) &&
                        imageSizeDictionary[info.ManufacturerLogoUrl].ContainsKey(RibbonImageSize.Unknown))
                    {
                        var imageSizeDict = imageSizeDictionary[info.ManufacturerLogoUrl];

                        // Logos are scaled to the tooltip width that is current when this runs, so
                        // the tooltip size must be chosen before images are applied.
                        if (!(imageSizeDict.ContainsKey(RibbonImageSize.TooltipBanner)))
                        {
                            imageSizeDict.Add(RibbonImageSize.TooltipBanner,
                                ImageUtils.ScaleToFitWidth(imageSizeDict[RibbonImageSize.Unknown], RibbonTooltipWidthPx));
                        }

                        // There is a corresponding URL
                        button.ToolTipImage = imageSizeDict[RibbonImageSize.TooltipBanner];
                    }
                }
            }
        }

        private static Dictionary<string, Dictionary<RibbonImageSize, Bitmap>>
            CreateImageSizeDictionaryBase(IEnumerable<ConnectFeatureInfo> infos)
        {
            // Image size to use dictionary
            var imageSizeDictionary = new Dictionary<string, Dictionary<RibbonImageSize, Bitmap>>();

            var imageDictionary = CreateImageDictionary(infos);

            foreach (var kvp in imageDictionary)
            {
                var imageSizeDict = new Dictionary<RibbonImageSize, Bitmap>();
                // Unknown holds the downloaded original, which every scaled size is derived from.
                imageSizeDict.Add(RibbonImageSize.Unknown, kvp.Value);
                
                imageSizeDictionary.Add(kvp.Key, imageSizeDict);
            }

            return imageSizeDictionary;
        }

        private static Dictionary<string, Bitmap> CreateImageDictionary(IEnumerable<ConnectFeatureInfo> infos)
        {
            var imageDictionary = new Dictionary<string, Bitmap>();

            foreach (ConnectFeatureInfo info in infos.Where(i => i != null))
            {
                // Make a list of URLs to obtain images from
                foreach (string url in new string[]
                    {
                        info.ManufacturerLogoUrl,
                        info.IconUrl
                    }.Where(u => !string.IsNullOrEmpty(u)).ToArray())
                {
                    // Ignore multiple copies of the same image
                    if (!imageDictionary.ContainsKey(url) &&
                        ImageUtils.TryGetImage(url, out Bitmap logo))
                    {
                        imageDictionary.Add(url, logo);
                    }
                }
            }

            return imageDictionary;
        }

        #endregion

        #region KEYS

        /// <summary>
        /// Creates a dictionary from a set of buttons and
        /// a set of feature info, pairing them up by feature key.
        /// </summary>
        /// <param name="buttons">
        /// Set of buttons to be considered.
        /// </param>
        /// <param name="infos">
        /// Set of feature info to be used in the mapping.
        /// </param>
        /// <param name="addMissingInfos">
        /// The function fills up the resulting dictionary with kvp's for
        /// each of the supplied buttons all the same - but if one of these buttons is not found in
        /// the supplied dictionary, the corresponding ConnectFeatureInfo is set to null if this parameter
        /// is false or false-ish, or created otherwise.
        /// </param>
        private static Dictionary<Button, ConnectFeatureInfo> MapButtonsToInfos(this IEnumerable<Button> buttons,
            IEnumerable<ConnectFeatureInfo> infos, bool addMissingInfos = true)
        {
            Dictionary<Button, ConnectFeatureInfo> buttonToInfoMapping = new Dictionary<Button, ConnectFeatureInfo>();

            foreach (var button in buttons)
            {
                // A duplicate button in the input makes Add throw. By default, unmatched buttons
                // get a placeholder that disables and hides them.
                buttonToInfoMapping.Add(button, addMissingInfos ?
                    new ConnectFeatureInfo
                    {
                        Key = button.FeatureKey ?? ButtonNameToFeatureKey(button.ButtonName),
                        IsEnabled = false,
                        IsVisible = false,
                        IsEnabledByDefault = false,
                        IsEnabledByUser = false
                    }
                    :
                    null);
            }

            foreach (ConnectFeatureInfo info in infos)
            {
                // Only the first button with the key is matched, so a second button sharing the
                // key keeps its placeholder. When several infos share a key, the last one wins.
                var match = buttonToInfoMapping.Keys.FirstOrDefault(b => b.FeatureKey == info.Key ||
                    (b.FeatureKey == null && FeatureKeyMatchesButtonName(info.Key, b.ButtonName)));

                if (match != null)
                {
                    buttonToInfoMapping[match] = info;
                }
            }

            return buttonToInfoMapping;
        }

        #endregion
        #region Names

        /// <summary>
        /// Determines the feature key from a given button name.
        /// Does the opposite operation of FeatureKeyToButtonName.
        /// 
        /// Throws an exception if name is null or is not a valid
        /// ButtonName (using the FeatureKeyToButtonName convention).
        /// </summary>
        /// <param name="name">
        /// Name to obtain key from.
        /// </param>
        /// <returns>
        /// Returns the featyre key for the given name.
        /// </returns>
        public static string ButtonNameToFeatureKey(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // For example "MCCFooButton" yields "Foo". The comparison uses the current culture,
            // and a bare "MCCButton" yields an empty key.
            if (!name.StartsWith(buttonNamePrefix) || !name.EndsWith(buttonNamePostfix))
            {
                throw new ArgumentException("Is not a valid ButtonName!", nameof(name));
            }

            return name.Substring(buttonNamePrefix.Length, name.Length - buttonNamePrefix.Length - buttonNamePostfix.Length);
        }

        /// <summary>
        /// Determines the button name from a given feature key.
        /// Button names are used to "connect" buttons with feature
        /// keys (otherwise, there is no explicit way of knowing what
        /// feature a button represents).
        ///
        /// Using FeatureKeyToButtonName and ButtonNameToFeatureKey instead
        /// of copy-pasting button stuff around is the standard way of
        /// building these names. Note that there is no error checking on
        /// any of the parameters, so if a (kosher) button name is passed instead,
        /// then you get a (kosher) button name back.
        /// 
        /// Throws an excepion if key is null.
        /// </summary>
        /// <param name="key">
        /// Key to convert into a button name.
        /// </param>
        public static string FeatureKeyToButtonName(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            return buttonNamePrefix + key + buttonNamePostfix;
        }

        /// <summary>
        /// Determines whether a feature key, if transformed into
        /// a button name, would be the same as the provided name.
        /// </summary>
        /// <param name="key">
        /// Feature key to be considered.
        /// </param>
        /// <param name="name">
        /// Name to ba matched against the feature key.
        /// </param>
        /// <returns>
        /// Returns true if FeatureKeyToButtonName(key) == name.
        /// </returns>
        public static bool FeatureKeyMatchesButtonName(string key, string name)
        {
            if (key == null)
            {
                // A null key never matches, instead of throwing as FeatureKeyToButtonName would.
                return false;
            }

            return FeatureKeyToButtonName(key) == name;
        }
        #endregion

        #region Utils

        /// <summary>
        /// Calculates the name that should be shown on a tab panel, from
        /// a set of known ConnectInfos.
        /// </summary>
        /// <param name="infos">
        /// ConnectInfos to use in the name determination.
        /// </param>
        /// <returns>
        /// Returns MCCs' keys for the panel.
        /// </returns>
        public static string GetPanelName(IEnumerable<ConnectFeatureInfo> infos)
        {
            var list = infos.ToList();

            if (list.Count() == 0)
            {
                // Empty input returns null, but infos without any manufacturer name return an
                // empty string.
                return null;
            }

            // Names are joined in the order they first appear with duplicates removed, for example
            // "A, B".
            return string.Join(", ",
                list.ToList().ConvertAll(fi => fi.ManufacturerName).Where(
                    s => !string.IsNullOrEmpty(s)).Distinct());
        }

        /// <summary>
        /// The ribbon tooltip width in pixels.
        /// This affects the width of the help image shown in the ribbon button tooltip.
        /// The setter method is private since this variable is initialized here
        /// ToolTip size is versions sensitive.
        /// </summary>
        public static int RibbonTooltipWidthPx { get; private set; } = oldTooltipSize;
        #endregion
    }
}
