/*
 * Keeps the stored push token in sync and sends a new token to the server for authorized users.
 */
using System;
using Enigma.Services.Auth;
using MvvmCross;
using MvvmCross.Logging;

namespace Quatetro.Services
{
	public class PushService : IPushService
	{
		IAuthService m_AuthService;
		IDeviceInformation m_DeviceInfo;

		public PushService(IAuthService AuthService, IDeviceInformation DeviceInfo)
		{
			m_AuthService = AuthService;
			m_DeviceInfo = DeviceInfo;
		}

		public void RegisterDeviceToken(string DeviceToken)
		{
#pragma warning disable 4014
			if (string.IsNullOrEmpty(m_DeviceInfo.DeviceToken) || !m_DeviceInfo.DeviceToken.Equals(DeviceToken))
			{
				try
				{
					m_DeviceInfo.DeviceToken = DeviceToken;
					if(m_AuthService.IsAuthorized())
						m_AuthService.TryUpdate(m_DeviceInfo.Platform, m_DeviceInfo.Device, m_DeviceInfo.Notes, 2, m_DeviceInfo.DeviceToken);
				}
				catch {Mvx.IoCProvider.Resolve<IMvxLog>().Trace("failed to update consumer with push token");}
			}
#pragma warning restore 4014
		}

		/// <summary>
		/// Clearing the token means the next RegisterDeviceToken call always stores its token and
		/// sends it if authorized.
		/// </summary>
		public void UnsetDeviceToken() { m_DeviceInfo.DeviceToken = null; }
	}
}
