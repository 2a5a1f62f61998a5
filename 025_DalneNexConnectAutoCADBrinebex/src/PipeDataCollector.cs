using BelviLix.Plugins.MagiCOM;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices.Core;
using DalneNex.Connect.AutoCAD.Brinebex.Model;
using System.Linq;
using System;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    /// <summary>
    /// Reads pipe geometry, size, material and identity through MagiCOM queries; a non-zero answer
    /// code means the query failed.
    /// </summary>
    public static class PipeDataCollector
    {
        /// <summary>
        /// Gets the pipe start and end point.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <returns>Returns true if the start and end point has been set.</returns>
        public static bool GetStartAndEndPoints(string handle, out Point3d startPoint, out Point3d endPoint)
        {
            // Initialize MagiCOM
            MagiCOM magiCOM = new MagiCOM();

            // Zeroed first so the out values are set even on early return.
            startPoint = new Point3d(default, default, default);
            endPoint = new Point3d(default, default, default);

            if (magiCOM.GetPartAttPoint(handle, "/Part/Connection[0]/Position/WCS", out var startX, out var startY, out var startZ) != 0)
            {
                return false;
            }

            var point = new Point3d(startX, startY, startZ);

            // The stored points are in world coordinates and are turned into the current UCS, the
            // frame the commands work in.
            startPoint = point.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.Inverse());

            if (magiCOM.GetPartAttPoint(handle, "/Part/Connection[1]/Position/WCS", out var endX, out var endY, out var endZ) != 0)
            {
                return false;
            }

            point = new Point3d(endX, endY, endZ);

            endPoint = point.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.Inverse());

            return true;
        }

        /// <summary>
        /// Gets the size of the pipe.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="nominalSize">The pipe size.</param>
        /// <returns>Returns true if the pipe size has been set.</returns>
        public static bool GetSize(string handle, out double nominalSize)
        {
            // Initialize MagiCOM
            MagiCOM magicom = new MagiCOM();

            nominalSize = 0;

            var answer = magicom.GetPartAtt(handle, "/part/Diameter", out var diameter);
            if (answer != 0)
            {
                return false;
            }

            // An empty diameter returns true with size 0.
            if (string.IsNullOrEmpty(diameter))
            {
                return true;
            }

            // Only the first word counts, rounded to an integer: "110 mm" gives 110.
            nominalSize = Convert.ToInt32(double.Parse(diameter.Split(' ')[0]));

            magicom.GetPartAtt(handle, "/Part/Serie/ID", out var serieId);

            magicom.GetPartAttDouble("0", "count(/project/piping/pipeserie)", out var pipeSeriesCount);
            int seriesCount = (int)pipeSeriesCount;
            // Any parse failure of the series data ends the search and returns false.
            try
            {
                for (int serieIndex = 0; serieIndex < seriesCount; serieIndex++)
                {
                    magicom.GetPartAtt("0", $"/project/piping/pipeserie[{serieIndex}]/ID", out var serieIdFromSerie);
                    if (serieIdFromSerie == serieId)
                    {
                        magicom.GetPartAtt("0", $"count(/project/piping/pipeserie[{serieIndex}]/size)", out var countString);
                        var sizesCount = int.Parse(countString);
                        for (int sizeIndex = 0; sizeIndex < sizesCount; ++sizeIndex)
                        {
                            magicom.GetPartAtt("0", $"/project/piping/pipeserie[{serieIndex}]/size[{sizeIndex}]/name", out var sizeNameField);
                            var sizeName = int.Parse(sizeNameField);
                            if (nominalSize == sizeName)
                            {
                                magicom.GetPartAttDouble("0", $"/project/piping/pipeserie[{serieIndex}]/size[{sizeIndex}]/dout", out var sizeVariable);
                                // The nominal size is replaced by the outer diameter of the
                                // matching size in the pipe series.
                                nominalSize = sizeVariable;
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Reached when no series or size matched; nominalSize then still holds the rounded
            // nominal value.
            return false;
        }

        /// <summary>
        /// Gets the material of the pipe.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Returns true if the pipe material has been set.</returns>
        public static bool GetMaterial(string handle, out string name)
        {
            // Initialize MagiCOM
            MagiCOM magicom = new MagiCOM();

            name = string.Empty;

            var answer = magicom.GetPartAtt(handle, "/Part/Serie/ID", out var serieId);
            if (answer != 0)
            {
                return false;
            }

            magicom.GetPartAttDouble("0", "count(/project/piping/pipeserie)", out var pipeSeriesCount);
            int seriesCount = (int)pipeSeriesCount;

            // Returns the material of the first series whose ID matches that of the pipe.
            for (int serieIndex = 0; serieIndex < seriesCount; serieIndex++)
            {
                magicom.GetPartAtt("0", $"/project/piping/pipeserie[{serieIndex}]/ID", out var serieIdFromSerie);
                if (serieIdFromSerie == serieId)
                {
                    magicom.GetPartAtt("0", $"/Project/Piping/PipeSerie[{serieIndex}]/Material", out var materialFromSerie);
                    name = materialFromSerie;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the ifc guid of the pipe.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="ifcGuid">The ifc guid.</param>
        public static bool GetIfcGuid(string handle, out string ifcGuid)
        {
            // Initialize MagiCOM
            MagiCOM magicom = new MagiCOM();

            var answer = magicom.GetPartAtt(handle, "/part/ifcguid", out ifcGuid);
            if (answer != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the the pipe class name is dDuctType.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <returns>Returns true if the the pipe class name is dDuctType.</returns>
        public static bool CheckPartClassName(string handle)
        {
            // Initialize MagiCOM
            MagiCOM magicom = new MagiCOM();

            var answer = magicom.GetPartAtt(handle, "/part/qpdclass/name", out var className);
            if (answer != 0)
            {
                return false;
            }

            // This class name is required if a pipe needs to be built from this one.
            return className == "dDuctType";
        }
    }
}
