using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ, по которому проведена операция
    /// </summary>
    public class EPGUStatementOperation50
    {
        public long Operation_Id { get; set; }

        public string PguId { get; set; }

        public DateTime? StatementDate { get; set; }
    }
}
