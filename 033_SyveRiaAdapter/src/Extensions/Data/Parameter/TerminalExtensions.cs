/*
 * Converts a terminal into a legacy Radiator. The terminal's geometry goes through
 * GetSizeAndOffset to give the radiator's box size and centre. The first supply and first return
 * connection points become its two connections. Rotation is fixed at zero.
 */
using MathNet.Spatial.Euclidean;

using SyveRia.Models.Geometry;

using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;
using BelviLix.AutoDesign.Models.Interfaces.Data.Result;
using BelviLix.AutoDesign.Models.Extensions.Enums;

using SyveRia.Adapter.Extensions.Legacy;
using SyveRia.Adapter.Extensions.MAD;
using SyveRia.Adapter.Extensions.MAD.Data.Parameter;

using RadiatorConnections.BL.Models;


namespace SyveRia.Adapter.Extensions.Data.Parameter;

public static class TerminalExtensions
{
    public static Radiator ToLegacyRadiator(this ITerminal terminal)
    {
        (Point3<double> size, Point3<double> offset) = terminal.Geometry.GetSizeAndOffset();

        // FirstOrDefault gives null when the terminal has no point of that kind, and that null is
        // passed on to ToLegacyConnection unchanged.
        IConnectionPoint supplyConnectionPoint = terminal.ConnectionPoints.FirstOrDefault((cp) => cp.Type.IsSupply());
        IConnectionPoint returnConnectionPoint = terminal.ConnectionPoints.FirstOrDefault((cp) => cp.Type.IsReturn());

        var radiator = new Radiator();
        // An Id that does not parse as a GUID gets a new random GUID, so such a terminal gets a
        // different Id on each conversion. The raw Id is kept in UserCode either way.
        radiator.Id = Guid.TryParse(terminal.Id, out var guid) ? guid : Guid.NewGuid();
        radiator.UserCode = terminal.Id;
        radiator.Description = terminal.Description;
        radiator.Size = size.ToPoint3D();
        // The centre is the min corner plus half the size. For example, offset (0, 0, 0.1) and
        // size (2, 0.5, 0.6) give (1, 0.25, 0.4).
        radiator.CenterPosition = new Point3D(offset.X + size.X / 2,
                                              offset.Y + size.Y / 2,
                                              offset.Z + size.Z / 2);

        radiator.SupplyConnection = supplyConnectionPoint.ToLegacyConnection();
        radiator.ReturnConnection = returnConnectionPoint.ToLegacyConnection();

        radiator.RotationAngleDeg = 0;

        return radiator;
    }
}
