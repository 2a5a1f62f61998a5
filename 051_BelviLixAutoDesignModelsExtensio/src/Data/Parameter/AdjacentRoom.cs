/*
 * Holds a neighbouring room's index, its distance, and both rooms' closest edge indices.
 */
namespace BelviLix.AutoDesign.Models.Extensions.Data.Parameter
{
    public class AdjacentRoom{
        public int idx;
        public double distance;
        public int roomClosestEdgeIndex;
        public int AdjacentRoomClosestEdgeIndex;

        public AdjacentRoom(){
        }
    }
}
