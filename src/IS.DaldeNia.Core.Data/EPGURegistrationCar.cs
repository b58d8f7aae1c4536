using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Машина заявления на регистрацию
    /// </summary>
    public class EPGURegistrationCar : DomainObject
    {
    }
}
