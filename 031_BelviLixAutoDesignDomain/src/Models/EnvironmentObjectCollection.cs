/*
 * Plain settable container that groups an environment's ID with its room space and its obstacle
 * list.
 */
using BelviLix.AutoDesign.Domain.UFH;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.Models
{
    public class EnvironmentObjectCollection
    {
        public string EnvironmentId { get; set; }
        public Space Room { get; set; }
        public List<Obstacle> Obstacles { get; set; }
    }
}
