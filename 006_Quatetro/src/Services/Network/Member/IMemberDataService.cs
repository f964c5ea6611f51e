using System.Threading.Tasks;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.ChangeData;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Member
{
    /// <summary>
    /// Member profiles, including the signed-in user's own profile.
    /// </summary>
    public interface IMemberDataService : IDataService<Domains.Member>, IRequestable
    {
        /// <summary>
        /// Image size the server is asked for.
        /// </summary>
        ImageDimension.DIM_Types ImageDim { get; set; }

        /// <summary>
        /// Loads the profile of the signed-in user.
        /// </summary>
        Task<Domains.Member> GetUserProfile(bool IgnoreCache);

        /// <summary>
        /// Loads the member with the given id.
        /// </summary>
        Task<Domains.Member> Get(int id, bool IgnoreCache);

        /// <summary>
        /// Sets the uploaded file with the given hash as the member's profile picture.
        /// </summary>
        Task<ChangeResult> ChangeProfilePic(Domains.Member member, string hash, string ident);
    }
}
