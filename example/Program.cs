// Reads the WKB hex given as the argument into the model, prints the model as JSON, the hex of its
// WKB and the type of its GeoAPI geometry.
using LANNOLOR.Services.Provider.GeoAPI;
using System;
using System.Text.Json;

try
{
    var model = Geometry.FromWkb(Convert.FromHexString(args[0]));
    Console.WriteLine(JsonSerializer.Serialize<object>(model));
    Console.WriteLine(Convert.ToHexString(model.ToWkb()));
    Console.WriteLine(model.ToGeoAPIGeometry().GeometryType);
}
catch (NotSupportedException e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}
return 0;
