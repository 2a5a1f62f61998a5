using System.Collections.Generic;
using RenroTo.Models;

namespace MCDatabaseExcelTransferManager.TransferModels
{
    /// <summary>
    /// The changes of a product, with the changes of its variants.
    /// </summary>
    public class ProductChangesModel : BaseElementChangesModel
    {
        public ProductChangesModel(BaseElement baseElement, Dictionary<string, int> changedAttributes, int baseElementExcelRow)
            : base(baseElement, changedAttributes, baseElementExcelRow)
        {
        }

        public List<BaseElementChangesModel> VariantChangesModels { get; } = new List<BaseElementChangesModel>();
    }
}
