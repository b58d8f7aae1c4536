namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Виды физических лиц
    /// </summary>
    public static class PhysicalPersonTypeConsts
    {
        /// <summary>
        /// Индивидуальный предприниматель
        /// </summary>
        public const int IP = 2;
    }
}
