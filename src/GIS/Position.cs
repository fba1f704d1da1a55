namespace LANNOLOR.Services.GIS
{
    public class Position
    {
        public Position(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Position(double x, double y, double z) : this(x, y)
        {
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        /// <summary>
        /// Null when the position was given only X and Y.
        /// </summary>
        public double? Z { get; }
    }
}
