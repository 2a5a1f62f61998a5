using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenroTo.Models
{
    /// <summary>
    /// Extended class of aid.
    /// </summary>
    public class eaid : OverridedMagiQpd.aid
    {
        #region methods

        /// <summary>
        /// Return true if function type is STATIC.
        /// </summary>
        public static bool IsStatic(short func)
        {
            // The static list is checked first, but the two lists are disjoint, so the order does
            // not change the result for known codes.
            if (StaticFunctionsTypes.Contains(func))
            {
                return true;
            }
            else if (TotalFunctionsTypes.Contains(func))
            {
                return false;
            }
            // Codes in neither list throw instead of returning false. For example, PUMP (60) has
            // neither word in its name, so it throws here.
            throw new ApplicationException("Cannot determine is this STATIC or TOTAL!");
        }

        /// <summary>
        /// This mirrors IsStatic. A code that is not listed throws rather than counting as not
        /// total.
        /// </summary>
        public static bool IsTotal(short func)
        {    
            if (TotalFunctionsTypes.Contains(func))
            {
                return true;
            }
            else if (StaticFunctionsTypes.Contains(func))
            {
                return false;
            }
            throw new ApplicationException("Cannot determine is this TOTAL or STATIC!");
        }
        #endregion

        private static object objectLockInitFunctionTypeLists = new object();
        private static List<short> StaticFunctionsTypes_m;
        private static List<short> TotalFunctionsTypes_m;

        private static List<short> StaticFunctionsTypes
        {
            get
            {
                // The null check runs under the lock so that the lists are built only once when
                // several threads ask at the same time.
                lock (objectLockInitFunctionTypeLists)
                {
                    if (StaticFunctionsTypes_m == null)
                    {
                        InitFunctionTypeLists();
                    }
                }
                // This returns after the lock is released, which is fine because the lists are not
                // changed after initialization.
                return StaticFunctionsTypes_m;
            }
        }

        private static List<short> TotalFunctionsTypes
        {
            get
            {
                lock (objectLockInitFunctionTypeLists)
                {
                    if (TotalFunctionsTypes_m == null)
                    {
                        InitFunctionTypeLists();
                    }
                }
                return TotalFunctionsTypes_m;
            }
        }

        /// <summary>
        /// Builds both lists from the names of the three function-type enums. A name containing
        /// TOTAL is filed as total, otherwise one containing STATIC is filed as static, and names
        /// with neither are left out.
        /// </summary>
        private static void InitFunctionTypeLists()
        {
            lock (objectLockInitFunctionTypeLists)
            {
                // Both lists are replaced together, so one property's first access also fills the
                // other list.
                StaticFunctionsTypes_m = new List<short>();
                TotalFunctionsTypes_m = new List<short>();
                Action<short, string> check = (short id, string name) =>
                    {
                        if (name.Contains("TOTAL"))
                        {
                            // Enums share values, for example CONSTANT_STATIC is 10 in all three,
                            // so duplicates are skipped.
                            if (!TotalFunctionsTypes_m.Contains(id))
                            {
                                TotalFunctionsTypes_m.Add(id);
                            }
                        }
                        else if (name.Contains("STATIC"))
                        {
                            if (!StaticFunctionsTypes_m.Contains(id))
                            {
                                StaticFunctionsTypes_m.Add(id);
                            }
                        }
                    };
                // Enum.GetValues returns aliased members once per name. FAN_STATIC and
                // CONSTANT_ZONEDAMPER_STATIC are both 40, and the names decide which list they go
                // into.
                foreach (AirDeviceDimensionDataFunctionType t in Enum.GetValues(typeof(AirDeviceDimensionDataFunctionType)))
                {
                    check((short)t, t.ToString().ToUpper());
                }
                foreach (CnDeviceDimensionDataFunctionType t in Enum.GetValues(typeof(CnDeviceDimensionDataFunctionType)))
                {
                    check((short)t, t.ToString().ToUpper());
                }
                foreach (HnDeviceDimensionDataFunctionType t in Enum.GetValues(typeof(HnDeviceDimensionDataFunctionType)))
                {
                    check((short)t, t.ToString().ToUpper());
                }

                // This check fails if any code ends up as both static and total. For example, an
                // Air code named STATIC that reuses a total number from the Cn enum would make
                // every call throw.
                if (StaticFunctionsTypes_m.Exists(f => TotalFunctionsTypes_m.Contains(f)) || TotalFunctionsTypes_m.Exists(f => StaticFunctionsTypes_m.Contains(f)))
                {
                    throw new ApplicationException("Ambiquous function type, connot determine if is TOTAL or STATIC.");
                }
            }
        }

        /// <summary>
        /// The member values are year-month numbers and are not declared in sorted order, since
        /// 201412 comes before 201306.
        /// </summary>
        public enum QmodelVersionRequirement
        {
            V199800 = 199800,
            V200310 = 200310,
            V200311 = 200311,
            V200405 = 200405,
            V201412 = 201412,
            V201306 = 201306
        }

        public const string MCDBCVersionFormat = "yyyyMMddHHmmss";
        public const string GarnoNexVersionFormat = "yyyy-MM-dd";

        #region ranges

        /// <summary>
        /// Every AID defined in this class lies between these bounds.
        /// </summary>
        public const short RANGE_MIN = 20000;
        public const short RANGE_MAX = 30000;

        #endregion ranges

        #region Product AIDs

        public const short ClassID = 20001;

        public const short ClassName = 20002;
        
        /// <summary>  Ffirst free AID in product range, support for specific product ID </summary>
        public const short ProductID = 20003;

        /// <summary> Base code, first code index </summary>
        public const short ProductCodeBase = 20004;

        /// <summary> Base language, first language index </summary>
        public const short DescriptionBase = 20005;

        /// <summary> Bas market area</summary>
        public const short MarketAreaWebLinkBase = 20006;

        /// <summary> Qmodel minimum required version id </summary>
        public const short QmodelEraVersion = 20009;

        /// <summary> Local</summary>
        public const short LocalAllDefault = 20010;

        /// <summary> Unit &lt;ST_Unit>SI&lt;/ST_Unit> SI unit or Imperial unit</summary>
        public const short Unit = 20011;

        #endregion Product AIDs
        #region xml AIDs

        /// <summary> Group, xml AID </summary>
        public const short GroupXmlBase = 20021;

        /// <summary> Product, xml AID </summary>
        public const short ProductXmlBase = 20022;

        /// <summary> Variant, xml AID</summary>
        public const short VariantXmlBase = 20023;

        /// <summary> Variants, xml AID </summary>
        public const short VariantsXmlBase = 20024;

        /// <summary> Qmodel, xml AID</summary>
        public const short QmodelXmlBase = 20025;

        /// <summary> Qmodels, xml AID </summary>
        public const short QmodelsXmlBase = 20026;

        #endregion xml AIDs
        #region Qv-dp AIDs

        /// <summary> testpoint (Qv,Dp) point system 0 = supply air,  1 = outdoor air,  2 = extraction air,  3 = exhaust air</summary>
        public const short QvDpPoint = 20101;

        /// <summary> testpoint (Qv,Dp) point in Lw system 0 = supply air,  1 = outdoor air, 2 = extraction air, 3 = exhaust air </summary>
        public const short QvDpLwPoint = 20102;

        /// <summary>testpoint (Qv,Dp) points system 0 = supply air,  1 = outdoor air,  2 = extraction air,  3 = exhaust air </summary>
        public const short QvDpPointSystem = 20103;

        /// <summary>testpoint (Qv,Dp) point in Lw system, points system 0 = supply air,  1 = outdoor air,  2 = extraction air,  3 = exhaust air</summary>
        public const short QvDpLwPointSystem = 20104;

        /// <summary> one base attribute to identify the group of qv flow index. </summary>
        public const short QvFlowBase = 20105;

        /// <summary> min Qv flow</summary>
        public const short QvFlowMin = 20106;

        /// <summary> max qv flow</summary>
        public const short QvFlowMax = 20107;

        /// <summary> min Dp</summary>
        public const short QvDpMin = 20108;

        /// <summary> max Dp</summary>
        public const short QvDpMax = 20109;

        /// <summary> fan speed</summary>
        public const short FanSpeed = 20110;

        /// <summary>one base attribute to identify the group of Dp index. </summary>
        public const short DPBase = 20111;

        /// <summary>Length attribute is used to store the diameter of round device types and the width of rectangular. </summary>
        public const short CnHnDN = 20112;

        /// <summary>Diameter1 attribute is used to store the width of rectangular device types. </summary>
        public const short Diameter1Width = 20113;

        /// <summary>Diameter="Diameter" Height="Diameter2"
        /// Diameter/Width attribute is used to store the diameter of round device types and the width of rectangular. </summary>
        public const short Diameter2Height = 20114;

        #endregion Qv-dp AIDs
        #region sound AIDs

        public const short adLws = 20120;
        public const short lw63 = 20121;
        public const short lw125 = 20122;
        public const short lw250 = 20123;
        public const short lw500 = 20124;
        public const short lw1000 = 20125;
        public const short lw2000 = 20126;
        public const short lw4000 = 20127;
        public const short lw8000 = 20128;
        public const short lwA = 20129;
        /// <summary> attribute to represent the starting frquency level used in dp* = curveQv * (q/q0)^Curve_a </summary>
        public const short CurveA = 20130;

        /// <summary> starting flow level used in dp* = curveQv * (q/q0)^Curve_a</summary>
        public const short CurveQv = 20131;

        /// <summary> pressure level corresponding to curveQv.</summary>
        public const short CurveDp = 20132;

        /// <summary> dLw to be added to the sound power based at curveQv/curveDp and curve_a after recalculation. </summary>
        public const short aDpCurve = 20133;

        #endregion sound AIDs
        #region connection AIDs

        public const short connectionPort = 20180;
        public const short connectionPortWidth = 20181;
        public const short connectionPortHeight = 20182;
        #endregion connection AIDs
        #region electconn AIDs

        /// <summary> power supply phase 0 = not defined, 1-3 = L1-L3</summary>
        public const short electConnPhases = 20201;

        /// <summary> input electrical voltage</summary>
        public const short electConnVoltage = 20202;

        /// <summary> power consumption of electrical index</summary>
        public const short electConnPower = 20203;

        /// <summary> Maximum supply current of electrical index</summary>
        public const short electConnCurrent = 20204;

        /// <summary> cos phi in power supply</summary>
        public const short electConnCosPhi = 20205;

        #endregion electconn AIDs

        /// <summary> custom calculations</summary>
        public const short Custom = 20300;

        /// <summary> custom calculations with attribute NEW </summary>
        public const short CustomAttribute = 20301;
        
        /// <summary> Base attirbute</summary>
        public const short AttributeBase = 20302;

        public enum CustomOperation
        {
            Unknown = 0,
            FixSoundDataWithoutNewMinAndMax = 1,
            FixSoundData = 2
        }


        /// <summary>
        /// FAN_STATIC and FAN_TOTAL are aliases of the ZONEDAMPER values 40 and 140. Keep any new
        /// name's STATIC or TOTAL suffix consistent with the values it shares.
        /// </summary>
        public enum AirDeviceDimensionDataFunctionType
        {
            //Static constant air volume
            CONSTANT_STATIC = 10,
            //Dynamic constant air volume
            CONSTANT_TOTAL = 110,
            //Static constant air volume as a function of velocity
            CONSTANT_VELOCITY_STATIC = 11,
            //Dynamic constant air volume as a function of velocity
            CONSTANT_VELOCITY_TOTAL = 111,
            //Constant air volume as a function of pressure in the duct (constant pressure in the duct)
            FLOATING_STATIC = 12,
            //Constant air volume as a function of dynamic pressure in the duct (constant pressure of air in the duct)
            FLOATING_TOTAL = 112,
            CONSTANT_L_STATIC = 13,
            CONSTANT_L_TOTAL = 113,

            //*FlowDamper (variable air volume)

            //Static variable air volume
            FLOWDAMPER_STATIC = 20,
            //Dynamic variable air volume
            FLOWDAMPER_TOTAL = 120,
            //Static variable air volume as a function of velocity
            FLOWDAMPER_VELOCITY_STATIC = 22,
            //Dynamic variable air volume as a function of velocity
            FLOWDAMPER_VELOCITY_TOTAL = 122,
            //Constant volume and differential pressure 
            CONSTANT_FLOWDAMPER_STATIC = 30,
            CONSTANT_FLOWDAMPER_TOTAL = 130,
            //*ZoneDamper
            //For underfloor heating/cooling and personalised displacement ventilation. The characteristic of these components is dependent on the ceiling. 
            //Static constant flow
            CONSTANT_ZONEDAMPER_STATIC = 40,
            //Dynamic constant flow
            CONSTANT_ZONEDAMPER_TOTAL = 140,

            //Static FAN
            FAN_STATIC = 40,
            //Dynamic FAN
            FAN_TOTAL = 140,

            //Static FAN
            AHU_STATIC = 41,
            //Dynamic FAN
            AHU_TOTAL = 141,
            //Static FAN
            AHU_LW_STATIC = 42,
            //Dynamic FAN
            AHU_LW_TOTAL = 142
        }

        public enum CnDeviceDimensionDataFunctionType
        {
            ////Static constant water flow
            CONSTANT_STATIC = 10,
            //Dynamic constant water flow
            CONSTANT_TOTAL = 110,
            //Static constant water flow as a function of velocity
            CONSTANT_VELOCITY_STATIC = 11,
            //Dynamic constant water flow as a function of velocity
            CONSTANT_VELOCITY_TOTAL = 111,
            //Constant water flow as a function of pressure in the pipe (constant pressure in the pipe) 
            FLOATING_STATIC = 12,
            //Constant water flow as a function of dynamic pressure in the pipe (constant pressure of water in the pipe) 
            FLOATING_TOTAL = 112,
            //*FlowDamper (variable water flow)
            //Static variable water flow
            FLOWDAMPER_STATIC = 20,
            //Dynamic variable water flow
            FLOWDAMPER_TOTAL = 120,
            //Static variable air volume as a function of velocity 
            FLOWDAMPER_VELOCITY_STATIC = 22,
            //Dynamic variable air volume as a function of velocity 
            FLOWDAMPER_VELOCITY_TOTAL = 122,
            //Constant volume and differential pressure
            CONSTANT_FLOWDAMPER_STATIC = 30,
            CONSTANT_FLOWDAMPER_TOTAL = 130,
            //*ZoneDamper
            //Static constant water flow 
            CONSTANT_ZONEDAMPER_STATIC = 40,
            CONSTANT_ZONEDAMPER_TOTAL = 140
        }

        /// <summary>
        /// PUMP has no STATIC or TOTAL suffix, so IsStatic and IsTotal throw for 60.
        /// </summary>
        public enum HnDeviceDimensionDataFunctionType
        {
            //Static constant air volume
            CONSTANT_STATIC = 10,
            //Dynamic constant air volume
            CONSTANT_TOTAL = 110,
            //Static constant air volume as a function of velocity
            CONSTANT_VELOCITY_STATIC = 11,
            //Dynamic constant air volume as a function of velocity
            CONSTANT_VELOCITY_TOTAL = 111,
            //Constant air volume as a function of pressure in the duct (constant pressure in the duct)
            FLOATING_STATIC = 12,
            //Constant air volume as a function of dynamic pressure in the duct (constant pressure of air in the duct)
            FLOATING_TOTAL = 112,

            //*FlowDamper (variable air volume)
            //Static variable air volume
            FLOWDAMPER_STATIC = 20,
            //Dynamic variable air volume
            FLOWDAMPER_TOTAL = 120,
            //Static variable air volume as a function of velocity
            FLOWDAMPER_VELOCITY_STATIC = 22,
            //Dynamic variable air volume as a function of velocity
            FLOWDAMPER_VELOCITY_TOTAL = 122,
            //Constant volume and differential pressure 
            CONSTANT_FLOWDAMPER_STATIC = 30,
            CONSTANT_FLOWDAMPER_TOTAL = 130,
            //*ZoneDamper
            //For underfloor heating/cooling and personalised displacement ventilation. The characteristic of these components is dependent on the ceiling. 
            //Static constant flow
            CONSTANT_ZONEDAMPER_STATIC = 40,
            //Dynamic constant flow
            CONSTANT_ZONEDAMPER_TOTAL = 140,
            //*Pump
            //Characteristic for circulation pumps. Static total pressure as a function of flow. 
            PUMP = 60
        }


        
        public enum PointSystem
        {  
            //Supply air
            SUPPLY = 0,
            //Outdoor air
            OUTDOOR = 1,
            //Extraction air
            EXTRACT = 2,
            //Exhaust air
            EXHAUST = 3
        }

        #region mc AIDs static CIDs and existance

        private static Dictionary<short, string> aidNames;

        private static Dictionary<short, string> AidNames
        {
            get
            {
                // The lazy build is not locked. The map is filled before it is published, so a
                // second thread building it at the same time builds its own copy.
                if (aidNames == null)
                {
                    var names = new Dictionary<short, string>();

                    FieldInfo[] f = null;
                    // Only the base aid type is reflected, so the constants declared in eaid
                    // itself are not in this map unless the base declares them too.
                    f = typeof(OverridedMagiQpd.aid).GetFields(BindingFlags.Public |
                                                            BindingFlags.Static |
                                                            BindingFlags.FlattenHierarchy);
                    // IsLiteral selects const fields only. Static readonly fields and fields of
                    // non-short types are ignored.
                    foreach (var fi in f.Where(fi => fi.FieldType == typeof(short) && fi.IsLiteral && !fi.IsInitOnly).ToArray())
                    {
                        // Add throws if two constants share a value, which would fail every later
                        // lookup.
                        names.Add((short)fi.GetValue(null), fi.Name);
                    }
                    aidNames = names;
                }
                return aidNames;
            }
        }

        public static string GetMCName(short key)
        {
            try
            {
                // A missing key throws KeyNotFoundException, and the catch turns that into null.
                return AidNames[key];
            }
            catch (Exception) { }
            return null;
        }

        public static short GetMCKey(string name)
        {
            try
            {
                // Values may repeat. This returns whichever entry the dictionary enumerates first,
                // which is not guaranteed to be the first constant declared.
                var search = AidNames.Where(kvp => kvp.Value == name);
                if (search.Any())
                {
                    return search.First().Key;
                }
            }
            catch (Exception) { }
            // Zero means not found, so a constant whose value is 0 cannot be told apart from a
            // miss.
            return 0;
        }

        public static bool ContainsMCKey(short key)
        {
            return AidNames.ContainsKey(key);
        }

        public static bool ContainsMCName(string name, bool partial = false)
        {
            if (partial)
            {
                // This returns true when any aid name contains name as a substring,
                // case-sensitively. A null name throws here.
                return !string.IsNullOrEmpty(AidNames.Values.FirstOrDefault(v => v.Contains(name)));
            }
            else
            {
                return AidNames.ContainsValue(name);
            }
        }
        #endregion

        #region complex data types
        /// <summary>
        /// Case sensitve! Check if attribute has complex data type based on aid name
        /// </summary>
        /// <param name="key">aid key</param>
        /// <returns>true if attribute has complex type, otherwise false</returns>
        public static bool IsComplexType(short key)
        {
            // An unknown key gives a null name, and the lookup then searches for the type
            // "MagiQpd.C", which would report a type of that exact name if one existed.
            return TryGetComplexTypeForAttribute(GetMCName(key), false) != null;
        }

        /// <summary>
        /// Case sensitve! Check if attribute has complex data type based on aid name
        /// </summary>
        /// <param name="name">aid name</param>
        /// <returns>true if attribute has complex type, otherwise false</returns>
        public static bool IsComplexType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            return TryGetComplexTypeForAttribute(name, false) != null;
        }

        /// <summary>
        /// Check if attribute has complex data type based on aid name
        /// </summary>
        /// <param name="attrKey">aid key</param>
        /// <returns>type or null if type don't exist or is not complex type</returns>
        public static Type TryGetComplexTypeForAttribute(short attrKey, bool asArray)
        {
            return TryGetComplexTypeForAttribute(GetMCName(attrKey), asArray);
        }

        /// <summary>
        /// Check if attribute name match complex data type based on C[Attribute Name convention
        /// </summary>
        /// <returns>type or null if type don't exist or is not complex type</returns>
        public static Type TryGetComplexTypeForAttribute(string attrName, bool asArray)
        {
            // By convention the type for attribute X is "C" followed by X. For example, the
            // attribute adLw maps to CadLw.
            return TryGetComplexType("C" + attrName, asArray);
        }

        /// <summary>
        /// Check if class name match complex data type based on C[Attribute Name convention
        /// </summary>
        /// <returns>type or null if type don't exist or is not complex type</returns>
        public static Type TryGetComplexType(string className, bool asArray = false)
        {
            if (asArray)
            {
                // Type.GetType with an unqualified name searches only the calling assembly and
                // mscorlib, and returns null instead of throwing.
                return Type.GetType("MagiQpd." + className + "[]", false);
            }
            else
            {
                return Type.GetType("MagiQpd." + className, false);
            }
        }
        #endregion
    }
}
