namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Коды регионов с особыми правилами
    /// </summary>
    public static class RegionConsts
    {
        /// <summary>
        /// Московская область: заявления идут через сервис ПГУ 50
        /// </summary>
        public const int Moscow_50 = 50;
    }
}
