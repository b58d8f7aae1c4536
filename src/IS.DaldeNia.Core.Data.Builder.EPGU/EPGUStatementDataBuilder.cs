/*
 * Holds an immutable set of yes/no selections for the consolidated statement register: service
 * kinds, statement outcomes, overdue checks and unread messages, plus a region-only switch. The
 * constructor fixes every value, and get-only properties read them back. The class applies no
 * selection and enforces no rule between the flags.
 */
namespace IS.DaldeNia.Core.Data.Builder.EPGU
{
    /// <summary>
    /// Отбор сводного реестра заявлений: виды услуг, состояния, просрочка, непрочитанные сообщения
    /// </summary>
    public class EPGUStatementDataBuilder
    {
        /// <summary>
        /// All nineteen parameters are positional bools, so swapping two arguments still compiles;
        /// named arguments keep calls correct. Only onlyByRegionCode is optional and defaults to
        /// false. For example, a call that passes true first and true last among the eighteen
        /// required values, and false elsewhere, sets IsRegistration and IsNotReadMessage and
        /// leaves OnlyByRegionCode false.
        /// </summary>
        public EPGUStatementDataBuilder(
            bool isRegistration,
            bool isCheckup,
            bool isMortgage,
            bool isCertificate,
            bool isTempCertificate,
            bool isTimeResolution,
            bool isEducationLicense,
            bool isTechnicalEstimation,
            bool isPretentionComission,
            bool isIssueBlankToManufacturer,
            bool isAttraction,
            bool notConsidered,
            bool isConsidered,
            bool isRejection,
            bool isProvidedService,
            bool isOverdueUnclosed,
            bool isOverdueClosed,
            bool isNotReadMessage,
            bool onlyByRegionCode = false)
        {
            // The first eleven assignments copy the service-kind flags, from IsRegistration
            // through IsAttraction.
            IsRegistration = isRegistration;
            IsCheckup = isCheckup;
            IsMortgage = isMortgage;
            IsCertificate = isCertificate;
            IsTempCertificate = isTempCertificate;
            IsTimeResolution = isTimeResolution;
            IsEducationLicense = isEducationLicense;
            IsTechnicalEstimation = isTechnicalEstimation;
            IsPretentionComission = isPretentionComission;
            IsIssueBlankToManufacturer = isIssueBlankToManufacturer;
            IsAttraction = isAttraction;
            // The four outcome flags follow. Nothing here stops NotConsidered and IsConsidered
            // from both being true.
            NotConsidered = notConsidered;
            IsConsidered = isConsidered;
            IsRejection = isRejection;
            IsProvidedService = isProvidedService;
            // Overdue is split into unclosed and closed statements, each with its own flag.
            IsOverdueUnclosed = isOverdueUnclosed;
            IsOverdueClosed = isOverdueClosed;
            IsNotReadMessage = isNotReadMessage;
            OnlyByRegionCode = onlyByRegionCode;
        }

        /// <summary>
        /// These are get-only auto-properties, so no caller can change a selection after
        /// construction; a different filter needs a new instance.
        /// </summary>
        public bool IsRegistration { get; }

        public bool IsCheckup { get; }

        public bool IsMortgage { get; }

        public bool IsCertificate { get; }

        public bool IsTempCertificate { get; }

        public bool IsTimeResolution { get; }

        public bool IsEducationLicense { get; }

        public bool IsTechnicalEstimation { get; }

        public bool IsPretentionComission { get; }

        public bool IsIssueBlankToManufacturer { get; }

        public bool IsAttraction { get; }

        public bool NotConsidered { get; }

        public bool IsConsidered { get; }

        public bool IsRejection { get; }

        public bool IsProvidedService { get; }

        public bool IsOverdueUnclosed { get; }

        public bool IsOverdueClosed { get; }

        public bool IsNotReadMessage { get; }

        /// <summary>
        /// Только по коду региона, без отбора по инспекциям
        /// </summary>
        public bool OnlyByRegionCode { get; }
    }
}
