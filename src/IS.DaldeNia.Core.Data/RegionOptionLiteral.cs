namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Номера настроек региона
    /// </summary>
    public enum RegionOptionLiteral : long
    {
        /// <summary>
        /// Через сколько часов от текущего времени открыта предварительная запись (0 — 24 часа)
        /// </summary>
        PreregistrationTerm = 150,

        /// <summary>
        /// На сколько дней вперёд открыта предварительная запись (0 — 30 дней)
        /// </summary>
        PreregistrationTermFuture = 151
    }
}
