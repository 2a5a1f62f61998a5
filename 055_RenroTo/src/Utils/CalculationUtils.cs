/*
 * Computes an adjustment position for a given flow and pressure drop, and two overall sound levels
 * from eight octave-band power levels. The position path hands the element to SearchItemRetriever,
 * which builds a product search over a temporary database, and then asks the flow calculator for a
 * position. The sound path sums the bands on an energy basis. For the corrected sum it subtracts
 * from each band a weighting, EndCorrection, and an end reflection value that EndReflection
 * derives from the outlet area.
 */
using MagiQpdSrv;
using RenroTo.Models;
using RenroTo.Models.OverridedMagiQpd;
using System;

namespace RenroTo.Utils;

public static class CalculationUtils
{
    /// <summary>
    /// Subtracted as 4 from every band level that enters the corrected sum.
    /// </summary>
    private const double EndCorrection = 4d;

    public static float GetAdjustmentsForQvDpLwPoints(BaseElement baseElement, float qv, float dp, bool isTotalPressureDrop)
    {
        float positionResult = 0;

        var searchItemRetriever = new SearchItemRetriever();

        CProductSearch productSearch = null!;
        CProductSearchItem searchItem = null!;
        // Passing false, false selects the variant path of GetSearchItem without the
        // update-before-save step. The call assigns both ref arguments, replacing the null!
        // placeholders before they are used.
        searchItemRetriever.GetSearchItem(baseElement, ref productSearch, ref searchItem, false, false);

        var flowProductCalculator = new CFlowProductCalculator();
        // When the item cannot be treated as a flow product, no position is computed and the
        // method returns 0.
        if (productSearch.getAsFlowProduct(ref searchItem, ref flowProductCalculator))
        {
            var dpPtot = dp;
            // getAdjPos is given dpPtot, so a static drop is converted to a total drop first; a
            // value that is already total passes through unchanged.
            if (!isTotalPressureDrop) { flowProductCalculator.dpStToDpTot(processId.process10, qv, dp, ref dpPtot); }

            var result = flowProductCalculator.getAdjPos(processId.process10, qv, dpPtot, ref positionResult);
            if (result)
            {
                // A found position is rounded to one decimal, so 3.46 becomes 3.5.
                positionResult = (float)Math.Round(positionResult, 1);
            }
            else
            {
                // 99 marks that no position was found, distinct from the 0 returned when there is
                // no flow product.
                positionResult = 99;
            }
        }

        return positionResult;
    }

    public static Tuple<double, double> CalculateCommonSoundLevel(Variant variant, QvDpLwPointsGeneral qvDpLwPointsGeneral)
    {
        double sumA = 0, sumB = 0;
        double area = 0;

        // The lookup result itself is discarded. A missing attribute or a null value leaves area
        // at 0, which makes every EndReflection call return 0.
        _ = variant.TryGetAttribute(CommonUtils.GetName(new at<short>(1650)), out var productAttribute);
        var airDeviceDimData = productAttribute?.GetValue<AirDeviceDimData>();

        if (airDeviceDimData != null)
        {
            var radius = airDeviceDimData.d1 / 2d;
            // d1 is halved and squared, then divided by 1,000,000. For d1 = 200 this gives
            // 31,415.9 / 1,000,000 ≈ 0.0314, the value EndReflection checks against its band
            // limits.
            area = Math.PI * Math.Pow(radius, 2) / 1000000d;
        }

        double lw63 = qvDpLwPointsGeneral.Lw63AsLong;
        var endReflection63 = EndReflection(variant.ClassID, 0, area);
        // The offsets over the eight bands are -26.2, -16.1, -8.6, -3.2, 0, +1.2, +1 and -1.1.
        // These match the standard A-weighting corrections for octave bands from 63 Hz to 8 kHz.
        var lwa63 = lw63 - 26.2f - EndCorrection - endReflection63;
        // Only positive raw levels enter sumA. The corrected level always enters sumB, and even a
        // negative corrected level adds a small positive term.
        if (lw63 > 0)
        {
            sumA += Math.Pow(10, lw63 / 10);
        }
        sumB += Math.Pow(10, lwa63 / 10);

        double lw125 = qvDpLwPointsGeneral.Lw125AsLong;
        var endReflection125 = EndReflection(variant.ClassID, 1, area);
        var lwa125 = lw125 - 16.1f - EndCorrection - endReflection125;
        if (lw125 > 0)
        {
            sumA += Math.Pow(10, lw125 / 10);
        }
        sumB += Math.Pow(10, lwa125 / 10);

        double lw250 = qvDpLwPointsGeneral.Lw250AsLong;
        var endReflection250 = EndReflection(variant.ClassID, 2, area);
        var lwa250 = lw250 - 8.6f - EndCorrection - endReflection250;
        if (lw250 > 0)
        {
            sumA += Math.Pow(10, lw250 / 10);
        }
        sumB += Math.Pow(10, lwa250 / 10);

        double lw500 = qvDpLwPointsGeneral.Lw500AsLong;
        var endReflection500 = EndReflection(variant.ClassID, 3, area);
        var lwa500 = lw500 - 3.2f - EndCorrection - endReflection500;
        if (lw500 > 0)
        {
            sumA += Math.Pow(10, lw500 / 10);
        }
        sumB += Math.Pow(10, lwa500 / 10);

        double lw1000 = qvDpLwPointsGeneral.Lw1000AsLong;
        var endReflection1000 = EndReflection(variant.ClassID, 4, area);
        var lwa1000 = lw1000 - EndCorrection - endReflection1000;
        if (lw1000 > 0)
        {
            sumA += Math.Pow(10, lw1000 / 10);
        }
        sumB += Math.Pow(10, lwa1000 / 10);

        double lw2000 = qvDpLwPointsGeneral.Lw2000AsLong;
        var endReflection2000 = EndReflection(variant.ClassID, 5, area);
        var lwa2000 = lw2000 + 1.2f - EndCorrection - endReflection2000;
        if (lw2000 > 0)
        {
            sumA += Math.Pow(10, lw2000 / 10);
        }
        sumB += Math.Pow(10, lwa2000 / 10);

        double lw4000 = qvDpLwPointsGeneral.Lw4000AsLong;
        var endReflection4000 = EndReflection(variant.ClassID, 6, area);
        var lwa4000 = lw4000 + 1 - EndCorrection - endReflection4000;
        if (lw4000 > 0)
        {
            sumA += Math.Pow(10, lw4000 / 10);
        }
        sumB += Math.Pow(10, lwa4000 / 10);

        double lw8000 = qvDpLwPointsGeneral.Lw8000AsLong;
        var endReflection8000 = EndReflection(variant.ClassID, 7, area);
        var lwa8000 = lw8000 - 1.1f - EndCorrection - endReflection8000;
        if (lw8000 > 0)
        {
            sumA += Math.Pow(10, lw8000 / 10);
        }
        sumB += Math.Pow(10, lwa8000 / 10);

        double totalLwA = 0;
        if (sumA > 0)
        {
            // Energy sum example: two bands at 40 each give 10·log10(2·10^4) ≈ 43.0. The guard
            // keeps the result at 0 when no band was positive.
            totalLwA = 10 * Math.Log10(sumA);
        }

        double totalLw = 0;
        if (sumB > 0)
        {
            totalLw = 10 * Math.Log10(sumB);
        }

        var roundToLwA = Math.Round(totalLwA, 0);
        var roundToLw = Math.Round(totalLw, 0);

        // Item1 comes from sumA, the uncorrected bands, and Item2 from sumB, the corrected bands.
        // Math.Round rounds half to even, so 42.5 becomes 42.
        return new Tuple<double, double>(roundToLwA, roundToLw);

    }

    /// <summary>
    /// Gives the end reflection for band fzindex (0 = 63 Hz up to 7 = 8 kHz) and area am2. It is
    /// nonzero only for the anemostat and three grille class ids, only for bands 0 to 4, and only
    /// for an area inside that band's limits.
    /// </summary>
    private static double EndReflection(uint classId, int fzindex, double am2)
    {
        double h0, h1, h2, h3, h4, h5;
        double endReflection = 0d;

        switch (classId)
        {
            //Anemostat, Grille A
            case (uint)EClassId.ANEMOSTAT:
            case (uint)EClassId.GRILLE_ROUND:
            case (uint)EClassId.GRILLE_CROSS:
            case (uint)EClassId.GRILLE_RADIAL:

                switch (fzindex)
                {
                    case 0://63Hz
                        // The upper limit shrinks with frequency: up to and including 2 here, then
                        // below 2, 0.6, 0.2 and 0.05 for the next bands. An am2 of 0 fails every
                        // check.
                        if (am2 > 0 && am2 <= 2)
                        {
                            h0 = -4.180323;
                            h1 = .005358645;
                            h2 = 4.479978;
                            h3 = -2.089967;
                            h4 = 2.89852;
                            h5 = -.8244423;
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    case 1://125
                        if (am2 > 0 && am2 < 2)
                        {
                            h0 = -5.132286;
                            h1 = -.006359372;
                            h2 = -4.883283;
                            h3 = 9.80316;
                            h4 = -5.098264;
                            h5 = 1.19296;
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    case 2://250
                        if (am2 > 0 && am2 < 0.6f)
                        {
                            h0 = -3.530523;
                            h1 = .01298109;
                            h2 = -5.984685;
                            h3 = 8.345772;
                            h4 = -2.697747;
                            h5 = .3195841;
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    case 3://500
                        if (am2 > 0 && am2 < .2f)
                        {
                            h0 = -2.109755;
                            h1 = .0184693;
                            h2 = -5.735232;
                            h3 = 12.5837;
                            h4 = -9.256503;
                            h5 = 2.383516;
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    case 4://1000
                        if (am2 > 0 && am2 < .05f)
                        {
                            h0 = -.06347646;
                            h1 = .01996665;
                            h2 = -.5754496;
                            h3 = 1.910558;
                            h4 = -1.943477;
                            h5 = .5582853;
                        }
                        else
                        {
                            return 0;
                        }
                        break;
                    // Bands 5 to 7, from 2 kHz upward, have no curve and give 0.
                    default:
                        return 0;
                }

                // Computes h0·ln(a) + h1/a + h2 + h3·a + h4·a² + h5·a³. The range checks above
                // keep a positive, so ln and 1/a are defined.
                endReflection = h0 * Math.Log(am2) + h1 * (1 / am2) + h2 + (h3 * am2) + (h4 * am2 * am2) + (h5 * am2 * am2 * am2);

                // A negative value is clamped to 0. Because the result is subtracted by the
                // caller, this means the end reflection never raises a band level.
                if (endReflection < 0)
                {
                    endReflection = 0;
                }

                break;
        }

        // The cast to float means the returned double carries only float precision.
        return (float)endReflection;
    }
}
