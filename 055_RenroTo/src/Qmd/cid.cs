/*
 * Holds public uint constants, one per named kind of element, and has no behaviour of its own.
 * Every value lies between 0x3030 and 0x5943, so each fits in 16 bits even though the declared
 * type is uint. Members are ordered mostly by name rather than by value, so the largest number is
 * not at the end.
 */
namespace Qmd
{
	public class cid
	{
		public const uint qmdArc = 0x5241;
		public const uint qmdArc3p = 0x3341;
		public const uint qmdArcface = 0x4641;
		public const uint qmdBall = 0x4142;
		public const uint qmdBallsegment = 0x5342;
		public const uint qmdBitmap = 0x4D42;
		public const uint qmdBlkDef = 0x4442;
		public const uint qmdBlkRef = 0x5242;
		public const uint qmdBox = 0x5842;
		public const uint qmdCCCollar = 0x4343;
		public const uint qmdCFace = 0x4643;
		public const uint qmdCircle = 0x5243;
		public const uint qmdCone = 0x4F43;
		public const uint qmdConnectionPoint = 0x4350;
		public const uint qmdCoordSystem = 0x5343;
		public const uint qmdCPCollar = 0x5043;
		public const uint qmdCurve = 0x5543;
		public const uint qmdCylinder = 0x5943;
		public const uint qmdDesignPoint = 0x4F50;
		public const uint qmdDimText = 0x5444;
		public const uint qmdDesignPlane = 0x5644;
		public const uint qmdElbow = 0x4C45;
		public const uint qmdEllipse = 0x5045;
		/// <summary>
		/// 0x3030 is the smallest value in the class.
		/// </summary>
		public const uint qmdHeader = 0x3030;
		public const uint qmdLamp = 0x4C51;
		public const uint qmdMaterial = 0x414D;
		public const uint qmdNut = 0x554E;
		public const uint qmdPaface = 0x4150;
		public const uint qmdParameter = 0x5041;
		public const uint qmdPen = 0x4550;
		public const uint qmdPFace = 0x4650;
		public const uint qmdPolyLine = 0x4C50;
		public const uint qmdPosvector = 0x5650;
		public const uint qmdRCReduction = 0x4352;
		public const uint qmdRectFace = 0x4652;
		public const uint qmdRingsectorface = 0x5352;
		public const uint qmdSectorface = 0x4653;
		public const uint qmdSegmentface = 0x4553;
		public const uint qmdSkin = 0x4B53;
		public const uint qmdSnapPoint = 0x5350;
		public const uint qmdSolid = 0x4C53;
		public const uint qmdText = 0x4554;
		public const uint qmdTextStyle = 0x5346;
		public const uint qmdTorus = 0x5254;
		/// <summary>
		/// This member closes the list but does not hold the largest value; that is 0x5943 at
		/// qmdCylinder.
		/// </summary>
		public const uint qmdVariableRow = 0x5256;
	}
}
