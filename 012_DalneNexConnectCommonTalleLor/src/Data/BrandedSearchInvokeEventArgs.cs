/*
 * Carries the feature a branded button was clicked for to the handlers.
 */
using System;
using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.Common.TalleLor.Data;

public class BrandedSearchInvokeEventArgs : EventArgs
{
    public ConnectFeatureInfo FeatureInfo { get; set; }
}
