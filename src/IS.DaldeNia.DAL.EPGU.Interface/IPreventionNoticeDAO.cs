/*
 * Declares one write that adds or updates a person's last notice time.
 */
namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IPreventionNoticeDAO
    {
        void AddOrUpdateLastNoticeDatetime(long person_Id);
    }
}
