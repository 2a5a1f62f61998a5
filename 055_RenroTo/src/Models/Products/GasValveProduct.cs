namespace RenroTo.Models.Products
{
    using log4net;
    using RenroTo.Models;
    using RenroTo.Models.OverridedMagiQpd;
    using RenroTo.QbaseHandlers;
    using System;
    using System.Collections.Generic;
    using static System.Net.Mime.MediaTypeNames;

    /// <summary>
    ///  A product class for Gas Valve (inherits PipingProduct).
    /// </summary>
    public class GasValveProduct : PipingProduct
    {
        /// <summary>
        ///  Product update mandatory to refresh the product after write operation.
        /// </summary>
        /// <param name="updateVersion">Update version.</param>
        public override void ProductUpdateBeforeSave(bool updateVersion = true)
        {
            // Step 1: Update Qmodel Params from Dimensions.
            // Step 2: Call base method to refresh product
            UpdateQmodelParamsFromDimensions();
            base.ProductUpdateBeforeSave(updateVersion);
        }

        /// <summary>
        ///  A method to hold any product specific initialization logic on creation of product.
        /// </summary>
        /// <param name="isCreatedByTemplate">is created by template.</param>
        /// <param name="qbaseController">Qbase Controller.</param>
        public override void ProductSpecificInitializationOnCreate(bool isCreatedByTemplate, QbaseController qbaseController)
        {
            base.ProductSpecificInitializationOnCreate(isCreatedByTemplate, qbaseController);
        }

        /// <summary>
        ///  Applies specific application excludes manipulations for current class
        /// </summary>
        /// <param name="exclude">Exclude string to be applied if requested.</param>
        public override void HandleExcludeApplication(string exclude = "")
        {
            // Step 1: If exclude is not null, call base method with exclude parameter.
            // Step 2: If exclude is null, call base method with default exclude parameters.
            if (exclude.Equals(string.Empty))
            {
                // An empty exclude string falls back to "MC,MRV192"; any other value is passed
                // through unchanged, and null throws on Equals.
                base.HandleExcludeApplication("MC,MRV192");
                return;
            }

            base.HandleExcludeApplication(exclude);
        }

        /// <summary>
        /// Clone Current Product.
        /// </summary>
        /// <param name="selectedAttributes">Attributes to be copied [Default is NULL for All].</param>
        /// <param name="cloneClassID">Target class ID.</param>
        /// <param name="selectedDatasets">Datasets to copied [Default is NULL for All].</param>
        /// <returns>A new Product Instance with selected Attributes and DatsetFilter.</returns>
        public override Product Clone<T>(Dictionary<string, ProductAttribute> selectedAttributes = null, uint? cloneClassID = null, List<Dataset> selectedDatasets = null)
        {
            // cloneClassID is ignored and null is always passed, so the clone keeps whatever class
            // the base Clone chooses when no ID is given.
            return base.Clone<GasValveProduct>(selectedAttributes, null, selectedDatasets);
        }
    }
}
