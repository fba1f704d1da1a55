// Stand-in for the old GisSharpBlog NetTopologySuite, which NuGet does not serve: GeoAPI's
// geometries held over those of the served NetTopologySuite 2.6.0, which reads and writes their WKB.
using GeoAPI.Geometries;
using System.Linq;
using Nts = NetTopologySuite.Geometries;
using NtsIO = NetTopologySuite.IO;

namespace GisSharpBlog.NetTopologySuite.Geometries
{
    /// <summary>
    /// Holds only X and Y, unlike the library's Coordinate, which also carries a Z, so a Z has no
    /// place in this stub's coordinates.
    /// </summary>
    public class Coordinate : ICoordinate
    {
        public Coordinate(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }

    public class Geometry : IGeometry
    {
        internal Geometry(Nts.Geometry inner)
        {
            Inner = inner;
        }

        internal Nts.Geometry Inner { get; }

        public ICoordinate[] Coordinates => Inner.Coordinates.Select(c => (ICoordinate)new Coordinate(c.X, c.Y)).ToArray();

        public string GeometryType => Inner.GeometryType;

        /// <summary>
        /// Equal when of the same type with the same coordinates, as two points at one place are.
        /// </summary>
        public override bool Equals(object obj) => obj is Geometry other && Inner.EqualsExact(other.Inner);

        public override int GetHashCode() => Inner.GetHashCode();

        /// <summary>
        /// A type with no class here, such as a geometry collection, keeps its GeometryType.
        /// </summary>
        internal static Geometry Wrap(Nts.Geometry geometry) => geometry switch
        {
            Nts.Point point => new Point(point),
            Nts.LineString line => new LineString(line),
            Nts.Polygon polygon => new Polygon(polygon),
            Nts.MultiPoint points => new MultiPoint(points),
            Nts.MultiLineString lines => new MultiLineString(lines),
            Nts.MultiPolygon polygons => new MultiPolygon(polygons),
            _ => new Geometry(geometry),
        };

        /// <summary>
        /// Builds each Coordinate from X and Y alone, so lines, rings and multipoints made through
        /// this stub have no Z.
        /// </summary>
        internal static Nts.Coordinate[] Unwrap(ICoordinate[] coordinates) => coordinates.Select(c => new Nts.Coordinate(c.X, c.Y)).ToArray();

        internal static T Unwrap<T>(IGeometry geometry) where T : Nts.Geometry => (T)((Geometry)geometry).Inner;
    }

    internal class Point : Geometry, IPoint
    {
        internal Point(Nts.Point inner) : base(inner)
        {
        }

        public double X => ((Nts.Point)Inner).X;

        public double Y => ((Nts.Point)Inner).Y;

        public double Z => ((Nts.Point)Inner).Z;
    }

    public class LineString : Geometry, ILineString
    {
        public LineString(ICoordinate[] coordinates) : base(new Nts.LineString(Unwrap(coordinates)))
        {
        }

        internal LineString(Nts.LineString inner) : base(inner)
        {
        }

        public IPoint StartPoint => new Point(((Nts.LineString)Inner).StartPoint);

        public IPoint EndPoint => new Point(((Nts.LineString)Inner).EndPoint);
    }

    public class LinearRing : LineString, ILinearRing
    {
        public LinearRing(ICoordinate[] coordinates) : base(new Nts.LinearRing(Unwrap(coordinates)))
        {
        }

        internal LinearRing(Nts.LinearRing inner) : base(inner)
        {
        }
    }

    internal class Polygon : Geometry, IPolygon
    {
        internal Polygon(Nts.Polygon inner) : base(inner)
        {
        }

        public ILinearRing Shell => new LinearRing(((Nts.Polygon)Inner).Shell);

        public ILinearRing[] Holes => ((Nts.Polygon)Inner).Holes.Select(hole => (ILinearRing)new LinearRing(hole)).ToArray();
    }

    internal class MultiPoint : Geometry, IMultiPoint
    {
        internal MultiPoint(Nts.MultiPoint inner) : base(inner)
        {
        }
    }

    internal class MultiLineString : Geometry, IMultiLineString
    {
        internal MultiLineString(Nts.MultiLineString inner) : base(inner)
        {
        }

        public IGeometry[] Geometries => ((Nts.MultiLineString)Inner).Geometries.Select(Wrap).ToArray();
    }

    internal class MultiPolygon : Geometry, IMultiPolygon
    {
        internal MultiPolygon(Nts.MultiPolygon inner) : base(inner)
        {
        }

        public IGeometry[] Geometries => ((Nts.MultiPolygon)Inner).Geometries.Select(Wrap).ToArray();
    }

    public class GeometryFactory : IGeometryFactory
    {
        private readonly Nts.GeometryFactory _factory = new Nts.GeometryFactory();

        /// <summary>
        /// Passes on only X and Y, so the point's Z reads NaN, while the library's factory keeps
        /// the coordinate's Z.
        /// </summary>
        public IPoint CreatePoint(ICoordinate coordinate) => new Point(_factory.CreatePoint(new Nts.Coordinate(coordinate.X, coordinate.Y)));

        public ILineString CreateLineString(ICoordinate[] coordinates) => new LineString(coordinates);

        public IPolygon CreatePolygon(ILinearRing shell, ILinearRing[] holes) => new Polygon(_factory.CreatePolygon(Geometry.Unwrap<Nts.LinearRing>(shell), holes.Select(Geometry.Unwrap<Nts.LinearRing>).ToArray()));

        public IMultiPoint CreateMultiPoint(ICoordinate[] coordinates) => new MultiPoint(_factory.CreateMultiPointFromCoords(Geometry.Unwrap(coordinates)));

        public IMultiLineString CreateMultiLineString(ILineString[] lineStrings) => new MultiLineString(_factory.CreateMultiLineString(lineStrings.Select(Geometry.Unwrap<Nts.LineString>).ToArray()));

        public IMultiPolygon CreateMultiPolygon(IPolygon[] polygons) => new MultiPolygon(_factory.CreateMultiPolygon(polygons.Select(Geometry.Unwrap<Nts.Polygon>).ToArray()));
    }
}

namespace GisSharpBlog.NetTopologySuite.IO
{
    using GisSharpBlog.NetTopologySuite.Geometries;

    public class WKBReader
    {
        public IGeometry Read(byte[] wkb) => Geometry.Wrap(new NtsIO.WKBReader().Read(wkb));
    }

    public class WKBWriter
    {
        public byte[] Write(IGeometry geometry) => new NtsIO.WKBWriter().Write(Geometry.Unwrap<Nts.Geometry>(geometry));
    }
}
