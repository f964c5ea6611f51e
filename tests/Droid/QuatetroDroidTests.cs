/*
 * Checks Android-side helpers and dialogs: UtilityDroid's distance, bearing and better-location
 * rule, phone number cleanup, the ffmpeg trim call made by MediaUtils, the range slider's clamping
 * and mapping, and three option dialogs that hand the chosen enum value to their command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Location = Android.Locations.Location;
using CocosSharp;
using MvvmCross.Commands;
using Quatetro.Droid.Dialog;
using Quatetro.Droid.Utils;
using Quatetro.Tests.Support;
using RangeSlider;
using Xunit;
using static Quatetro.Utils.Settings;

namespace Quatetro.Tests.Droid
{
    public class QuatetroDroidTests
    {
        [Fact]
        public void DistanceIsInMetresAndBearingIsCompassDegreesFromOriginToTarget()
        {
            var geo = UtilityDroid.GetInstance();
            // One degree of latitude is about 111.2 km; at 60 degrees a degree of longitude is
            // half that (cos 60 = 0.5), about 55.6 km.
            Assert.InRange(geo.CalculateDistanceLatLong(10, 20, 11, 20), 111190, 111200);
            Assert.InRange(geo.CalculateDistanceLatLong(60, 0, 60, 1), 55580, 55610);
            var origin = new CCPoint(0, 0);
            // Bearing from origin to target: (1,0) gives 0, (0,1) gives 90, and the negative axes
            // give 180 and 270 rather than negative angles.
            Assert.InRange(geo.BearingAngle(new CCPoint(1, 0), origin), -0.01, 0.01);
            Assert.InRange(geo.BearingAngle(new CCPoint(0, 1), origin), 89.99, 90.01);
            Assert.InRange(geo.BearingAngle(new CCPoint(-1, 0), origin), 179.99, 180.01);
            Assert.InRange(geo.BearingAngle(new CCPoint(0, -1), origin), 269.99, 270.01);
        }

        [Fact]
        public void BetterLocationIsMuchNewerOrMoreAccurateOrNewerAndNotMuchWorse()
        {
            Location At(long seconds, float accuracy) => new Location { Time = seconds * 1000, Accuracy = accuracy };
            var geo = UtilityDroid.GetInstance();
            var best = At(1000, 50);
            // A candidate beats a null current location, and a null candidate loses.
            Assert.True(geo.IsBetterLocation(best, null));
            Assert.False(geo.IsBetterLocation(null, best));
            // 121 s newer wins even at far worse accuracy; 121 s older loses even at better
            // accuracy.
            Assert.True(geo.IsBetterLocation(At(1121, 900), best));
            Assert.False(geo.IsBetterLocation(At(879, 1), best));
            // 40 s older but more accurate (10 against 50) still wins.
            Assert.True(geo.IsBetterLocation(At(960, 10), best));
            // 10 s newer wins while accuracy worsens by 200 (50 to 250) but not by 201; an
            // identical fix does not win.
            Assert.True(geo.IsBetterLocation(At(1010, 250), best));
            Assert.False(geo.IsBetterLocation(At(1010, 251), best));
            Assert.False(geo.IsBetterLocation(At(1000, 50), best));
        }

        [Fact]
        public void PhoneNumbersKeepTheirDigitsAndALeadingPlus()
        {
            // Spaces, brackets, dashes and slashes are dropped; a plus survives only at the start,
            // and null gives an empty string.
            Assert.Equal("+49405551001", PhoneNumber.Format(" +49 (40) 555-1001"));
            Assert.Equal("0405551001", PhoneNumber.Format("040/555 10-01"));
            Assert.Equal("49405551001", PhoneNumber.Format("49+40 5551001"));
            Assert.Equal("", PhoneNumber.Format(null));
        }

        [Fact]
        public void TrimCopiesTheStreamsBetweenTheTimesAndGivesBackTheExitCode()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var tool = Path.Combine(dir, "ffmpeg");
            // A shell script named ffmpeg, put first on PATH, writes its arguments beside itself
            // and exits with 3, so the test sees both the command line and the exit code.
            File.WriteAllText(tool, "#!/bin/sh\necho \"$@\" > \"$0.args\"\nexit 3\n");
            File.SetUnixFileMode(tool, UnixFileMode.UserRead | UnixFileMode.UserExecute);
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
            try
            {
                // 61500 ms becomes 00:01:01.500 and 3723004 ms becomes 01:02:03.004 (1 h, 2 min, 3
                // s, 4 ms).
                Assert.Equal(3, MediaUtils.ExecuteTrimCommand("in.mp4", "out.mp4", 61500, 3723004).Result);
                Assert.Equal("-i in.mp4 -ss 00:01:01.500 -to 01:02:03.004 -c copy out.mp4", File.ReadAllText(tool + ".args").Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RangeSliderKeepsTheThumbsInOrderAndInsideTheRange()
        {
            var moves = new List<string>();
            var slider = new RangeSliderView(null) { MinValue = 18, MaxValue = 80, ThumbRadius = 10 };
            slider.LeftValueChanged += v => moves.Add("L" + v);
            slider.RightValueChanged += v => moves.Add("R" + v);
            // 90 clamps to the maximum 80; setting the right thumb to 5 twice raises no event;
            // lowering MaxValue to 40 pulls the right thumb and then the left one down to 40.
            slider.LeftValue = 90;
            slider.RightValue = 5;
            slider.RightValue = 5;
            slider.MaxValue = 40;
            Assert.Equal(new[] { "L80", "R40", "L40" }, moves);
            Assert.Equal(40, slider.LeftValue);
            slider.LeftValue = 0;
            Assert.Equal(18, slider.LeftValue);
            Assert.Equal(18, slider.ValueAtPosition(0, 120));
            // Positions map over the width minus two thumb radii: (65 - 10) / 100 * (40 - 18) =
            // 12.1, plus 18, gives 30; positions outside clamp to 18 and 40.
            Assert.Equal(30, slider.ValueAtPosition(65, 120));
            Assert.Equal(40, slider.ValueAtPosition(500, 120));
        }

        [Fact]
        public void OptionDialogsOpenOnTheCurrentChoiceAndHandThePickToTheirCommand()
        {
            var picked = new List<object>();
            var media = new MediaSourceSelectionDialog { SelectedCommand = new MvxCommand<object>(picked.Add) };
            // The media dialog opens on row 0, and row 1 hands MediaSource.Library to
            // SelectedCommand.
            Assert.Equal(0, MediaSourceSelectionDialog.GetCheckedPosition(media.Items));
            Assert.True(media.OnOptionClicked(1));

            TestApp.Start();
            var mode = AutoPlayVideoMode;
            AutoPlayVideoMode = AutoPlay_VideoMode.Off;
            try
            {
                var video = new VideoPlayModeDialog { Command = new MvxCommand<object>(picked.Add) };
                // With autoplay Off the dialog checks row 2, and row 1 hands over WifiOnly; the
                // saved mode is put back afterwards.
                Assert.Equal(2, VideoPlayModeDialog.GetCheckedPosition(video.Items));
                Assert.True(video.OnOptionClicked(1));
            }
            finally
            {
                AutoPlayVideoMode = mode;
            }
            var api = new ApiUrlDialog { SwitchApiUrlCommand = new MvxCommand<object>(picked.Add) };
            Assert.Equal(0, ApiUrlDialog.GetCheckedPosition(api.Items));
            Assert.True(api.OnOptionClicked(1));
            Assert.Equal(new object[] { MediaSource.Library, AutoPlay_VideoMode.WifiOnly, Api_Url_Types.Alpha }, picked);
        }
    }
}
