using System.Collections.Generic;

namespace LANNOLOR.Services.GIS
{
    /// <summary>
    /// Type names the geometry's class; Coordinates holds a Position, or lists of them nested as
    /// deep as that type needs.
    /// </summary>
    public interface IGeometry
    {
        string Type { get; }

        object Coordinates { get; }
    }

    public class Point : IGeometry
    {
        public Point(Position coordinates)
        {
            Coordinates = coordinates;
        }

        public string Type => nameof(Point);

        public Position Coordinates { get; }

        object IGeometry.Coordinates => Coordinates;
    }

    public class LineString : IGeometry
    {
        public string Type => nameof(LineString);

        public List<Position> Coordinates { get; } = new List<Position>();

        object IGeometry.Coordinates => Coordinates;
    }

    public class Polygon : IGeometry
    {
        public string Type => nameof(Polygon);

        /// <summary>
        /// The shell first, then the holes.
        /// </summary>
        public List<List<Position>> Coordinates { get; } = new List<List<Position>>();

        object IGeometry.Coordinates => Coordinates;
    }

    public class MultiPoint : IGeometry
    {
        public string Type => nameof(MultiPoint);

        public List<Position> Coordinates { get; } = new List<Position>();

        object IGeometry.Coordinates => Coordinates;
    }

    public class MultiLineString : IGeometry
    {
        public string Type => nameof(MultiLineString);

        public List<List<Position>> Coordinates { get; } = new List<List<Position>>();

        object IGeometry.Coordinates => Coordinates;
    }

    public class MultiPolygon : IGeometry
    {
        public string Type => nameof(MultiPolygon);

        /// <summary>
        /// One entry a polygon, each laid out as Polygon's Coordinates.
        /// </summary>
        public List<List<List<Position>>> Coordinates { get; } = new List<List<List<Position>>>();

        object IGeometry.Coordinates => Coordinates;
    }
}
