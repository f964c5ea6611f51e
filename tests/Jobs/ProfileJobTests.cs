/*
 * Checks a member's profile screen, the rebuilding of a member read back from the repository, and
 * the error reported for an unknown animal, each after signing in through TestApp.
 */
using System.Linq;
using Echo.Services.Repository;
using MvvmCross;
using Quatetro.Domains;
using Quatetro.Services.Network.Member;
using Quatetro.Tests.Support;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Animals;
using Quatetro.ViewModels.Members;
using Xunit;

namespace Quatetro.Tests.Jobs
{
    public class ProfileJobTests
    {
        [Fact]
        public void MemberProfileShowsTheMemberAndTheirAnimals()
        {
            TestApp.SignIn("anna");
            TestApp.Navigation.Navigate<MemberViewModel, MemberViewModel.InitParameter>(new MemberViewModel.InitParameter { Member_ID = 1002 }).Wait();
            var member = TestApp.WaitFor<MemberViewModel>();
            TestApp.Until(() => member.CurrentMember?.ID == 1002);
            // The animals arrive after the member itself, so this second wait is needed before
            // Animals can be counted.
            TestApp.Until(() => member.CurrentMember.Animals?.Count > 0);
        }

        [Fact]
        public void StoredMemberIsRebuiltWithResultsAndAnimals()
        {
            TestApp.SignIn("anna");
            var service = Mvx.IoCProvider.Resolve<IMemberDataService>();
            var fetched = service.Get(1001, true).Result;
            Assert.NotEmpty(fetched.Results);
            // The animals are loaded into the fetched member so that the repository holds them
            // before the stored copy is queried.
            Quatetro.Services.Network.Animal.UserAnimalDataService.LoadAnimals(fetched, true).Wait();

            // The query reads member 1001 from the local repository rather than from the server,
            // so the asserts below test the rebuild from storage.
            var stored = new MemberDataService.QueryMember_ByID(service, 1001).Find((IRepositoryService<Member>)service.Repository);
            Assert.Equal(fetched.Results.Count, stored.Results.Count);
            // Every stored result must point back to that same stored member instance.
            Assert.All(stored.Results, r => Assert.Same(stored, r.Member));
            Assert.NotEmpty(stored.Animals);
            Assert.Equal(fetched.Animals.Select(a => a.ID).OrderBy(i => i), stored.Animals.Select(a => a.ID).OrderBy(i => i));
        }

        [Fact]
        public void UnknownAnimalReportsAnimalNotFound()
        {
            TestApp.SignIn("anna");
            TestApp.Errors.Clear();
            // 99999 must be an ID for which the backend has no animal.
            TestApp.Navigation.Navigate<AnimalViewModel, AnimalViewModel.InitParameter>(new AnimalViewModel.InitParameter { Animal_ID = 99999 }).Wait();
            TestApp.Until(() => TestApp.Errors.OfType<AnimalNotFoundException>().Any());
        }
    }
}
