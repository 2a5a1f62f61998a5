using MagiQpdSrv;
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Linq;

namespace QProductBrowse.Common
{
    /// <summary>
    /// Class for commonly used global tasks.
    /// </summary>
    internal static class CCommonUtils
    {
        /// <summary>
        /// Returns English name of language.
        /// </summary>
        /// <param name="langNo">Language number</param>
        /// <returns>Returns English name of language or "default" for unknown.</returns>
        public static string getLanguageCode(int langNo)
        {
            // The cast never fails: any integer becomes a UiLanguage value, and numbers without a
            // case fall to the default branch, which returns "en".
            UiLanguage uiLang = (UiLanguage)langNo;

            switch (uiLang)
            {
                case (UiLanguage.EN):
                    return "en";
                case (UiLanguage.ES):
                    return "es";
                case (UiLanguage.IT):
                    return "it";
                case (UiLanguage.DE):
                    return "de";
                case (UiLanguage.FR):
                    return "fr";
                case (UiLanguage.RU):
                    return "ru";
                // ZH1 is the only case whose result is a language plus a region rather than a bare
                // two-letter code.
                case (UiLanguage.ZH1):
                    return "zh-CN";
                default:
                    return "en";
            }
        }


        /// <summary>
        /// Returns non-localized part class identifier. PartClasLangaugeId AHU_DOUBLE_SKIN_30 -> DOUBLE_SKIN_30
        /// </summary>
        /// <param name="pcId">Part class identifier</param>
        /// <returns>Non-localized identifier.</returns>
        public static string partClassNonLocalizedIdentifier(MagiQpdSrv.partClassId pcId)
        {

            string pcIdStr = pcId.ToString();

            // This finds the first uppercase letter and cuts the name there, so the lowercase
            // prefix is dropped. If there is no uppercase letter, FirstOrDefault gives 0 and the
            // whole name is returned.
            int srcStartIndex = pcIdStr.ToArray().Where(ch => Char.IsUpper(ch)).Select(ch => pcIdStr.IndexOf(ch)).FirstOrDefault();

            return pcIdStr.Substring(srcStartIndex);
        }


        /// <summary>
        /// Returns non-localized discipline identifier. disciplineId FANS_DE_LAVAL -> DE_LAVAL
        /// </summary>
        /// <param name="disId">Discipline identifier</param>
        /// <returns>Non-localized identifier.</returns>
        public static string disciplineNonLocalizedIdentifier(MagiQpdSrv.disciplineId disId)
        {
            string disStr = disId.ToString();
            // FirstOrDefault gives 0 when the name has no '_', so after the increment below the
            // first character is dropped.
            int startIndex = disStr.ToArray().Where(ch => ch == '_').Select(ch => disStr.IndexOf(ch)).FirstOrDefault();

            ++startIndex; // advanve beyond '_'

            // Underscores after the first one become spaces, so the result is display text rather
            // than an identifier.
            return disStr.Substring(startIndex).Replace('_', ' ');
        }


        /// <summary>
        /// Tests if part class is valid pipepart part class identifier.
        /// </summary>
        /// <param name="pcId">Part class id</param>
        /// <returns>Is part class identifier valid pipepart part class id.</returns>
        public static bool isPipepartPartClass(MagiQpdSrv.partClassId pcId)
        {
            // Part classes are matched by raw integer values, not by enum names. A new pipe part
            // class must be added here by its number, or this method returns false for it.
            if ((321 == (int)pcId) ||
                (322 == (int)pcId) || (329 == (int)pcId) ||
                (332 == (int)pcId) || (325 == (int)pcId) ||
                (324 == (int)pcId) ||
                (326 == (int)pcId) || (327 == (int)pcId) ||
                (328 == (int)pcId) || (331 == (int)pcId) || (323 == (int)pcId) ||
                (361 == (int)pcId) || (362 == (int)pcId) || (370 == (int)pcId) ||
                (365 == (int)pcId) ||
                (364 == (int)pcId) || (366 == (int)pcId) ||
                (367 == (int)pcId) || (368 == (int)pcId) || (369 == (int)pcId) || (363 == (int)pcId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests if part class is valid ductpart part class identifier.
        /// </summary>
        /// <param name="pcId">Part class id</param>
        /// <returns>Is part class identifier valid ductpart part class id.</returns>
        public static bool isDuctpartPartClass(MagiQpdSrv.partClassId pcId)
        {
            // The same scheme is used for duct parts: only the numbers listed here count as duct
            // part classes.
            if ((101 == (int)pcId) || (102 == (int)pcId) ||
                (120 == (int)pcId) || (121 == (int)pcId) ||
                (122 == (int)pcId) ||
                (123 == (int)pcId) ||
                (124 == (int)pcId) ||
                (112 == (int)pcId) ||
                (105 == (int)pcId) ||
                (104 == (int)pcId) || (106 == (int)pcId) ||
                (107 == (int)pcId) || (108 == (int)pcId) || (110 == (int)pcId) ||
                (103 == (int)pcId) ||
                (111 == (int)pcId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests if part class is valid cable tray part class identifier.
        /// </summary>
        /// <param name="pcId">Part class id.</param>
        /// <returns>Is part class identifier valid cable tray part class identifier.</returns>
        public static bool isCableTraypartPartClass(MagiQpdSrv.partClassId pcId)
        {
            // Cable tray part classes are the contiguous range 701 to 707.
            if (701 == (int)pcId ||
                702 == (int)pcId ||
                703 == (int)pcId ||
                704 == (int)pcId ||
                705 == (int)pcId ||
                706 == (int)pcId ||
                707 == (int)pcId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests if part class is valid conduit part class identifier.
        /// </summary>
        /// <param name="pcId">Part class id.</param>
        /// <returns>Is part class identifier valid conduit part class identifier.</returns>
        public static bool isConduitpartPartClass(MagiQpdSrv.partClassId pcId)
        {
            // Conduit part classes are the contiguous range 731 to 736.
            if (731 == (int)pcId ||
                732 == (int)pcId ||
                733 == (int)pcId ||
                734 == (int)pcId ||
                735 == (int)pcId ||
                736 == (int)pcId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the SHA-256 of the UTF-8 bytes of the source as 64 lowercase hex characters. A
        /// null source throws from GetBytes.
        /// </summary>
        public static string createHash(string source)
        {
            var hash = new StringBuilder();
            byte[] hashArr = SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));

            foreach (Byte b in hashArr)
            {
                // "x2" writes each byte as two lowercase hex digits, padded with a leading zero
                // when needed, so every byte takes a fixed width.
                hash.Append(b.ToString("x2"));
            }

            return hash.ToString();
        }

        /// <summary>
        /// Tries to log exception to file, name is current system date_MC_Product_Browser_err.log
        /// </summary>
        /// <param name="ex">Exception which details to log to file.</param>
        /// <returns>Returns true if logging exception to file was successful.</returns>
        public static bool logException(Exception ex)
        {
            // GetTempPath ends with a directory separator, so the file name can be appended
            // straight onto it.
            string path = Path.GetTempPath();

            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            // One file is made per local calendar day, and every exception logged that day is
            // appended to the same file.
            path += System.DateTime.Now.ToString("yyyy-MM-dd") + "_MC_Product_Browser_err.log";

            try
            {
                // The writer is closed only on the success path. Any exception other than the two
                // caught below escapes this method.
                StreamWriter sw = File.AppendText(path);

                sw.Write("\r\nLog Entry : ");
                sw.WriteLine("{0} / {1}", System.DateTime.Now.ToLongTimeString(), System.DateTime.Now.ToLongDateString());
                sw.WriteLine("  :");
                sw.WriteLine("  : - Exception -");
                sw.WriteLine("  : {0}", (ex.GetType().Namespace + '.' + ex.GetType().Name));
                sw.WriteLine("  : {0}", ex.Message);
                sw.WriteLine("  : {0}", ex.StackTrace);


                if (ex.InnerException != null)
                {
                    sw.WriteLine("    :");
                    sw.WriteLine("    : - Inner exception -");
                    sw.WriteLine("    : {0}", (ex.InnerException.GetType().Namespace + '.' + ex.InnerException.GetType().Name));
                    sw.WriteLine("    : {0}", ex.InnerException.Message);
                    sw.WriteLine("    : {0}", ex.InnerException.StackTrace);
                }

                sw.WriteLine("  :");
                sw.WriteLine("  : - Call stack -");
                // A new StackTrace records the call stack at the moment of logging, which is
                // separate from the exception's own stack trace above.
                sw.WriteLine("  : {0}", new StackTrace().ToString());

                sw.WriteLine("------------------------------------------------------------------------------------");

                sw.Close();
            }
            catch(UnauthorizedAccessException)
            {
                return false;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns localized system name.
        /// </summary>
        /// <param name="sysId">System type identifier.</param>
        /// <returns>Localized name of system.</returns>
        public static string localizedSystemName(MagiQpdSrv.systemTypeId sysId)
        {
            switch(sysId)
            {
                case MagiQpdSrv.systemTypeId.SUPPLY_AIR:
                    return QProductBrowse.Properties.Resources.System_SupplyAir;
                case MagiQpdSrv.systemTypeId.EXTRACT_AIR:
                    return QProductBrowse.Properties.Resources.System_Exhaust;
                default:
                    return QProductBrowse.Properties.Resources.System_default;
            }
        }

        /// <summary>
        /// Returns localized process name.
        /// </summary>
        /// <param name="prId">Process identifier.</param>
        /// <returns>Localized name of process.</returns>
        public static string localizedProcessName(MagiQpdSrv.processId prId)
        {
            switch(prId)
            {
                case MagiQpdSrv.processId.GENERAL:
                    return QProductBrowse.Properties.Resources.Process_General;
                case MagiQpdSrv.processId.VENTILATION:
                    return QProductBrowse.Properties.Resources.Process_Ventilation;
                case MagiQpdSrv.processId.HEATING:
                    return QProductBrowse.Properties.Resources.Process_Heating;
                case MagiQpdSrv.processId.COOLING:
                    return QProductBrowse.Properties.Resources.Process_Cooling;
                case MagiQpdSrv.processId.VENTILATION_SUPPLY_AIR:
                    return localizedSystemName(MagiQpdSrv.systemTypeId.SUPPLY_AIR);
                case MagiQpdSrv.processId.VENTILATION_EXTRACT_AIR:
                    return localizedSystemName(MagiQpdSrv.systemTypeId.EXTRACT_AIR);
                case MagiQpdSrv.processId.VENTILATION_THROW_LENGTH:
                    return QProductBrowse.Properties.Resources.Process_Ventilation_throwLength;
                default:
                    return QProductBrowse.Properties.Resources.Process_None;
            }
        }


        /// <summary>
        /// Calculates area of connection size in square meters.
        /// </summary>
        /// <param name="connSize">Connection size which area is to be calculated.</param>
        /// <returns>Area of connection size in square meters.</returns>
        public static double area_m2(this MagiQpdSrv.CConnectionSize connSize)
        {
            // This is an extension method, so it can be called on a null instance. The null check
            // turns that case into an ArgumentNullException.
            if (connSize == null)
            {
                throw new ArgumentNullException("connSize");
            }

            if (connSize.isRectangular())
            {
                // Sizes are stored in millimetres. For example, 500 x 300 mm gives 0.5 * 0.3 =
                // 0.15 m2.
                return (connSize.width / 1000.0) * (connSize.height / 1000.0);
            }
            else
            {
                // A non-rectangular size is treated as circular, with width as the diameter. For
                // example, 200 mm gives pi/4 * 0.2^2, about 0.0314 m2.
                double diameter = (connSize.width / 1000.0);

                return Math.PI / 4.0 * diameter * diameter;
            }
        }


        //
        // User id handling
        //

        /// <summary>
        /// Key in Windows registery for Welvidor Oy.
        /// </summary>
        internal static string mainRegistryKey()
        {
            return @"HKEY_CURRENT_USER\Software\Welvidor Oy";
        }

        /// <summary>
        /// Unique user id registery value.
        /// </summary>
        internal static string userIdRegistryValue()
        {
            return "Id";
        }

        internal static string telemetrySwRegistryValue()
        {
            return "TelemetryEnabled";
        }

        /// <summary>
        /// Reads string from key-value pair.
        /// </summary>
        /// <param name="keyName">Key</param>
        /// <param name="valueName">Value</param>
        /// <param name="value">Recieves string value if successful otherwise null.</param>
        /// <returns>Returns true if successful</returns>
        public static bool readStringFromRegistry(string keyName, string valueName, out string value)
        {
            // The out value stays null on every path that returns false.
            value = null;

            try
            {
                // The cast throws if the stored value is not a string, and the catch below turns
                // that into a false result.
                var value2 = (string)Microsoft.Win32.Registry.GetValue(keyName, valueName, null);

                if (value2 != null)
                {
                    value = value2.Clone().ToString();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Write string to key-value pair.
        /// </summary>
        /// <param name="keyName">Key</param>
        /// <param name="valueName">Value</param>
        /// <param name="value">Value to write.</param>
        /// <returns>Returns true if successful to write new value.</returns>
        public static bool writeStringToRegistry(string keyName, string valueName, string value)
        {
            try
            {
                Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets or creates new user id.
        /// </summary>
        /// <returns>Current user id if successful otherwise null.</returns>
        public static string currentUserId()
        {
            string keyName = mainRegistryKey();
            string valName = userIdRegistryValue();
            string userIdStr;

            // A value that exists but is empty is treated as missing, so a new id is generated.
            if (readStringFromRegistry(keyName, valName, out userIdStr))
            {
                if (!String.IsNullOrEmpty(userIdStr))
                {
                    return userIdStr;
                }
            }

            // User id has not been previously set so let's write new

            Guid newUserId = Guid.NewGuid();

            // The value is read back after writing, so the id returned is the one actually stored.
            // If the write or the read fails, the result is null.
            if (writeStringToRegistry(keyName, valName, newUserId.ToString()))
            {
                // Let's check was writint successful

                readStringFromRegistry(keyName, valName, out userIdStr);
            }

            return userIdStr;
        }
    }
}
