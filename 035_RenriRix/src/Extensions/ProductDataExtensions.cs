using RenroTo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using RenriRix.Attributes;
using RenriRix.Data;
using RenriRix.Data.PartnerApi;
using RenriRix.Enums;
using RenriRix.Handlers;
using RenriRix.Utils.QPD;
using MagiQpdSrv;

namespace RenriRix.Extensions
{
    /// <summary>
    /// Extensions for the ProductData class.
    /// </summary>
    public static class ProductDataExtensions
    {
        /// <summary>
        /// Try to synchronize the ClassID and PartClassID (and ClassName/PartClassName) of the ProductData object.
        /// </summary>
        public static bool TrySyncClassIdAndPartClassId(this ProductData productData)
        {
            try
            {
                productData.SyncClassIdAndPartClassIdNameAndValue();
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Synchronizes the ClassID and PartClassID (and ClassName/PartClassName) of the ProductData object.
        /// This method does not directly throw exceptions, but they may be thrown by the called methods.
        /// </summary>
        public static void SyncClassIdAndPartClassIdNameAndValue(this ProductData productData)
        {
            // sync ClassID and ClassName
            productData.SyncClassIdNameAndValue(out bool hasClassId);

            // sync PartClassID and PartClassName
            productData.SyncPartClassIdNameAndValue(out bool hasPartClassId);

            // for cross check and correlation
            if (hasClassId && !hasPartClassId)
            {
                // Only reached when ClassID is set but PartClassID is still zero, so the QPD class
                // id is the single source for the part class id.
                productData.PartClassID = (uint)MagiQpdSrv.QpdSrv.qpdClassIdToPcId(productData.ClassID);
                // Re-sync so PartClassName gets filled and hasPartClassId reflects whether the
                // conversion gave a non-zero id.
                productData.SyncPartClassIdNameAndValue(out hasPartClassId);
            }
            
            if (!hasClassId && hasPartClassId)
            {
                // Mirror case: the part class id is the only source, so the QPD class id is
                // derived from it and its name filled afterwards.
                productData.ClassID = MagiQpdSrv.QpdSrv.pcIdToQpdClassId((partClassId)productData.PartClassID);
                productData.SyncClassIdNameAndValue(out hasClassId);
            }

            // When both ids came from the caller, or one was derived above, they must convert into
            // each other both ways.
            if (hasClassId && hasPartClassId)
            {
                // get corresponding partClassId and classId for productData.ClassId and productData.PartClassId
                uint convertedPartClassId = (uint)MagiQpdSrv.QpdSrv.qpdClassIdToPcId(productData.ClassID);
                uint convertedClassId = MagiQpdSrv.QpdSrv.pcIdToQpdClassId((partClassId)productData.PartClassID);

                // ensure that classId and partClassId correlate
                if (productData.PartClassID != convertedPartClassId || productData.ClassID != convertedClassId)
                {
                    // Callers reach this through TrySyncClassIdAndPartClassId, which logs it and
                    // returns false.
                    throw new ArgumentException($"QPD cid to pcid and vice versa conversion mismatch: cid='{productData.ClassID}' doesn't correlate to pcid='{productData.PartClassID}'.");
                }
            }
        }

        /// <summary>
        /// Synchronizes the ClassID and ClassName of the ProductData object.
        /// This method does not directly throw exceptions, but they may be thrown by the called methods.
        /// </summary>
        private static void SyncClassIdNameAndValue(this ProductData productData, out bool hasClassId)
        {
            // Zero counts as "no class id"; a name is only looked up when the id is zero.
            hasClassId = productData.ClassID != 0;
            if (!hasClassId && !string.IsNullOrEmpty(productData.ClassName))
            {
                // The lookup may give zero for an unknown name, and then hasClassId stays false.
                productData.ClassID = ecid.GetClassID(productData.ClassName);
                hasClassId = productData.ClassID != 0;
            }
            if (hasClassId && string.IsNullOrEmpty(productData.ClassName))
            {
                productData.ClassName = ecid.GetClassName(productData.ClassID);
            }
        }

        /// <summary>
        /// Synchronizes the PartClassID and PartClassName of the ProductData object.
        /// This method does not directly throw exceptions, but they may be thrown by the called methods.
        /// </summary>
        private static void SyncPartClassIdNameAndValue(this ProductData productData, out bool hasPartClassId)
        {
            hasPartClassId = productData.PartClassID != 0;
            if (!hasPartClassId && !string.IsNullOrEmpty(productData.PartClassName))
            {
                // A name that is not a partClassId member leaves PartClassID at zero and
                // hasPartClassId false.
                if (Enum.TryParse(productData.PartClassName, out partClassId partClassVal))
                {
                    productData.PartClassID = (uint)partClassVal;
                    hasPartClassId = productData.PartClassID != 0;
                }
            }
            if (hasPartClassId && string.IsNullOrEmpty(productData.PartClassName))
            {
                // Enum.ToString gives the digits themselves for a value with no defined member,
                // for example "9999".
                productData.PartClassName = ((partClassId)productData.PartClassID).ToString();
                // An all-digit name means the value has no member, so no name is stored.
                if (Regex.IsMatch(productData.PartClassName, @"^\d+$"))
                {
                    // unknown PartClassID value does not have a name
                    productData.PartClassName = null;
                }
            }
        }

        /// <summary>
        /// Get the QPD insert type from the ProductData.
        /// </summary>
        public static InsertType GetInsertType(this ProductData productData)
        {
            // Any non-empty variant code makes this a variant insert; otherwise the whole family
            // is inserted.
            if (!string.IsNullOrEmpty(productData.VariantCode))
            {
                return InsertType.QpdVariant;
            }
            return InsertType.QpdFamily;
        }

        #region cloud data methods

        /// <summary>
        /// To know whether the cloud provided a value for any of the (product-specific) properties when getProductData was called.
        /// This only applies to product data retrieved from the Cloud. It can't be true for product data retrieved locally.
        /// </summary>
        public static bool IsMissingProductCloudData(this ProductData productData)
        {
            return productData.IsMissingCloudData(CloudDataType.Product);
        }

        /// <summary>
        /// To know whether the cloud provided a value for any of the (variant-specific) properties when getProductData was called.
        /// This only applies to product data retrieved from the Cloud. It can't be true for product data retrieved locally.
        /// </summary>
        public static bool IsMissingVariantCloudData(this ProductData productData)
        {
            return productData.IsMissingCloudData(CloudDataType.Variant);
        }

        /// <summary>
        /// To know whether the cloud provided a value for any of the cloud properties when getProductData was called.
        /// This only applies to product data retrieved from the Cloud. It can't be true for product data retrieved locally.
        /// </summary>
        private static bool IsMissingCloudData(this ProductData productData, CloudDataType type)
        {
            if (productData == null)
            {
                throw new ArgumentNullException(nameof(productData));
            }

            var cloudDataProperties = type switch
            {
                CloudDataType.Variant => VariantCloudDataProperties,
                CloudDataType.Product => ProductCloudDataProperties,
                CloudDataType.Both => CloudDataProperties,
                _ => throw new ArgumentOutOfRangeException(nameof(type)),
            };
            // One null property, or one empty string property, is enough to count the data as
            // missing; other value types never count as missing.
            foreach (var property in cloudDataProperties)
            {
                var value = property.GetValue(productData);
                if (value == null)
                {
                    return true;
                }
                if (value is string stringValue && string.IsNullOrEmpty(stringValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One lock guards all three lazily built lists so they are always built together.
        /// </summary>
        private static readonly Lock InitCloudDataPropertiesListsLock = new();

        private static List<PropertyInfo> CloudDataProperties
        {
            get
            {
                // Lock is re-entrant for its owning thread, so InitCloudDataPropertiesLists can
                // enter it again while this scope is held.
                using (InitCloudDataPropertiesListsLock.EnterScope())
                {
                    if (_CloudDataProperties == null)
                    {
                        InitCloudDataPropertiesLists();
                    }
                }
                return _CloudDataProperties;
            }
        }
        private static List<PropertyInfo> _CloudDataProperties;

        private static List<PropertyInfo> ProductCloudDataProperties
        {
            get
            {
                using (InitCloudDataPropertiesListsLock.EnterScope())
                {
                    if (_ProductCloudDataProperties == null)
                    {
                        InitCloudDataPropertiesLists();
                    }
                }
                return _ProductCloudDataProperties;
            }
        }
        private static List<PropertyInfo> _ProductCloudDataProperties;

        private static List<PropertyInfo> VariantCloudDataProperties
        {
            get
            {
                using (InitCloudDataPropertiesListsLock.EnterScope())
                {
                    if (_VariantCloudDataProperties == null)
                    {
                        InitCloudDataPropertiesLists();
                    }
                }
                return _VariantCloudDataProperties;
            }
        }
        private static List<PropertyInfo> _VariantCloudDataProperties;

        /// <summary>
        /// Initializes the cloud data properties lists.
        /// </summary>
        private static void InitCloudDataPropertiesLists()
        {
            // Builds all three lists in one pass, so whichever getter runs first also fills the
            // other two.
            using (InitCloudDataPropertiesListsLock.EnterScope())
            {
                _ProductCloudDataProperties = [];
                _VariantCloudDataProperties = [];
                foreach (var property in typeof(ProductData).GetProperties())
                {
                    if (property?.CustomAttributes != null && property.CustomAttributes.Any())
                    {
                        var attribute = property.GetCustomAttribute<CloudDataAttribute>();
                        if (attribute != null)
                        {
                            // A property marked for both product and variant lands in both lists
                            // and therefore twice in the combined list.
                            if (attribute.IsForProduct)
                            {
                                _ProductCloudDataProperties.Add(property);
                            }
                            if (attribute.IsForVariant)
                            {
                                _VariantCloudDataProperties.Add(property);
                            }
                        }
                    }
                }
                // Filled last; the combined list is the product list followed by the variant list.
                _CloudDataProperties = [];
                _CloudDataProperties.AddRange(_ProductCloudDataProperties);
                _CloudDataProperties.AddRange(_VariantCloudDataProperties);
            }
        }

        /// <summary>
        /// If onlyMissingValues is true (which is default) this method fills product property values from the cloudData object only if the value is missing.
        /// If onlyMissingValues is false it always fills product property values from the cloudData object, if the cloudData contains a value.
        /// The product reference GUID is compared with the reference GUID of the cloudData object.
        /// </summary>
        /// <exception cref="ArgumentNullException">If productData or cloudData is null</exception>
        /// <exception cref="ArgumentException">If the reference GUIDs don't match</exception>
        public static void FillCloudData(this ProductData productData, GetProductDataProduct cloudData, bool onlyMissingValues = true)
        {
            if (productData == null)
            {
                throw new ArgumentNullException(nameof(productData));
            }
            if (cloudData == null)
            {
                throw new ArgumentNullException(nameof(cloudData));
            }
            // Dashes are removed and letters upper-cased so that formatting differences do not
            // break the comparison, e.g. "ab-12" and "AB12" match.
            string productRefGuid = productData.ProductReference.Replace("-", "").ToUpper();
            string variantRefGuid = (productData.VariantReference ?? string.Empty).Replace("-", "").ToUpper();
            var cloudDataRefGuid = cloudData.ReferenceGuid.Replace("-", "").ToUpper();
            if (productRefGuid != cloudDataRefGuid && variantRefGuid != cloudDataRefGuid)
            {
                throw new ArgumentException($"Reference GUIDs don't match ({productRefGuid} / {variantRefGuid} vs {cloudDataRefGuid})!");
            }

            List<PropertyInfo> cloudDataProperties = null;

            if (productRefGuid == cloudDataRefGuid && variantRefGuid == cloudDataRefGuid)
            {
                // same product and variant reference guid, so use all cloud data
                cloudDataProperties = CloudDataProperties;
            }
            else if (productRefGuid == cloudDataRefGuid)
            {
                // product portion reference guid, so use product data only
                cloudDataProperties = ProductCloudDataProperties;
            }
            else if (variantRefGuid == cloudDataRefGuid)
            {
                // variant portion reference guid, so use variant data only
                cloudDataProperties = VariantCloudDataProperties;
            }

            if (cloudDataProperties != null)
            {
                foreach (var productProperty in cloudDataProperties)
                {
                    var cloudDataAttribute = productProperty.GetCustomAttribute<CloudDataAttribute>();
                    var cloudProperty = cloudDataAttribute.CloudProperty;
                    // Only an exact type match is allowed through; a cloud type derived from the
                    // product type causes an exception.
                    if (cloudProperty != productProperty.PropertyType && cloudProperty.PropertyType.IsSubclassOf(productProperty.PropertyType))
                    {
                        throw new ArgumentException($"Invalid type! Property types don't match ({productProperty.PropertyType.Name} vs {cloudProperty.PropertyType.Name}).");
                    }
                    var cloudDataPropertyValue = cloudProperty.GetValue(cloudData);
                    // A null cloud value never overwrites, even when onlyMissingValues is false.
                    if (cloudDataPropertyValue != null)
                    {
                        var productPropertyType = productProperty.PropertyType;
                        var productPropertyValue = productProperty.GetValue(productData);
                        bool isMissingValue = productPropertyValue == null ||
                            (productPropertyType == typeof(string) && string.IsNullOrEmpty(productPropertyValue as string));
                        if (!onlyMissingValues || isMissingValue)
                        {
                            // The name match is case-insensitive, so in a family insert any
                            // property whose name contains "variant" is left unchanged.
                            if (!productData.IsFamilyInsert || !productProperty.Name.ToLower().Contains(@"variant"))
                            {
                                // in case of variant properties, don't overwrite in a family insert
                                productProperty.SetValue(productData, cloudDataPropertyValue);
                            }
                        }
                    }
                }
            }
        }

        #endregion cloud data methods

        /// <summary>
        /// Marks a product as failed, if it has not already been completed (success or fail).
        /// Sets the product state to the appropriate failure state.
        /// </summary>
        /// <param name="productData">The product data to mark as failed.</param>
        /// <param name="localizedErrorMsg">An optional error message to displayed together with the localized failure messages.</param>
        public static bool TryMarkAsFailed(this ProductData productData, string localizedErrorMsg = null)
        {
            try
            {
                productData.MarkAsFailed(localizedErrorMsg);
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Marks a product as failed, if it has not already been completed (success or fail).
        /// Sets the product state to the appropriate failure state.
        /// </summary>
        /// <param name="productData">The product data to mark as failed.</param>
        /// <param name="localizedErrorMsg">An optional error message to displayed together with the localized failure messages.</param>
        public static void MarkAsFailed(this ProductData productData, string localizedErrorMsg = null)
        {
            // Completed states are final, so a later failure cannot overwrite a success or an
            // earlier failure.
            if (!productData.InsertState.IsCompleted())
            {
                productData.InsertState = productData.InsertState.ToFailedState();
                productData.InsertStateUserMessage = localizedErrorMsg;
            }
        }

        /// <summary>
        /// Marks a product as cancelled, if it has not already been completed (success or fail).
        /// Sets the product state to the appropriate cancellation state.
        /// </summary>
        /// <param name="productData">The product data to mark as cancelled.</param>
        public static bool TryMarkAsCancelled(this ProductData productData)
        {
            try
            {
                productData.MarkAsCancelled();
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Marks a product as cancelled, if it has not already been completed (success or fail).
        /// Sets the product state to the appropriate cancellation state.
        /// </summary>
        /// <param name="productData">The product data to mark as cancelled.</param>
        public static void MarkAsCancelled(this ProductData productData)
        {
            if (!productData.InsertState.IsCompleted())
            {
                // Kept because the cancel message depends on the stage the insert had reached
                // before it was cancelled.
                var previousState = productData.InsertState;
                productData.InsertState = productData.InsertState.ToCanceledState();
                productData.IsCancelled = true;
                // Must run after InsertState is changed, because the message is chosen from the
                // new state together with the old one.
                productData.SetCancelMessageAfterCancelStateIsSet(previousState);
            }
        }

        /// <summary>
        /// Sets the correct (product) data insert cancel message (localized).
        /// </summary>
        private static void SetCancelMessageAfterCancelStateIsSet(this ProductData productData, InsertState previousState)
        {
            // A cancelled download ends in DownloadFailed; the message says whether it stopped
            // before, during or after downloading.
            if (productData.InsertState == InsertState.DownloadFailed)
            {
                if (previousState == InsertState.NotStarted)
                {
                    productData.InsertStateUserMessage = Resources.InfoDownloadCancelledBefore;
                }
                else if (previousState is InsertState.Downloading or InsertState.Downloaded)
                {
                    productData.InsertStateUserMessage = Resources.InfoDownloadCancelledDuring;
                }
                else
                {
                    productData.InsertStateUserMessage = Resources.InfoDownloadCancelled;
                }
            }
            else if (productData.InsertState == InsertState.InsertFailed)
            {
                // A cancelled insert ends in InsertFailed; the message is chosen in the same way
                // from the previous state.
                if (previousState == InsertState.Finalized)
                {
                    productData.InsertStateUserMessage = Resources.InfoInsertCancelledBefore;
                }
                else if (previousState == InsertState.Inserting)
                {
                    productData.InsertStateUserMessage = Resources.InfoInsertCancelledDuring;
                }
                else
                {
                    productData.InsertStateUserMessage = Resources.InfoInsertCancelled;
                }
            }
        }

        public static string ToShortProductInfoString(this ProductData productData)
        {
            if (productData != null)
            {
                return $@"The productData properties: " +
                    $@"ProductID=""{productData.ProductID}"", " +
                    $@"ProductReference=""{productData.ProductReference}"", " +
                    $@"{nameof(ProductData.IsFamilyInsert)}={productData.IsFamilyInsert}, " +
                    $@"VariantID=""{productData.VariantID}"".";
            }
            return "Product 'productData' is null!";
        }

        public static ContentType GetContentType(this ProductData productData)
        {
            if (productData == null)
            {
                return ContentType.Unknown;
            }
            // Only an explicit true selects RFA; a null value falls through to the MRV and QPD
            // checks.
            if (productData.UseRfa is { } useRfa && useRfa)
            {
                return ContentType.RFA;
            }
            if (productData.HasMrvStream)
            {
                return ContentType.MRV;
            }
            // this is the QPD ClassID
            return ContentType.QPD;
        }

        /// <summary>
        /// Converts the ProductData to a DatasetEntry.
        /// Only filled properties are converted, others are null.
        /// </summary>
        public static DatasetEntry ToDatasetEntry(this ProductData productData)
        {
            if (productData == null)
            {
                return null;
            }

            var entry = new DatasetEntry
            {
                PartClassId = productData.PartClassID,
                ClassId = productData.ClassID,
                DeviceType = productData.DeviceType,
                ProductReference = productData.ProductReference,
                ProductId = productData.ProductID,
                ProductCode = productData.ProductCode,
                ProductCodeALL = productData.ProductCode,
                SizingMode = productData.SizingMode,
                VariantId = productData.VariantID,
                // successfully inserted variant ids (converts VariantIDs.State to a list of IDs)
                VariantIds = productData.VariantIDs?.Where(kvp => kvp.Value.IsSuccessful()).ToList().ConvertAll(kvp => kvp.Key)
            };
            entry.VersionId = productData.VersionID;
            entry.ManufacturerName = productData.ManufacturerName;
            entry.ManufacturerAbbreviation = productData.ManufacturerAbbr;
            entry.MarketAreas = productData.MarketAreas;
            return entry;
        }
    }
}
