namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    /// <summary>
    /// Названия реестров в журнале отчётов
    /// </summary>
    public static class LogReportConsts
    {
        public const string RegisterEPGUCarCheckupStatement = "Реестр заявлений ЕПГУ на технический осмотр";

        public const string RegisterEPGUCarRegistrationStatement = "Реестр заявлений ЕПГУ на регистрацию ТС";

        public const string RegisterEPGUTechnicalEstimation = "Реестр заявлений ЕПГУ на техническую экспертизу";

        public const string RegisterEPGUStatementStatusHistory = "История состояний заявления ЕПГУ";
    }
}
