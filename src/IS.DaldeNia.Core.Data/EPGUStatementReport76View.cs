namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Строка отчёта по заявлениям ЕПГУ Ярославской области
    /// </summary>
    public class EPGUStatementReport76View
    {
        public string ServiceTypeName { get; set; }

        public int Count { get; set; }
    }
}
