/*
 * Shared helpers for the radar feature. The helpers read place names from the first result of a
 * reverse-geocode response. They also choose metric or imperial units by country, convert and
 * format distances, parse numbers leniently and decide whether the radar should be off. The
 * response readers swallow any exception and return what they found, falling back to "". The
 * distance formatter picks a unit by magnitude and reports both the rounded number and its unit.
 */
using System;
using System.Globalization;
using Quatetro.RadarWebService.ResponseModel;
using static Quatetro.RadarWebService.ResponseModel.ReverseGeoCodeResponseModel;


namespace Quatetro.Utils
{
    public class UtilityQuatetro
    {

        private const string tag = "UtilityQuatetro";
        public static UtilityQuatetro UTILITY;

        /// <summary>
        /// Creates the shared instance on first access without locking, so two threads reading it
        /// at once could each create one.
        /// </summary>
        public static UtilityQuatetro SharedInstance
        {
            get
            {
                if (UtilityQuatetro.UTILITY == null)
                {
                    UtilityQuatetro.UTILITY = new UtilityQuatetro();
                }
                return UtilityQuatetro.UTILITY;
            }
        }

        /// <summary>
        /// Takes the long_name of the last component in results[0] whose first type is "political".
        /// If none matches, the result is empty or null, and it falls back to the locality-based
        /// city name.
        /// </summary>
        public string GetLocalityFromReverseGeoCodeResponse(ReverseGeoCodeResponseModel reverseGeoCoderResponseModel)
        {
            var localNameStr = "";
            try
            {
                // Only results[0] is inspected and only types[0] of each component is compared, so
                // a component whose matching type is not listed first is skipped.
                for (int i = 0; i < reverseGeoCoderResponseModel.results[0].address_components.Count; i++)
                {
                    Result.AddressComponents obj = reverseGeoCoderResponseModel.results[0].address_components[i];
                    switch (obj.types[0])
                    {
                        case "political":
                            localNameStr = obj.long_name;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            if (localNameStr == null || localNameStr != null && localNameStr.Equals(""))
            {
                return GetCityNameFromReverseGeoCodeResponse(reverseGeoCoderResponseModel);
            }

            return localNameStr;
        }

        /// <summary>
        /// Returns the long_name of the last component whose first type is "locality", or "" if
        /// none matches or the response cannot be read.
        /// </summary>
        public string GetCityNameFromReverseGeoCodeResponse(ReverseGeoCodeResponseModel reverseGeoCoderResponseModel)
        {
            var cityName = "";
            try
            {
                for (int i = 0; i < reverseGeoCoderResponseModel.results[0].address_components.Count; i++)
                {
                    Result.AddressComponents obj = reverseGeoCoderResponseModel.results[0].address_components[i];
                    switch (obj.types[0])
                    {
                        case "locality":
                            cityName = obj.long_name;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return cityName;
        }

        /// <summary>
        /// Returns the short_name of the last "administrative_area_level_1" component, or "" when
        /// none matches.
        /// </summary>
        public string GetStateShortNameFromReverseGeoCodeResponse(ReverseGeoCodeResponseModel reverseGeoCoderResponseModel)
        {
            var adminStatesName = "";
            try
            {
                for (int i = 0; i < reverseGeoCoderResponseModel.results[0].address_components.Count; i++)
                {
                    Result.AddressComponents obj = reverseGeoCoderResponseModel.results[0].address_components[i];
                    switch (obj.types[0])
                    {
                        case "administrative_area_level_1":
                            adminStatesName = obj.short_name;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return adminStatesName;
        }

        /// <summary>
        /// Returns the long_name of the last "country" component, or "" when none matches.
        /// </summary>
        public string GetCountryNameFromReverseGeoCodeResponse(
            ReverseGeoCodeResponseModel reverseGeoCoderResponseModel)
        {
            var countryName = "";
            try
            {
                for (int i = 0; i < reverseGeoCoderResponseModel.results[0].address_components.Count; i++)
                {
                    Result.AddressComponents obj = reverseGeoCoderResponseModel.results[0].address_components[i];
                    switch (obj.types[0])
                    {
                        case "country":
                            countryName = obj.long_name;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return countryName;
        }

        /// <summary>
        /// Reads the same "country" component as the method above, but returns short_name, which
        /// IsMetricSystemSupported takes as input.
        /// </summary>
        public string GetCountryCodeIsoFromReverseGeoCodeResponse(
            ReverseGeoCodeResponseModel reverseGeoCoderResponseModel)
        {
            var countryCode = "";
            try
            {
                for (int i = 0; i < reverseGeoCoderResponseModel.results[0].address_components.Count; i++)
                {
                    Result.AddressComponents obj = reverseGeoCoderResponseModel.results[0].address_components[i];
                    switch (obj.types[0])
                    {
                        case "country":
                            countryCode = obj.short_name;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return countryCode;
        }

        /// <summary>
        /// Compares case-insensitively through ToLower, so "US" and "us" both return false; any
        /// other code, including "", returns true, and null throws.
        /// </summary>
        public static bool IsMetricSystemSupported(string countryCode)
        {
            var isMetricSystemSupported = true;

            var countryCodeLowerCase = countryCode.ToLower();
            switch (countryCodeLowerCase)
            {
                case "mm": //Burma
                    isMetricSystemSupported = false;
                    break;
                case "lr": //Liberia
                    isMetricSystemSupported = false;
                    break;
                case "us": //United states
                    isMetricSystemSupported = false;
                    break;
            }

            return isMetricSystemSupported;
        }

        public static double ConvertMeterToKilometer(double meters)
        {
            return meters / 1000.0;
        }

        public static double ConvertKilometerToMeter(double kilometers)
        {
            return kilometers * 1000.0;
        }

        public static double ConvertKilometerToCentimeter(double kilometers)
        {
            return kilometers * 100000.0;
        }

        /// <summary>
        /// Already rounds to whole centimetres with Math.Round, which rounds halves to even, so
        /// 0.125 m gives 12 cm.
        /// </summary>
        public static double ConvertMeterToCentimeter(double meters)
        {
            return RoundOff(meters * 100, 0);
        }

        public static double ConvertMilesToFoot(double Miles)
        {
            return Miles * 5280;
        }

        /// <summary>
        /// Uses 1.60934 km per mile, so 10 km gives about 6.21 miles.
        /// </summary>
        public static double GetMilesFromKms(double kms)
        {
            return kms / 1.60934;
        }

        public static double GetKmsFromMiles(double miles)
        {
            return miles * 1.60934;
        }

        public static double GetFootFromMeter(double meter)
        {
            // Uses 3.28 ft per metre, so 100 m gives 328 ft.
            return meter * 3.28;
        }

        public static double GetMilesFromMeter(double meter)
        {
            return meter * 0.000621371;
        }

        public static double RoundOff(double value, int roundBy)
        {
            return Math.Round(value, roundBy);
        }

        /// <summary>
        /// Returns the formatted text and, through the out parameters, the rounded number and unit
        /// separately. Metric: below 1 m gives whole cm, 1 m up to 1000 m gives whole m, and
        /// anything larger gives km to one decimal. Examples: 0.45 → "45 cm", 250.6 → "251 m", 1234
        /// → "1.2 km".
        /// </summary>
        public static string GetDistanceWithUnit(double distanceInMtr, bool isMetricUnitSysSupported, out double distanceAfterConversion, out string distanceUnitStr)
        {
            var distanceFinalValue = distanceInMtr;
            var distanceUnit = "";

            if (isMetricUnitSysSupported)
            {
                //Metric Conversion
                if (distanceFinalValue < 1)
                {
                    distanceUnit = "cm";

                    distanceFinalValue = ConvertMeterToCentimeter(distanceFinalValue);
                    distanceFinalValue = RoundOff(distanceFinalValue, 0);
                }
                else if (distanceFinalValue >= 1 && distanceFinalValue < 1000)
                {
                    distanceUnit = "m";
                    distanceFinalValue = RoundOff(distanceFinalValue, 0);
                }
                else
                {
                    distanceUnit = "km";
                    distanceFinalValue = ConvertMeterToKilometer(distanceFinalValue);
                    distanceFinalValue = RoundOff(distanceFinalValue, 1);
                }
            }
            else
            {
                // Imperial switches from feet to miles at 0.1 mile, about 161 m. For example, 100
                // m is 0.062 mile, shown as "328 ft.", and 500 m is 0.31 mile, shown as "0.3
                // mile".
                var milesValue = GetMilesFromMeter(distanceFinalValue);
                //Imperial Conversion
                if (milesValue < 0.1)
                {
                    distanceUnit = "ft.";
                    distanceFinalValue = GetFootFromMeter(distanceFinalValue);
                    distanceFinalValue = RoundOff(distanceFinalValue, 0);
                }
                else
                {
                    distanceUnit = "mile";
                    distanceFinalValue = RoundOff(milesValue, 1);
                }
            }

            distanceUnitStr = distanceUnit;
            distanceAfterConversion = distanceFinalValue;
            // The number is concatenated with the current culture, so the decimal separator can be
            // a comma, unlike ConvertDoubleToString.
            return distanceFinalValue + " " + distanceUnit;
        }

        public string ConvertDoubleToString(double value)
        {
            // "G" with the invariant culture gives the shortest round-trip-style text with a dot
            // separator, so 1.5 always becomes "1.5".
            string format = "G";
            return value.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses with the current culture, and any failure, including null, non-numeric or
        /// out-of-range text, returns 0, which callers cannot tell apart from a real 0.
        /// </summary>
        public static int ConvertStringToInt(string value)
        {
            try
            {
                return Int32.Parse(value);
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        public double ConvertStringToDouble(string value)
        {
            try
            {
                // Commas become dots before an invariant parse, so "12,5" gives 12.5. "1,234.5"
                // becomes "1.234.5", fails and returns 0.0, as does null.
                return double.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (Exception e)
            {
                return 0.0;
            }
        }

        /// <summary>
        /// True if the user turned the radar off or location permission has not been stored as
        /// granted. IsLocationGranted defaults to false, so this is true on a fresh install.
        /// </summary>
        public bool ShouldRadarDeactivated()
        {
            var isRadarDeactivated = Settings.IsRadarDeactivated;
            var isLocationGranted = Settings.IsLocationGranted;
            return isRadarDeactivated || !isLocationGranted;
        }
    }
}
