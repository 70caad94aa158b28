/*
 * Holds static, writable settings for tile scales and for the sizes and offsets of the hand, wall,
 * river and action areas. It also looks up image and sound resources by name.
 */
using System.IO;
using Controls.Item;
using System.Drawing;
using ValreRen.Controls;

namespace MaJiangCommon
{
public class MaJiangConfig
{
    /// <summary>
    /// 65/91 is about 0.714, the same value as the own frozen-tile scale.
    /// </summary>
    public static float f_MyHandTileScale = ((float)65) / 91;
    public static float f_OtherHandTileScale = 0.44642857f;

    public static float f_RiverTileScale = 0.4714286f;

    public static float f_MyWallTileScale = 0.48f;
    public static float f_OtherWallTileScale = 0.43f;

    public static float f_MyFrozenTileScale = ((float)65) / 91;
    public static float f_OtherFrozenTileScale = 0.39285716f;

    public static int n_HandSquareSize_X = 660;
    public static int n_HandSquareSize_Y = 600;
    public static int n_HandSquareOffset = -5;

    public static int n_WallSquareSize_X = 480;
    public static int n_WallSquareSize_Y = 480;
    /// <summary>
    /// Static initializers run in order, so this is -5 - 10 = -15; later changes to
    /// n_HandSquareOffset do not update it.
    /// </summary>
    public static int n_WallSquareOffset = n_HandSquareOffset - 10;

    public static int n_RiverTileCountEachLine = 8;
    public static int n_RiverSquareSize = 305;

    public static int n_ActionSquareSize_X = 520;
    public static int n_ActionSquareSize_Y = 420;
    public static int n_ActionSquareOffset_X = -25;
    /// <summary>
    /// Evaluates to -15 - 40 = -55 at type initialization.
    /// </summary>
    public static int n_ActionSquareOffset_Y = n_WallSquareOffset - 40;

    public static int n_TileOffsetY = 18;
    public static int n_TileOffsetY_2 = 18;
    public static int n_NewTileOffset = 21;
    public static int n_MouseInTileOffset = 15;

    public static Bitmap GetImg(string str)
    {
        // A name not found in the resources gives null from GetObject, which the cast passes
        // through as null.
        return (Bitmap)MaJiangCommon.Properties.Resources.ResourceManager.GetObject(str, MaJiangCommon.Properties.Resources.Culture);
    }

    public static UnmanagedMemoryStream GetSound(string str)
    {
        return MaJiangCommon.Properties.Resources.ResourceManager.GetStream(str, MaJiangCommon.Properties.Resources.Culture);
    }
}
}
