/*
 * Plain field records for values the product-database engine stores in attributes; the editable
 * rows of GeneralRecords.cs are built from or converted to several of them. Many share a layout
 * through inheritance: a base such as CQvDpLwPointsSupply declares the fields, and its extract,
 * outdoor or exhaust subclasses add none, so those records differ only in type. Field widths
 * follow the stored layout, for example sound levels as byte and Koct corrections as short,
 * whereas the text rows read the same values as long.
 */
namespace RenroTo.Models.OverridedMagiQpd
{
    // Records of the product database as the native engine stores them in attribute values
    // (one class per record structure, public fields as in the database layout).

    public class CQvDpLwPoints
    {
        public float Qv;
        public float Dp;
        /// <summary>
        /// Sound levels are bytes, so each band holds 0 to 255.
        /// </summary>
        public byte Lw63;
        public byte Lw125;
        public byte Lw250;
        public byte Lw500;
        public byte Lw1000;
        public byte Lw2000;
        public byte Lw4000;
        public byte Lw8000;
    }

    public class CQvDpLwPointsSupply
    {
        public float FanSpeed;
        public float Qv;
        public float Dp;
        public byte Lw63;
        public byte Lw125;
        public byte Lw250;
        public byte Lw500;
        public byte Lw1000;
        public byte Lw2000;
        public byte Lw4000;
        public byte Lw8000;
    }

    /// <summary>
    /// These subclasses add no field; they share the supply layout and differ only in type.
    /// </summary>
    public class CQvDpLwPointsExtract : CQvDpLwPointsSupply { }

    public class CQvDpLwPointsOutdoor : CQvDpLwPointsSupply { }

    public class CQvDpLwPointsExhaust : CQvDpLwPointsSupply { }

    public class CQvDpPointsSupply
    {
        public float FanSpeed;
        public float Voltage;
        public float Qv;
        public float Dp;
    }

    public class CQvDpPointsExtract : CQvDpPointsSupply { }

    public class CMcrSoundPointsSupply
    {
        public float a;
        /// <summary>
        /// RefLw is a single byte, 0 to 255, whereas QvDpLwPointsGeneral reads its RefLw as long.
        /// </summary>
        public byte RefLw;
    }

    public class CMcrSoundPointsExtract : CMcrSoundPointsSupply { }

    public class CMcrSoundPointsOutdoor : CMcrSoundPointsSupply { }

    public class CMcrKoctSupply
    {
        public float a;
        /// <summary>
        /// Koct bands are short, so unlike the byte sound levels they can be negative; KoctGeneral
        /// keeps the same bands as text of whole numbers.
        /// </summary>
        public short Lw63;
        public short Lw125;
        public short Lw250;
        public short Lw500;
        public short Lw1000;
        public short Lw2000;
        public short Lw4000;
        public short Lw8000;
    }

    public class CMcrKoctExtract : CMcrKoctSupply { }

    public class CMcrKoctOutdoor : CMcrKoctSupply { }

    public class CMcrKoctExhaust : CMcrKoctSupply { }

    public class CadLw
    {
        public float a;
        /// <summary>
        /// Level differences per octave band as bytes, with a float a in front; CdLw holds the same
        /// eight bands without a.
        /// </summary>
        public byte dLw63;
        public byte dLw125;
        public byte dLw250;
        public byte dLw500;
        public byte dLw1000;
        public byte dLw2000;
        public byte dLw4000;
        public byte dLw8000;
    }

    public class CdLw
    {
        public byte dLw63;
        public byte dLw125;
        public byte dLw250;
        public byte dLw500;
        public byte dLw1000;
        public byte dLw2000;
        public byte dLw4000;
        public byte dLw8000;
    }

    public class QvDpPoints
    {
        /// <summary>
        /// QvDpPointsExtension is built from this record and copies Qv and Dp.
        /// </summary>
        public float Qv;
        public float Dp;
    }

    public class QvDpPointsPump
    {
        public float Qv;
        /// <summary>
        /// The field is spelled dP, and QvDpPointsPumpExtension keeps the same spelling when it
        /// copies it.
        /// </summary>
        public float dP;
        public float Rpm;
    }

    public class DpCurve
    {
        public float Qv;
        public float Dp;
    }

    /// <summary>
    /// These curve types add no fields and differ from DpCurve only in type.
    /// </summary>
    public class HnDpCurve : DpCurve { }

    public class CnDpCurve : DpCurve { }

    public class WnDpCurve : DpCurve { }

    public class CaDpCurves
    {
        public float a;
        public float Qv;
        public float Dp;
    }

    public class ADpCurves : CaDpCurves { }

    public class AirDeviceDimData
    {
        public short Fnc;
        public float qvmin;
        public float qvmax;
        public float dpmin;
        public float dpmax;
        public short d1;
        public short d2;
    }

    public class HnDeviceDimData
    {
        /// <summary>
        /// Func holds a function code; PumpType defines 10 for a fixed pump and 60 for a pump with
        /// a Qv-Dp curve.
        /// </summary>
        public short Func;
        public short DN;
        public float QvMin;
        public float QvMax;
        public float DpMin;
        public float DpMax;
    }

    public class CnDeviceDimData : HnDeviceDimData { }

    public class QpdElectConnDimData
    {
        public short connId;
        public short phases;
        public float voltage;
        public float current;
        public float power;
        public float cosPhi;
    }

    public class CConnectionPortSizes
    {
        public short connectionpointID;
        public short shape;
        public float b;
        public float h;
    }

    public class CqpdPipeConnectionInfo
    {
        public short connId;
        public short subItemId;
        public short functionId;
        public short dn;
    }

    public class QpdPipeConnectionInfo : CqpdPipeConnectionInfo { }

    public class CRectangles
    {
        /// <summary>
        /// Width and Height are int here, while Rectangles reads them as long.
        /// </summary>
        public int Width;
        public int Height;
        public float Volume;
    }

    public class CMcrRectangles : CRectangles { }

    public class CMcrRectanglesWV : CRectangles { }

    public class CRectangleRange
    {
        /// <summary>
        /// All six limits and steps are int, while RectangleRange reads them as long.
        /// </summary>
        public int MinWidth;
        public int MaxWidth;
        public int WidthStep;
        public int MinHeight;
        public int MaxHeight;
        public int HeightStep;
    }

    public class CMcrRectangleRange : CRectangleRange { }

    /// <summary>
    /// It declares no fields; EffectiveArea holds a reference to an instance of it.
    /// </summary>
    public class CEffectiveArea
    {
    }

    public class CkQvL02Points
    {
        /// <summary>
        /// KQvL02Points has the same three members as properties, with k likewise held as a
        /// byte-array reference.
        /// </summary>
        public byte[] k;
        public float Qv;
        public float L02;
    }

    public class CQvL02Points
    {
        public float Qv;
        public float L02;
    }

    public class QvDpLimits
    {
        public float qvmin;
        public float qvmax;
        public float dpmin;
        public float dpmax;
    }

    public class L02Limits
    {
    }

    public class McrQMDParamsMapping
    {
        public byte[] DimensionType;
        public byte[] QmdLabel;
    }

    public class CFittingParameters
    {
        /// <summary>
        /// Field for field the same as FittingParameters.
        /// </summary>
        public string ArticleNro;
        public float Angle;
        public float Diameter1;
        public float Diameter2;
        public float Diameter3;
        public float Diameter4;
        public string GTIN_13;
        public float Reserved1;
        public float Reserved2;
        public float Weight;
    }

    public class CZeta_Value
    {
        /// <summary>
        /// ZetaValue.ConvertFromCZetaValues and ConvertToCZetaValues copy these three fields to and
        /// from ZetaValue rows.
        /// </summary>
        public string Code;
        public short Size;
        public float Zeta_value;
    }

    /// <summary>
    /// This class and the following *DblSeq classes and csHnElectConnDimData declare no fields.
    /// </summary>
    public class CasProdSubTypeDblSeq
    {
    }

    public class qpdSizepDblSeq
    {
    }

    public class exp_ADpCurvesDblSeq
    {
    }

    public class QpdNr_sub_connectionsDblSeq
    {
    }

    public class QpdNr_main_connectionsDblSeq
    {
    }

    public class Qpd3D_sizesDblSeq
    {
    }

    public class csHnElectConnDimData
    {
    }

    /// <summary>
    /// It adds nothing to AirDeviceDimData, so it has the same seven fields under a second type
    /// name.
    /// </summary>
    public class CAirDeviceDimData : AirDeviceDimData
    {
    }

    /// <summary>
    /// It adds nothing to HnDeviceDimData, so it has the same six fields under a second type name,
    /// as CnDeviceDimData does.
    /// </summary>
    public class CHnDeviceDimData : HnDeviceDimData
    {
    }
}
