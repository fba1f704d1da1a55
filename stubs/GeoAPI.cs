// Stand-in for the GeoAPI library, which NuGet does not serve: only the interfaces that
// LANNOLOR.Services.Provider.GeoAPI.Geometry uses. GisSharpBlog.NetTopologySuite.cs implements them.
namespace GeoAPI.CoordinateSystems
{
    /// <summary>
    /// Geometry.cs only imports this namespace, and a namespace with no type is not seen from
    /// another assembly.
    /// </summary>
    internal interface ICoordinateSystem
    {
    }
}

namespace GeoAPI.Geometries
{
    public interface ICoordinate
    {
        double X { get; }

        double Y { get; }
    }

    public interface IGeometry
    {
        ICoordinate[] Coordinates { get; }

        string GeometryType { get; }
    }

    public interface IPoint : IGeometry
    {
        double X { get; }

        double Y { get; }

        /// <summary>
        /// NaN when the point has no Z.
        /// </summary>
        double Z { get; }
    }

    public interface ILineString : IGeometry
    {
        IPoint StartPoint { get; }

        IPoint EndPoint { get; }
    }

    public interface ILinearRing : ILineString
    {
    }

    public interface IPolygon : IGeometry
    {
        ILinearRing Shell { get; }

        ILinearRing[] Holes { get; }
    }

    public interface IMultiPoint : IGeometry
    {
    }

    public interface IMultiLineString : IGeometry
    {
        IGeometry[] Geometries { get; }
    }

    public interface IMultiPolygon : IGeometry
    {
        IGeometry[] Geometries { get; }
    }

    public interface IGeometryFactory
    {
        IPoint CreatePoint(ICoordinate coordinate);

        ILineString CreateLineString(ICoordinate[] coordinates);

        IPolygon CreatePolygon(ILinearRing shell, ILinearRing[] holes);

        IMultiPoint CreateMultiPoint(ICoordinate[] coordinates);

        IMultiLineString CreateMultiLineString(ILineString[] lineStrings);

        IMultiPolygon CreateMultiPolygon(IPolygon[] polygons);
    }
}
