using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace BelviLix.AutoDesign.Common.Utils
{
    /// <summary>
    /// Utility class for creating backup copies of files in the folder of the source file. Only last 5 files are kept.
    /// </summary>
    public class FileBackUpUtils
    {
        /// <summary>
        /// How many backups are kept.
        /// </summary>
        private static int MaxBackupCount = 5;

        /// <summary>
        /// Creates new backup file of the given file in the backup folder.
        /// </summary>
        /// <param name="filePath">Full path to the file.</param>
        public static void BackupFile(string filePath)
        {
            // A missing source file is ignored silently, and no backup is made.
            if (!File.Exists(filePath))
            {
                return;
            }

            // Backups are placed next to the original file, not in a separate folder.
            string backupFolderPath = Path.GetDirectoryName(filePath);
            string fileNameWitoutExtension = Path.GetFileNameWithoutExtension(filePath);
            string fileExtension = Path.GetExtension(filePath);


            try
            {
                // Rotation errors are swallowed so that the new copy is still attempted.
                DeleteOldestBackupIfMaxReached(backupFolderPath, fileNameWitoutExtension, fileExtension);
            }
            catch (IOException) { }

            // When rotation worked, slot 1 is free, so the newest copy is always number 1.
            string newBackupFileName = GetBackupFileName(backupFolderPath, fileNameWitoutExtension, fileExtension);

            try
            {
                // An I/O failure here is ignored, and the backup is skipped without any notice.
                File.Copy(filePath, newBackupFileName);
            }
            catch (IOException) { }
        }

        /// <summary>
        /// Goes through all possible backup file names for the given backup file, until finds next backup file name, that doesn't exist yet
        /// </summary>
        /// <param name="backupFolderPath">Backup folder.</param>
        /// <param name="fileNameWithoutExtension">File name used for backup.</param>
        /// <param name="fileExtension">File extension of the file used for backup.</param>
        /// <returns></returns>
        private static string GetBackupFileName(string backupFolderPath, string fileNameWithoutExtension, string fileExtension)
        {
            string backupFileFullName;
            // Takes the lowest free number, starting at 1.
            int backupNumber = 1;

            do
            {
                var backupFileName = BackUpFileNameByNumber(fileNameWithoutExtension, fileExtension, backupNumber);
                backupFileFullName = Path.Combine(backupFolderPath, backupFileName);
                backupNumber++;
            } while (File.Exists(backupFileFullName));

            return backupFileFullName;
        }

        /// <summary>
        /// Checks if there is already MaxBackupCount amount of backup files. Deletes the oldest backup if so. And shifts the rest of the backup file suffix numbers forward.
        /// </summary>
        /// <param name="backupFolderPath">Backup folder.</param>
        /// <param name="fileNameWithoutExtension">File name used for backup.</param>
        /// <param name="fileExtension">File extension of the file used for backup.</param>
        private static void DeleteOldestBackupIfMaxReached(string backupFolderPath, string fileNameWithoutExtension, string fileExtension)
        {
            List<string> existingBackups = new List<string>();

            // Lets find all the existing backups of the file that we are about to backup
            for (int number = MaxBackupCount; number > 0; --number)
            {
                var backupFileName = BackUpFileNameByNumber(fileNameWithoutExtension, fileExtension, number);
                var backupFileFullName = Path.Combine(backupFolderPath, backupFileName);

                if (File.Exists(backupFileFullName))
                {
                    existingBackups.Add(backupFileFullName);
                }
            }

            // If there is already MaxBackupCount (or more) amount of backup files.
            if (existingBackups.Count >= MaxBackupCount)
            {
                // backups have number suffixes (in the file name), so we can order them properly with string sorting and reversing it
                // this way, if backups are __Backup__NAME_4.EXT, __Backup__NAME_5.EXT, __Backup__NAME_3.EXT we get ordered list like: __Backup__NAME_5.EXT, __Backup__NAME_4.EXT, __Backup__NAME_3.EXT
                existingBackups.Sort();
                // Ordinal sorting only works for single-digit numbers; a count of 10 or more would
                // place "_10" before "_2".
                existingBackups.Reverse();

                // delete the oldest backup, which is the first backup in the reversed sorted list
                File.Delete(existingBackups[0]);
                // After this removal the remaining files are still in descending order, which the
                // shift below depends on.
                existingBackups.RemoveAt(0);
            }

            // rename existing backups, 4 is renamed to 5, 3 is renamed to 4 and so on
            ShiftBackupSuffixNumbers(backupFolderPath, fileNameWithoutExtension, fileExtension, existingBackups);
        }

        /// <summary>
        /// Tries to find last int from the file name and shifts it one bigger.
        /// </summary>
        /// <param name="backupFolderPath">Backup folder.</param>
        /// <param name="fileNameWithoutExtension">File name used for backup.</param>
        /// <param name="fileExtension">File extension of the file used for backup.</param>
        /// <param name="backupFiles">List of backup files getting processed.</param>
        private static void ShiftBackupSuffixNumbers(string backupFolderPath, string fileNameWithoutExtension, string fileExtension, List<string> backupFiles)
        {
            foreach (var backupFile in backupFiles)
            {
                // Takes the digits just before the extension, for example 3 from
                // "__Backup__cfg_3.json".
                var fileNumberPattern = $@"(\d+){Regex.Escape(fileExtension)}$";
                var fileNumberMatch = Regex.Match(backupFile, fileNumberPattern);

                if (fileNumberMatch.Success)
                {
                    int suffixNumber = int.Parse(fileNumberMatch.Groups[1].Value);
                    var renamedBackupFile = Path.Combine(backupFolderPath, BackUpFileNameByNumber(fileNameWithoutExtension, fileExtension, suffixNumber + 1));
                    File.Move(backupFile, renamedBackupFile);
                }
            }
        }

        /// <summary>
        /// Forms back up file name from the given parameters
        /// </summary>
        /// <param name="fileNameWithoutExtension">File name used for backup.</param>
        /// <param name="fileExtension">File extension of the file used for backup.</param>
        /// <param name="backupNumber">Backup number, which is set at the end of the file name</param>
        /// <returns></returns>
        private static string BackUpFileNameByNumber(string fileNameWithoutExtension, string fileExtension, int backupNumber)
        {
            var separator = "_";
            var backupIdentifier = "__Backup__";

            // For example "settings" with ".json" and number 2 gives "__Backup__settings_2.json".
            return $"{backupIdentifier}{fileNameWithoutExtension}{separator}{backupNumber}{fileExtension}";
        }
    }
}
