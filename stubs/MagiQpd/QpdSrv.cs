// Stand-in for the product-database engine MagiQpdSrv (cannot be had): only the members the project calls.
// The catalogue it searches is the stand-in's own text form (see CatalogueFile below): the local content folder or
// user database holds catalogue files; the cloud source is not reached from here and holds none. The calculators
// have no product curves, so every calculation answers false and the callers take their own fallback paths.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MagiQpdSrv
{
    public enum dataSourceIds { local = 0, cloud = 1, userdb = 2, e_local = local, e_cloud = cloud, e_userdb = userdb }

    public enum processId
    {
        GENERAL = 0, VENTILATION = 1, HEATING = 2, COOLING = 3, VENTILATION_SUPPLY_AIR = 4, VENTILATION_EXTRACT_AIR = 5,
        VENTILATION_THROW_LENGTH = 6, process10 = 10, procRadiator = 11, procAHU = 12, procThrow = VENTILATION_THROW_LENGTH
    }

    public enum systemTypeId { SUPPLY_AIR = 1, EXTRACT_AIR = 2 }

    public enum disciplineId { DISC_NONE = 0, hvac = 1, piping = 2, electrical_114 = 3, fire_alarm_114 = 4, low_voltage_114 = 5, sprinkler = 6, All = 99 }

    /// <summary> Units; CU_* are the engine's calculation units (l/s, Pa, m/s, mm). </summary>
    public enum unitId
    {
        LitersPerSecond = 1, CubicMetersPerSecond = 2, CubicMetersPerHour = 3, Pascal = 10, KiloPascal = 11, Millibar = 12,
        MetersPerSecond = 20, Millimeter = 30, Meter = 31, DecibelA = 40, Kilogram = 50, Watt = 60, Celsius = 70, Liter = 80,
        CU_FLOW = LitersPerSecond, CU_PRESSURE = Pascal, CU_VELOCITY = MetersPerSecond, CU_LENGTH = Millimeter
    }

    public enum lengthUnitIds { Millimeter = unitId.Millimeter, Meter = unitId.Meter }

    public enum qvUnitIds { LitersPerSecond = unitId.LitersPerSecond, CubicMetersPerSecond = unitId.CubicMetersPerSecond, CubicMetersPerHour = unitId.CubicMetersPerHour }

    public enum pressureUnitIds { Pascal = unitId.Pascal, KiloPascal = unitId.KiloPascal, Millibar = unitId.Millibar }

    public enum soundUnitIds { DecibelA = unitId.DecibelA }

    public enum searchCriteriaId
    {
        code, desc, quickFilter, manufacturer, airQvBetween, airDpBetween, liqQvBetween, liqDpBetween, airLpALessThan,
        installation, adjustable, connectionSize, length, width, height, ipValueEq, attribute, sort
    }

    /// <summary> Part class of the catalogue. Values below 1000 are the named classes; any other value is a database class id. </summary>
    public enum partClassId
    {
        pcUndefined = 0,
        pcIdPipe, pcIdPipeBase, pcIdPipeBend, pcIdPipeCDevice, pcIdPipeOffset, pcIdPipeReducer, pcIdPipeWye,
        pcIdPump, pcIdPumpBearing, pcIdPumpCasing, pcIdPumpCoupling, pcIdPumpImpeller, pcIdPumpJokePlate, pcIdPumpManifoldSetup,
        pcIdPumpMotor, pcIdPumpShaftSeal, pcIdPumpThreePhasePower,
        pcIdRadiator, pcIdRadiatorGuardGrill, pcIdRadiatorHGBeam, pcIdRadiatorHGWhiffle, pcIdRadiatorImpellers, pcIdRadiatorMotorFans,
        pcIdRadiatorMotorThreePhasePower, pcIdRadiatorSMotor15, pcIdRadiatorSMotor25, pcIdRadiatorSMotor40, pcIdRadiatorSMotor75, pcIdRadiatorSpiders,
        pcIdHvacFanBelts, pcIdHvacFanCover, pcIdHvacFanDamper, pcIdHvacFanFilter, pcIdHvacFanGuard, pcIdHvacFanImpeller, pcIdHvacFanMotor,
        pcIdHvacFanRail, pcIdHvacFanShell, pcIdHvacFanThreePhasePower, pcIdJetFan,
        pcIdRoofPlatformPipe, pcIdVertAdjust, pcIdVertPipeShoe, pcIdVibFricSlideBearing, pcIdHorisShear, pcIdHorisSlide,
        pcIdFan, pcIdHvacFan, pcIdAHU, pcIdAHUMixer, pcIdAHUPreHTC, pcIdAHUVRUnit, pcIdAHUVRHX, pcIdAHUVRCond, pcIdAHUVREvap, pcIdAHUCoil,
        pcIdAHUHumidifier, pcIdAHUHeateRecovery,
        CLS_NONE = pcUndefined, all = 999
    }

    /// <summary> User interface languages of the engine. </summary>
    public enum UiLanguage { EN = 0, DE = 1, FR = 2, ES = 3, IT = 4, RU = 5, ZH1 = 6 }

    public static class QpdSrv
    {
        private static readonly Dictionary<short, string> Languages = new Dictionary<short, string>
        {
            { (short)UiLanguage.EN, "English" }, { (short)UiLanguage.DE, "Deutsch" }, { (short)UiLanguage.FR, "Français" }, { (short)UiLanguage.ES, "Español" },
            { (short)UiLanguage.IT, "Italiano" }, { (short)UiLanguage.RU, "Русский" }, { (short)UiLanguage.ZH1, "中文" }
        };

        public static partClassId qpdClassIdToPcId(uint classId) => (partClassId)classId;

        public static uint pcIdToQpdClassId(partClassId pc) => (uint)pc;

        public static short defaultUILanguage() => 0;

        public static void getAvailableUILanguageIds(ref short[] ids) => ids = Languages.Keys.ToArray();

        public static void getUILanguageName(short id, ref string name) => name = Languages.TryGetValue(id, out string n) ? n : string.Empty;

        /// <summary> False: the stand-in knows no download server. </summary>
        public static bool getDownloadAddress(string content, ref string address) => false;

        public static bool downloadFile(string url, ref MemoryStream stream) => false;

        /// <summary> The stand-in reads the catalogue files directly, so its content index is always up to date. </summary>
        public static bool isContentIndexUpdateChecked() => true;

        public static bool checkContentIndexUpdate(ref string[] updateKeys, ref string[] deleteKeys)
        {
            updateKeys = new string[0];
            deleteKeys = new string[0];
            return true;
        }

        public static void updateContentIndexOf(string key) { }

        public static void deleteContentIndexOf(string key) { }
    }

    public class CConnectionSize
    {
        public short shape;
        public double width;
        public double height;

        public bool isRectangular() => shape == 1;
    }

    public class CPropertyItem
    {
        public string category;
        public string name;
        public string value;
        public string unit;
    }

    public class CDiagram
    {
        public bool isPixelInsideDiagram(int x, int y) => false;

        public float xPixelToReal(int x) => 0f;

        public float yPixelToReal(int y) => 0f;
    }

    /// <summary> Unit choices and conversions between the calculation units and the presentation units. </summary>
    public class CUnits
    {
        private static readonly Dictionary<unitId, double> ToBase = new Dictionary<unitId, double>
        {
            { unitId.LitersPerSecond, 1 }, { unitId.CubicMetersPerSecond, 1000 }, { unitId.CubicMetersPerHour, 1 / 3.6 },
            { unitId.Pascal, 1 }, { unitId.KiloPascal, 1000 }, { unitId.Millibar, 100 }, { unitId.MetersPerSecond, 1 },
            { unitId.Millimeter, 1 }, { unitId.Meter, 1000 }, { unitId.DecibelA, 1 }, { unitId.Kilogram, 1 }, { unitId.Watt, 1 },
            { unitId.Celsius, 1 }, { unitId.Liter, 1 }
        };

        private static readonly Dictionary<unitId, string> Labels = new Dictionary<unitId, string>
        {
            { unitId.LitersPerSecond, "l/s" }, { unitId.CubicMetersPerSecond, "m3/s" }, { unitId.CubicMetersPerHour, "m3/h" },
            { unitId.Pascal, "Pa" }, { unitId.KiloPascal, "kPa" }, { unitId.Millibar, "mbar" }, { unitId.MetersPerSecond, "m/s" },
            { unitId.Millimeter, "mm" }, { unitId.Meter, "m" }, { unitId.DecibelA, "dB(A)" }, { unitId.Kilogram, "kg" }, { unitId.Watt, "W" },
            { unitId.Celsius, "°C" }, { unitId.Liter, "l" }
        };

        public static CUnits current { get; } = new CUnits();

        public unitId airQvUnitId = unitId.LitersPerSecond;
        public unitId airDpUnitId = unitId.Pascal;
        public unitId airVeUnitId = unitId.MetersPerSecond;
        public unitId liqQvUnitId = unitId.LitersPerSecond;
        public unitId liqDpUnitId = unitId.KiloPascal;
        public unitId liqVeUnitId = unitId.MetersPerSecond;
        public unitId lengthUnitId = unitId.Millimeter;
        public unitId lpUnitId = unitId.DecibelA;
        public unitId massUnitId = unitId.Kilogram;
        public unitId powerUnitId = unitId.Watt;
        public unitId tempUnitId = unitId.Celsius;
        public unitId volUnitId = unitId.Liter;

        /// <summary> Converts a value given in unit <paramref name="from"/> into unit <paramref name="to"/>. </summary>
        public static bool convertValue(ref double value, unitId from, unitId to)
        {
            if (!ToBase.TryGetValue(from, out double f) || !ToBase.TryGetValue(to, out double t))
                return false;
            value = value * f / t;
            return true;
        }

        public static bool getUnitLabel(unitId unit, ref string label, bool longLabel)
        {
            return Labels.TryGetValue(unit, out label);
        }

        private static bool isLiquid(processId pr) => pr == processId.HEATING || pr == processId.COOLING;

        /// <summary> Calculation units to presentation units (toCalc false) or back (toCalc true). </summary>
        public bool convertQvUnits(processId pr, bool toCalc, ref double value) => convert(ref value, unitId.CU_FLOW, isLiquid(pr) ? liqQvUnitId : airQvUnitId, toCalc);

        public bool convertDpUnits(processId pr, bool toCalc, ref double value) => convert(ref value, unitId.CU_PRESSURE, isLiquid(pr) ? liqDpUnitId : airDpUnitId, toCalc);

        public bool convertVeUnits(processId pr, bool toCalc, ref double value) => convert(ref value, unitId.CU_VELOCITY, isLiquid(pr) ? liqVeUnitId : airVeUnitId, toCalc);

        private static bool convert(ref double value, unitId calc, unitId presentation, bool toCalc)
            => toCalc ? convertValue(ref value, presentation, calc) : convertValue(ref value, calc, presentation);
    }
}
