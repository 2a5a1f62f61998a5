/*
 * Static helpers for the connector. They create temp folders on first request, write a product's
 * QPD stream to a uniquely named temp file and delete such files, and build a three-part assembly
 * version. They also list disciplines and part classes without their catch-all members, and merge
 * an object with extra JSON. The helpers share no state. SaveDatabaseFile and DeleteTempFile form
 * a pair: the first returns the path that the second takes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelviLix.Telemetry.Library;
using RenriRix.Interfaces;
using MagiQpdSrv;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelviLix.Plugins;
using System.Linq;
using System.Reflection;

namespace DalneNex.Connect.Common
{
    public static class GenericUtils
    {
        /// <returns>The DalneNexConnect path in Windows temp folder</returns>
        [Obsolete("Use ConfigManager.Path.MCCTempPath instead")]
        public static string GetTempPath()
        {
            // Path.GetTempPath ends with a directory separator, so plain interpolation yields a
            // folder directly inside the temp directory.
            string tempPath = $"{System.IO.Path.GetTempPath()}DalneNexConnect";
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        /// <summary>
        /// Gets the temp directory for the selection tool
        /// </summary>
        public static string GetSelectionToolTempPath(string selectionToolName)
        {
            // CreateDirectory builds every missing level, so the SelectionTools folder and the
            // tool's own subfolder appear together on the first call.
            string tempPath = System.IO.Path.Combine(RenriRix.ConfigManager.Path.MCCTempPath, "SelectionTools", selectionToolName);
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            return tempPath;
        }

        public static string SaveDatabaseFile(IProductData data)
        {
            string file = string.Empty;
            try
            {
                string MCCTempPath = RenriRix.ConfigManager.Path.MCCTempPath;
                // A fresh GUID per call keeps separate saves from overwriting each other's files.
                file = $"{MCCTempPath}\\{Guid.NewGuid().ToString()}.qpd";
                // The cast limits the read to streams under 2 GB; reads repeat from the start
                // until the buffer is full or the stream ends.
                var fileLength = (int)data.QpdStream.Length;
                byte[] bytePart = new byte[fileLength];
                // Rewinding matters because the stream may already have been read; without it the
                // loop would copy only the bytes after the current position.
                data.QpdStream.Position = 0;
                var readBytes = 0;
                int count;
                while (readBytes < fileLength && (count = data.QpdStream.Read(bytePart, readBytes, fileLength - readBytes)) > 0)
                    readBytes += count;
                // If the stream ends early, the buffer is trimmed so the file holds no trailing
                // zero bytes.
                if (readBytes < fileLength)
                    Array.Resize(ref bytePart, readBytes);

                File.WriteAllBytes(file, bytePart);
            }
            catch
            {
                //ignored
            }
            return file;
        }

        public static void DeleteTempFile(string file)
        {
            try
            {
                // A missing file and any failure to delete are both ignored, so calling this twice
                // for the same path does nothing the second time.
                if (File.Exists(file))
                    File.Delete(file);
            }
            catch
            {
                //ignored
            }
        }

        public static string GetVersionNumber(Assembly assembly)
        {
            return $"{ assembly.GetName().Version.Major.ToString()}.{ assembly.GetName().Version.Minor.ToString()}.{ assembly.GetName().Version.Build.ToString()}";
        }

        public static List<disciplineId> GetDisciplines()
        {
            // Except works like a set difference, so besides leaving out All it also keeps only
            // one copy of any repeated value.
            return Enum.GetValues(typeof(disciplineId)).Cast<disciplineId>().Except(new List<disciplineId> { disciplineId.All }).ToList();
        }

        public static List<partClassId> GetPartClasses()
        {
            return Enum.GetValues(typeof(partClassId)).Cast<partClassId>().Except(new List<partClassId> { partClassId.all }).ToList();
        }

        public static List<disciplineId> GetElectricalDisciplines()
        {
            return new List<disciplineId> { disciplineId.electrical_114, disciplineId.fire_alarm_114, disciplineId.low_voltage_114 };
        }

        public static string CombineData(object value, string json)
        {
            JObject jo = JObject.FromObject(value);

            // A null, empty or whitespace json returns the serialization of value unchanged, while
            // malformed json throws from JObject.Parse.
            if (!string.IsNullOrWhiteSpace(json))
            {
                JObject combined = JObject.Parse(json);
                // Properties from json overwrite those of value with the same name, and arrays are
                // unioned: {a:1,t:[x]} merged with {a:2,t:[x,y]} gives {a:2,t:[x,y]}.
                jo.Merge(combined, new JsonMergeSettings
                {
                    MergeArrayHandling = MergeArrayHandling.Union
                });
            }

            return JsonConvert.SerializeObject(jo);
        }
    }
}
