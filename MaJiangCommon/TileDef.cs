/*
 * Pairs a suit with a point value, defaulting to TypeNone and 0. InvalidTileID is the ID
 * AutoDiscard returns for an empty hand and the upper bound of Tile's flower range.
 */
namespace MaJiangCommon
{
    public class TileDef
    {
        ETileSuit _suit;
        int _point;

        public ETileSuit Suit
        {
            get { return _suit; }
            set { _suit = value; }
        }
        public int Point
        {
            get { return _point; }
            set { _point = value; }
        }

        public TileDef()
        {
            Suit = ETileSuit.TypeNone;
            Point = 0;
        }

        public TileDef(ETileSuit tileSuit,int facePoint)
        {
            Suit = tileSuit;
            Point = facePoint;
        }

        public static int InvalidTileID = 144;
    }
}
