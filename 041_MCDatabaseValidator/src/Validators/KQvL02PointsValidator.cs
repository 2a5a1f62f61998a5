/*
 * Validates rows of adjustment (k, stored as text bytes), flow Qv and throw length L02, where -999
 * marks an empty float and null an empty k. ValidateAdjustmentOrder parses each k with
 * GetAdjustmentValue, derives K = Qv/√L02 with GetKValue, sorts by adjustment then K, and walks
 * the sorted points. It reports errors by each point's original row. ValidateCompleteRows flags
 * rows that are only partly filled. ValidateForTwoEqualAdjustment compares the k texts of rows
 * whose Qv and L02 are both filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Validation of the adjustment (k), flow (Qv) and throw length (L02) points.
    /// </summary>
    public static class KQvL02PointsValidator
    {
        /// <summary>
        /// For example, Qv 100 and L02 4 give 100/2 = 50; a zero in either value gives 0 instead of
        /// dividing.
        /// </summary>
        private static double GetKValue(float flow, float throwLength)
        {
            if (flow == 0f || throwLength == 0f)
            {
                return 0d;
            }

            return flow / Math.Sqrt(throwLength);
        }

        /// <summary>
        /// Orders the points by adjustment and K value and checks that the adjustments are grouped
        /// and increasing, that Qv and L02 increase inside a group and that K increases overall.
        /// </summary>
        public static ValidationItem ValidateAdjustmentOrder(List<KQvL02Points> kQvL02Points)
        {
            // Adjustments within 1e-6 of each other count as the same group.
            bool AreEqual(double first, double second, double tolerance)
            {
                return Math.Abs(first - second) < tolerance;
            }

            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();

            // A null or empty list yields an item with no errors.
            if (kQvL02Points == null || kQvL02Points.Count == 0)
            {
                return new ValidationItem(ValidatorEnums.ValidationTarget.AscDescOrder, "KQvL02Points") { RowErrorMessageDictionary = errors };
            }

            // The original row index is kept beside each point; the checks below run in sorted
            // order and report errors by that original row.
            var orderedPoints = kQvL02Points
                .Select((point, index) => new
                {
                    Point = point,
                    Index = index,
                    Adjustment = GetAdjustmentValue(point.k, index),
                    K = GetKValue(point.Qv, point.L02)
                })
                .OrderBy(x => x.Adjustment)
                .ThenBy(x => x.K)
                .ToList();

            // A null previous adjustment marks the first point. The MinValue starts let the first
            // comparisons pass.
            double? previousAdjustment = null;
            double previousQv = double.MinValue;
            double previousL02 = double.MinValue;
            double previousK = double.MinValue;
            HashSet<double> seenAdjustments = new HashSet<double>();
            // Error keys are the original row index of the point that caused the error.

            for (int i = 0; i < orderedPoints.Count; i++)
            {
                var current = orderedPoints[i];

                // After sorting, equal adjustments sit next to each other, so a group is a run of
                // points whose adjustment stays within the tolerance of the point before it.
                bool isNewGroup = !previousAdjustment.HasValue || !AreEqual(current.Adjustment, previousAdjustment.Value, 1e-06);

                // This uses exact equality through the set, while group detection uses the
                // tolerance.
                if (seenAdjustments.Contains(current.Adjustment) && isNewGroup)
                {
                    errors[current.Index] = ValidatorEnums.ErrorMessage.AdjustmentsAreNotProperlyGrouped;
                }

                seenAdjustments.Add(current.Adjustment);

                // Entering a new group needs a strictly larger adjustment. The Qv and L02
                // baselines are then reset so the first point of a group is not compared with the
                // previous group.
                if (previousAdjustment.HasValue && isNewGroup)
                {
                    if (current.Adjustment <= previousAdjustment)
                    {
                        errors[current.Index] = ValidatorEnums.ErrorMessage.AdjustmentsAreNotConsistentlyIncreasing;
                    }

                    previousQv = double.MinValue;
                    previousL02 = double.MinValue;
                }

                // Within a group, points are already in rising K order, so Qv may stay equal but
                // not fall.
                if (!isNewGroup && current.Point.Qv < previousQv)
                {
                    errors[current.Index] = ValidatorEnums.ErrorMessage.QvIsNotIncreasingWithKvalue;
                }

                if (!isNewGroup && current.Point.L02 < previousL02)
                {
                    errors[current.Index] = ValidatorEnums.ErrorMessage.L02IsNotIncreasingWithQv;
                }

                // This runs across groups as well. For example, adjustment 1 with K 10 and 20,
                // followed by adjustment 2 with K 15, flags the K 15 row. The indexer overwrites
                // earlier messages, so this error wins for its row.
                if (i > 0 && current.K <= previousK)
                {
                    errors[current.Index] = ValidatorEnums.ErrorMessage.KValueIsNotIncreasingAcrossAdjustmentGroups;
                }

                previousAdjustment = current.Adjustment;
                previousQv = current.Point.Qv;
                previousL02 = current.Point.L02;
                previousK = current.K;
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.AscDescOrder, "KQvL02Points") { RowErrorMessageDictionary = errors };
        }

        /// <summary>
        /// Flags rows where only some of the values are filled in.
        /// </summary>
        public static ValidationItem ValidateCompleteRows(List<KQvL02Points> kQvL02Points)
        {
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            // rowIndex always equals i, so keys are list positions.
            int rowIndex = 0;

            for (int i = 0; i < kQvL02Points.Count; i++)
            {
                if (HasPartialEmpty(kQvL02Points[i]))
                {
                    errors.Add(rowIndex, ValidatorEnums.ErrorMessage.IncompleteRowValues);
                }

                rowIndex++;
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.IncompleteRowValues, "KQvL02Points") { RowErrorMessageDictionary = errors };
        }

        /// <summary>
        /// Partial means one or two of the three values are empty. A fully blank row and a fully
        /// filled row both pass.
        /// </summary>
        public static bool HasPartialEmpty(KQvL02Points obj)
        {
            int emptyCount = 0;

            if (obj.k == null)
            {
                emptyCount++;
            }

            if (obj.L02 == -999f)
            {
                emptyCount++;
            }

            if (obj.Qv == -999f)
            {
                emptyCount++;
            }

            return emptyCount > 0 && emptyCount < 3;
        }

        /// <summary>
        /// Without exponent each adjustment value must occur at least twice,
        /// with exponent no adjustment value may occur twice.
        /// </summary>
        public static ValidationItem ValidateForTwoEqualAdjustment(List<KQvL02Points> kQvL02Points, bool withExponent)
        {
            // Only rows with both L02 and Qv filled are considered. Both rowIndex and otherIndex
            // count only those rows, so the keys are positions among complete rows, not list
            // positions.
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            int rowIndex = 0;

            foreach (KQvL02Points point in kQvL02Points)
            {
                if (point.L02 != -999f && point.Qv != -999f)
                {
                    bool hasEqualAdjustment = false;
                    bool hasDuplicateAdjustment = false;
                    // The raw decoded text is compared exactly, without the trailing-NUL trim used
                    // in GetAdjustmentValue, so "1" and "1\0" differ. A null k never matches
                    // anything.
                    string adjustment = point.k == null ? null : Encoding.UTF8.GetString(point.k);
                    int otherIndex = 0;

                    foreach (KQvL02Points other in kQvL02Points)
                    {
                        if (other.L02 != -999f && other.Qv != -999f)
                        {
                            string otherAdjustment = other.k == null ? null : Encoding.UTF8.GetString(other.k);

                            // rowIndex != otherIndex keeps a row from matching itself.
                            if (adjustment != null && otherAdjustment != null && adjustment.Equals(otherAdjustment) && rowIndex != otherIndex)
                            {
                                hasEqualAdjustment = true;
                                hasDuplicateAdjustment = true;
                                break;
                            }

                            otherIndex++;
                        }
                    }

                    // Without an exponent, a row with no matching k, including any null-k row,
                    // needs a partner.
                    if (!hasEqualAdjustment && !withExponent)
                    {
                        if (!errors.ContainsKey(rowIndex))
                        {
                            errors.Add(rowIndex, ValidatorEnums.ErrorMessage.AtLeastTwoEqualAdjustmentValuesAreRequired);
                        }
                    }
                    else if (hasDuplicateAdjustment && withExponent && !errors.ContainsKey(rowIndex))
                    {
                        errors.Add(rowIndex, ValidatorEnums.ErrorMessage.TwoEqualAdjustmentValuesAreNotAllowed);
                    }

                    rowIndex++;
                }
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.EqualAdjustment, "KQvL02Points") { RowErrorMessageDictionary = errors };
        }

        /// <summary>
        /// Decodes the bytes as UTF-8, strips trailing NUL characters and parses with invariant
        /// culture, allowing exponents and thousands separators; "1,000.5" becomes 1000.5. Null or
        /// unparsable input returns 0, so such rows sort into the 0 group. rowIndex is not used.
        /// </summary>
        internal static double GetAdjustmentValue(byte[] bytes, int rowIndex)
        {
            if (bytes == null)
            {
                return 0d;
            }

            double value;

            if (!double.TryParse(Encoding.UTF8.GetString(bytes).TrimEnd('\0'), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                return 0d;
            }

            return value;
        }
    }
}
