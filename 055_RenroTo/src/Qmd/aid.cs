/*
 * Holds a flat table of public short constants and has no behaviour of its own. Each value is a
 * compile-time literal, so code that references a member gets the number copied in at build time,
 * and changing a value means rebuilding that code. The numbers fall into separate blocks by
 * hundreds: 1101 to 1153, 1201 to 1207, 1301 to 1333, a lone 1400, 1451 to 1470, 1501 to 1537 and
 * 1601. Several of these blocks leave gaps.
 */
namespace Qmd
{
	public class aid
	{
		/// <summary>
		/// The 1100 block is continuous from 1101 to 1153, so its next free number is 1154, because
		/// 1201 opens the following block.
		/// </summary>
		public const short qmdSnapIndex1 = 1101;
		public const short qmdSnapIndex2 = 1102;
		public const short qmdRgb = 1103;
		public const short qmdLineNmb = 1104;
		public const short qmdEdgeflags = 1105;
		public const short qmdLineNmb2 = 1106;
		public const short qmdLineNmb3 = 1107;
		public const short qmdLineNmb4 = 1108;
		public const short qmdLineNmb5 = 1109;
		public const short qmdGridsVisible = 1110;
		public const short qmdPenWidth = 1111;
		public const short qmdPenStyle = 1112;
		public const short qmdFontSize = 1113;
		public const short qmdDirection = 1114;
		public const short qmdPointTypeId = 1115;
		public const short qmdMaterialId = 1116;
		public const short qmdPenFlags = 1117;
		public const short qmdPosvectorType = 1118;
		public const short qmdMaterialFlags = 1119;
		public const short qmdNmbOfCorners = 1120;
		public const short qmdDsgHidemode = 1121;
		public const short qmdNmbOfColumns = 1122;
		public const short qmdPosvectorFlags = 1123;
		public const short qmdCalcResolution = 1124;
		public const short qmdBlkDataMode = 1125;
		public const short qmdShinessPrs = 1126;
		public const short qmdValuetype = 1127;
		public const short qmdValueSetType = 1128;
		public const short qmdConnectionId = 1129;
		public const short qmdConnectionTypeId = 1130;
		public const short qmdIsPublic = 1131;
		public const short qmdViewModes = 1132;
		public const short qmdExtraFlags = 1133;
		public const short qmdDimtextFlags = 1134;
		public const short qmdTransparency = 1135;
		public const short qmdDimTextStyleMode = 1136;
		public const short qmdPerspective = 1137;
		public const short qmdLampType = 1138;
		public const short qmdArrowStart = 1139;
		public const short qmdArrowEnd = 1140;
		public const short qmdAligment = 1141;
		public const short qmdDecimals = 1142;
		public const short qmdRgbPrint = 1143;
		public const short qmdModelTypeId = 1144;
		public const short qmdPaperSize = 1145;
		public const short qmdOrientation = 1146;
		public const short qmdFunctionalFlags = 1147;
		public const short qmdArcFlags = 1148;
		public const short qmdSolidTypeId = 1149;
		public const short qmdCoordId = 1150;
		public const short qmdTopMaterialId = 1151;
		public const short qmdBotMaterialId = 1152;
		public const short qmdNmbSubtypeId = 1153;
		public const short qmdRef1 = 1201;
		public const short qmdRef2 = 1202;
		public const short qmdBoneId = 1203;
		/// <summary>
		/// qmdVersionID uses a capital ID, unlike qmdBoneId and the other Id members beside it, so
		/// lookups by name must use that casing.
		/// </summary>
		public const short qmdVersionID = 1204;
		public const short qmdTextStyleId = 1205;
		public const short qmdProfileId = 1206;
		public const short qpdPathId = 1207;
		/// <summary>
		/// The 1300 block stops at 1314 and resumes at 1321, which leaves 1315 to 1320 unassigned
		/// in this class.
		/// </summary>
		public const short qmdLength = 1301;
		public const short qmdWidth = 1302;
		public const short qmdHeight = 1303;
		public const short qmdDefaultValue = 1304;
		public const short qmdRotation = 1305;
		public const short qmdRadius1 = 1306;
		public const short qmdRadius2 = 1307;
		public const short qmdDiameter1 = 1308;
		public const short qmdDiameter2 = 1309;
		public const short qmdAngle1 = 1310;
		public const short qmdAngle2 = 1311;
		public const short qmdDist1 = 1312;
		public const short qmdDist2 = 1313;
		public const short qmdDist3 = 1314;
		public const short qmdXmin = 1321;
		public const short qmdYmin = 1322;
		public const short qmdXmax = 1323;
		public const short qmdYmax = 1324;
		public const short qmdSnapStep = 1325;
		public const short qmdGridStep = 1326;
		public const short qmdOSnapStep = 1327;
		public const short qmdParStep = 1328;
		public const short qmdNmbValueSet = 1329;
		public const short qmdCoeff1 = 1330;
		public const short qmdArrowSize = 1331;
		public const short qmdPointValue = 1332;
		public const short qmdDsgPlaneTextHeight = 1333;
		/// <summary>
		/// 1400 stands alone between the 1300 block and the 1450 block.
		/// </summary>
		public const short ss = 1400;
		/// <summary>
		/// The 1450 block is sparse: it has 1451 to 1453, then 1461, 1462, 1466 and 1468 to 1470,
		/// so neighbouring names do not imply neighbouring numbers.
		/// </summary>
		public const short qmdBasepoint = 1451;
		public const short qmdPoints = 1452;
		public const short qmdBottomPoint = 1453;
		public const short qmdDir1 = 1461;
		public const short qmdDir2 = 1462;
		public const short qmdNormal = 1466;
		public const short qmdAmbient = 1468;
		public const short qmdDiffuse = 1469;
		public const short qmdSpecular = 1470;
		/// <summary>
		/// 1501 to 1503 each have a counterpart with a _utf8 suffix exactly four higher, at 1505 to
		/// 1507. 1504 has no such counterpart.
		/// </summary>
		public const short qmdName = 1501;
		public const short qmdDescription = 1502;
		public const short qmdAuthor = 1503;
		public const short qmdDate = 1504;
		public const short qmdName_utf8 = 1505;
		public const short qmdDescription_utf8 = 1506;
		public const short qmdAuthor_utf8 = 1507;
		/// <summary>
		/// After a gap at 1508 and 1509, the block runs without holes from 1510 to 1537.
		/// </summary>
		public const short qmdExistIf = 1510;
		public const short qmdLengthFnc = 1511;
		public const short qmdWidthFnc = 1512;
		public const short qmdHeightFnc = 1513;
		public const short qmdXfnc = 1514;
		public const short qmdYfnc = 1515;
		public const short qmdZfnc = 1516;
		public const short qmdDiameter1Fnc = 1517;
		public const short qmdDiameter2Fnc = 1518;
		public const short qmdRadius1Fnc = 1519;
		public const short qmdRadius2Fnc = 1520;
		public const short qmdAngle1Fnc = 1521;
		public const short qmdAngle2Fnc = 1522;
		public const short qmdNmbFnc = 1523;
		public const short qmdAxisratioFnc = 1524;
		public const short qmdValueFnc = 1525;
		public const short qmdDefaultSmb = 1526;
		public const short qmdMinSmb = 1527;
		public const short qmdMaxSmb = 1528;
		public const short qmdSmbValueSet = 1529;
		public const short qmdRotationFnc = 1530;
		public const short qmdArrowSizeFnc = 1531;
		public const short qmdFontFamily = 1532;
		public const short qmdFontName = 1533;
		public const short qmdText = 1534;
		public const short qmdLineFnc = 1535;
		public const short qmdPointVariables = 1536;
		public const short qmdVariableName = 1537;
		/// <summary>
		/// 1601 is the only member of its block.
		/// </summary>
		public const short qmdCurvePoint = 1601;
	}
}
