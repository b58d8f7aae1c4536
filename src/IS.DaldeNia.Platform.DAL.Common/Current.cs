namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Текущий пользователь: задаётся программой после входа
    /// </summary>
    public static class Current
    {
        /// <summary>
        /// Код региона пользователя
        /// </summary>
        public static int RegionCode { get; set; }
    }
}
