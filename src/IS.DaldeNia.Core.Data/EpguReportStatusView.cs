namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям ЕПГУ по состояниям
    /// </summary>
    public class EpguReportStatusView
    {
        public string ServiceTypeName { get; set; }

        public int? OrderNumber { get; set; }

        public string StatusName { get; set; }

        public int Count { get; set; }
    }
}
