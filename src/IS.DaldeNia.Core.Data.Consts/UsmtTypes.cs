namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Итог запроса УСМТ по одному региону (код после «?» в тексте итога)
    /// </summary>
    public enum UsmtTypes : byte
    {
        IsProcessing = 1,

        NotFound = 2,

        GotError = 3,

        /// <summary>
        /// ТС найдено на учёте в регионе
        /// </summary>
        FoundOut = 4
    }
}
