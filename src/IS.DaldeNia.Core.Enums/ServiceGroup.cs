namespace IS.DaldeNia.Core.Enums
{
    /// <summary>
    /// Группы услуг региона 59 (Id в EPGUServiceGroupSet)
    /// </summary>
    public enum ServiceGroup : long
    {
        Salary = 12,
        ONPD = 13,
        Limit = 14,
        LimitAdjustment = 15
    }
}
