namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям ЕПГУ: вид услуги, инспекция или инспектор и число заявлений
    /// </summary>
    public class EpguReportView
    {
        public int? Code { get; set; }

        public string Name { get; set; }

        public string ServiceTypeName { get; set; }

        public int Count { get; set; }
    }
}
