/*
 * Reads, creates, re-dates and deletes status-history rows for a statement, keyed by its portal
 * identifier. Queries go through the entity sets, while bulk updates and deletes run as raw SQL
 * commands on the shared unit of work. ChangeDate and DeleteStatus first read the history sorted
 * by date and check the requested change against neighbouring statuses. They return a non-empty
 * message when a rule blocks the change, and an empty string otherwise. After a deletion, the
 * statement table for the statement's service group is pointed at the highest remaining status id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusDAO : AbstractDAO<EPGUStatementStatus>, IEPGUStatementStatusDAO
    {
        public EPGUStatementStatusDAO(UnitOfWorkBase context)
            : base(context)
        {

        }

        public EPGUStatementStatus GetByPackageId(string packageId)
        {
            // Returns the first match without any ordering, or null when no row has this package
            // id.
            return DbSetView.Where(x => x.PackageId == packageId).FirstOrDefault();
        }

        public void UpdateStatusForNewPguId(string oldPguId, string newPguId)
        {
            // Re-points every status row of the old identifier to the new one, so the history
            // follows a statement whose identifier changed.
            _unitOfWork.ExecuteCommand("Update EPGUStatementStatusSet Set Object_Id={0} Where Object_Id={1}", newPguId, oldPguId);
        }

        public void DeleteStatusByPguId(string pguId)
        {
            _unitOfWork.ExecuteCommand("Delete from EPGUStatementStatusSet Where Object_Id={0}", pguId);
        }

        /// <summary>
        /// Returns the note of the first status with code 4 or 441, or an empty string when there
        /// is none or when that status has no note text.
        /// </summary>
        public string GetNoteStatusfFailure(string pguId)
        {
            var note = string.Empty;

            EPGUStatementStatus searchStatus = DbSet.Where(x => x.Object_Id == pguId &&
                    (x.StatusCode == 4
                    || x.StatusCode == 441)).FirstOrDefault();

            if (searchStatus != null)
            {
                note = searchStatus.Note;
            }
            return note;
        }

        public bool CheckByPguIdСomplete(string pguId)
        {
            // True when at least one status with code 3 or 31 exists for the identifier.
            return DbSet.Where(x => x.Object_Id == pguId
                && (x.StatusCode == 3
                || x.StatusCode == 31))
                .FirstOrDefault() != null;
        }

        public EPGUStatementStatus GetByPguId(string pguId)
        {
            // Takes the newest status by change date, or null when the identifier has no statuses.
            return DbSetView.Where(x => x.Object_Id == pguId).OrderByDescending(x => x.StatusChangeDate).FirstOrDefault();
        }

        public List<EPGUStatementStatus> GetListStatusesByPguId(string pguId)
        {
            return DbSetView.Where(x => x.Object_Id == pguId).ToList();
        }

        public EPGUStatementStatus GetStatusForEpgu(string pguId, long statusCode)
        {
            // Matches on both the identifier and the exact code, and returns the first such row or
            // null.
            return DbSetView.Where(x => x.Object_Id.Equals(pguId) && x.StatusCode == statusCode).FirstOrDefault();
        }

        public EPGUStatementStatus GetLastByPguId(string pguId)
        {
            return DbSetView.Where(x => x.Object_Id == pguId).OrderByDescending(x => x.StatusChangeDate).FirstOrDefault();
        }

        /// <summary>
        /// Marks the new row as sent and saves at once. Any failure is rethrown wrapped, with the
        /// original exception kept as the inner one.
        /// </summary>
        public EPGUStatementStatus CreateStatus(string pguId, DateTime statusDate, long statusCode, string note = null)
        {
            try
            {
                var s = Create();
                s.StatusChangeDate = statusDate;
                s.StatusCode = statusCode;
                s.Object_Id = pguId;
                s.IsSended = true;
                s.Note = note;
                _unitOfWork.SaveChangesWithoutCheck();
                return s;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при создании и сохранении статуса заявления в базу CreateStatus.", ex);
            }
        }

        public string ChangeDate(string pguId, long statusId, DateTime newDate)
        {
            try
            {
                // Sorting ascending by date makes the entries next to the target in the list its
                // chronological neighbours.
                var list = GetListStatusesByPguId(pguId).OrderBy(x => x.StatusChangeDate).ToList();
                var statusCurrent = list.FirstOrDefault(x => x.Id == statusId);
                var message = string.Empty;
                if (statusCurrent != null)
                {
                    EPGUStatementStatus statusPrev = null;
                    EPGUStatementStatus statusNext = null;
                    var index = list.IndexOf(statusCurrent);
                    // The first entry has no predecessor and the last has no successor, so only
                    // the neighbours that exist set bounds.
                    if (index > 0)
                    {
                        statusPrev = list[index - 1];
                    }
                    if (index < list.Count - 1)
                    {
                        statusNext = list[index + 1];
                    }
                    if (statusPrev != null)
                    {
                        // Both bounds are strict. With the previous status at 10:00 and the next
                        // at 12:00, 11:00 passes, while 10:00 or 12:00 add a message.
                        if (newDate <= statusPrev.StatusChangeDate)
                        {
                            message += string.Format("Новая дата статуса должна быть больше даты предыдущего статуса ({0:dd.MM.yyyy HH:mm})", statusPrev.StatusChangeDate);
                        }
                    }
                    if (statusNext != null)
                    {
                        if (newDate >= statusNext.StatusChangeDate)
                        {
                            message += string.Format("Новая дата статуса должна быть меньше даты следующего статуса ({0:dd.MM.yyyy HH:mm})", statusNext.StatusChangeDate);
                        }
                    }
                    // Writes only when no bound was broken. An unknown status id also returns an
                    // empty message, but writes nothing.
                    if (string.IsNullOrEmpty(message))
                    {
                        _unitOfWork.ExecuteCommand("UPDATE EPGUStatementStatusSet SET StatusChangeDate = {1} Where Id={0}", statusCurrent.Id, newDate);
                    }
                }
                return message;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при изменении даты статуса ChangeDate.", ex);
            }
        }

        public string DeleteStatus(string pguId, long statusId)
        {
            try
            {
                // Deletion rules work on the history view rather than on the status set, because
                // they need the code, reason code and prefix of each entry.
                var db = new EPGUStatementStatusViewDAO(_unitOfWork);
                //Получение истории статусов
                var list = db.GetHistory(pguId).OrderBy(x => x.StatusChangeDate).ToList();
                //Находим выбранный статус
                var statusCurrent = list.FirstOrDefault(x => x.Id == statusId);
                var message = string.Empty;

                if (statusCurrent != null)
                {
                    // Statuses with code 1040 or 1050 can never be deleted by this method.
                    if (statusCurrent.Code == 1040 || statusCurrent.Code == 1050)
                    {
                        message += "Запрещено удалять статусы с кодом 1040 и 1050";
                    }

                    // A 1060 status that has a reason code is blocked while the very next entry is
                    // a 1160 with the same reason code. The index difference of 1 requires them to
                    // be adjacent.
                    if (statusCurrent.Code == 1060
                        && statusCurrent.ReasonCode != null)
                    {
                        foreach (var item in list)
                        {
                            if (item.Code == 1160
                                        && item.ReasonCode == statusCurrent.ReasonCode
                                        && list.IndexOf(item) - list.IndexOf(statusCurrent) == 1)
                            {
                                message += string.Format("Нельзя удалять статус с кодом {0}.{1} до удаления статуса {2},{3}", statusCurrent.Code, statusCurrent.ReasonCode, item.Code, item.ReasonCode);
                            }
                        }
                    }
                    // Counts every "C"-prefixed entry in the history, the target included. A count
                    // of 1 therefore means the target is the only one.
                    int countNegativeDecisions = 0;

                    //если вызываем удаление начала согласования
                    if (statusCurrent.PrefixCode == "C")
                    {
                        foreach (var item in list)
                        {
                            // Any later entry blocks deleting a "C" status. The empty-message test
                            // keeps this text from repeating, and it is skipped when an earlier
                            // rule already added a message.
                            if (list.IndexOf(item) > list.IndexOf(statusCurrent) && string.IsNullOrEmpty(message))
                            {
                                message += string.Format("Нельзя удалять статус начала согласования до удаления статусов после него");
                            }
                            if (item.PrefixCode == "C")
                            {
                                countNegativeDecisions++;
                            }
                        }
                    }


                    if (string.IsNullOrEmpty(message))
                    {
                        // The delete runs before the service group is checked, so the throw below
                        // comes after the row has already been removed by this command.
                        _unitOfWork.ExecuteCommand("DELETE EPGUStatementStatusSet Where Id={0}", statusCurrent.Id);

                        // The service group code picks the statement table whose last-status link
                        // must be refreshed. Codes 1, 11, 2 and 4 are handled here.
                        int serviceGroupCode = Convert.ToInt32(new EPGUStatementViewDAO(_unitOfWork).GetServiceGroupByPguId(pguId));
                        string tabName = string.Empty;
                        if (serviceGroupCode == 1)
                            tabName = "EPGUCarRegistrationStatementSet";
                        if (serviceGroupCode == 11)
                            tabName = "EPGUAttractionStatementSet";
                        if (serviceGroupCode == 2)
                            tabName = "EPGUCarCheckupStatementSet";
                        if (serviceGroupCode == 4)
                            tabName = "EPGUCertificateIssueStatementSet";

                        if (!string.IsNullOrEmpty(tabName))
                        {
                            // The highest remaining status id in the view becomes the statement's
                            // last status, and that row is then marked active.
                            var id = _unitOfWork.ExecuteQuery<long?>("Select Max(Id) from vwEPGUStatementStatus Where vwEPGUStatementStatus.Object_Id = {0}", pguId).FirstOrDefault();

                            _unitOfWork.ExecuteCommand("UPDATE " + tabName + " SET LastEPGUStatementStatus_Id = {1} Where PguId = {0}", pguId, id);
                            _unitOfWork.ExecuteCommand("UPDATE EPGUStatementStatusSet SET IsActive = 1 Where Id = {0}", id);

                            // When the deleted status was the only "C" entry, both decision links
                            // and both agreement fields on the statement are cleared.
                            if (countNegativeDecisions == 1 && statusCurrent.PrefixCode == "C")
                            {
                                _unitOfWork.ExecuteCommand("UPDATE " + tabName + " SET PositiveDecision_Id = NULL, NegativeDecision_Id = NULL, AgreementByDepartmentChief = NULL, AgreementByInspectionChief = NULL Where PguId = {0}", pguId);
                            }
                        }
                        else
                        {
                            // Other group codes have no table mapping. This exception is caught
                            // below and rethrown inside the general deletion error.
                            throw new Exception("Для данного типа заявлений не настроено удаление статуса!");
                        }
                    }
                }
                return message;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при удалении статуса DeleteStatus.", ex);
            }
        }
    }
}
