namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Параметры запроса списка
    /// </summary>
    public class BaseQueryParam
    {
    }
}
