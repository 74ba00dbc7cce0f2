/*
 * Provides an empty IBaseBL implementation whose only member is a constructor that does nothing.
 */
using ZalviRex.Project.Contracts;
using ZalviRex.Project.Contracts.DataAccess;
using ZalviRex.Project.Objects;
using ZalviRex.Project.Contracts.Bussiness;

namespace Zalvirex.Project.BusinessLayer
{
    public class BaseBL : IBaseBL
    {
        public BaseBL()
        {
        }
    }
}
