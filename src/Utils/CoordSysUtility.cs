/*
 * Relates positions to the terrain extent held in DTMProperties. It rejects global coordinates
 * when the terrain is only known in local ones, shifts points between the two systems, checks that
 * a point lies inside the terrain range, finds the centre of that range, and converts WGS84 UTM
 * coordinates to longitude and latitude with ProjNet. The local system has its origin at the
 * terrain minimum, so the shifts and the local range checks use XMinMax.Min and YMinMax.Min as the
 * offset. TranslateCoordinates calls ValidateCoordinateSystem before it moves anything.
 */
using System;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;

namespace SystemFrameworks.Utils
{
    public class CoordSysUtility
    {
        protected CoordSysUtility() {}

        /// <summary>
        /// Throws only for the one pairing that cannot be resolved: a global coordinate against a
        /// terrain whose extent is local, since no offset to the global frame is known. Climatology
        /// objects get an extra hint in the message. Every other pairing returns silently.
        /// </summary>
        public static void ValidateCoordinateSystem(CoordinateSystemDefinition.CoordinateSystem coord, ObjectType objectType, DTMProperties dtmProps)
        {
            if (coord == CoordinateSystemDefinition.CoordinateSystem.Global && dtmProps.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                string msg = "Terrain coordinates are given in local coordinate system; you can not specify global coordinates because we do not know the position of the terrain in the global coordinates.";
                if (objectType == ObjectType.Climatology) msg += " Please alter the coordinates in the wws file to the local coordinate system!";
                throw new ApplicationException(msg);
            }
        }


        /// <summary>
        /// Converts a point in place. objectCoord is passed by ref so the caller's record of which
        /// system the point is in is updated together with the numbers. If the point is already in
        /// the target system, the method returns at once without validation.
        /// </summary>
        public static void TranslateCoordinates(ref double xPos, ref double yPos, ref CoordinateSystemDefinition.CoordinateSystem objectCoord, 
            CoordinateSystemDefinition.CoordinateSystem newCoord, ObjectType objectType, DTMProperties dtmProps)
        {
            if (objectCoord == newCoord)
                return;

            ValidateCoordinateSystem(newCoord, objectType, dtmProps);

            // We are moving from global to local coordinate system
            if (newCoord == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                // The local origin is the terrain minimum: with XMinMax.Min at 500000, global x
                // 500250 becomes local 250.
                xPos = xPos - dtmProps.XMinMax.Min;
                yPos = yPos - dtmProps.YMinMax.Min;
            }
            // We are moving from local to global coordinate system
            else if (newCoord == CoordinateSystemDefinition.CoordinateSystem.Global)
            {
                xPos = xPos + dtmProps.XMinMax.Min;
                yPos = yPos + dtmProps.YMinMax.Min;
            }
            else
                throw new ApplicationException("System error: Coordinate system " + newCoord + " is not implemented in CoordSysUtility.TranslateCoordinates()");

            // Reached only after a successful shift. When validation or the unknown-system branch
            // throws, xPos, yPos and objectCoord are all left as they were.
            objectCoord = newCoord;
        }

        /// <summary>
        /// Returns normally when x is valid and throws ApplicationException with the reason
        /// otherwise. The range is inclusive at both ends.
        /// </summary>
        public static void IsXPosValid(float x, CoordinateSystemDefinition.CoordinateSystem coord, DTMProperties dtmProps)
        {
            string errMsg = "";

            // Check the x position
            if (coord == CoordinateSystemDefinition.CoordinateSystem.Global && dtmProps.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                errMsg = "Terrain coordinates are given in local coordinate system, so you can not work with in the global coordinate system because we do not know the location of the terrain in the global coordinates.";
            }
            else
            {
                double xMin = dtmProps.XMinMax.Min;
                double xMax = dtmProps.XMinMax.Max;
              
                // A local coordinate on a global terrain is measured from the minimum, so the
                // allowed range becomes 0 to (max - min). For XMinMax 500000..510000, local x
                // 12000 is rejected and 9000 is accepted. When the terrain is itself local, its
                // stored range is used unchanged.
                if (coord == CoordinateSystemDefinition.CoordinateSystem.Local && dtmProps.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global)
                {
                    xMax = xMax - xMin;
                    xMin = 0;
                }

                if (x < xMin || x > xMax)
                    errMsg = "Please note that this location is outside the X-range of the terrain (" + xMin + " to " + xMax + ")";
            }

            if (errMsg.Length > 0)
                throw new ApplicationException(errMsg);
        }

        /// <summary>
        /// Applies the same rules as IsXPosValid to y and YMinMax.
        /// </summary>
        public static void IsYPosValid(float y, CoordinateSystemDefinition.CoordinateSystem coord, DTMProperties dtmProps)
        {
            string errMsg = "";

            // Check the y position
            if (coord == CoordinateSystemDefinition.CoordinateSystem.Global && dtmProps.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                errMsg = "Terrain coordinates are given in local coordinate system, so you can not work with coordinates in the global coordinate system because we do not know the location of the terrain in the global coordinates.";
            }
            else
            {
                double yMin = dtmProps.YMinMax.Min;
                double yMax = dtmProps.YMinMax.Max;

                if (coord == CoordinateSystemDefinition.CoordinateSystem.Local && dtmProps.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global)
                {
                    yMax = yMax - yMin;
                    yMin = 0;
                }

                if (y < yMin || y > yMax)
                    errMsg = "Please note that this position is outside the Y-range of the terrain (" + yMin + " to " + yMax + ")";
            }

            if (errMsg.Length > 0)
                throw new ApplicationException(errMsg);
        }

        /// <summary>
        /// Global gives the true midpoint. Any other system gives half the width, which is the
        /// midpoint only when the local origin sits at the terrain minimum. Math.Round rounds
        /// halves to even: for 500000..510001, global 505000.5 becomes 505000 and local 5000.5
        /// becomes 5000.
        /// </summary>
        public static float CalculateMiddleXRange(CoordinateSystemDefinition.CoordinateSystem coord, DTMProperties dtmProps)
        {
            if (coord == CoordinateSystemDefinition.CoordinateSystem.Global)
                return (float) Math.Round((dtmProps.XMinMax.Min + dtmProps.XMinMax.Max)/ 2);
            else
                return (float) Math.Round((dtmProps.XMinMax.Max - dtmProps.XMinMax.Min)/ 2);
        }

        /// <summary>
        /// Same calculation as CalculateMiddleXRange, applied to YMinMax.
        /// </summary>
        public static float CalculateMiddleYRange(CoordinateSystemDefinition.CoordinateSystem coord, DTMProperties dtmProps)
        {
            if (coord == CoordinateSystemDefinition.CoordinateSystem.Global)
                return (float) Math.Round((dtmProps.YMinMax.Min + dtmProps.YMinMax.Max)/ 2);
            else
                return (float) Math.Round((dtmProps.YMinMax.Max - dtmProps.YMinMax.Min)/ 2);
        }

        /// <summary>
        /// Transforms a WGS84 UTM point in the given zone to geographic WGS84 degrees, through a
        /// ProjNet transformation built anew on each call.
        /// </summary>
        public static void ConvertToLongLat(int zone, string hemisphere, 
            double utmX, double utmY,
            out double longitude, out double latitude)
        {
            GeographicCoordinateSystem wgs84 = GeographicCoordinateSystem.WGS84;
            // Only an exact "N" selects the northern hemisphere; any other string, including "n"
            // or null, gives the southern projection.
            ProjectedCoordinateSystem utmGW = ProjectedCoordinateSystem.WGS84_UTM(zone, (hemisphere == "N") ? true : false);

            CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
            ICoordinateTransformation trans = ctfac.CreateFromCoordinateSystems(utmGW, wgs84);

            double[] fromPoint = new double[2] { utmX, utmY};

            // Convert to latLong
            double[] toPoint = trans.MathTransform.Transform(fromPoint);

            // The geographic output keeps x, y order, so index 0 is longitude and index 1 is
            // latitude.
            longitude = toPoint[0];
            latitude = toPoint[1];
        }
    }
}
