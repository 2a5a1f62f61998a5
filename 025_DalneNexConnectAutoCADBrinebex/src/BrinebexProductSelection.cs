using DalneNex.Connect.Common.Data;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// The catalogue selection of a Brinebex unit: the provision request (spacing, thickness, series, pipes, the unit
    /// to show) is the data sent with the browse.
    /// </summary>
    public class BrinebexProductSelection : ProductSelection
    {
        public BrinebexProductSelection(ApplicationSettings settings, ConnectFeatureInfo feature)
            : base(settings, feature)
        {
        }

        public ProvisionRequest ProvisionRequest { get; set; }

        public override bool Initialize(params object[] parameters)
        {
            bool result = base.Initialize(parameters);
            if (result)
            {
                OperationData = ProvisionRequest;
            }

            return result;
        }
    }
}
