using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenroTo.Utils;
using RenroTo.Models.OverridedMagiQpd;

namespace RenroTo.Models
{
    /// <summary>
    /// Builds element templates: a new element of a class with the attributes every element starts with.
    /// </summary>
    public class BaseElementFactory
    {
        /// <summary> The attributes every element of the database has, with their value types. </summary>
        private static readonly (short Id, Type Type)[] LightTemplateAttributes =
        {
            (aid.ProductCodeALL, typeof(string)),
            (aid.ProductName, typeof(string)),
            (aid.DescriptionDefault, typeof(string)),
            (aid.GroupID, typeof(long)),
            (aid.VersionID, typeof(string)),
            (aid.Model, typeof(string)),
            (aid.QModelParams, typeof(string)),
            (aid.Manufacturer, typeof(string)),
            (aid.ExcludeApplication, typeof(string)),
            (aid.qpdElectConnDimData, typeof(object)),
        };

        /// <summary>
        /// Sets the class of the element and adds the attributes every element has (those it does not have yet),
        /// an empty description for every language and a (not used) web link for every market area.
        /// </summary>
        protected void AddBaseElementLightTemplate(uint classId, BaseElement element)
        {
            element.ClassID = classId;
            element.ClassName = ecid.GetClassName(classId);
            foreach (var (id, type) in LightTemplateAttributes)
            {
                element.AddAttribute(id, type, eaid.GetMCName(id), string.Empty);
            }
            foreach (var localization in CommonUtils.GetAllLocalizations())
            {
                var culture = CultureInfo.GetCultureInfo(localization.CultureName);
                if (!element.LocalizedDescriptions.Exists(d => d.LanguageCodeShort == localization.DescriptionAttributeId))
                {
                    element.LocalizedDescriptions.Add(new LocalizedDescription { LanguageCodeShort = localization.DescriptionAttributeId, Language = culture.EnglishName });
                }
                if (!element.MarketAreaWebLinks.Exists(w => w.MarketAreaWeblinkShort == localization.WebLinkAttributeId))
                {
                    element.MarketAreaWebLinks.Add(new MarketAreaWebLink
                    {
                        MarketAreaWeblinkShort = localization.WebLinkAttributeId,
                        MarketAreaWeblinkString = eaid.GetMCName(localization.WebLinkAttributeId),
                        MarketAreaCodeShort = localization.ProductCodeAttributeId,
                        MarketAreaCodeString = localization.CountryCode,
                        Country = new RegionInfo(localization.CultureName).EnglishName,
                        Code = localization.CountryCode
                    });
                }
            }
        }

        /// <summary>
        /// Adds the attributes the table gives the element's model and the models it derives from (those it does not
        /// have yet), with their value types.
        /// </summary>
        protected static void AddModelAttributes(BaseElement element, Dictionary<Type, (short Id, Type Type)[]> attributesByModel)
        {
            foreach (var (id, type) in attributesByModel.Where(model => model.Key.IsInstanceOfType(element)).SelectMany(model => model.Value))
            {
                element.AddAttribute(id, type, eaid.GetMCName(id), string.Empty);
            }
        }
    }
}
