using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BelviLix.AutoDesign.Models.Interfaces;
using BelviLix.AutoDesign.Models.Interfaces.Data.Parameter;

namespace BelviLix.AutoDesign.Models.Data.Parameter
{
    /// <summary>
    /// Rooms and obstacles are required, terminals optional; obstacles can be swapped through
    /// SetNewValueOf.
    /// </summary>
    [DataContract(Namespace = "")]
    public class Space : ISpace, IModifiableFor<IEnumerable<IObstacle>>
    {
        [DataMember(EmitDefaultValue = true, IsRequired = false)]
        public double ColdAreaWidth { get; set; }

        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<Room> Rooms { get; set; }

        [IgnoreDataMember]
        IEnumerable<IRoom> ISpace.Rooms => Rooms;

        [DataMember(EmitDefaultValue = false, IsRequired = true)]
        public List<Obstacle> Obstacles { get; set; }

        [IgnoreDataMember]
        IEnumerable<IObstacle> ISpace.Obstacles => Obstacles;

        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public List<Terminal> Terminals { get; set; }

        [IgnoreDataMember]
        IEnumerable<ITerminal> ISpace.Terminals => Terminals;

        /// <summary>
        /// Replaces the obstacle list in place and returns false on any failure rather than
        /// throwing.
        /// </summary>
        public bool SetNewValueOf(IEnumerable<IObstacle> obstacles)
        {
            try
            {
                // The new items are read before the list is cleared, as they may be a query over
                // it. Clearing keeps the existing list instance, so anyone holding a reference to
                // it sees the new contents.
                var newObstacles = obstacles.Cast<Obstacle>().ToList();
                this.Obstacles?.Clear();
                if (this.Obstacles == null)
                {
                    this.Obstacles = new List<Obstacle>();
                }

                // Every item must be an Obstacle; a null argument or another IObstacle type
                // throws, is caught, and yields false, leaving the list as it was.
                Obstacles.AddRange(newObstacles);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
