/*
 * Converts between the service's own geometry model, which nests Position lists by geometry kind,
 * and well-known binary (WKB), using the NetTopologySuite reader and writer. FromWkb parses bytes
 * into a GeoAPI geometry and rebuilds the matching local type by copying X and Y from each
 * coordinate. ToWkb works the other way: it switches on the Type string, casts Coordinates to the
 * nesting that type uses, builds an NTS geometry through the shared factory, and writes it with
 * the shared writer. ToGeoAPIGeometry chains ToWkb with a fresh reader, so it round-trips through
 * bytes. Z survives only when FromWkb reads a single point.
 */
using LANNOLOR.Services.GIS;
using GeoAPI.CoordinateSystems;
using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using Coordinate = GisSharpBlog.NetTopologySuite.Geometries.Coordinate;
using GeometryFactory = GisSharpBlog.NetTopologySuite.Geometries.GeometryFactory;
using LinearRing = GisSharpBlog.NetTopologySuite.Geometries.LinearRing;

namespace LANNOLOR.Services.Provider.GeoAPI
{
    public static class Geometry
    {
        /// <summary>
        /// Created once and shared by every ToWkb call, along with the factory below, instead of
        /// being built per call like the readers.
        /// </summary>
        private static WKBWriter _wkbWriter = new WKBWriter();
        private static IGeometryFactory _geometryFactory = new GeometryFactory();

        public static LANNOLOR.Services.GIS.IGeometry FromWkb(byte[] wkb)
        {
            WKBReader reader = new WKBReader();
            global::GeoAPI.Geometries.IGeometry g = reader.Read(wkb);

            LANNOLOR.Services.GIS.IGeometry geometry;

            // Only these six kinds are mapped; anything else, such as a geometry collection,
            // reaches the final else and throws.
            if (g is IPoint)
                geometry = new Point(_PointFromGeometry((IPoint)g));
            else if (g is ILineString)
            {
                geometry = new LineString();
                // Each coordinate contributes only X and Y, so a 3D line string comes back 2D.
                foreach (ICoordinate coordinate in g.Coordinates)
                    ((LineString)geometry).Coordinates.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
            }
            else if (g is IPolygon)
            {
                geometry = new Polygon();
                List<LANNOLOR.Services.GIS.Position> polygonPositions = new List<LANNOLOR.Services.GIS.Position>();
                // Ring layout used throughout the class: list 0 is the shell and each following
                // list is one hole, in the order Holes returns them. ToWkb and _GetPolygon read
                // the same layout back.
                foreach (ICoordinate coordinate in ((IPolygon)g).Shell.Coordinates)
                {
                    polygonPositions.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
                }
                ((Polygon)geometry).Coordinates.Add(polygonPositions);

                // Every hole is kept here, with no closed-ring check, unlike the MultiPolygon
                // branch below.
                foreach (ILineString hole in ((IPolygon)g).Holes)
                {
                    List<LANNOLOR.Services.GIS.Position> holePositions = new List<LANNOLOR.Services.GIS.Position>();
                    foreach (ICoordinate coordinate in hole.Coordinates)
                    {
                        holePositions.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
                    }
                    ((Polygon)geometry).Coordinates.Add(holePositions);
                }
            }
            else if (g is IMultiPoint)
            {
                geometry = new MultiPoint();
                // The points are flattened into one Position per point.
                foreach (ICoordinate coordinate in g.Coordinates)
                    ((MultiPoint)geometry).Coordinates.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
            }
            else if (g is IMultiLineString)
            {
                geometry = new MultiLineString();
                // Each component line becomes its own Position list, so a multi line string of
                // three lines gives Coordinates of count three.
                foreach (ILineString mlstring in ((IMultiLineString)g).Geometries)
                {
                    List<Position> line = new List<Position>();
                    foreach (ICoordinate coordinate in mlstring.Coordinates)
                        line.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
                    ((MultiLineString)geometry).Coordinates.Add(line);
                }
            }
            else if (g is IMultiPolygon)
            {
                geometry = new MultiPolygon();
                foreach (IPolygon polygon in ((IMultiPolygon)g).Geometries)
                {
                    // Each polygon gets its own ring list, shell first, giving a three-level
                    // nesting of polygon, ring and position.
                    List<List<Position>> lines = new List<List<Position>>();
                    List<Position> shellPositions = new List<Position>();

                    foreach (ICoordinate coordinate in polygon.Shell.Coordinates)
                    {
                        shellPositions.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
                    }
                    lines.Add(shellPositions);

                    // A hole whose start and end points fail the Equals check is skipped silently.
                    // For example, a polygon with two holes, one of them open, yields a ring list
                    // of count two: the shell and the closed hole.
                    foreach (ILineString hole in polygon.Holes)
                    {
                        //If hole is a closed loop, add to the coordinate list
                        if (hole.StartPoint.Equals(hole.EndPoint))
                        {
                            List<Position> holePositions = new List<Position>();
                            foreach (ICoordinate coordinate in hole.Coordinates)
                            {
                                holePositions.Add(new LANNOLOR.Services.GIS.Position(coordinate.X, coordinate.Y));
                            }
                            lines.Add(holePositions);
                        }
                    }
                    ((MultiPolygon)geometry).Coordinates.Add(lines);
                }
            }
            else
                throw new NotSupportedException(String.Format("Geometry type '{0}' is not supported.", g.GeometryType));

            return geometry;
        }

        /// <summary>
        /// Builds one NTS polygon from a ring list, with index 0 as the shell and the rest as
        /// holes. MultiPolygon encoding in ToWkb calls it once per polygon. An empty ring list
        /// throws at index 0.
        /// </summary>
        private static IPolygon _GetPolygon(List<List<Position>> polygonPositions)
        {
            List<ICoordinate> shell = new List<ICoordinate>();
            List<ILinearRing> holes = new List<ILinearRing>();

            polygonPositions[0].ForEach((pos) => shell.Add(new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(pos.X, pos.Y)));

            for (int i = 1; i < polygonPositions.Count; i++)
            {
                var holePoss = polygonPositions[i];
                var holeCoors = new List<ICoordinate>();
                holePoss.ForEach((pos) => holeCoors.Add(new GisSharpBlog.NetTopologySuite.Geometries.Coordinate(pos.X, pos.Y)));
                holes.Add(new LinearRing(holeCoors.ToArray()));
            }

            return _geometryFactory.CreatePolygon(new LinearRing(shell.ToArray()), holes.ToArray());
        }

        /// <summary>
        /// Dispatch is an exact, case-sensitive match on Type. Coordinates must hold the nesting
        /// that matches the type, or the cast throws: Position for "Point", List&lt;Position&gt;
        /// for line strings and multi points, List&lt;List&lt;Position&gt;&gt; for polygons and
        /// multi line strings, and three levels for multi polygons.
        /// </summary>
        public static Byte[] ToWkb(this LANNOLOR.Services.GIS.IGeometry geometry)
        {
            Byte[] result;

            switch (geometry.Type)
            {
                case "Point":
                    // Only X and Y go into the NTS coordinate, so a Z read by FromWkb is lost when
                    // writing.
                    var point = (LANNOLOR.Services.GIS.Position)geometry.Coordinates;
                    IPoint g = _geometryFactory.CreatePoint(new Coordinate(point.X, point.Y));
                    result = _wkbWriter.Write(g);
                    break;
                case "LineString":
                    var lineString = (List<Position>)geometry.Coordinates;
                    var coordinates = new List<ICoordinate>();
                    lineString.ForEach(x => coordinates.Add(new Coordinate(x.X, x.Y)));
                    var lineGeom = _geometryFactory.CreateLineString(coordinates.ToArray());
                    result = _wkbWriter.Write(lineGeom);

                    break;
                case "Polygon":
                    var polygonCoordinates = (List<List<Position>>)geometry.Coordinates;

                    var shell = new List<ICoordinate>();
                    var holes = new List<ILinearRing>();

                    polygonCoordinates[0].ForEach(x=>shell.Add(new Coordinate(x.X, x.Y)));

                    // Starts at 1 because ring 0 has already been used as the shell.
                    for (int i =1; i<polygonCoordinates.Count; i++)
                    {
                        var holePoss = polygonCoordinates[i];
                        var holeCoors= new List<ICoordinate>();
                        holePoss.ForEach(x=>holeCoors.Add(new Coordinate(x.X, x.Y)));
                        holes.Add(new LinearRing(holeCoors.ToArray()));
                    }

                    var polygonGeom = _geometryFactory.CreatePolygon(new LinearRing(shell.ToArray()), holes.ToArray());

                    result = _wkbWriter.Write(polygonGeom);

                    break;
                case "MultiPoint":
                    var coords = (List<Position>)geometry.Coordinates;
                    var coor = new List<ICoordinate>();
                    coords.ForEach(x => coor.Add(new Coordinate(x.X, x.Y)));
                    var pointGeom = _geometryFactory.CreateMultiPoint(coor.ToArray());
                    result = _wkbWriter.Write(pointGeom);

                    break;
                case "MultiLineString":
                    var lines = (List<List<Position>>)geometry.Coordinates;
                    var mlLineStrings = new List<ILineString>();
                    // Each inner list becomes one line string component. It is built with the NTS
                    // constructor directly rather than through the factory.
                    lines.ForEach(x =>
                    {
                        var coors = new List<ICoordinate>();
                        foreach (var pos in x)
                        {
                            coors.Add(new Coordinate(pos.X, pos.Y));
                        }
                        mlLineStrings.Add(new GisSharpBlog.NetTopologySuite.Geometries.LineString(coors.ToArray()));
                    });
                    var mlStrings = _geometryFactory.CreateMultiLineString(mlLineStrings.ToArray());
                    result = _wkbWriter.Write(mlStrings);
                    break;
                case "MultiPolygon":
                    List<IPolygon> polygons = new List<IPolygon>();
                    var mp = (List<List<List<Position>>>)geometry.Coordinates;

                    // Each element is one polygon's ring list, converted by _GetPolygon with the
                    // same shell-then-holes rule.
                    mp.ForEach(x =>
                        {
                            polygons.Add(_GetPolygon(x));
                        });
                    var multiPolygons = _geometryFactory.CreateMultiPolygon(polygons.ToArray());
                    result = _wkbWriter.Write(multiPolygons);
                    break;
                default:
                    // Reached for any Type string not matched above, including a different letter
                    // case.
                    throw new NotSupportedException("Geometry is not supported.");
            }

            return result;
        }

        public static global::GeoAPI.Geometries.IGeometry ToGeoAPIGeometry(this LANNOLOR.Services.GIS.IGeometry geometry)
        {
            WKBReader reader = new WKBReader();
            // Going through bytes means the result matches exactly what ToWkb writes, including
            // the dropped Z and the same exceptions for unsupported types.
            return reader.Read(geometry.ToWkb());
        }

        private static Position _PointFromGeometry(IPoint point)
        {
            // A NaN Z is treated as absent, giving a 2D Position; any other Z value is kept.
            if (!double.IsNaN(point.Z))
                return new Position(point.X, point.Y, point.Z);

            return new Position(point.X, point.Y);
        }
    }
}
