namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Значение поиска по полю таблицы
    /// </summary>
    public class SearchItem
    {
        public string Value { get; set; }
    }
}
