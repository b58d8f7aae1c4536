/*
 * Adds an optional start and end date to the base query parameters.
 */
using System;

namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>
    /// Параметры реестра: период
    /// </summary>
    public class RegisterQueryParam : BaseQueryParam
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
