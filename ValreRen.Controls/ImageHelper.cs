/*
 * Builds the bitmaps and icons the controls show, mostly by composing a resource name from a
 * prefix and a value and looking it up in the project's resource manager, where a missing name
 * yields null. The three GetHead overloads pick a portrait through a fallback chain that ends at
 * "user0", then stamp small badges onto it. Each badge step redraws the picture onto a fresh
 * bitmap when the one picked cannot be drawn on directly. Table, icon and member-level lookups map
 * a game-type string or number to a resource name, and GetNetImage downloads an image over the
 * network.
 */
using System;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Net;
using System.Windows.Forms;
using ValreRen.Controls.Properties;
using PlatformCommon;

namespace ValreRen.Controls
{
    public class ImageHelper
    {
        /// <summary>
        /// Picks the portrait for a player in a game. A disconnected player gets the broken-user
        /// picture with no badges. Otherwise the game title image comes first, then "user" plus the
        /// head number, then "user0". Example: an empty title and Head 7 give "user7", and if that
        /// resource is missing, "user0". A ready player then gets the ready badge and a member gets
        /// the level icon, drawn in that order onto the same bitmap.
        /// </summary>
        public static Bitmap GetHead(GamePlayer player)
        {
            Bitmap tResult = null;
            if (player.GameState == GamePlayerState.Disconnect)
            {
                tResult = Resources.userBroken;
            }
            else
            {
                if (!string.IsNullOrEmpty(player.GameTitle))
                {
                    tResult = (Bitmap)Resources.ResourceManager.GetObject(player.GameTitle);
                }
                if (tResult == null)
                {
                    string tName = string.Format("user{0}", player.Head);
                    tResult = (Bitmap)Resources.ResourceManager.GetObject(tName);
                }
                if (tResult == null)
                    tResult = (Bitmap)Resources.ResourceManager.GetObject("user0");
                if (tResult != null && (player != null && player.GameState == GamePlayerState.Ready))
                {
                    Graphics tGraphics = null;

                    // Graphics.FromImage throws for images with an indexed pixel format. In that
                    // case the picture is copied at full size onto a new bitmap, whose default
                    // format can be drawn on, and the result switches to that copy so the badges
                    // land on it.
                    try
                    {
                        tGraphics = Graphics.FromImage(tResult);
                    }
                    catch (Exception e)
                    {
                        Bitmap tNewMap = new Bitmap(tResult.Width, tResult.Height);
                        tGraphics = Graphics.FromImage(tNewMap);
                        tGraphics.DrawImage(tResult, new Rectangle(0,0,tNewMap.Width,tNewMap.Height), new Rectangle(0,0,tResult.Width,tResult.Height), GraphicsUnit.Pixel);
                        tResult = tNewMap;
                    }
                    // Draws the ready badge into a 12 by 14 box whose top-left corner is pixel
                    // 38,36 of the portrait; the position does not scale with the portrait size.
                    tGraphics.DrawImage(Resources.Game_Ready,38,36,12,14);
                }
                // Runs after the ready step, so if that step already swapped in a drawable copy,
                // FromImage succeeds here and the member icon is added to the same copy.
                if (player.IsMember())
                {
                    Graphics tGraphics = null;
                    try
                    {
                        tGraphics = Graphics.FromImage(tResult);
                    }
                    catch (Exception e)
                    {
                        Bitmap tNewMap = new Bitmap(tResult.Width, tResult.Height);
                        tGraphics = Graphics.FromImage(tNewMap);
                        tGraphics.DrawImage(tResult, new Rectangle(0, 0, tNewMap.Width, tNewMap.Height), new Rectangle(0, 0, tResult.Width, tResult.Height), GraphicsUnit.Pixel);
                        tResult = tNewMap;
                    }
                    // The icon for MemberLevel goes into a 20 by 22 box at 0,30, overlapping the
                    // lower-left of the portrait.
                    tGraphics.DrawImage(GetMemberIcon(player.MemberLevel), 0, 30, 20, 22);
                }
            }
            return tResult;
        }

        /// <summary>
        /// Same lookup, but the head number comes from the caller and the player may be null. A
        /// non-empty game title short-circuits: its image is returned as it is, with no badges and
        /// no fallback if that resource is missing. With a null player, only the head image or
        /// "user0" comes back, unbadged.
        /// </summary>
        public static Bitmap GetHead(int head, GamePlayer player)
        {
            Bitmap tResult = null;
            if (player != null && !string.IsNullOrEmpty(player.GameTitle))
            {
                tResult = (Bitmap)Resources.ResourceManager.GetObject(player.GameTitle);
                return tResult;
            }
            string tName = string.Format("user{0}", head);
            tResult = (Bitmap)Resources.ResourceManager.GetObject(tName);
            if (tResult == null)
                tResult = (Bitmap)Resources.ResourceManager.GetObject("user0");
            if ((player != null) && tResult != null)
            {
                if (player.GameState == GamePlayerState.Ready)
                {
                    Graphics tGraphics = null;

                    try
                    {
                        tGraphics = Graphics.FromImage(tResult);
                    }
                    catch (Exception e)
                    {
                        Bitmap tNewMap = new Bitmap(tResult.Width, tResult.Height);
                        tGraphics = Graphics.FromImage(tNewMap);
                        tGraphics.DrawImage(tResult, new Rectangle(0, 0, tNewMap.Width, tNewMap.Height), new Rectangle(0, 0, tResult.Width, tResult.Height), GraphicsUnit.Pixel);
                        tResult = tNewMap;
                    }
                    tGraphics.DrawImage(Resources.Game_Ready, 38, 36, 12, 14);
                }
                if (player.IsMember())
                {
                    Graphics tGraphics = null;

                    try
                    {
                        tGraphics = Graphics.FromImage(tResult);
                    }
                    catch (Exception e)
                    {
                        Bitmap tNewMap = new Bitmap(tResult.Width, tResult.Height);
                        tGraphics = Graphics.FromImage(tNewMap);                        
                        tGraphics.DrawImage(tResult, new Rectangle(0, 0, tNewMap.Width, tNewMap.Height), new Rectangle(0, 0, tResult.Width, tResult.Height), GraphicsUnit.Pixel);
                        tResult = tNewMap;
                    }
                    tGraphics.DrawImage(GetMemberIcon(player.MemberLevel), 0, 30, 20, 22);
                }
            }
            return tResult;
        }

        /// <summary>
        /// Portrait for a user outside a game: the head image or "user0", with only the member icon
        /// added and never a ready badge.
        /// </summary>
        public static Bitmap GetHead(UserInfo info)
        {
            Bitmap tResult = null;
            
            string tName = string.Format("user{0}", info.Head);
            tResult = (Bitmap)Resources.ResourceManager.GetObject(tName);
            if (tResult == null)
                tResult = (Bitmap)Resources.ResourceManager.GetObject("user0"); 
            if ((info != null) && (tResult != null) && info.IsMember())
            {
                Graphics tGraphics = null;
                try
                {
                    tGraphics = Graphics.FromImage(tResult);
                }
                catch (Exception e)
                {
                    Bitmap tNewMap = new Bitmap(tResult.Width, tResult.Height);
                    tGraphics = Graphics.FromImage(tNewMap);
                    tGraphics.DrawImage(tResult, new Rectangle(0, 0, tNewMap.Width, tNewMap.Height), new Rectangle(0, 0, tResult.Width, tResult.Height), GraphicsUnit.Pixel);
                    tResult = tNewMap;
                }
                tGraphics.DrawImage(GetMemberIcon(info.MemberLevel), 0, 30, 20, 22);
            }
            return tResult;
        }

        /// <summary>
        /// Looks up "Icon_" plus the game type and turns the bitmap into an Icon through its HICON.
        /// A missing resource makes the cast yield null and GetHicon throw. Any such failure falls
        /// back to the ShanghaiDDZ icon.
        /// </summary>
        public static Icon GetIcon(string gameType)
        {
            try
            {
                string tName = string.Format("Icon_{0}", gameType);
                return Icon.FromHandle(((Bitmap)Resources.ResourceManager.GetObject(tName)).GetHicon());
            }
            catch
            {
                return  GetIcon("ShanghaiDDZ");
            }                        
        }

        /// <summary>
        /// Only "shanghaiddz", in any letter case, has a bonus-table picture; every other game
        /// type, listed or not, returns null, so callers must handle null.
        /// </summary>
        public static Bitmap GetBonusTable(string gameType)
        {
            string fileName = gameType.ToLower();
            switch (fileName)
            {
                case "shanghaiddz":
                    return (Bitmap)Resources.ResourceManager.GetObject("GameTable_Cards_BonusBet");
                case "shanghaimj":
                case "baidamj":
                case "lajihumj":
                case "shqiaoma":
                    return null;
                case "sanrenddz":

                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps a game type, compared in lower case, to its table picture. maxBetTable changes the
        /// picture only for the card group and the two MJ branches. Example: "BaiDaMJ" with
        /// maxBetTable true gives "GameTable_MJ_MaxBet".
        /// </summary>
        public static Bitmap GetGameTable(string gameType, bool maxBetTable = false)
        {
            string fileName = "";
            switch (gameType.ToLower())
            {
                case "shanghaiddz":
                case "shaguan":
                case "sanrenddz":
                    fileName = maxBetTable ? "GameTable_Cards_MaxBet" : "GameTable_Cards";
                    break;
                case "shanghaimj":
                case "baidamj":
                case "lajihumj":
                case "shqiaoma":
                    fileName = maxBetTable ? "GameTable_MJ_MaxBet" : "GameTable_MJ";
                    break;
                case "daguailuzi":
                    fileName = "GameTable_Cards_6";
                    break;
                case "errenmj":
                    fileName = maxBetTable ? "GameTable_MJ_MaxBet" : "GameTable_MJ";
                    break;
                case "dezhoupoker":
                case "zhajinhua":
                    fileName = "GameTable_DeZhouPoker";
                    break;
                case "xiangqi":
                case "guojixiangqi":
                case "tiaoqi":
                case "weiqi":
                case "feixingqi":
                case "tiaoqimp":
                    // The name is built from gameType as passed, not lowered, and resource lookup
                    // matches case. So "XiangQi" asks for "GameTable_XiangQi" while "xiangqi" asks
                    // for "GameTable_xiangqi".
                    fileName = "GameTable_" + gameType;
                    break;
                default:
                    // Any unlisted game type falls back to the plain card table.
                    fileName = "GameTable_Cards";
                    break;
            }
            return (Bitmap)Resources.ResourceManager.GetObject(fileName);
        }
        /// <summary>
        /// maxBetTable only matters for game types outside the two named branches.
        /// </summary>
        public static Bitmap GetEmptyGameTable(string gameType, bool maxBetTable = false)
        {
            switch (gameType.ToLower())
            {
                case "zhajinhua":
                case "dezhoupoker":
                    return Resources.Room_Table_Empty_DeZhouPoker;
                case "daguailuzi":
                    return Resources.Room_Table_Empty6;
                default:
                    return maxBetTable ? Resources.Room_Table_Empty_MaxBet : Resources.空;
            }

           
        }

        public static Image GetNetImage(string url)
        {
            // Nothing here catches exceptions, so a failed request or a failed read reaches the
            // caller.
            WebRequest tRequest = WebRequest.Create(url);
            WebResponse tResponse = tRequest.GetResponse();
            Stream tTransStream = tResponse.GetResponseStream();
            // The image keeps reading its stream for as long as it lives, so it gets its own copy
            // of the bytes and the response is closed.
            MemoryStream tImageStream = new MemoryStream();
            tTransStream.CopyTo(tImageStream);
            tTransStream.Close();
            return Image.FromStream(tImageStream);
        }

        /// <summary>
        /// Builds "Member_V" plus the level; for example, 3 gives "Member_V3", and a level with no
        /// resource returns null.
        /// </summary>
        public static Image GetMemberIcon(int memberLevel)
        {
            return (Bitmap)Resources.ResourceManager.GetObject(string.Format("Member_V{0}",memberLevel));
        }

        /// <summary>
        /// Same pattern for relations: 2 looks up "Relation_2", and a value with no resource
        /// returns null.
        /// </summary>
        public static Image GetRelationIcon(int relation)
        {
            return (Bitmap)Resources.ResourceManager.GetObject(string.Format("Relation_{0}", relation));
        }
    }
}
