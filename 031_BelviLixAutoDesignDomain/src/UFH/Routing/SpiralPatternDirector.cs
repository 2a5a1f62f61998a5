/*
 * Accumulates a pattern directly: filled-boundary points and route points are appended to the
 * pattern's lists in call order, with route constraints created from the given options.
 */
using BelviLix.AutoDesign.Domain.UFH.Routing.Interfaces;
using BelviLix.AutoDesign.Math.Models;
using System.Collections.Generic;

namespace BelviLix.AutoDesign.Domain.UFH.Routing
{
    public class SpiralPatternDirector : IPatternDirector
    {
        public Pattern Pattern { get; private set; }
        public PatternRouteConstrains PatternRouteConstrains { get; }

        public SpiralPatternDirector(PatternOptions options)
        {
            Pattern = new Pattern();
            PatternRouteConstrains = new PatternRouteConstrains(options);
        }

        public void UpdateFilledBoundary(List<Vector3> boundaryPoints)
        {
            // Appends rather than replaces, so repeated calls extend one FilledArea list.
            Pattern.FilledArea.AddRange(boundaryPoints);
        }

        public void AddNewPatternSection(List<Vector3> patternPoints)
        {
            Pattern.Route.AddRange(patternPoints);
        }
    }
}
