/*
 * Lists the account statement states with implicit values, from 0 for All up to 19 for
 * InWork_DeadlineTomorrow.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Состояния заявлений личного кабинета; начиная с InWork_Overdue — отборы по сроку исполнения
    /// </summary>
    public enum EPGUAccountStatementStatusTypeEnum
    {
        /// <summary>
        /// All is 0, which is also the default value of an unset field of this type.
        /// </summary>
        All,
        InWork_New,
        InWork_Scan,
        InWork_SendEmailOrAnotherTransport_TD,
        InWork_ResultPrint_True,
        InWork_ResultPrint_False,
        InWork_SendToFGIS,
        InWork_Provided_FGIS,
        InWork_TransferHand,
        InWork_TransferHand_True,
        InWork_TransferHand_False,
        SendTransferHandTD,
        SendTransferHandPaymentCollectTD,
        Closed,
        Closed_ByDelegaty,
        OnRemouteControl,
        OnRemouteControl_Gekom,
        /// <summary>
        /// Overdue, today and tomorrow take 17, 18 and 19. Inserting a member above them shifts
        /// these numbers.
        /// </summary>
        InWork_Overdue,
        InWork_DeadlineToday,
        InWork_DeadlineTomorrow
    }
}
