/*
 * Supplies version data from this package's PackageManager entry, queried anew on each access
 * through the explicitly implemented IVersionInfoService members.
 */
using System;
using Android.Content.PM;
using Quatetro.Services;
using Application = Android.App.Application;

namespace Quatetro.Droid.Services
{
	public class VersionInfoServiceAndroid : IVersionInfoService
	{
        #region Interface members

        string IVersionInfoService.VersionApiUrl => "platform/android/version";

        /// <summary>
        /// System.Version needs a numeric dotted name such as 2.1.0, so a version name like
        /// 2.1-beta makes this property throw.
        /// </summary>
        Version IVersionInfoService.AppVersion => new Version(Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, default(PackageInfoFlags)).VersionName);

        int IVersionInfoService.VersionCode => Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, default(PackageInfoFlags)).VersionCode;

        #endregion
    }
}
