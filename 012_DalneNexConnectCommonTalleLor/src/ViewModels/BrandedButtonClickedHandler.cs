/*
 * Handler signature for a branded button click, receiving the chosen feature's data.
 */
using DalneNex.Connect.Common.TalleLor.Data;

namespace DalneNex.Connect.Common.TalleLor.ViewModels;

public delegate void BrandedButtonClickedHandler(object sender, BrandedSearchInvokeEventArgs args);
