/*
 * Register names kept as constants, one per portal register plus sent statements, the consolidated
 * register and status history. EPGUStatementViewDAO returns RegisterEPGUStatement as its
 * registerName.
 */
namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Названия реестров в журнале отчётов
    /// </summary>
    public static class LogReportConsts
    {
        /// <summary>
        /// Each value is the displayed Russian text itself, not a key, so editing a value changes
        /// the visible register name.
        /// </summary>
        public const string RegisterEPGUCarCheckupStatement = "Реестр заявлений ЕПГУ на технический осмотр";

        public const string RegisterEPGUCarRegistrationStatement = "Реестр заявлений ЕПГУ на регистрацию ТС";

        public const string RegisterEPGUTechnicalEstimation = "Реестр заявлений ЕПГУ на техническую экспертизу";

        public const string RegisterEPGUCertificateIssueStatement = "Реестр заявлений ЕПГУ на выдачу удостоверений";

        public const string RegisterEPGUTempCertificateIssueStatement = "Реестр заявлений ЕПГУ на выдачу временных удостоверений";

        public const string RegisterEPGUTimeResolutionIssueStatement = "Реестр заявлений ЕПГУ на выдачу временных разрешений";

        public const string RegisterEPGUEducationLicenseStatement = "Реестр заявлений ЕПГУ на выдачу заключений образовательным организациям";

        public const string RegisterEPGUAttractionStatement = "Реестр заявлений ЕПГУ на регистрацию аттракционов";

        public const string RegisterEPGUIssueBlankToManufacturer = "Реестр заявлений ЕПГУ на выдачу бланков изготовителям";

        public const string RegisterEPGUMortgageStatement = "Реестр заявлений ЕПГУ о залоге";

        public const string RegisterEPGUPretentionComission = "Реестр заявлений ЕПГУ в претензионную комиссию";

        public const string RegisterSentStatement = "Реестр заявлений, отправленных на ЕПГУ";

        /// <summary>
        /// Returned by EPGUStatementViewDAO.registerName.
        /// </summary>
        public const string RegisterEPGUStatement = "Сводный реестр заявлений ЕПГУ";

        public const string RegisterEPGUStatementStatusHistory = "История состояний заявления ЕПГУ";
    }
}
