namespace IS.DaldeNia.DAL.Operation
{
    /// <summary>
    /// Код типа состояния заявления: код, код причины, префикс
    /// </summary>
    public struct StatementStatusTypeCodeStruct
    {
        public int Code { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }
    }
}
