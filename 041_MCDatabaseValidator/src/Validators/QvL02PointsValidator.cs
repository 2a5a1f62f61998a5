/*
 * Checks flow (Qv) and throw length (L02) rows, where -999 marks an empty value.
 * ValidateForQvL02Order sorts rows by K = Qv/√L02 and requires Qv, then L02, to rise along that
 * order. ValidateCompleteRows flags rows where exactly one of the two values is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenroTo.Models.OverridedMagiQpd;
using MCDatabaseValidator.Models;

namespace MCDatabaseValidator.Validators
{
    /// <summary>
    /// Validation of the flow (Qv) and throw length (L02) points.
    /// </summary>
    public static class QvL02PointsValidator
    {
        public static ValidationItem ValidateForQvL02Order(List<QvL02Points> qvL02Points)
        {
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();

            // A null or empty list yields an item with no errors.
            if (qvL02Points == null || qvL02Points.Count == 0)
            {
                return new ValidationItem(ValidatorEnums.ValidationTarget.AscDescOrder, "QvL02Points") { RowErrorMessageDictionary = errors };
            }

            // The sort works on a copy; errors are keyed by the index IndexOf returns in the
            // unsorted input list.
            List<QvL02Points> orderedPoints = qvL02Points.OrderBy(p => GetKValue(p.Qv, p.L02)).ToList();

            for (int i = 1; i < orderedPoints.Count; i++)
            {
                QvL02Points current = orderedPoints[i];
                QvL02Points previous = orderedPoints[i - 1];

                // A pair is skipped if either row has an empty value.
                if (current.Qv != -999f && current.L02 != -999f && previous.Qv != -999f && previous.L02 != -999f)
                {
                    if (current.Qv < previous.Qv)
                    {
                        errors[qvL02Points.IndexOf(current)] = ValidatorEnums.ErrorMessage.QvIsNotIncreasingWithKvalue;
                    }

                    // The Qv checks are exclusive, so equal Qv raises neither error. For example,
                    // a previous row of Qv 100 and L02 4 (K 50) followed by Qv 120 and L02 4 (K
                    // 60) flags L02.
                    if (current.Qv > previous.Qv && current.L02 <= previous.L02)
                    {
                        errors[qvL02Points.IndexOf(current)] = ValidatorEnums.ErrorMessage.L02IsNotIncreasingWithQv;
                    }
                }
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.AscDescOrder, "QvL02Points") { RowErrorMessageDictionary = errors };
        }

        private static double GetKValue(float flow, float throwLength)
        {
            // A zero in either value gives K = 0, which sorts such rows before positive K values.
            if (flow == 0f || throwLength == 0f)
            {
                return 0d;
            }

            return flow / Math.Sqrt(throwLength);
        }

        /// <summary>
        /// Flags rows where only one of the two values is filled in.
        /// </summary>
        public static ValidationItem ValidateCompleteRows(List<QvL02Points> qvL02Points)
        {
            Dictionary<int, ValidatorEnums.ErrorMessage> errors = new Dictionary<int, ValidatorEnums.ErrorMessage>();
            // rowIndex always equals i, so keys are list positions.
            int rowIndex = 0;

            for (int i = 0; i < qvL02Points.Count; i++)
            {
                if (HasPartialEmpty(qvL02Points[i]))
                {
                    errors.Add(rowIndex, ValidatorEnums.ErrorMessage.IncompleteRowValues);
                }

                rowIndex++;
            }

            return new ValidationItem(ValidatorEnums.ValidationTarget.IncompleteRowValues, "QvL02Points") { RowErrorMessageDictionary = errors };
        }

        public static bool HasPartialEmpty(QvL02Points obj)
        {
            int emptyCount = 0;

            if (obj.L02 == -999f)
            {
                emptyCount++;
            }

            if (obj.Qv == -999f)
            {
                emptyCount++;
            }

            // Exactly one empty value is partial; a row with both values empty passes.
            return emptyCount > 0 && emptyCount < 2;
        }
    }
}
