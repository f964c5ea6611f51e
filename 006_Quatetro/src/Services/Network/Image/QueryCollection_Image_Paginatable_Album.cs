/*
 * Query object for one page of an album's images at one dimension. Find serves the page from the
 * image repository, matching the album reference type, the album ID and the dimension.
 * SaveDataInRepository tags downloaded images with those same three values, so that later Find
 * calls can match them.
 */
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Domains;
using Quatetro.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quatetro.Services.Network.Image
{
    using Image = Quatetro.Domains.Image;

    public class QueryCollection_Image_Paginatable_Album : QueryCollection_Meta_Paginable<Image>
    {
        private ImageDimension.DIM_Types m_Image_Dim;
        private int m_Album_ID;

        public QueryCollection_Image_Paginatable_Album(Echo.Contracts.IPaginatable CapabilityType,
            ImageDimension.DIM_Types Image_Dim, int Album_ID, int limit, int offset) : base(CapabilityType, limit, offset)
        {
            this.m_Image_Dim = Image_Dim;
            this.m_Album_ID = Album_ID;
        }

        public override List<Image> Find(IRepositoryService<Image> Repository)
        {
            // Paginate is called on the concrete ImageRepositoryService, so a repository without
            // the image interface is rejected up front.
            if (Repository is Quatetro.Services.Repository.IImageRepositoryService == false)
                throw new Exception("Image RepositoryService needed");
            return (Repository as Quatetro.Services.Repository.ImageRepositoryService).Paginate(Limit, Offset,
                image => image.ImageRefType == Image.ImageRefTypes.Album
                && image.Referrer_ID == m_Album_ID
                && image.ImageDim == this.m_Image_Dim
                );
        }

        public override void SaveDataInRepository(IRepositoryService<Image> Repository, List<Image> data)
        {
            // If data is null, toSave stays null and null is what reaches the base class.
            var toSave = data;
            if (data != null)
            {
                toSave = new List<Image>();
                // Example: of three downloaded images where one Remote_ID is already stored at
                // m_Image_Dim, two are tagged and saved. The check does not compare the album ID,
                // so an image already stored at this size under any referrer is skipped.
                foreach (var image in data)
                {
                    // Tags only images not yet cached at this dimension. Only those images are
                    // passed on to the base class to be saved.
                    if (Repository.FindAll(i => i.Remote_ID == image.Remote_ID && i.ImageDim == this.m_Image_Dim).Any() == false)
                    {
                        image.ImageRefType = Image.ImageRefTypes.Album;
                        image.Referrer_ID = m_Album_ID;
                        image.ImageDim = this.m_Image_Dim;
                        toSave.Add(image);
                    }
                }
            }
            base.SaveDataInRepository(Repository, toSave);
        }
    }
}
