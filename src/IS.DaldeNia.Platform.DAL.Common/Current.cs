using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Текущий пользователь: задаётся программой после входа
    /// </summary>
    public class Current
    {
        protected Current()
        {
        }

        /// <summary>
        /// Код региона пользователя
        /// </summary>
        public static int RegionCode { get; set; }

        public static long? Inspectorate_Id { get; set; }

        /// <summary>
        /// Код инспекции пользователя; 0 — пользователь области
        /// </summary>
        public static int InspectorateCode { get; set; }

        /// <summary>
        /// Код рабочего места
        /// </summary>
        public static int WorkplaceCode { get; set; }

        public static Inspector Inspector { get; set; }

        public static long? Inspector_Id
        {
            get { return Inspector?.Id; }
        }
    }
}
