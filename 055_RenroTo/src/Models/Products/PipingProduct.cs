/*
 * Gives piping products a test for whether the model's first two piping ports meet at a right
 * angle.
 */
using RenroTo.Utils;
using Qdraw;

namespace RenroTo.Models.Products
{
    public class PipingProduct : Product
    {
        protected bool IsPipeAngle90Degrees()
        {
            // The && stops before indexing when fewer than two points come back, so such a product
            // counts as not right-angled.
            return GetPipeConnections(out CQmdConnectionPoint[] connectionPointArray) && CommonUtils.GetPortOrientation(connectionPointArray[0], connectionPointArray[1]) == ConnectionPortOrientation.RightAngle;
        }

        protected bool GetPipeConnections(out CQmdConnectionPoint[] connectionPointArray)
        {
            connectionPointArray = GetConnectionPointsFromModel((short)ModelPortID.FirstPipingPort, (short)ModelPortID.SecondPipingPort);
            if (connectionPointArray == null || connectionPointArray.Length < 2)
                return false;
            return true;
        }
    }
}
