using System.Collections.Generic;
using BelviLix.AutoDesign.Math.Interfaces.Models;

namespace BelviLix.AutoDesign.Domain.UFH.Proprietary.Interfaces
{
    /// <summary>
    /// Object editing offered to a viewer: move, rotate, resize and add objects of the current environment.
    /// </summary>
    public interface ISimulatorMethods
    {
        IVector3<double> GetObjectPosition(int objID);
        void SetObjectPosition(int objID, IVector3<double> p);
        void RotateObject(int objID, float angle);
        void ResizeObject(int objID, float dSx, float dSy);
        int? FindClosestObject(IVector3<double> p);
        void Update(int objID);
        void AddObstacle(float[] position, float[] size, float rotation);
        void ScaleRoom();
        List<string> GetPatternTypes();
    }
}
