namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Вид операции
    /// </summary>
    public class OperationType : DomainObject
    {
        public string Name { get; set; }
    }
}
