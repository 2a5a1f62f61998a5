/*
 * Groups one environment's identifier with its room and that room's obstacles.
 */
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Models
{
    public class EnvironmentObjectCollection
    {
        public string EnvironmentId { get; set; }
        public Space Room { get; set; }
        public List<Obstacle> Obstacles { get; set; }
    }
}
