/*
 * Loads the contacts' birthdays from the "birthdays" endpoint at the image size in ImageDim and
 * caches them for a day. BirthdayDataService builds the request path and passes a
 * QueryCollection_Birthday to the base GetCollection; that query's Find and SaveDataInRepository
 * control how the stored list is read back and replaced.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Echo;
using Echo.Contracts;
using Echo.Services.Network;
using Echo.Services.Network.Builder;
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Domains;
using Quatetro.Services.Repository;
using Quatetro.Utils;

namespace Quatetro.Services.Network.News
{
    /// <summary>
    /// The birthday list is replaced as a whole: birthdays carry no id of their own, so each answer
    /// clears the stored birthdays and their creators and stores the new ones (creators first,
    /// since birthdays refer to them). Read back with their creators, the next birthday first.
    /// </summary>
    public class QueryCollection_Birthday : QueryCollection<Birthday>
    {
        public QueryCollection_Birthday(ICollectable CapabilityType) : base(CapabilityType)
        {
        }

        public override List<Birthday> Find(IRepositoryService<Birthday> Repository)
        {
            // Without a database connection the repository's own FindAll is used, so creators are
            // joined in only when a connection exists.
            var birthdays = DBHelper.Connection == null
                ? Repository.FindAll()
                : DBHelper.Connection.GetCollection<Birthday>().Include(b => b.Creator).FindAll().ToList();

            return birthdays.OrderBy(b => b.Create_Date).ToList();
        }

        public override void SaveDataInRepository(IRepositoryService<Birthday> Repository, List<Birthday> data)
        {
            var db = DBHelper.Connection;

            // Both collections are cleared before the null check, so a null answer leaves no
            // birthdays and no creators stored.
            Repository.Clear();
            db?.GetCollection<BirthdayCreator>().DeleteAll();

            if (data == null)
                return;

            foreach (var birthday in data.Where(b => b != null))
            {
                // Without a connection the creator is not stored, but the birthday itself is still
                // inserted.
                if (birthday.Creator != null && db != null)
                {
                    // An id of 0 lets Insert assign a new local id rather than keep whatever id
                    // came with the answer.
                    birthday.Creator.ID = 0;
                    db.GetCollection<BirthdayCreator>().Insert(birthday.Creator);
                }

                birthday.ID = 0;
                Repository.Insert(birthday);
            }
        }
    }

    public class BirthdayDataService : DataService<Birthday>, IBirthdayDataService
    {
        const string BASE_URL = "birthdays";

        public ImageDimension.DIM_Types ImageDim { get; set; }

        public BirthdayDataService(IMvxJsonRestClient restClient, IBirthdayRepositoryService repository, IRequestBuilderService builder)
            : base(restClient, repository, builder)
        {
            CacheDuration = CacheDuration.ONE_DAY;
            ImageDim = ImageDimension.DIM_Types.DIM_205_205_MIN;
        }

        /// <summary>
        /// "birthdays?dim=205x205_min" by default.
        /// </summary>
        public string CollectionPath()
        {
            // ImageDim is read on each call, so setting it before GetCollection changes the size
            // asked for.
            return $"{BASE_URL}?dim={ImageDimension.Get_DimType_Name(ImageDim)}";
        }

        public Task<List<Birthday>> GetCollection(bool IgnoreCache)
        {
            return GetCollection(new QueryCollection_Birthday(this), IgnoreCache);
        }
    }
}
