namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Число строк запроса
    /// </summary>
    public interface ITotalCounter
    {
        int Count { get; }
    }
}
