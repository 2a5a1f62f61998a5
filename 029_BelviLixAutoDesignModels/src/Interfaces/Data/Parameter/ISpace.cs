/*
 * Contents of a space to route in: its rooms, obstacles and terminals, and a cold area width.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Models.Interfaces.Data.Parameter
{
    public interface ISpace
    {
        double ColdAreaWidth { get; }

        IEnumerable<IRoom> Rooms { get; }

        IEnumerable<IObstacle> Obstacles { get; }

        IEnumerable<ITerminal> Terminals { get; }
    }
}
