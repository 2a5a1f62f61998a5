using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Class for handling memory mapped files
    /// </summary>
    internal class MemoryMappedFileStorage
    {
        //2MB
        private static long MMF_MAX_SIZE = 1024 * 1024 * 2;

        //there might be many MMFs, so store them to dict
        private readonly Dictionary<string, MemoryMappedFile> _mmfMap = new Dictionary<string, MemoryMappedFile>();

        /// <summary>
        /// Create mmf if it doesn't exist
        /// </summary>
        /// <param name="storageId"></param>
        /// <param name="allowCreate"></param>
        public void InitStorage(string storageId, bool allowCreate)
        {
            // Repeated calls for the same id are ignored. This class is not thread-safe.
            if (!_mmfMap.ContainsKey(storageId))
                CreateOrOpenMMF(storageId, allowCreate);
        }

        /// <summary>
        /// Write bytes to MMF
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        public void WriteData(string id, byte[] data)
        {
            // The view always starts at offset 0, so each write overwrites from the start and
            // bytes past the new data keep their old values.
            using (MemoryMappedViewStream stream = GetMMF(id).CreateViewStream())
            {
                if (stream != null && stream.CanWrite)
                {
                    // Data larger than the mapped capacity of 2 MB throws.
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                }
            }
        }

        /// <summary>
        /// Read bytes from MMF
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public byte[] ReadData(string id)
        {
            // Returns the whole view, about 2 MB including unwritten zero bytes, so the caller
            // must know how long the data is.
            using (MemoryMappedViewStream stream = GetMMF(id).CreateViewStream())
            {
                if (stream != null && stream.CanRead)
                {
                    using (var targetStream = new MemoryStream())
                    {
                        stream.CopyTo(targetStream);
                        return targetStream.ToArray();
                    }
                }
                else
                    return Array.Empty<byte>();
            }
        }

        /// <summary>
        /// Create or open the MMF with the given map name
        /// </summary>
        /// <param name="mmfId"></param>
        /// <param name="allowCreate"></param>
        private void CreateOrOpenMMF(string mmfId, bool allowCreate)
        {
            if (_mmfMap.ContainsKey(mmfId))
                throw new InvalidOperationException($"Memory mapped file ({mmfId}) already exists.");

            if (allowCreate)
            {
                // CreateOrOpen joins a map that another process already created under this name.
                // The name is a named kernel object, shared only on Windows.
                MemoryMappedFile mmfCreate =
                    MemoryMappedFile.CreateOrOpen(
                        mmfId,
                        MMF_MAX_SIZE,
                        MemoryMappedFileAccess.ReadWrite,
                        MemoryMappedFileOptions.None,
                        HandleInheritability.None);

                _mmfMap.Add(mmfId, mmfCreate);
            }
            else
            {
                // Throws FileNotFoundException when no process has created the map yet.
                MemoryMappedFile mmfCreate = MemoryMappedFile.OpenExisting(mmfId, MemoryMappedFileRights.ReadWrite, HandleInheritability.None);
                _mmfMap.Add(mmfId, mmfCreate);
            }
        }

        private MemoryMappedFile GetMMF(string mmfId)
        {
            if (_mmfMap.TryGetValue(mmfId, out MemoryMappedFile mmf))
                return mmf;

            // InitStorage must be called for an id before reading or writing it.
            throw new ArgumentException($"Specified memory mapped file not found", nameof(mmfId));
        }

    }
}
