using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A point in UTM coordinates
    /// </summary>
    public struct UTMCoord
    {
        /// <summary>
        /// The easting in meters (including the false easting of 500000)
        /// </summary>
        public double Easting { get; set; }
        /// <summary>
        /// The northing in meters (on the southern hemisphere including the false northing of 10000000)
        /// </summary>
        public double Northing { get; set; }
        /// <summary>
        /// The zone number (1 to 60)
        /// </summary>
        public int Zone { get; set; }
        /// <summary>
        /// True for points on the northern hemisphere
        /// </summary>
        public bool IsNorthernHemisphere { get; set; }
    }

    /// <summary>
    /// A reference between a point in model (or image) coordinates and a point on the earth
    /// </summary>
    public struct GeoRefPoint
    {
        /// <summary>
        /// The point in model (or image) coordinates
        /// </summary>
        public SimPoint3D OS { get; }
        /// <summary>
        /// The point on the earth: X = longitude, Y = latitude (degrees), Z = height
        /// </summary>
        public SimPoint3D WGS { get; }

        /// <summary>
        /// Initializes a new instance of the GeoRefPoint struct
        /// </summary>
        /// <param name="os">The point in model (or image) coordinates</param>
        /// <param name="wgs">The point on the earth (longitude, latitude, height)</param>
        public GeoRefPoint(SimPoint3D os, SimPoint3D wgs)
        {
            this.OS = os;
            this.WGS = wgs;
        }
    }

    /// <summary>
    /// Calculations on the WGS84 ellipsoid. Points on the earth are given as X = longitude, Y = latitude (degrees), Z = height
    /// </summary>
    public static class GeoReferenceAlgorithms
    {
        private const double a = 6378137.0;
        private const double f = 1 / 298.257223563;
        private const double b = a * (1 - f);
        private const double toRad = Math.PI / 180.0;
        private const double toDeg = 180.0 / Math.PI;

        /// <summary>
        /// Relative difference of the scales between the references up to which references count as consistent
        /// </summary>
        private const double scaleTolerance = 0.05;

        /// <summary>
        /// Returns the point reached when walking a distance along a bearing from a start point (Vincenty's direct formula)
        /// </summary>
        /// <param name="start">The start point (longitude, latitude, height). The height is kept</param>
        /// <param name="bearing">The initial bearing in degrees (0 = north, 90 = east)</param>
        /// <param name="distance">The distance in meters</param>
        /// <returns>The end point and the final bearing in degrees</returns>
        public static (SimPoint3D Point, double FinalBearing) VincentyDirect(SimPoint3D start, double bearing, double distance)
        {
            double alpha1 = bearing * toRad;
            double sinAlpha1 = Math.Sin(alpha1), cosAlpha1 = Math.Cos(alpha1);
            double tanU1 = (1 - f) * Math.Tan(start.Y * toRad);
            double cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
            double sigma1 = Math.Atan2(tanU1, cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1;
            double cosSqAlpha = 1 - sinAlpha * sinAlpha;
            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));

            double sigma = distance / (b * A), sigmaP;
            double cos2SigmaM, sinSigma, cosSigma;
            int iterations = 0;
            do
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) -
                    B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                sigmaP = sigma;
                sigma = distance / (b * A) + deltaSigma;
            } while (Math.Abs(sigma - sigmaP) > 1e-12 && ++iterations < 200);

            double tmp = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            double lat2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1, (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + tmp * tmp));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
            double L = lambda - (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            double alpha2 = Math.Atan2(sinAlpha, -tmp);

            return (new SimPoint3D(start.X + L * toDeg, lat2 * toDeg, start.Z), (alpha2 * toDeg + 360) % 360);
        }

        /// <summary>
        /// Returns the distance and the bearings between two points (Vincenty's inverse formula)
        /// </summary>
        /// <param name="from">The first point (longitude, latitude, height)</param>
        /// <param name="to">The second point (longitude, latitude, height)</param>
        /// <returns>The distance in meters and the initial and final bearing in degrees</returns>
        /// <exception cref="ArithmeticException">Thrown when the calculation does not converge (nearly antipodal points)</exception>
        public static (double Distance, double InitialBearing, double FinalBearing) VincentyIndirect(SimPoint3D from, SimPoint3D to)
        {
            double L = (to.X - from.X) * toRad;
            double U1 = Math.Atan((1 - f) * Math.Tan(from.Y * toRad));
            double U2 = Math.Atan((1 - f) * Math.Tan(to.Y * toRad));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, lambdaP;
            double sinSigma, cosSigma, sigma, cosSqAlpha, cos2SigmaM, sinLambda, cosLambda;
            int iterations = 0;
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt((cosU2 * sinLambda) * (cosU2 * sinLambda) + (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                if (sinSigma == 0)
                    return (0, 0, 0); //same point
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSqAlpha != 0 ? cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha : 0;
                double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
                if (++iterations > 200)
                    throw new ArithmeticException("Vincenty's formula did not converge");
            } while (Math.Abs(lambda - lambdaP) > 1e-12);

            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) -
                B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            double distance = b * A * (sigma - deltaSigma);

            double alpha1 = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda);
            double alpha2 = Math.Atan2(cosU1 * sinLambda, -sinU1 * cosU2 + cosU1 * sinU2 * cosLambda);
            return (distance, (alpha1 * toDeg + 360) % 360, (alpha2 * toDeg + 360) % 360);
        }

        /// <summary>
        /// Converts a UTM coordinate into longitude and latitude (WGS84)
        /// </summary>
        /// <param name="utm">The UTM coordinate</param>
        /// <returns>X = longitude, Y = latitude (degrees), Z = 0</returns>
        public static SimPoint3D ConvertUTMToWGS84(UTMCoord utm)
        {
            const double k0 = 0.9996;
            double e2 = f * (2 - f);
            double ePrime2 = e2 / (1 - e2);
            double x = utm.Easting - 500000.0;
            double y = utm.IsNorthernHemisphere ? utm.Northing : utm.Northing - 10000000.0;
            double lon0 = ((utm.Zone - 1) * 6 - 180 + 3) * toRad;

            double M = y / k0;
            double mu = M / (a * (1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256));
            double e1 = (1 - Math.Sqrt(1 - e2)) / (1 + Math.Sqrt(1 - e2));
            double phi1 = mu + (3 * e1 / 2 - 27 * Math.Pow(e1, 3) / 32) * Math.Sin(2 * mu)
                + (21 * e1 * e1 / 16 - 55 * Math.Pow(e1, 4) / 32) * Math.Sin(4 * mu)
                + (151 * Math.Pow(e1, 3) / 96) * Math.Sin(6 * mu)
                + (1097 * Math.Pow(e1, 4) / 512) * Math.Sin(8 * mu);

            double sinPhi = Math.Sin(phi1), cosPhi = Math.Cos(phi1), tanPhi = Math.Tan(phi1);
            double N1 = a / Math.Sqrt(1 - e2 * sinPhi * sinPhi);
            double T1 = tanPhi * tanPhi;
            double C1 = ePrime2 * cosPhi * cosPhi;
            double R1 = a * (1 - e2) / Math.Pow(1 - e2 * sinPhi * sinPhi, 1.5);
            double D = x / (N1 * k0);

            double lat = phi1 - (N1 * tanPhi / R1) * (D * D / 2 - (5 + 3 * T1 + 10 * C1 - 4 * C1 * C1 - 9 * ePrime2) * Math.Pow(D, 4) / 24
                + (61 + 90 * T1 + 298 * C1 + 45 * T1 * T1 - 252 * ePrime2 - 3 * C1 * C1) * Math.Pow(D, 6) / 720);
            double lon = lon0 + (D - (1 + 2 * T1 + C1) * Math.Pow(D, 3) / 6
                + (5 - 2 * C1 + 28 * T1 - 3 * C1 * C1 + 8 * ePrime2 + 24 * T1 * T1) * Math.Pow(D, 5) / 120) / cosPhi;
            return new SimPoint3D(lon * toDeg, lat * toDeg, 0);
        }

        /// <summary>
        /// Checks that geo-references describe one consistent placement: at least three references which are not on one line,
        /// and the same scale (model distance per meter on the earth) between all pairs of references
        /// </summary>
        /// <param name="references">The references</param>
        /// <returns>True when the references are consistent</returns>
        public static bool ValidateGeoReferences(this List<GeoRefPoint> references)
        {
            if (references.Count < 3)
                return false;

            //Not collinear in model space
            var p0 = references[0].OS;
            bool spanning = false;
            for (int i = 1; i < references.Count && !spanning; i++)
                for (int j = i + 1; j < references.Count && !spanning; j++)
                {
                    var cross = SimVector3D.CrossProduct(references[i].OS - p0, references[j].OS - p0);
                    spanning = cross.Length > 1e-9;
                }
            if (!spanning)
                return false;

            List<double> scales = new List<double>();
            for (int i = 0; i < references.Count; i++)
                for (int j = i + 1; j < references.Count; j++)
                {
                    double earth = VincentyIndirect(references[i].WGS, references[j].WGS).Distance;
                    double model = (references[i].OS - references[j].OS).Length;
                    if (earth <= 0 || model <= 0)
                        return false;
                    scales.Add(model / earth);
                }
            var ordered = scales.OrderBy(x => x).ToList();
            double median = ordered[ordered.Count / 2];
            return scales.All(s => Math.Abs(s - median) <= scaleTolerance * median);
        }
    }
}
