/*
 * Data carriers for radar members. Member holds profile text, a numeric Distance, the linked
 * sprite, radar data and a point, along with touch, removal and animation flags. MemberSprite is a
 * CCSprite that carries the same RadarMember and three flags on the node itself.
 */
using System;
using Quatetro.Domains;
using CocosSharp;

namespace RadarGame.Model
{
    public class Member
    {
        public String UserId { get; set; }

        public String FirstName { get; set; }

        public String LastName { get; set; }

        public String DistanceStr { get; set; }

        public String ProfilePic { get; set; }

        public String Gender { get; set; }

        public String Age { get; set; }
        
        public string Location { get; set; }

        public double Distance { get; set; }   

        public CCSprite CCSprite { get; set; }

        public RadarMember RadarMember { get; set; } 

        public Boolean IsTouched { get; set; }

        public Boolean IsRemoved { get; set; }

        public Boolean IsAnimating { get; set; }

        public CCPoint CCPoint { get; set; }



    }

    public class MemberSprite : CCSprite
    {
        /// <summary>
        /// Loads the sprite from the given image file name through the CCSprite base constructor.
        /// </summary>
        public MemberSprite(String FileName) : base(FileName)
        {
        }

        public RadarMember RadarMember { get; set; }

        public Boolean IsTouched { get; set; }

        public Boolean IsRemoved { get; set; }

        public Boolean IsAnimating { get; set; }
    }
}
