/*
 * Stores text messages exchanged with the portal, keyed by PguId. List queries go through the
 * overridden GetAllQueryMain, which accepts only EPGUQueryParam. CreateIncomeMessage builds
 * incoming messages from the base Create.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTextMessageDAO : AbstractDAO<EPGUTextMessage>
    {
        public EPGUTextMessageDAO(UnitOfWorkBase context)
            : base(context)
        {
           
        }

        protected override IQueryable<EPGUTextMessage> GetAllQueryMain(BaseQueryParam param)
        {
            // Any other parameter type fails here, before a query is built.
            if (!(param is EPGUQueryParam))
            {
                throw new Exception("Параметры не являются типом EPGUQueryParam");    
            }
            var epguid = ((EPGUQueryParam) param).pguid;
            // Returns all messages of one statement.
            return DbSetView.Where(x => x.PguId.Equals(epguid));
        }

        /// <summary>
        /// создает входящее сообщение для ЕЛК
        /// </summary>
        /// <param name="text">текст сообщения</param>
        /// <returns></returns>
        public EPGUTextMessage CreateIncomeMessage(string pguId, string text)
        {
            try
            {
                // Fields are filled on the object from Create. No SaveChanges is called here, so
                // persisting is left to the caller.
                var message = Create();
                message.IsOutMessage = false;
                message.PguId = pguId;
                message.MessageText = text;
                message.MessageDate = DateTime.Now;
                // Incoming messages are marked as not outgoing, given the RECEIVED status and
                // timestamped with local time.
                message.SendStatus = "RECEIVED";
                return message;
            }
            catch (Exception ex)
            {
                // Any failure, including one inside Create, is rethrown wrapped with this message.
                throw new ApplicationException("Ошибка при создании входящего сообщения ЕЛК.", ex);
            }
            
        }

        public EPGUTextMessage GetBySmevQuestionId(long smevQuestionId)
        {
            // Returns null when no message is linked to that question.
            return DbSetView.Where(x => x.SmevQuestion_Id == smevQuestionId).FirstOrDefault();
        }
    }
}
