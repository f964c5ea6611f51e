/*
 * Paged collection query for an event's results. It also records the image dimension and event ID
 * it was built for, while limit and offset go to the base class.
 */
using Echo.Services.Network.QueryData;
using Echo.Services.Repository;
using Quatetro.Domains;
using Quatetro.Utils;

namespace Quatetro.Services.Network.Event
{
    public class QueryCollection_Result_Paginatable_Event : QueryCollection_Meta_Paginable<Domains.Result>
    {
        private ImageDimension.DIM_Types m_Image_Dim;
        private int m_Event_ID;

        public QueryCollection_Result_Paginatable_Event(Echo.Contracts.IPaginatable CapabilityType, ImageDimension.DIM_Types Image_Dim, int Event_ID, int limit, int offset) : base(CapabilityType, limit, offset)
        {
            this.m_Image_Dim = Image_Dim;
            this.m_Event_ID = Event_ID;
        }
    }
}
