using System.Linq;
using Xunit;

namespace IS.DaldeNia.DAL.EPGU.Tests
{
    public class StatusTypeLookupTests : DatabaseTest
    {
        [Fact]
        public void GetNameById_ReturnsNameOfType()
        {
            StatusType(7, "Принято от заявителя");

            Assert.Equal("Принято от заявителя", _dao.GetNameById(7));
            Assert.Null(_dao.GetNameById(null));
        }

        [Fact]
        public void GetByIds_ReturnsOnlyListed()
        {
            StatusTypes(1, 3, 7);

            Assert.Equal(new long[] { 1, 7 }, Ids(_dao.GetByIds(new[] { 1L, 7L }.ToList())));
        }
    }
}
