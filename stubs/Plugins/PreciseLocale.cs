// Stand-in for the PreciseLocale plugin: the machine's region from .NET's culture data.
using System.Globalization;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        string region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
        return region.Length == 2 && region != "IV" ? region : "US";
    }
}
