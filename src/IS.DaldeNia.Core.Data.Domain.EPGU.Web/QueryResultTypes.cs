namespace IS.DaldeNia.Core.Data.Domain.EPGU.Web
{
    /// <summary>
    /// Итог проверки: можно продолжать или нет
    /// </summary>
    public enum QueryResultTypes : byte
    {
        Ok = 0,

        Error = 1
    }
}
