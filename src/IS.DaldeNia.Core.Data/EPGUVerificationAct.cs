/*
 * Inspection act linked to one registration car through a nullable key and its navigation
 * property.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Акт осмотра машины с ЕПГУ
    /// </summary>
    public class EPGUVerificationAct : DomainObject
    {
        public long? EPGURegistrationCar_Id { get; set; }

        [ForeignKey("EPGURegistrationCar_Id")]
        public EPGURegistrationCar EPGURegistrationCar { get; set; }
    }
}
