using System;
using RenriRix.Data;

namespace RenriRix.Events
{
    /// <summary>
    /// The multi-insert asks the host to insert one product. The first listener sets <see cref="Handled"/>.
    /// </summary>
    public class InsertRequestedEventArgs : EventArgs
    {
        public InsertRequestedEventArgs(ProductData productData)
        {
            ProductData = productData;
        }

        public ProductData ProductData { get; }

        public bool Handled { get; set; }
    }
}
