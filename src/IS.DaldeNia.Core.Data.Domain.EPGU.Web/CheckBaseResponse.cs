namespace IS.DaldeNia.Core.Data.Domain.EPGU.Web
{
    /// <summary>
    /// Ответ проверки: найденный объект и сообщение
    /// </summary>
    public class CheckBaseResponse
    {
        public CheckBaseResponse(long? id, string message, byte resultType)
        {
            Id = id;
            Message = message;
            ResultType = resultType;
        }

        public long? Id { get; }

        public string Message { get; }

        /// <summary>
        /// Итог проверки (QueryResultTypes)
        /// </summary>
        public byte ResultType { get; }
    }
}
