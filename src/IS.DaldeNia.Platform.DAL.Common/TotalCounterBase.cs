namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Число строк запроса, прочитанное из столбца Count
    /// </summary>
    public class TotalCounterBase : ITotalCounter
    {
        public int Count { get; set; }
    }
}
