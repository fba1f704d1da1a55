/*
 * Checks the model's WKB conversions by writing test shapes as WKT, turning them into WKB with
 * NetTopologySuite, passing them through Geometry.FromWkb, ToWkb or ToGeoAPIGeometry, and reading
 * the results back as WKT to compare. Wkb and Wkt are the two ends of that path, and Positions
 * builds model lines and rings from flat X, Y lists.
 */
using LANNOLOR.Services.GIS;
using LANNOLOR.Services.Provider.GeoAPI;
using System;
using System.Collections.Generic;
using Xunit;
using IMultiPolygon = GeoAPI.Geometries.IMultiPolygon;
using IPolygon = GeoAPI.Geometries.IPolygon;
using NtsIO = NetTopologySuite.IO;

public class GeometryTests
{
    [Fact]
    public void FromWkbGivesAPolygonShellFirstThenItsHoleAndAPointItsOptionalZ()
    {
        // The shell is a triangle and the hole a smaller one inside it, so Coordinates[0][1] is
        // (10 0) and Coordinates[1][2] is (8 7).
        var polygon = (Polygon)Geometry.FromWkb(Wkb("POLYGON ((0 0, 10 0, 10 10, 0 0), (2 1, 8 1, 8 7, 2 1))"));

        Assert.Equal(2, polygon.Coordinates.Count);
        Assert.Equal(10, polygon.Coordinates[0][1].X);
        Assert.Equal(7, polygon.Coordinates[1][2].Y);
        Assert.Equal(3, ((Point)Geometry.FromWkb(Wkb("POINT Z (1 2 3)"))).Coordinates.Z);
        // A point written without Z must reach the model with a null Z.
        Assert.Null(((Point)Geometry.FromWkb(Wkb("POINT (1 2)"))).Coordinates.Z);
    }

    [Fact]
    public void ToWkbWritesALineString()
    {
        var line = new LineString();
        line.Coordinates.AddRange(Positions(0, 0, 1, 2));

        Assert.Equal("LINESTRING (0 0, 1 2)", Wkt(line.ToWkb()));
    }

    [Fact]
    public void ToGeoAPIGeometryKeepsAMultiPolygonsHole()
    {
        var model = new MultiPolygon();
        model.Coordinates.Add(new List<List<Position>> { Positions(0, 0, 10, 0, 10, 10, 0, 0), Positions(2, 1, 8, 1, 8, 7, 2, 1) });

        var multiPolygon = Assert.IsAssignableFrom<IMultiPolygon>(model.ToGeoAPIGeometry());
        Assert.Single(Assert.IsAssignableFrom<IPolygon>(Assert.Single(multiPolygon.Geometries)).Holes);
    }

    [Theory]
    [InlineData("POINT (1 2)")]
    [InlineData("LINESTRING (0 0, 1 1, 2 0)")]
    [InlineData("POLYGON ((0 0, 10 0, 10 10, 0 0), (2 1, 8 1, 8 7, 2 1))")]
    [InlineData("MULTIPOINT ((0 0), (1 1))")]
    [InlineData("MULTILINESTRING ((0 0, 1 1), (2 2, 3 3))")]
    [InlineData("MULTIPOLYGON (((0 0, 10 0, 10 10, 0 0), (2 1, 8 1, 8 7, 2 1)), ((20 20, 30 20, 30 30, 20 20)))")]
    public void FromWkbThenToWkbKeepsEachType(string wkt)
    {
        // Comparing WKT text checks the type name, every coordinate and the order of rings and
        // parts at once.
        Assert.Equal(wkt, Wkt(Geometry.FromWkb(Wkb(wkt)).ToWkb()));
    }

    [Fact]
    public void FromWkbRejectsAGeometryCollection()
    {
        var error = Assert.Throws<NotSupportedException>(() => Geometry.FromWkb(Wkb("GEOMETRYCOLLECTION (POINT (1 2))")));

        Assert.Contains("GeometryCollection", error.Message);
    }

    [Fact]
    public void ToWkbRejectsAnotherType()
    {
        // Circle is an IGeometry whose Type names none of the model classes, and ToWkb must refuse
        // it.
        Assert.Throws<NotSupportedException>(() => new Circle().ToWkb());
    }

    private class Circle : IGeometry
    {
        public string Type => "Circle";

        public object Coordinates => new Position(0, 0);
    }

    private static List<Position> Positions(params double[] xy)
    {
        var positions = new List<Position>();
        // Takes the values as X, Y pairs, so the count must be even: Positions(0, 0, 1, 2) gives
        // (0 0) and then (1 2).
        for (int i = 0; i < xy.Length; i += 2)
            positions.Add(new Position(xy[i], xy[i + 1]));
        return positions;
    }

    private static byte[] Wkb(string wkt)
    {
        // Writes little-endian WKB with no SRID, and the last argument asks for Z, which the POINT
        // Z case needs.
        return new NtsIO.WKBWriter(NtsIO.ByteOrder.LittleEndian, false, true).Write(new NtsIO.WKTReader().Read(wkt));
    }

    private static string Wkt(byte[] wkb)
    {
        return new NtsIO.WKBReader().Read(wkb).AsText();
    }
}
