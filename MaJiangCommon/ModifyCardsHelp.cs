/*
 * Moves a chosen tile into a given position of a 144-entry tile array, so a caller can control
 * which tile sits there. GetTitleByCommandStr turns a text command into the four ids of one tile
 * kind. OperateInputCommand then swaps the first array entry holding any of those ids into
 * startIndex, and SortTilesByDebugInfo does the same swap for four ids counted up from a numeric
 * base. Callers own the array and pass it by ref. Each method assumes the array has at least 144
 * entries and that startIndex lies inside it, and each call moves at most one tile.
 */
using System;
using System.Windows.Forms;
namespace MaJiangCommon
{
	public class ModifyCardsHelp
	{
		public static readonly bool _isForceNewTitle = false;
		/// <summary>
		/// Scans from index 0, so a match may come from before startIndex as well as after it. The
		/// first entry, in index order, whose id lies in type..type+3 is swapped with
		/// tiles[startIndex], and true is returned. For type 8, any of ids 8, 9, 10 or 11
		/// qualifies. Entries of -1 are passed over, and a false result means the array was not
		/// changed.
		/// </summary>
		public static bool SortTilesByDebugInfo(int type, ref int[] tiles, int startIndex)
		{
            for (int i = 0; i < 144; i++)
            {
                if (tiles[i] != -1)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (type + j == tiles[i])
                        {
                            // Swapping instead of overwriting keeps the same set of ids in the
                            // array; the tile that sat at startIndex moves to position i.
                            int tempTile = tiles[i];
                            tiles[i] = tiles[startIndex];
                            tiles[startIndex] = tempTile;
                            return true;
                        }
                    }
                }
            }
            return false;
		}
        /// <summary>
        /// Resolves the command to four ids and moves the earliest array entry holding any of them
        /// into startIndex. An unknown command is logged and leaves the array untouched. A known
        /// command whose ids no longer appear in the first 144 entries also leaves it untouched,
        /// and nothing is reported.
        /// </summary>
        public static void OperateInputCommand(string command, ref int[] tiles, int startIndex)
        {
            int[] tileIds = GetTitleByCommandStr(command);
            // Only the first element needs checking, because the unknown-command result is four -1
            // values while every known result starts with a non-negative id.
            if (tileIds[0] == -1)
            {
                Console.WriteLine("[ModifyCardsHelp:OperateInputCommand] input title is a wrong string , no match of " + command);
                return;
            }
            for (int i = 0; i < 144; i++)
            {
                // The four ids are tried at each position before moving on, so the earliest
                // position wins, not the lowest id. For "3tiao" with tiles[5] = 47 and tiles[9] =
                // 44, position 5 is the one swapped.
                for (int j = 0; j < 4; j++)
                {
                    if (tileIds[j] == tiles[i])
                    {
                        // Same swap as in SortTilesByDebugInfo: the tile previously at startIndex
                        // ends up at position i.
                        int tempTile = tiles[i];
                        tiles[i] = tiles[startIndex];
                        tiles[startIndex] = tempTile;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a command string to the four consecutive ids of one tile kind; each kind occupies a
        /// block of four starting at a multiple of four. Digit names and their spelled-out aliases
        /// return the same block. For example, "3tiao" and "santiao" both give 44..47, which is 36
        /// plus (3-1)*4. Matching is exact and case-sensitive, and a null string falls through to
        /// default.
        /// </summary>
        public static int[] GetTitleByCommandStr(string tileStr)
        {
            switch (tileStr)
            {
                // Blocks run 0..35 for the wan names, 36..71 for tiao, 72..107 for tong, 108..123
                // for the four feng names, 124..135 for the next three, and 136..143 for hua.
                case "1wan":
                    return new int[] { 0, 1, 2, 3 };
                case "2wan":
                    return new int[] { 4, 5, 6, 7 };
                case "3wan":
                    return new int[] { 8, 9, 10, 11 };
                case "4wan":
                    return new int[] { 12, 13, 14, 15 };
                case "5wan":
                    return new int[] { 16, 17, 18, 19 };
                case "6wan":
                    return new int[] { 20, 21, 22, 23 };
                case "7wan":
                    return new int[] { 24, 25, 26, 27 };
                case "8wan":
                    return new int[] { 28, 29, 30, 31 };
                case "9wan":
                    return new int[] { 32, 33, 34, 35 };
                case "yiwan":
                    return new int[] { 0, 1, 2, 3 };
                case "erwan":
                    return new int[] { 4, 5, 6, 7 };
                case "liangwan":
                    return new int[] { 4, 5, 6, 7 };
                case "sanwan":
                    return new int[] { 8, 9, 10, 11 };
                case "siwan":
                    return new int[] { 12, 13, 14, 15 };
                case "wuwan":
                    return new int[] { 16, 17, 18, 19 };
                case "liuwan":
                    return new int[] { 20, 21, 22, 23 };
                case "qiwan":
                    return new int[] { 24, 25, 26, 27 };
                case "bawan":
                    return new int[] { 28, 29, 30, 31 };
                case "jiuwan":
                    return new int[] { 32, 33, 34, 35 };
                case "1tiao":
                    return new int[] { 36, 37, 38, 39 };
                case "2tiao":
                    return new int[] { 40, 41, 42, 43 };
                case "3tiao":
                    return new int[] { 44, 45, 46, 47 };
                case "4tiao":
                    return new int[] { 48, 49, 50, 51 };
                case "5tiao":
                    return new int[] { 52, 53, 54, 55 };
                case "6tiao":
                    return new int[] { 56, 57, 58, 59 };
                case "7tiao":
                    return new int[] { 60, 61, 62, 63 };
                case "8tiao":
                    return new int[] { 64, 65, 66, 67 };
                case "9tiao":
                    return new int[] { 68, 69, 70, 71 };
                case "yitiao":
                    return new int[] { 36, 37, 38, 39 };
                case "ertiao":
                    return new int[] { 40, 41, 42, 43 };
                case "liangtiao":
                    return new int[] { 40, 41, 42, 43 };
                case "santiao":
                    return new int[] { 44, 45, 46, 47 };
                case "sitiao":
                    return new int[] { 48, 49, 50, 51 };
                case "wutiao":
                    return new int[] { 52, 53, 54, 55 };
                case "liutiao":
                    return new int[] { 56, 57, 58, 59 };
                case "qitiao":
                    return new int[] { 60, 61, 62, 63 };
                case "batiao":
                    return new int[] { 64, 65, 66, 67 };
                case "jiutiao":
                    return new int[] { 68, 69, 70, 71 };
                case "1tong":
                    return new int[] { 72, 73, 74, 75 };
                case "2tong":
                    return new int[] { 76, 77, 78, 79 };
                case "3tong":
                    return new int[] { 80, 81, 82, 83 };
                case "4tong":
                    return new int[] { 84, 85, 86, 87 };
                case "5tong":
                    return new int[] { 88, 89, 90, 91 };
                case "6tong":
                    return new int[] { 92, 93, 94, 95 };
                case "7tong":
                    return new int[] { 96, 97, 98, 99 };
                case "8tong":
                    return new int[] { 100, 101, 102, 103 };
                case "9tong":
                    return new int[] { 104, 105, 106, 107 };
                case "yitong":
                    return new int[] { 72, 73, 74, 75 };
                case "ertong":
                    return new int[] { 76, 77, 78, 79 };
                case "liangtong":
                    return new int[] { 76, 77, 78, 79 };
                case "santong":
                    return new int[] { 80, 81, 82, 83 };
                case "sitong":
                    return new int[] { 84, 85, 86, 87 };
                case "wutong":
                    return new int[] { 88, 89, 90, 91 };
                case "liutong":
                    return new int[] { 92, 93, 94, 95 };
                case "qitong":
                    return new int[] { 96, 97, 98, 99 };
                case "batong":
                    return new int[] { 100, 101, 102, 103 };
                case "jiutong":
                    return new int[] { 104, 105, 106, 107 };
                // Each feng block has four accepted spellings, for example "dfeng", "dfen",
                // "dongfeng" and "dongfen", all returning 108..111.
                case "dfeng":
                    return new int[] { 108, 109, 110, 111 };
                case "nfeng":
                    return new int[] { 112, 113, 114, 115 };
                case "xfeng":
                    return new int[] { 116, 117, 118, 119 };
                case "bfeng":
                    return new int[] { 120, 121, 122, 123 };
                case "dfen":
                    return new int[] { 108, 109, 110, 111 };
                case "nfen":
                    return new int[] { 112, 113, 114, 115 };
                case "xfen":
                    return new int[] { 116, 117, 118, 119 };
                case "bfen":
                    return new int[] { 120, 121, 122, 123 };
                case "dongfeng":
                    return new int[] { 108, 109, 110, 111 };
                case "nanfeng":
                    return new int[] { 112, 113, 114, 115 };
                case "xifeng":
                    return new int[] { 116, 117, 118, 119 };
                case "beifeng":
                    return new int[] { 120, 121, 122, 123 };
                case "dongfen":
                    return new int[] { 108, 109, 110, 111 };
                case "nanfen":
                    return new int[] { 112, 113, 114, 115 };
                case "xifen":
                    return new int[] { 116, 117, 118, 119 };
                case "beifen":
                    return new int[] { 120, 121, 122, 123 };
                case "hzhong":
                    return new int[] { 124, 125, 126, 127 };
                case "fcai":
                    return new int[] { 128, 129, 130, 131 };
                case "bban":
                    return new int[] { 132, 133, 134, 135 };
                case "hongzhong":
                    return new int[] { 124, 125, 126, 127 };
                case "facai":
                    return new int[] { 128, 129, 130, 131 };
                case "baiban":
                    return new int[] { 132, 133, 134, 135 };
                // The only non-deterministic case. A new Random picks one of two blocks, 136..139
                // or 140..143, with equal odds, so repeating "hua" can yield either block.
                case "hua":
                    Random rand = new Random();
                    if (rand.Next(0, 2) != 0)
                    {
                        return new int[] { 140, 141, 142, 143 };
                    }
                    return new int[] { 136, 137, 138, 139 };
                // Any unmatched string yields four -1 values, which OperateInputCommand treats as
                // its failure signal.
                default:
                    return new int[] { -1, -1, -1, -1 };
            }
        }
	}
}
