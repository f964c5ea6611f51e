/*
 * Single-method contract that returns a list of radar members.
 */
using Quatetro.Domains;
using Quatetro.ViewModels;
using System.Collections.Generic;

namespace Quatetro.Services.Network.Radar
{
    public interface IRadarMemberService
    {
        List<RadarMember> GetData();
    }
}
