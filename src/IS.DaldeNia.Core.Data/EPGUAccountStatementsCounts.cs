namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Число заявлений личного кабинета с одним кодом состояния
    /// </summary>
    public class EPGUAccountStatementsCounts
    {
        public int? Count { get; set; }

        public int? CodeStatus { get; set; }

        public int? ReasonCodeStatus { get; set; }

        public string PrefixCode { get; set; }

        public bool Assigned { get; set; }
    }
}
