using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMailDAO : AbstractDAO<EPGUMail>
    {
        public EPGUMailDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Получить список Pgu Id тех, у кого запись на сегодня или завтра и кому письмо еще не отправлялось
        /// </summary>
        public List<string> GetPguIdMailCheckup()
        {
            // The window starts at the start of today and ends at the end of tomorrow, in server
            // local time, and BETWEEN includes both ends. Any PguId already in EPGUMailSet is
            // skipped, so it is not returned again.
            var dateFrom = DateHelper.StartOfDay(DateTime.Now);
            var dateTo = DateHelper.EndOfDay(DateTime.Now.AddDays(1));

            return _unitOfWork.ExecuteQuery<string>(
                "SELECT st.PguId FROM vwEPGUStatement st where StatusCode IN(55, 551) AND SlotDateTime BETWEEN {0} AND {1} AND NOT EXISTS(SELECT PguId FROM EPGUMailSet WHERE PguId = st.PguId)",
                dateFrom, dateTo).ToList(); 
        }

        /// <summary>
        /// Получить список Pgu Id заявлений, статус которых изменен вчера, и по которым письмо еще не отправлялось
        /// </summary>
        public List<string> GetPguIdMailMfc()
        {
            // The window covers yesterday only, from its start to its end.
            var dateFrom = DateHelper.StartOfDay(DateTime.Now.AddDays(-1));
            var dateTo = DateHelper.EndOfDay(DateTime.Now.AddDays(-1));

            return _unitOfWork.ExecuteQuery<string>(
                "SELECT st.PguId FROM vwEPGUStatement st where StatusCode IN(43) AND StatusChangeDate BETWEEN {0} AND {1} AND NOT EXISTS(SELECT PguId FROM EPGUMailSet WHERE PguId = st.PguId)",
                dateFrom, dateTo).ToList();
        }

        /// <summary>
        /// Получить список Pgu Id тех, у кого активная запись на экзамен и кому письмо еще не отправлялось
        /// </summary>
        public List<string> GetPguIdMailExam(long? exam_Id,
            long? institutionExam_Id,
            Guid? institution_Guid)
        {

            // Placeholders are positional: {0} is institutionExam_Id, {1} is exam_Id and {2} is
            // the Guid as text, which differs from the parameter order. With a null Guid the
            // Institution_Guid comparison matches nothing, so only Exam_Id can select rows.
            return _unitOfWork.ExecuteQuery<string>(
                "SELECT PguId FROM vwExamineeExam50 st WHERE ((InstitutionExam_Id = {0} AND Institution_Guid={2}) OR (Exam_Id={1})) AND IsActive=1 AND NOT EXISTS(SELECT PguId FROM EPGUMailSet WHERE PguId = st.PguId)",
                institutionExam_Id, 
                exam_Id,
                institution_Guid != null ? institution_Guid.ToString() : null
                ).ToList();
        }
    }
}
