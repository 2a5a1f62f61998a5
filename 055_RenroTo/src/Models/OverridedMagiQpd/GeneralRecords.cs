/*
 * Editable table rows built from the native records of NativeRecords.cs, or converted back to
 * them. Most rows keep every value as invariant-culture text through RowValue, so a cell can hold
 * whatever was typed while callers still read numbers. QvDpPointsGeneral, the two extension rows
 * and the pipe, fitting and zeta rows keep plain numbers instead. ADpCurvesPiping derives Kv and
 * zeta once, in its constructor, through Calculation. ZetaValue converts whole lists to and from
 * CZeta_Value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenroTo.Utils;

namespace RenroTo.Models.OverridedMagiQpd
{
    // Editable rows over the native records: each value is kept as text (as a grid shows it) and
    // read back through its *AsFloat / *AsLong accessor. Text that does not parse reads as 0.

    internal static class RowValue
    {
        /// <summary>
        /// The invariant culture makes the text always use '.' as decimal separator, whatever the
        /// machine's locale, and Float reads it back with the same culture.
        /// </summary>
        internal static string Text(float value) => value.ToString(CultureInfo.InvariantCulture);

        internal static string Text(double value) => value.ToString(CultureInfo.InvariantCulture);

        internal static string Text(long value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Commas become points before parsing, so "1,5" and "1.5" both read as 1.5. Null, empty or
        /// non-numeric text fails TryParse and reads as 0 rather than throwing.
        /// </summary>
        internal static float Float(string text) =>
            float.TryParse(text?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;

        /// <summary>
        /// Whole-number text parses directly. Anything else goes through Float and is rounded, so
        /// "12.6" reads as 13 and "2.5" as 2, because Math.Round sends midpoints to the even
        /// neighbour. Text that Float cannot read gives 0.
        /// </summary>
        internal static long Long(string text) =>
            long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : (long)Math.Round(Float(text));
    }

    /// <summary> A Qv-Dp-Lw point: fan speed (or adjustment), flow, pressure and the octave-band sound levels. </summary>
    public class QvDpLwPointsGeneral
    {
        public QvDpLwPointsGeneral() { }

        /// <summary>
        /// Each number is stored as invariant text, so a row built here reads back exactly like one
        /// typed into a grid.
        /// </summary>
        public QvDpLwPointsGeneral(float fanSpeed, long refLw, float qv, float dp, long lw63, long lw125, long lw250, long lw500,
            long lw1000, long lw2000, long lw4000, long lw8000)
        {
            FanSpeed = RowValue.Text(fanSpeed);
            RefLw = RowValue.Text(refLw);
            Qv = RowValue.Text(qv);
            Dp = RowValue.Text(dp);
            Lw63 = RowValue.Text(lw63);
            Lw125 = RowValue.Text(lw125);
            Lw250 = RowValue.Text(lw250);
            Lw500 = RowValue.Text(lw500);
            Lw1000 = RowValue.Text(lw1000);
            Lw2000 = RowValue.Text(lw2000);
            Lw4000 = RowValue.Text(lw4000);
            Lw8000 = RowValue.Text(lw8000);
        }

        /// <summary>
        /// These text properties are the editable values; they may hold any text, and they stay
        /// null on a row made by the parameterless constructor until set.
        /// </summary>
        public string FanSpeed { get; set; }
        public string RefLw { get; set; }
        public string Qv { get; set; }
        public string Dp { get; set; }
        public string Lw63 { get; set; }
        public string Lw125 { get; set; }
        public string Lw250 { get; set; }
        public string Lw500 { get; set; }
        public string Lw1000 { get; set; }
        public string Lw2000 { get; set; }
        public string Lw4000 { get; set; }
        public string Lw8000 { get; set; }

        /// <summary>
        /// Setting a numeric accessor rewrites the text, and reading one reparses the text on each
        /// call, so no separate numeric copy can fall out of step with what is shown.
        /// </summary>
        public float FanSpeedAsFloat { get => RowValue.Float(FanSpeed); set => FanSpeed = RowValue.Text(value); }
        public float QvAsFloat { get => RowValue.Float(Qv); set => Qv = RowValue.Text(value); }
        public float DpAsFloat { get => RowValue.Float(Dp); set => Dp = RowValue.Text(value); }
        public long RefLwAsLong { get => RowValue.Long(RefLw); set => RefLw = RowValue.Text(value); }
        public long Lw63AsLong { get => RowValue.Long(Lw63); set => Lw63 = RowValue.Text(value); }
        public long Lw125AsLong { get => RowValue.Long(Lw125); set => Lw125 = RowValue.Text(value); }
        public long Lw250AsLong { get => RowValue.Long(Lw250); set => Lw250 = RowValue.Text(value); }
        public long Lw500AsLong { get => RowValue.Long(Lw500); set => Lw500 = RowValue.Text(value); }
        public long Lw1000AsLong { get => RowValue.Long(Lw1000); set => Lw1000 = RowValue.Text(value); }
        public long Lw2000AsLong { get => RowValue.Long(Lw2000); set => Lw2000 = RowValue.Text(value); }
        public long Lw4000AsLong { get => RowValue.Long(Lw4000); set => Lw4000 = RowValue.Text(value); }
        public long Lw8000AsLong { get => RowValue.Long(Lw8000); set => Lw8000 = RowValue.Text(value); }

        /// <summary>
        /// A shallow copy gives an independent row here because every property is an immutable
        /// string.
        /// </summary>
        public QvDpLwPointsGeneral Clone() => (QvDpLwPointsGeneral)MemberwiseClone();
    }

    /// <summary> A Qv-Dp point of a fan curve at one fan speed / voltage. </summary>
    public class QvDpPointsGeneral
    {
        public QvDpPointsGeneral() { }

        /// <summary>
        /// Unlike the text rows, this row keeps plain floats, so it has no parse step and no
        /// *AsFloat accessors; Qv and Dp hold exactly what was passed.
        /// </summary>
        public QvDpPointsGeneral(float fanSpeed, float voltage, float qv, float dp)
        {
            FanSpeed = fanSpeed;
            Voltage = voltage;
            Qv = qv;
            Dp = dp;
        }

        public float FanSpeed { get; set; }
        public float Voltage { get; set; }
        public float Qv { get; set; }
        public float Dp { get; set; }
    }

    /// <summary> Octave-band correction (Koct) row at adjustment A. </summary>
    public class KoctGeneral
    {
        public KoctGeneral() { }

        /// <summary>
        /// The eight bands are stored as text of whole numbers, while the native Koct records hold
        /// them as short.
        /// </summary>
        public KoctGeneral(float a, long lw63, long lw125, long lw250, long lw500, long lw1000, long lw2000, long lw4000, long lw8000)
        {
            A = RowValue.Text(a);
            Lw63 = RowValue.Text(lw63);
            Lw125 = RowValue.Text(lw125);
            Lw250 = RowValue.Text(lw250);
            Lw500 = RowValue.Text(lw500);
            Lw1000 = RowValue.Text(lw1000);
            Lw2000 = RowValue.Text(lw2000);
            Lw4000 = RowValue.Text(lw4000);
            Lw8000 = RowValue.Text(lw8000);
        }

        public string A { get; set; }
        public string Lw63 { get; set; }
        public string Lw125 { get; set; }
        public string Lw250 { get; set; }
        public string Lw500 { get; set; }
        public string Lw1000 { get; set; }
        public string Lw2000 { get; set; }
        public string Lw4000 { get; set; }
        public string Lw8000 { get; set; }

        /// <summary>
        /// As in the other rows, text that does not parse reads as 0 here, so an empty band and a
        /// band of 0 look the same to callers.
        /// </summary>
        public float AAsFloat { get => RowValue.Float(A); set => A = RowValue.Text(value); }
        public long Lw63AsLong { get => RowValue.Long(Lw63); set => Lw63 = RowValue.Text(value); }
        public long Lw125AsLong { get => RowValue.Long(Lw125); set => Lw125 = RowValue.Text(value); }
        public long Lw250AsLong { get => RowValue.Long(Lw250); set => Lw250 = RowValue.Text(value); }
        public long Lw500AsLong { get => RowValue.Long(Lw500); set => Lw500 = RowValue.Text(value); }
        public long Lw1000AsLong { get => RowValue.Long(Lw1000); set => Lw1000 = RowValue.Text(value); }
        public long Lw2000AsLong { get => RowValue.Long(Lw2000); set => Lw2000 = RowValue.Text(value); }
        public long Lw4000AsLong { get => RowValue.Long(Lw4000); set => Lw4000 = RowValue.Text(value); }
        public long Lw8000AsLong { get => RowValue.Long(Lw8000); set => Lw8000 = RowValue.Text(value); }
    }

    /// <summary> A piping aDp curve row: adjustment A, flow and pressure drop, with Kv and zeta derived from the diameter. </summary>
    public class ADpCurvesPiping
    {
        public ADpCurvesPiping() { }

        /// <summary>
        /// Kv and zeta are computed only in this constructor: later changes through AAsFloat,
        /// QvAsFloat or DpAsFloat leave Kv and Zeta as they were.
        /// </summary>
        public ADpCurvesPiping(float a, float qv, float dp, double diameter)
        {
            A = RowValue.Text(a);
            Qv = RowValue.Text(qv);
            Dp = RowValue.Text(dp);
            // Kv and zeta are derived only when flow and pressure are both positive; with a zero
            // or negative value both stay empty text.
            if (qv > 0 && dp > 0)
            {
                // Kv comes from flow and pressure, then zeta from that Kv and the given diameter;
                // both are rounded to three decimals before becoming text.
                Calculation.CalculateKv_ByQvAndDp(out double kv, qv, dp);
                Calculation.CalculateZeta(out double zeta, kv, diameter);
                Kv = RowValue.Text(Math.Round(kv, 3));
                Zeta = RowValue.Text(Math.Round(zeta, 3));
            }
            else
            {
                Kv = string.Empty;
                Zeta = string.Empty;
            }
        }

        public string A { get; set; }
        public string Qv { get; set; }
        public string Dp { get; set; }
        /// <summary>
        /// Kv and Zeta have no numeric accessors; they are text filled by the constructor.
        /// </summary>
        public string Kv { get; set; }
        public string Zeta { get; set; }

        public float AAsFloat { get => RowValue.Float(A); set => A = RowValue.Text(value); }
        public float QvAsFloat { get => RowValue.Float(Qv); set => Qv = RowValue.Text(value); }
        public float DpAsFloat { get => RowValue.Float(Dp); set => Dp = RowValue.Text(value); }
    }

    /// <summary> A code-structure shape (rectangle or cylinder). </summary>
    public class Shape
    {
    }

    public class Rectangles : Shape
    {
        public Rectangles() { }

        /// <summary>
        /// FiiN and NValue are not set here and stay null, which their accessors read as 0.
        /// </summary>
        public Rectangles(long width, long height, float volume)
        {
            Width = RowValue.Text(width);
            Height = RowValue.Text(height);
            Volume = RowValue.Text(volume);
        }

        public string Width { get; set; }
        public string Height { get; set; }
        public string Volume { get; set; }
        public string FiiN { get; set; }
        public string NValue { get; set; }

        /// <summary>
        /// Width and Height are read as long here, while the native CRectangles holds them as int.
        /// </summary>
        public long WidthAsLong { get => RowValue.Long(Width); set => Width = RowValue.Text(value); }
        public long HeightAsLong { get => RowValue.Long(Height); set => Height = RowValue.Text(value); }
        public float VolumeAsFloat { get => RowValue.Float(Volume); set => Volume = RowValue.Text(value); }
        public float FiiNAsFloat { get => RowValue.Float(FiiN); set => FiiN = RowValue.Text(value); }
        public float NValueAsFloat { get => RowValue.Float(NValue); set => NValue = RowValue.Text(value); }
    }

    public class Cylinder : Shape
    {
        public Cylinder() { }

        public Cylinder(long diameter)
        {
            Diameter = RowValue.Text(diameter);
        }

        public string Diameter { get; set; }

        public long DiameterAsLong { get => RowValue.Long(Diameter); set => Diameter = RowValue.Text(value); }
    }

    public class RectangleRange
    {
        public RectangleRange() { }

        /// <summary>
        /// The six values are stored as given; the constructor does not reorder a minimum and a
        /// maximum or check the steps.
        /// </summary>
        public RectangleRange(long minWidth, long maxWidth, long widthStep, long minHeight, long maxHeight, long heightStep)
        {
            MinWidth = RowValue.Text(minWidth);
            MaxWidth = RowValue.Text(maxWidth);
            WidthStep = RowValue.Text(widthStep);
            MinHeight = RowValue.Text(minHeight);
            MaxHeight = RowValue.Text(maxHeight);
            HeightStep = RowValue.Text(heightStep);
        }

        public string MinWidth { get; set; }
        public string MaxWidth { get; set; }
        public string WidthStep { get; set; }
        public string MinHeight { get; set; }
        public string MaxHeight { get; set; }
        public string HeightStep { get; set; }

        public long MinWidthAsLong { get => RowValue.Long(MinWidth); set => MinWidth = RowValue.Text(value); }
        public long MaxWidthAsLong { get => RowValue.Long(MaxWidth); set => MaxWidth = RowValue.Text(value); }
        public long WidthStepAsLong { get => RowValue.Long(WidthStep); set => WidthStep = RowValue.Text(value); }
        public long MinHeightAsLong { get => RowValue.Long(MinHeight); set => MinHeight = RowValue.Text(value); }
        public long MaxHeightAsLong { get => RowValue.Long(MaxHeight); set => MaxHeight = RowValue.Text(value); }
        public long HeightStepAsLong { get => RowValue.Long(HeightStep); set => HeightStep = RowValue.Text(value); }
    }

    public class EffectiveArea
    {
        public EffectiveArea() { }

        public EffectiveArea(CEffectiveArea area)
        {
            // The row holds the given native area itself, not a copy, so changes made through
            // either reference are seen by both.
            CEffectiveArea = area;
        }

        public CEffectiveArea CEffectiveArea { get; set; }
    }

    /// <summary> A Qv-Dp point as shown in the pressure table. </summary>
    public class QvDpPointsExtension
    {
        public QvDpPointsExtension() { }

        public QvDpPointsExtension(QvDpPoints point)
        {
            // Only flow and pressure are copied from the native point; AirFlow and PressureDrop
            // are second names for these same two values.
            Qv = point.Qv;
            Dp = point.Dp;
        }

        public float Qv { get; set; }
        public float Dp { get; set; }
        public float AirFlow { get => Qv; set => Qv = value; }
        public float PressureDrop { get => Dp; set => Dp = value; }
    }

    /// <summary> A pump Qv-Dp point as shown in the pump table. </summary>
    public class QvDpPointsPumpExtension
    {
        public QvDpPointsPumpExtension() { }

        public QvDpPointsPumpExtension(QvDpPointsPump point)
        {
            // Flow, pressure and speed are copied from the native pump point. Flow and
            // PressureDrop alias Qv and dP, while Rpm has no alias.
            Qv = point.Qv;
            dP = point.dP;
            Rpm = point.Rpm;
        }

        public float Qv { get; set; }
        public float dP { get; set; }
        public float Rpm { get; set; }
        public float Flow { get => Qv; set => Qv = value; }
        public float PressureDrop { get => dP; set => dP = value; }
    }

    public class KQvL02Points
    {
        /// <summary>
        /// k is held by reference as a byte array, as in the native CkQvL02Points.
        /// </summary>
        public byte[] k { get; set; }
        public float Qv { get; set; }
        public float L02 { get; set; }
    }

    public class QvL02Points
    {
        public float Qv { get; set; }
        public float L02 { get; set; }
    }

    public class TubeSeries
    {
        /// <summary>
        /// Public fields rather than properties, in the same layout style as the native records.
        /// </summary>
        public short Size;
        public short DN;
        public float Din;
        public float Dout;
    }

    public class FlexiblePipe
    {
        public FlexiblePipe() { }

        public FlexiblePipe(short size, float length, float equivalentLength)
        {
            Size = size;
            Length = length;
            // The equivalentLength argument is stored in EquivalentLength_mm.
            EquivalentLength_mm = equivalentLength;
        }

        public short Size;
        public float Length;
        public float EquivalentLength_mm;
    }

    public class EquivalentLength
    {
        public short DN1;
        public short DN2;
        public float Leqv1;
        public float Leqv2;
    }

    public class FittingParameters
    {
        /// <summary>
        /// The same ten members as the native CFittingParameters, declared here as properties.
        /// </summary>
        public string ArticleNro { get; set; }
        public float Angle { get; set; }
        public float Diameter1 { get; set; }
        public float Diameter2 { get; set; }
        public float Diameter3 { get; set; }
        public float Diameter4 { get; set; }
        public string GTIN_13 { get; set; }
        public float Reserved1 { get; set; }
        public float Reserved2 { get; set; }
        public float Weight { get; set; }
    }

    public class ZetaValue
    {
        /// <summary>
        /// Builds a new list with one new row per native record, copying Code, Size and Zeta_value.
        /// An empty list gives an empty list, and a null list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static List<ZetaValue> ConvertFromCZetaValues(List<CZeta_Value> values) =>
            values.Select(x => new ZetaValue { Code = x.Code, Size = x.Size, Zeta_value = x.Zeta_value }).ToList();

        /// <summary>
        /// The reverse conversion over the same three fields, so a round trip through both methods
        /// keeps every value.
        /// </summary>
        public static List<CZeta_Value> ConvertToCZetaValues(List<ZetaValue> values) =>
            values.Select(x => new CZeta_Value { Code = x.Code, Size = x.Size, Zeta_value = x.Zeta_value }).ToList();

        public string Code { get; set; }
        public short Size { get; set; }
        public float Zeta_value { get; set; }
    }

    public class InstallationDef
    {
        public string Location { get; set; }
        public string DuctDirection { get; set; }
    }
}
