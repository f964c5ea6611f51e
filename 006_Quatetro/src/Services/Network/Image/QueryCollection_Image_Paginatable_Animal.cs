/*
 * Query object for one page of images tied to one animal under a given reference type. Find pages
 * the image repository by reference type and animal ID only, so stored images of any dimension
 * match. SaveDataInRepository stamps new downloads with the same reference type and animal ID
 * before handing them to the base class.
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

    public class QueryCollection_Image_Paginatable_Animal : QueryCollection_Meta_Paginable<Image>
    {
        private Image.ImageRefTypes m_Image_Ref_Type;
        private ImageDimension.DIM_Types m_Image_Dim;
        private int m_Animal_ID;

        public QueryCollection_Image_Paginatable_Animal(Echo.Contracts.IPaginatable CapabilityType,
            Image.ImageRefTypes Image_Ref_Type,
            ImageDimension.DIM_Types Image_Dim,
            int Animal_ID,
            int limit,
            int offset) : base(CapabilityType, limit, offset)
        {
            this.m_Image_Ref_Type = Image_Ref_Type;
            this.m_Image_Dim = Image_Dim;
            this.m_Animal_ID = Animal_ID;
        }

        public override List<Image> Find(IRepositoryService<Image> Repository)
        {
            // Paginate needs the concrete ImageRepositoryService, so other repositories are
            // refused.
            if (Repository is Quatetro.Services.Repository.IImageRepositoryService == false)
                throw new Exception("Image RepositoryService needed");
            return (Repository as Quatetro.Services.Repository.ImageRepositoryService).Paginate(Limit, Offset,
                image => image.ImageRefType == m_Image_Ref_Type
                && image.Referrer_ID == m_Animal_ID
                );
        }

        public override void SaveDataInRepository(IRepositoryService<Image> Repository, List<Image> data)
        {
            // Starts empty, so null input still hands an empty list to the base class.
            List<Image> imagesNotFoundInRepository = new List<Image>();

            if (data != null)
            {
                foreach (var image in data)
                {
                    // An image counts as known when this animal already has it under the same
                    // reference type and Remote_ID. The dimension is neither compared nor set
                    // here.
                    if (Repository.FindAll(i => i.Referrer_ID == m_Animal_ID && i.ImageRefType == this.m_Image_Ref_Type && i.Remote_ID == image.Remote_ID).Any() == false)
                    {
                        image.ImageRefType = m_Image_Ref_Type;
                        image.Referrer_ID = m_Animal_ID;
                        imagesNotFoundInRepository.Add(image);
                    }
                }
            }
            base.SaveDataInRepository(Repository, imagesNotFoundInRepository);
        }
    }
}
