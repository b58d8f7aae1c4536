namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Коды услуг записи на форме (SlotServiceType.CodeForForm)
    /// </summary>
    public static class SlotServiceTypeLiteral
    {
        /// <summary>
        /// Услуга, на которую записывают по одному слоту (isSingle)
        /// </summary>
        public const long SelectMedic = 1;
    }
}
