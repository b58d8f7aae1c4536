namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Код типа состояния: код, код причины, префикс
    /// </summary>
    public struct StatusTypeCode
    {
        public StatusTypeCode(int code, int? reasonCode, string prefixCode)
        {
            Code = code;
            ReasonCode = reasonCode;
            PrefixCode = prefixCode;
        }

        public int Code { get; }

        public int? ReasonCode { get; }

        public string PrefixCode { get; }
    }
}
