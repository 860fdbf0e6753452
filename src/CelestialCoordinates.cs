using System;
using UnityEngine;

/// <summary>
/// Where a star stands in the local sky now.
/// </summary>
public class CelestialCoordinates
{
    const double Deg2Rad = Math.PI / 180;

    /// <summary>
    /// Euler angles of the direction to the star: x is the altitude (below the horizon it reads from
    /// 270 to 360), y the azimuth from north through east. All in degrees, from the local sidereal
    /// time of the current UTC time; dist does not change the direction.
    /// </summary>
    public static Vector3 CalculateWorldCoordinates(float longitude, float latitude, float ra, float dec, float dist)
    {
        double days = (DateTime.UtcNow - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;
        double siderealTime = 280.46061837 + 360.98564736629 * days + longitude;
        double hourAngle = (siderealTime - ra) * Deg2Rad;
        double lat = latitude * Deg2Rad;
        double d = dec * Deg2Rad;
        double altitude = Math.Asin(Math.Sin(d) * Math.Sin(lat) + Math.Cos(d) * Math.Cos(lat) * Math.Cos(hourAngle));
        double azimuth = Math.Atan2(-Math.Sin(hourAngle) * Math.Cos(d), Math.Cos(lat) * Math.Sin(d) - Math.Sin(lat) * Math.Cos(d) * Math.Cos(hourAngle));
        return new Vector3(Mathf.Repeat((float)(altitude / Deg2Rad), 360), Mathf.Repeat((float)(azimuth / Deg2Rad), 360), 0);
    }
}
