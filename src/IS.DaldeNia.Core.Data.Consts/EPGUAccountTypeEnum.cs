namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Вид услуг личного кабинета ЕПГУ
    /// </summary>
    public enum EPGUAccountTypeEnum
    {
        CarRegistration,
        CertificateIssue,
        Attraction,
        RegisterOperators
    }
}
