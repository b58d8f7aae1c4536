namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Операция регистрации
    /// </summary>
    public class Operation : DomainObject
    {
        /// <summary>
        /// Номер заявления ЕПГУ, по которому проведена операция
        /// </summary>
        public string EPGUStatement_Id { get; set; }
    }
}
