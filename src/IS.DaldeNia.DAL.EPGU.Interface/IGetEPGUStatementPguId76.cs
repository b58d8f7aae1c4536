/*
 * Declares one method mapping inspectorate code, unit number and theme code to a PGU id string.
 */
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IGetEPGUStatementPguId76
    {
        string GetEPGUStatementPguId76(int inspectorateCode, string unitNumber, string themeCode);
    }
}
