/*
 * Data access for sent-statement records, which track what has been sent for each portal statement
 * and with what status. The main method reads the region code from the database version record and
 * collects the distinct service groups configured for that region. For each supported group it
 * left-joins that group's statement table to sent records, matching on statement id and service
 * group. It keeps statements still needing a send and merges the results of all groups into one
 * list of send DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSentStatementDAO : AbstractDAO<EPGUSentStatement>, IEPGUSentStatementDAO
    {
        public EPGUSentStatementDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Returns every sent record linked to the given SMEV question id, or an empty list when
        /// none match.
        /// </summary>
        public List<EPGUSentStatement> GetBySmevQuestionId(long smevQuestionId)
        {
            return DbSetView.Where(x => x.SMEVQuestion_Id == smevQuestionId).ToList();
        }

        /// <summary>
        /// Statements are returned in service-group order, and each group's rows come from a single
        /// query run against the database.
        /// </summary>
        public List<StatementForSendDTO> PrepareStatementListForSend(DateTime? fromDate)
        {
            try
            {
                var list = new List<StatementForSendDTO>();

                var dbVersion = new DbVersionDAO(_unitOfWork).Get();
                // A null region code makes the following .Value throw; the catch block below wraps
                // that like any other failure.
                int? regionCode = dbVersion.RegionCode;

                // Several service types can share one group, so Distinct makes sure each group is
                // queried once and no statement is added twice.
                var serviceGroupIds = new EPGUServiceTypeDAO(_unitOfWork).GetAllByRegionCode(regionCode.Value)
                                        .Select(x => x.ServiceGroup)
                                        .Distinct()
                                        .ToList();

                foreach (var serviceGroupId in serviceGroupIds)
                {
                    IQueryable<RequestDTO> query = null;
                    // A null ServiceGroup throws here. Only groups 1, 2, 4 and 11 build a query;
                    // any other group leaves query null and is skipped.
                    switch (serviceGroupId.Value)
                    {
                        case 1://Постановка ТС на учет и снятие с учета
                            var carRegistrationStatements = _unitOfWork.DbSet<EPGUCarRegistrationStatement>();
                            var sentCarRegistrationStatements = _unitOfWork.DbSet<EPGUSentStatement>();

                            // GroupJoin followed by SelectMany over DefaultIfEmpty forms a left
                            // outer join. The key pairs the statement id with the current group,
                            // so a sent row with the same id from another group is not matched.
                            // The long? casts make the key types equal to the nullable columns on
                            // the sent side. Example: statement 17 in group 1 matches only a sent
                            // row with Statement_Id 17 and EPGUServiceGroup_Id 1; with no such
                            // row, SentStatement is null.
                            query = carRegistrationStatements
                                .GroupJoin(sentCarRegistrationStatements,
                                    st => new {Id = (long?) st.Id, ServiceGroup = (long?) serviceGroupId.Value},
                                    sentst => new {Id = sentst.Statement_Id, ServiceGroup = sentst.EPGUServiceGroup_Id},
                                    (st, joinsentst) => new {st, joinsentst})
                                .SelectMany(h => h.joinsentst.DefaultIfEmpty(), (h, subsentst) => new RequestDTO {Statement = h.st, SentStatement = subsentst});

                            break;
                        case 2: //Прохождение ТО
                            var carCheckupStatements = _unitOfWork.DbSet<EPGUCarCheckupStatement>();
                            var sentCarCheckupStatements = _unitOfWork.DbSet<EPGUSentStatement>();

                            // Same left join as group 1, over checkup statements.
                            query = carCheckupStatements
                                .GroupJoin(sentCarCheckupStatements,
                                    st => new {Id = (long?) st.Id, ServiceGroup = (long?) serviceGroupId.Value},
                                    sentst => new {Id = sentst.Statement_Id, ServiceGroup = sentst.EPGUServiceGroup_Id},
                                    (st, joinsentst) => new {st, joinsentst})
                                .SelectMany(h => h.joinsentst.DefaultIfEmpty(), (h, subsentst) => new RequestDTO {Statement = h.st, SentStatement = subsentst});
                            break;
                        case 4: //Выдача документов об обучении
                            var certificateIssueStatements = _unitOfWork.DbSet<EPGUCertificateIssueStatement>();
                            var sentCertificateIssueStatements = _unitOfWork.DbSet<EPGUSentStatement>();

                            // Same left join, over certificate issue statements.
                            query = certificateIssueStatements
                                .GroupJoin(sentCertificateIssueStatements,
                                    st => new {Id = (long?) st.Id, ServiceGroup = (long?) serviceGroupId.Value},
                                    sentst => new {Id = sentst.Statement_Id, ServiceGroup = sentst.EPGUServiceGroup_Id},
                                    (st, joinsentst) => new {st, joinsentst})
                                .SelectMany(h => h.joinsentst.DefaultIfEmpty(), (h, subsentst) => new RequestDTO {Statement = h.st, SentStatement = subsentst});
                            break;
                        case 11: //Приглашение на работу/ привлечение к работе
                            var attractionStatements = _unitOfWork.DbSet<EPGUAttractionStatement>();
                            var sentAttractionStatements = _unitOfWork.DbSet<EPGUSentStatement>();

                            // Same left join, over attraction statements.
                            query = attractionStatements
                                .GroupJoin(sentAttractionStatements,
                                    st => new {Id = (long?) st.Id, ServiceGroup = (long?) serviceGroupId.Value},
                                    sentst => new {Id = sentst.Statement_Id, ServiceGroup = sentst.EPGUServiceGroup_Id},
                                    (st, joinsentst) => new {st, joinsentst})
                                .SelectMany(h => h.joinsentst.DefaultIfEmpty(), (h, subsentst) => new RequestDTO {Statement = h.st, SentStatement = subsentst});
                            break;
                    }

                    if (query != null)
                    {
                        // A statement is kept only if it was not from the portal, has a current
                        // status and is dated on or after fromDate. It also needs one of three
                        // sent states: never sent, a send status in the resend list, or an
                        // accepted status whose last sent status is missing or differs. Example:
                        // accepted with last sent status 5 and current status 6 is kept; current
                        // status 5 is dropped.
                        var requests = query.Where(st => st.Statement.NotFromPortal == true && st.Statement.LastEPGUStatementStatus_Id != null && st.Statement.StatementDate >= fromDate && (st.SentStatement == null || 
                                                                                                                                                                                      StatementSendStatusConsts.ResendList.Contains(st.SentStatement.SendStatus) || 
                                                                                                                                                                                      (StatementSendStatusConsts.AcceptList.Contains(st.SentStatement.SendStatus) && (st.SentStatement.LastEPGUStatementStatus_Id == null || 
                                                                                                                                                                                                                                                                     st.SentStatement.LastEPGUStatementStatus_Id != st.Statement.LastEPGUStatementStatus_Id))))
                                            .ToList();

                        if (requests.Count > 0)
                        {
                            // Each DTO carries its existing sent record, or null when the
                            // statement was never sent.
                            var statements = requests.Select(x => new StatementForSendDTO(x.Statement) { SentStatement = x.SentStatement })
                                                     .ToList();

                            list.AddRange(statements);
                        }
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the current method name as the message and the
                // original exception as the inner one.
                throw new ApplicationException(ExceptionHelper.GetCurrentMethodName(), ex);
            }
        }

        /// <summary>
        /// Fetches sent records whose ids appear in the list; an empty list gives an empty result.
        /// </summary>
        public List<EPGUSentStatement> GetListByIds(List<long> idList)
        {
            return DbSetView.Where(x => idList.Contains(x.Id))
                            .ToList();
        }

        /// <summary>
        /// Pairs a statement with its matched sent record. Statement is typed as the shared
        /// interface, so all four statement tables yield the same query shape.
        /// </summary>
        private class RequestDTO
        {
            public IEPGUStatementWithPerson Statement { get; set; }

            public EPGUSentStatement SentStatement { get; set; }
        }
    }
}
