/*
 * Id values of OperationType rows.
 */
namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Номера видов операций (OperationTypeSet)
    /// </summary>
    public static class PlatformOperationTypeConsts
    {
        /// <summary>
        /// The values have gaps, such as 3 then 9 then 20, so each one must equal a stored row's Id
        /// rather than follow a sequence.
        /// </summary>
        public const long CheckupOperation = 2;

        public const long MortgageOperation = 3;

        public const long CarDuplicateOperation = 9;

        public const long TimeResolusion = 20;

        public const long TempRegistrationOperation = 21;

        public const long CarAggregateWithoutPsmOperation = 26;

        public const long MortalityCause = 27;

        public const long IssueTransit = 28;

        public const long AttractionDeregistrationOperation = 29;

        public const long GaveHelpToPersonAboutRegisterAction = 30;

        public const long IssueCertificateActionsOnAttraction = 31;
    }
}
