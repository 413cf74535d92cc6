// Stand-in for the game program that loads the scripts in src/: a tile position, and a tile
// position with the value a map holds there.
namespace Ecosim
{
    public struct Coordinate
    {
        public int x;
        public int y;

        public Coordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct ValueCoordinate
    {
        public int x;
        public int y;
        public int v;

        public ValueCoordinate(int x, int y, int v)
        {
            this.x = x;
            this.y = y;
            this.v = v;
        }

        public static implicit operator Coordinate(ValueCoordinate c) => new Coordinate(c.x, c.y);
    }
}
