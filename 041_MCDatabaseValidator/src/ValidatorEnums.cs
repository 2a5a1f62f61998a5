/*
 * Groups two enums inside a struct that acts only as a container, so they are referenced as
 * ValidatorEnums.ErrorMessage and ValidatorEnums.ValidationTarget. Neither enum assigns explicit
 * values, so members are numbered from 0 in declaration order. Inserting a member in the middle
 * renumbers everything after it, which matters to anything that stores these values as integers.
 * ValidationTarget records what a check examined, while ErrorMessage records the outcome. The two
 * are not one-to-one.
 */
namespace MCDatabaseValidator
{
    public struct ValidatorEnums
    {
        /// <summary>
        /// NoErrors must stay first. As value 0 it is the default, which lets an unset
        /// SimpleErrorMessage read as a pass in ValidationItem.HasErrors.
        /// </summary>
        public enum ErrorMessage
        {
            NoErrors,
            MinMaxEqual,
            MinLargerThanMax,
            ValueIsZero, 
            ValueIsNegative,
            ValueIsNotNumber,
            AdjustmentValuesMustBeInAscendingOrDescendingOrder,
            AtLeastTwoValuePairsNeeded,
            TwoEqualAdjustmentValuesAreNotAllowed,
            StaticPressureMustBeLargerThanDynamic,
            FanSpeedMissingInKoctTable,
            LwValueMustIncrease,
            LowestFlowMustEqualQvMin,
            HighestFlowMustEqualQvMax,
            ValueForSoundLevelOutOfRange,
            MinAdjustmentValueMissing,
            MaxAdjustmentValueMissing,
            TwoPressureLossPointsRequired,
            PressureLossValuesCannotBeEqual,
            ValueForSoundLevelOutOfRange99,
            AtLeastThreeValuePairsNeeded,
            TwoEqualFlowValuesAreNotAllowed,
            MinAttAdjustmentValueMissing,
            MaxAttAdjustmentValueMissing,
            MaxTwoAttenuationRowsAllowed,
            OnlyOneAttenuationRowAllowed,
            ValueOutOfRange,
            ValueOutOfRange1To350,
            ValueOutOfRange0To360,
            Dn1MustBeGreaterThanDn2,
            AtLeastTwoFanSpeedsNeeded,
            SoundDataForEveryFanSpeedRequired,
            AtLeastTwoNonEqualAdjustmentValuesNeeded,
            AtLeastOneConnectionPointSupplyIDsNeeded,
            AtLeastOneThrowLengthNeeded,
            AtLeastTwoThrowLengthNeeded,
            AtLeastOneEqualAdjustmentValuePairNeeded,
            AtLeastTwoNonEqualAdjustmentValuePairsNeeded,
            AtLeastTwoEqualAdjustmentValuesAreRequired,
            MinFanSpeedValueMissing,
            MaxFanSpeedValueMissing,
            AdjustmentsAreNotProperlyGrouped,
            AdjustmentsAreNotConsistentlyIncreasing,
            L02IsNotIncreasingWithQv,
            QvIsNotIncreasingWithKvalue,
            IncompleteRowValues,
            KValueIsNotIncreasingAcrossAdjustmentGroups
        }

        /// <summary>
        /// The validators shown pair Negative with ValueIsNegative, Zero with ValueIsZero,
        /// Dn1GreaterThanDn2 with Dn1MustBeGreaterThanDn2, and SystemVolume with
        /// AtLeastOneConnectionPointSupplyIDsNeeded.
        /// </summary>
        public enum ValidationTarget
        {
            FlowMin,
            FlowMax,
            PressureMin,
            PressureMax,
            Qv,
            Dp,
            CosPhi,
            Current,
            Power, 
            Voltage,
            AscDescAdjustmentFlow,
            AscDescAdjustmentVelocity,
            StaticPressure,
            AscDescOrder,
            EqualAdjustment,
            EqualFlow,
            MinimumValuePairs,
            IncreasingLwPressure,
            IncreasingLwFlow,
            SoundLevelOutOfRange,
            AttenuationAdjustment,
            MinMaxAirFlows,
            FanSpeedMissing, 
            SoundDataMissingForMaxMinPressure,
            AtleastTwoPressurePoints,
            EqualPressureValue,
            Zero,
            Negative,
            OutOfRange,
            OutOfRange1To350,
            OutOfRange0To360,
            Dn1GreaterThanDn2,
            MinimumFanSpeedValues, 
            SoundDataMissing,
            SystemVolume,
            L02,
            /// <summary>
            /// This name also exists in ErrorMessage. The two enums are separate types, so the
            /// names do not clash, but each use must be qualified.
            /// </summary>
            IncompleteRowValues
        }
    }
}
