namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по запросам СМЭВ
    /// </summary>
    public class EPGUSmevQuestionReportView
    {
        public long? ServiceGroup { get; set; }

        public string ServiceCodeName { get; set; }

        public int Count { get; set; }
    }
}
