namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Заявление для отправки на портал и его прошлая отправка
    /// </summary>
    public class StatementForSendDTO
    {
        public StatementForSendDTO(IEPGUStatementWithPerson statement)
        {
            Statement = statement;
        }

        public IEPGUStatementWithPerson Statement { get; }

        public EPGUSentStatement SentStatement { get; set; }
    }
}
