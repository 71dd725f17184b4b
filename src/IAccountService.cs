using PriroLin.BaseApplication.Entity;

namespace PriroLin.BaseApplication
{
    /// <summary>
    /// The signed-in account. The web host implements it, since it alone knows who signed in.
    /// </summary>
    public interface IAccountService
    {
        string UserId { get; }

        bool IsSystem { get; }

        UserEntity Current { get; }
    }
}
