/*
 * Reports this device to shared code as Android with its model name; DeviceToken reads and writes
 * straight through to Settings, and Notes is always empty.
 */
using Enigma.Services.Auth;
using Quatetro.Services;
using Quatetro.Utils;
using Application = Android.App.Application;
using Build = Android.OS.Build;

namespace Quatetro.Droid.Services
{
	public class DeviceInformation : IDeviceInformation
	{
		public Platform_Types Platform => Platform_Types.ANDROID;

		public string Device => Build.Model;

		public string DeviceToken {
			get => Settings.DeviceToken;
			set => Settings.DeviceToken = value;
		}

		public string Notes => string.Empty;
	}
}
