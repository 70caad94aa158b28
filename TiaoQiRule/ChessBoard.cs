/*
 * Holds a board of square cells as a grid of piece types and enforces the moves on it. After each
 * completed move it searches every route the other side may play, keeping only the routes that
 * capture the most pieces whenever any capture exists, and a step is accepted by matching it
 * against those routes. A multi-capture is played one jump per MoveChess call, with the remaining
 * jumps kept in the route list until the chain ends. Each applied step is stored as a change
 * (pieces added and removed) along with a snapshot of the routes legal after it. Undo and redo
 * apply or reverse those changes, then reload the routes and turn counters for the current step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace TiaoQiRule
{
    public class ChessBoard
    {
        /// <summary>
        /// Starts as an empty 10 by 10 board with no history; the pieces and the first legal routes
        /// come from InitChessMap.
        /// </summary>
        public ChessBoard()
        {
            _currentReplayStep = -1;
            _IsResearchMode = false;
            
            _gridSize.Width = _gridSize.Height = 10;
            SetGridSize(_gridSize);
            Clear();
        }

        #region private

        /// <summary>
        /// Black soldier and king map to Black, and white ones to White; None and any other value
        /// give None, so callers can test whether a cell is occupied through its color.
        /// </summary>
        private EChessColor GetChessColor(EChessType chesstype)
        {
            switch (chesstype)
            {
                case EChessType.eChessType_BlackSoldier:
                case EChessType.eChessType_BlackKing:
                    return EChessColor.eChessColor_Black; 
                case EChessType.eChessType_WhiteSoldier:
                case EChessType.eChessType_WhiteKing:
                    return EChessColor.eChessColor_White;
                case EChessType.eChessType_None:
                    return EChessColor.eChessColor_None; 
            }
            return EChessColor.eChessColor_None;
        }

        private bool IsKing(SChessData chess)
        {
            if (chess.ChessType == EChessType.eChessType_BlackKing
                || chess.ChessType == EChessType.eChessType_WhiteKing)
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Grows capture routes for one piece in rounds. Each round extends every route by one more
        /// capture, trying all four diagonals from the route's last landing square, and the list is
        /// replaced by the extensions only when at least one was found. Routes that could not be
        /// extended are therefore dropped, so on return the list holds only the longest chains, and
        /// the return value is their capture count. Soldiers search all four directions here,
        /// unlike plain moves. A piece with no capture returns 0, with the list holding just the
        /// seed route, whose MyRoute has one square.
        /// </summary>
        private int SearchEatRoute(SChessData chess, ref List<ChessRoute> bestChessRoute)
        {
            int cnt = 0;

            if (chess.ChessColor == EChessColor.eChessColor_None)
            {
                return 0;
            }

            // The seed route: FromChess is the piece as it stands, MyRoute starts at its square,
            // and no capture is recorded yet.
            ChessRoute chessRoute = new ChessRoute();
            chessRoute.FromChess = chess.Clone();
            chessRoute.MyRoute.Add(chess);
            bestChessRoute.Add(chessRoute);

            bool bFoundEatRoute = true;

            while (bFoundEatRoute)
            {
                bFoundEatRoute = false;

                int total = bestChessRoute.Count;
                
                // Extensions go to a separate list, so the list being enumerated is never changed
                // inside the loop.
                List<ChessRoute> tmpChessRouteList = new List<ChessRoute>();
    
                foreach (ChessRoute chessroute in bestChessRoute)
                {
                    if (chessroute.MyRoute.Count == 0)
                    {
                        break;
                    }
                    // Each extension starts from the last landing square of its route; the board
                    // itself is not changed during the search.
                    SChessData myChess = chessroute.MyRoute[chessroute.MyRoute.Count - 1];

                    if (SearchEatPath(myChess.mPoint.X, myChess.mPoint.Y, -1, -1, chessroute, tmpChessRouteList))
                    {
                        bFoundEatRoute = true;
                    }
                    if (SearchEatPath(myChess.mPoint.X, myChess.mPoint.Y, -1, 1, chessroute, tmpChessRouteList))
                    {
                        bFoundEatRoute = true;
                    }
                    
                    if (SearchEatPath(myChess.mPoint.X, myChess.mPoint.Y, 1, 1, chessroute, tmpChessRouteList))
                    {
                        bFoundEatRoute = true;
                    }
                    
                    if (SearchEatPath(myChess.mPoint.X, myChess.mPoint.Y, 1, -1, chessroute, tmpChessRouteList))
                    {
                        bFoundEatRoute = true;
                    }

                    total--;
                    if (total < 1)
                    {
                        break;
                    }
                }
                
                // Example: a soldier that can jump twice in a row finds one extension in round one
                // and one in round two, finds nothing in round three, and returns 2.
                if (bFoundEatRoute)
                {
                    cnt ++;
                    bestChessRoute = tmpChessRouteList;
                }
            }
            
            return cnt;
        }

        /// <summary>
        /// Tries one capture from (x, y) in direction (dx, dy) for the given route and, on success,
        /// appends the extended routes to the output list. Because the board is not updated while
        /// searching, the piece's original square counts as empty, and pieces already in EatRoute
        /// cannot be jumped again.
        /// </summary>
        private bool SearchEatPath(int x, int y, int dx, int dy, ChessRoute chessRoute, List<ChessRoute> bestChessRoute)
        {
            SChessData fromChessData = chessRoute.FromChess.Clone();                // 起始位置的棋子数据
            SChessData eatenChess = new SChessData();											   // 被吃的棋子数据
            SChessData nextStepChess = new SChessData();								  // 被吃棋子下一步的棋子数据
            bool bResult = false;
            int wDis = 1;												// 可吃范围（士兵为1，将可无限多步。此处取最大值）

            // A king may find its victim at any distance along the diagonal, so the scan runs as
            // far as the board width.
            if (IsKing(fromChessData))
            {
                wDis = _gridSize.Width;
            }

            if (chessRoute.EatRoute.Count > 0)  // 搜索路径中已有被吃棋子
            {
                SChessData lastChess = chessRoute.EatRoute[chessRoute.EatRoute.Count - 1];

                // Refuses the direction that points back toward the last captured piece. Example:
                // the last capture is at (3,3) and the piece stands on (4,4); dx = dy = -1 gives
                // (3-4)*-1 = 1 and (3-4)*-1 = 1, both positive, so the path back over that piece
                // is refused.
                if (((lastChess.mPoint.X - x) * dx > 0) && ((lastChess.mPoint.Y - y) * dy > 0))	// 设定被吃子的搜索方向与路径中已有方向不一致
                {
                    return false;
                }
            }

            for (int wMul = 1; wMul < wDis + 1; wMul++)
            {
                // The candidate victim is wMul squares away and the landing square is right behind
                // it; if that landing is off the board, no further victim on this line can be
                // jumped.
                eatenChess.mPoint = new Point(x + (dx * wMul), y + (dy * wMul));
                nextStepChess.mPoint = new Point(eatenChess.mPoint.X + dx, eatenChess.mPoint.Y + dy);
                
                if (!IsCoordOnBoard(nextStepChess.mPoint.X, nextStepChess.mPoint.Y))
                {
                    break;
                }

                // _chessMap is indexed [y][x].
                EChessType chessType = _chessMap[eatenChess.mPoint.Y][eatenChess.mPoint.X];
                EChessColor chessColor = GetChessColor(chessType);
                eatenChess.ChessColor = chessColor;
                eatenChess.ChessType = chessType;
                
                // Equals compares coordinates only, so this finds a piece already jumped in this
                // chain; jumping it again is not allowed and stops the line.
                if (chessRoute.EatRoute.FindLast((SChessData c)=>c.Equals(eatenChess)) != null)
                {
                    break;
                }

                if (chessColor == EChessColor.eChessColor_None || eatenChess.Equals(fromChessData))  // 节点不是棋子（起始位置已空出）
                {
                    // A soldier has wDis 1, so an empty neighbour ends the loop with no capture,
                    // while a king keeps sliding.
                    continue;
                }
                else
                {
                    if (fromChessData.ChessColor == chessColor) // 节点是己方棋子
                    {
                        // An own piece blocks the line.
                        break;
                    }
                    
                    if (IsCoordEmpty(nextStepChess) || nextStepChess.Equals(fromChessData)) // 棋子下一个位置存在
                    {
                        bResult = true;
                        break;
                    }
                    // An opponent piece with an occupied square behind it blocks the line, so no
                    // capture is made in this direction.
                    return false;
                }
            }
            
            if (bResult)
            {
                // The input route is cloned so each branch owns its lists, and the input route
                // stays unchanged for the other directions tried on it.
                ChessRoute _chessRoute = chessRoute.Clone();
                _chessRoute.EatRoute.Add(eatenChess); 				// 记录被吃棋子
                _chessRoute.MyRoute.Add(nextStepChess);				// 记录棋子路径
                bestChessRoute.Add(_chessRoute);				// 保存路径

                if (wDis > 1)	// 此棋子有连续吃子功能，将所有路线记录下来
                {
                    // A king may also land on any further empty square beyond the first landing,
                    // each giving its own branch; the scan stops at the board edge or at an
                    // occupied square other than the piece's original one. Example: a first
                    // landing that is free, two more free squares after it, then an occupied
                    // square give three branches.
                    for (int i = 1; i < wDis; i ++)
                    {
                        SChessData chessData = new SChessData();
                        chessData.mPoint = new Point(nextStepChess.mPoint.X + (dx * i), nextStepChess.mPoint.Y + (dy * i));
                        if (!IsCoordOnBoard(chessData))
                        {
                            break;
                        }
                        if (!IsCoordEmpty(chessData) && !chessData.Equals(fromChessData))
                        {
                            break;
                        }
                        
                        ChessRoute chessRoute2 = chessRoute.Clone();
                        chessRoute2.EatRoute.Add(eatenChess); 				// 记录被吃棋子
                        chessRoute2.MyRoute.Add(chessData);				// 记录棋子路径
                        bestChessRoute.Add(chessRoute2);				// 保存路径
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Plain moves: black soldiers move toward higher Y, white soldiers toward lower Y, and
        /// kings along all four diagonals; the result tells whether any move was added.
        /// </summary>
        private bool SearchMoveRoute(SChessData chess, ref List<ChessRoute>bestChessRoute)
        {
            bool bKing = IsKing(chess);
            bool bResult = false;

            if (bKing || (chess.ChessColor == EChessColor.eChessColor_Black))
            {
                if (SearchMovePath(-1, 1, chess, ref bestChessRoute))
                {
                    bResult = true;
                }
                if (SearchMovePath(1, 1, chess, ref bestChessRoute))
                {
                    bResult = true;
                }
            }

            if (bKing || (chess.ChessColor == EChessColor.eChessColor_White))
            {
                if (SearchMovePath(-1, -1, chess, ref bestChessRoute))
                {
                    bResult = true;
                }
                if (SearchMovePath(1, -1, chess, ref bestChessRoute))
                {
                    bResult = true;
                }
            }
            return bResult;
        }

        /// <summary>
        /// Slides one square for a soldier, or up to the board width for a king, adding a
        /// two-square route (start, destination) for each empty square passed. It stops at the
        /// first occupied or off-board square, since IsCoordEmpty is false off the board.
        /// </summary>
        private bool SearchMovePath(int dx, int dy, SChessData chess, ref List< ChessRoute >bestChessRoute)
        {
            bool bResult = false;
            int maxDis;
            if (IsKing(chess))
            {
                maxDis = _gridSize.Width;
            }
            else
            {
                maxDis = 1;
            }
            // The start square carries only its coordinate, which is all that route matching
            // compares.
            SChessData srcChessData = new SChessData();
            srcChessData.mPoint = chess.mPoint;			// 记录起始路线
            SChessData destChessData = new SChessData();
            for (int i = 1; i < maxDis + 1; i ++)
            {
                destChessData.mPoint = new Point(chess.mPoint.X + (dx * i), chess.mPoint.Y + (dy * i));		// 前进一格		
                if (!IsCoordEmpty(destChessData.mPoint.X, destChessData.mPoint.Y))	// 下一个棋子位置已被棋子占领
                {
                    break;
                }
                // 棋子位置为空，生成改棋子引起的路线分支
                bResult = true;
                
                ChessRoute chessRoute = new ChessRoute();
                chessRoute.FromChess = chess.Clone();
                chessRoute.MyRoute.Add(srcChessData);
                chessRoute.MyRoute.Add(destChessData.Clone());
                bestChessRoute.Add(chessRoute);
            }
            return bResult;
        }
        
        /// <summary>
        /// Recomputes _bestChessRoute for the opponent of color and reports Win when that side has
        /// no route at all. Captures take precedence: a piece whose longest chain beats the best so
        /// far replaces the whole list, pieces with an equal count are appended, and plain moves
        /// are gathered only while no capture has been seen. The first piece with plain moves
        /// clears the routes left from the previous turn; later ones fall through to the
        /// equal-count branch, where both counts are 0, and are appended.
        /// </summary>
        private EMoveResult SearchRouteofRival(EChessColor color)
        {
            EMoveResult moveResult = EMoveResult.eMoveResult_None;
            // Black is 1 and White is 2, so 3 - 1 gives White and 3 - 2 gives Black.
            EChessColor rivalChessColor = (EChessColor)(3 - (int)color);

            bool bFoundEatRoute = false;
            bool bFoundMovePath = false;						    // 是否已有走子路径
            int maxCnt = 0;											    // 能吃棋子的最大数目

            List<SChessData>sChessDataList = GetChessList(rivalChessColor);		// 对手棋子列表
            foreach (SChessData sChessData in sChessDataList)						// 遍历对手棋子
            {
                List<ChessRoute>tempChessRouteList = new List<ChessRoute>();             // 暂存着法路线列表
                int cnt = SearchEatRoute(sChessData, ref tempChessRouteList);					// 搜索当前棋子的吃子路径, 返回吃子数
                if (cnt > maxCnt)		    // 此路径为吃棋路径，且比现有路径吃的棋子多，则立即更新最优吃路径并取消其它着法路径
                {
                    _bestChessRoute.Clear();
                    foreach (ChessRoute chessRoute in tempChessRouteList)
                    {
                        _bestChessRoute.Add(chessRoute.Clone());
                    }
                    maxCnt = cnt;
                    bFoundEatRoute = true;
                }
                else
                {
                    if ((!bFoundEatRoute))		    // 目前未搜索到吃棋路径
                    {
                        // Drops the seed route that SearchEatRoute leaves for a piece with no
                        // capture before plain moves are collected.
                        tempChessRouteList.Clear();
                        if (SearchMoveRoute(sChessData, ref tempChessRouteList))	// 存在最新着法路径
                        {
                            if ((!bFoundMovePath))		// 目前最优路径内无着法路径，则覆盖最优路径
                            {
                                _bestChessRoute.Clear();
                                foreach (ChessRoute chessRoute in tempChessRouteList)
                                {
                                    _bestChessRoute.Add(chessRoute.Clone());
                                }
                                bFoundMovePath = true;
                                continue;
                            }
                        } else {
                            continue;
                        }
                    }
                    if (cnt == maxCnt)
                    {
                        foreach (ChessRoute chessRoute in tempChessRouteList)
                        {
                            _bestChessRoute.Add(chessRoute);
                        }
                    }
                }
            }
    
            if ((bFoundMovePath || bFoundEatRoute))  // 存在路线
            {
                moveResult = EMoveResult.eMoveResult_None;
            }
            else  // 不存在路线，将此对方棋子刷新，执行此次的刷新棋子的一方战胜
            {
                moveResult = EMoveResult.eMoveResult_Win;
            }
            return moveResult;
        }

        /// <summary>
        /// Promotes after a finished move: a black piece ending on row Height - 1, or a white piece
        /// ending on row 0, becomes a king in _chessMap and the king type is returned. Otherwise
        /// the moving piece's type is returned unchanged, so a king stays a king.
        /// </summary>
        private EChessType CheckBecomeKing(SStepData stepData)
        {
            SChessData fromChess = stepData.From.Clone();
            SChessData destChess = stepData.To.Clone();
            
            switch (fromChess.ChessColor)
            {
                case EChessColor.eChessColor_Black:
                    if (destChess.mPoint.Y == _gridSize.Height - 1)
                    {
                        _chessMap[destChess.mPoint.Y][destChess.mPoint.X] = EChessType.eChessType_BlackKing;
                        return EChessType.eChessType_BlackKing;
                    }
                    break;
                case EChessColor.eChessColor_White:
                    if (destChess.mPoint.Y == 0)
                    {
                        _chessMap[destChess.mPoint.Y][destChess.mPoint.X] = EChessType.eChessType_WhiteKing;
                        return EChessType.eChessType_WhiteKing;
                    }
                    break;
            }
			
            return fromChess.ChessType;
        }
		
        /// <summary>
        /// A draw comes once the count of consecutive completed turns made with a king exceeds 50,
        /// that is on the 51st such turn.
        /// </summary>
        private bool CheckGameDraw()
        {
            if (TurnOfOnlyMoveKing > 50)
            {
                return true;
            }
            
            return false;
        }
        #endregion

        /// <summary>
        /// Clear resets the history, then _chessMap is rebuilt as cy rows of cx empty cells,
        /// indexed [y][x]; no pieces are placed.
        /// </summary>
        public void SetGridSize(int cx, int cy)
        {
            _gridSize.Width = cx;
            _gridSize.Height = cy;
            
            Clear();
            
            _chessMap.Clear();
            for (int y = 0; y < cy; y ++)
            {
                List<EChessType>tmpType = new List<EChessType>();
                for (int x = 0; x < cx; x ++)
                {
                    tmpType.Add(EChessType.eChessType_None);
                }
                _chessMap.Add(tmpType);
            }
            
        }
        
        public void SetGridSize(Size sz)
        {
            SetGridSize(sz.Width, sz.Height);
        }
        
        public Size GetGridSize()
        {
            return _gridSize;
        }
        
        /// <summary>
        /// Places soldiers on the cells where X + Y is odd and leaves the two middle rows, halfY -
        /// 1 and halfY, empty; rows above them get black soldiers and rows below get white ones.
        /// Example: on 10 by 10, halfY = 5, rows 4 and 5 stay empty, rows 0 to 3 are black and rows
        /// 6 to 9 are white, five per row and 20 per side. Cells it skips are not cleared.
        /// </summary>
        public List<SChessData> InitChessMap()
        {
            List<SChessData>sChessDataList = new List<SChessData>();

            int halfY = _gridSize.Height / 2;
            
            for (int Y = 0; Y < _gridSize.Height; Y ++)
            {
                if ((Y >= (halfY - 1)) && (Y < (halfY + 1)))
                {
                    continue;
                }
                
                for (int X = 0; X < _gridSize.Width; X ++)
                {
                    if ((X + Y) % 2 == 0)
                    {
                        continue;
                    }
                    
                    SChessData sChessData = new SChessData();
                    if (Y < halfY)
                    {
                        sChessData.ChessColor = EChessColor.eChessColor_Black;
                        sChessData.ChessType = EChessType.eChessType_BlackSoldier;
                    }
                    else
                    {
                        sChessData.ChessColor = EChessColor.eChessColor_White;
                        sChessData.ChessType = EChessType.eChessType_WhiteSoldier;
                    }
                    sChessData.mPoint = new Point(X, Y);
                    _chessMap[Y][X] = sChessData.ChessType;
                    sChessDataList.Add(sChessData);
                }
            }
            
            // Searching the rival routes of Black fills _bestChessRoute with White's routes, so
            // White moves first. The snapshot becomes history entry 0, the routes before any step,
            // which RestoreTurn reads at index _currentReplayStep + 1, so the history must be
            // empty here.
            SearchRouteofRival(EChessColor.eChessColor_Black);
            _bestChessRouteHistory.Add(CloneRoutes(_bestChessRoute));
            
            return sChessDataList;
        }

        /// <summary>
        /// Empties every cell without changing the grid size and resets the replay history, step
        /// list and route snapshots, leaving _currentReplayStep at -1.
        /// </summary>
        public void Clear()
        {
            Clear(_chessMap, EChessType.eChessType_None);
            
            _replayHistory.Clear();
            _stepDataList.Clear();
            _bestChessRouteHistory.Clear();
            _currentReplayStep = -1;
            _IsResearchMode = false;
        }
        
        public void Clear(ChessMap chessMap, EChessType val)
        {
            foreach (List<EChessType> tmpType in chessMap)
            {
                for (int x = 0; x < tmpType.Count; x ++)
                {
                    tmpType[x] = val;
                }
            }
        }

        /// <summary>
        /// True when (x, y) lies inside a grid of size gridSz, with coordinates starting at 0.
        /// </summary>
        public bool _IsCoordOnBoard(int x, int y, Size gridSz)
        {
            return (x >= 0) && (x < gridSz.Width) && (y >= 0) && (y < gridSz.Height);
        }
		
        public bool IsCoordOnBoard(SChessCoord coord)
        {
            return _IsCoordOnBoard(coord.mPoint.X, coord.mPoint.Y, _gridSize);
        }

        public bool IsCoordOnBoard(int x, int y)
        {
            return _IsCoordOnBoard(x, y, _gridSize);
        }

        /// <summary>
        /// Applies one jump or move to chessMap and narrows the route list in place to the routes
        /// it continues. Routes not starting at From, or whose next square MyRoute[1] is not To,
        /// are removed. A matching route with more captures still ahead is advanced so that To
        /// becomes its start and its first capture and square are dropped; StepOver then becomes
        /// false, so the same piece must jump again. Legality is checked by IsValidMove, not here,
        /// and ResultType is OK on every path.
        /// </summary>
        public SMoveChessResult _MoveChess(SStepData stepData, ChessMap chessMap, ref List<ChessRoute> bestChessRoute, Size gridSz)
        {
            SChessData fromChess = stepData.From.Clone();
            SChessData toChess = stepData.To.Clone();
            
            SMoveChessResult result = new SMoveChessResult();
            
            SChessData eatenChess = new SChessData();                  // 被吃棋子数据
            bool bOneStepOver = true;                                                  // 走完了
            bool bEatChess = false;                                                    // 吃了棋子
            
            List<ChessRoute> tmpChessRouteList = new List<ChessRoute>();            // 走棋步骤改变后清理掉"过期"路线
            // The routes are copied first because removing from a List while enumerating it would
            // throw.
            foreach (ChessRoute chessRoute in bestChessRoute)
            {
                tmpChessRouteList.Add(chessRoute);
            }
            foreach (ChessRoute chessRoute in tmpChessRouteList)
            {
                if (!chessRoute.FromChess.Equals(fromChess)) // from棋子都不能走，就删除这条link
                {
                    bestChessRoute.Remove(chessRoute);
                    continue;
                }
                
                SChessData fromToChess = chessRoute.MyRoute[1];
                if (!fromToChess.Equals(toChess)) // from的目的地不是to的目的地，删除这条link
                {
                    bestChessRoute.Remove(chessRoute);
                    continue;
                }
                
                if (chessRoute.EatRoute.Count > 0) //吃到了棋子
                {
                    bEatChess = true;
                    // Only the first capture of the chain belongs to this jump; EatRoute keeps the
                    // captured piece's type, so the removal can later be reversed.
                    eatenChess = chessRoute.EatRoute[0];
                }
                
                if (chessRoute.EatRoute.Count > 1)
                {
                    bOneStepOver = false;
                    // Example: a route with EatRoute [A, B] and MyRoute [S, L1, L2], played from S
                    // to L1, becomes FromChess L1, EatRoute [B], MyRoute [L1, L2].
                    chessRoute.FromChess.mPoint = toChess.mPoint;
                    chessRoute.EatRoute.RemoveAt(0);
                    chessRoute.MyRoute.RemoveAt(0);
                }
            }

            if (bEatChess)
            {
                result.DeadChessList.Add(eatenChess);
            }
            result.DeadChessList.Add(fromChess);   // 自己离棋的棋子数据要记录，回放的时候还原。
            
            // 走棋成功
            toChess.ChessType = fromChess.ChessType;
            // To takes the moving piece's type and color from From, so the caller's From must
            // carry them.
            toChess.ChessColor = fromChess.ChessColor;
            
            result.AddChessList.Add(toChess);
            
            result.StepOver = bOneStepOver;
            
            // To is written first, then the origin and the captured square are cleared.
            chessMap[toChess.mPoint.Y][toChess.mPoint.X] = fromChess.ChessType;
            
            foreach (SChessData sChessData in result.DeadChessList)
            {
                chessMap[sChessData.mPoint.Y][sChessData.mPoint.X] = EChessType.eChessType_None;
            }
            result.ResultType = EMoveChessResult.eMoveChessResult_OK;
            return result;
        }
        
        /// <summary>
        /// Plays one step on the live board and records it for undo and replay. When the step ends
        /// the player's turn, it counts the turn, checks for a draw, computes the opponent's routes
        /// and promotes the piece. A step in the middle of a capture chain leaves only the
        /// continuing routes, so the same piece must move again and the turn counters do not
        /// change.
        /// </summary>
        public SMoveChessResult MoveChess(SStepData stepData)
        {
            // 撤销后走新的一步：被撤销的那些步不再能重做
            DropHistoryAfter(_currentReplayStep);

            // _bestChessRoute is narrowed in place here.
            SMoveChessResult result = _MoveChess(stepData, _chessMap, ref _bestChessRoute, _gridSize);

            _stepDataList.Add(stepData);
            
            if (result.StepOver)
            {
                TurnOfGame ++;

                // The king-only streak counts completed turns made with a king and restarts at 0
                // on any soldier move.
                if (IsKing(stepData.From))
                {
                    TurnOfOnlyMoveKing ++;
                }
                else
                {
                    TurnOfOnlyMoveKing = 0;
                }
                
                // 检测和棋条件是否满足
                if (CheckGameDraw())
                {
                    result.MoveResult = EMoveResult.eMoveResult_Draw;
                }
                else
                {
                    // Replaces _bestChessRoute with the opponent's routes when they exist; Win
                    // means they have none.
                    result.MoveResult = SearchRouteofRival(stepData.From.ChessColor);
                }

                // There is no promotion once the game has ended. The returned type is stored into
                // AddChessList[0], the same object saved in _replayHistory, so replaying this step
                // writes the king.
                if (result.MoveResult == EMoveResult.eMoveResult_None)
                {
                    // 判断走棋棋子是否该变成王
                    result.AddChessList[0].ChessType = CheckBecomeKing(stepData);
                }
            }
            
            // StepOfGame counts every call, each jump of a chain included, while TurnOfGame counts
            // only completed turns.
            StepOfGame ++;

            _replayHistory.Add(result);
            _currentReplayStep ++;

            // The route history keeps one more entry than _replayHistory, with entry k + 1 holding
            // the routes after step k. Example: on the first move after InitChessMap,
            // _currentReplayStep is 0 and the history has 1 entry, so the routes after that move
            // become entry 1.
            if (_bestChessRouteHistory.Count() < _currentReplayStep + 2)
            {
                _bestChessRouteHistory.Add(CloneRoutes(_bestChessRoute));
            }
            
            return result;
        }
        
        /// <summary>
        /// Writes the piece's type at its square; the coordinate must be on the board.
        /// </summary>
        public void AddChess(SChessData chess)
        {
            _chessMap[chess.mPoint.Y][chess.mPoint.X] = chess.ChessType;
        }
        
        public void AddChess(List<SChessData> chessList)
        {
            foreach (SChessData chess in chessList)
            {
                AddChess(chess);
            }
        }

        public void RemoveChess(SChessCoord chess)
        {
            RemoveChess(chess.mPoint.X, chess.mPoint.Y);
        }
        
        /// <summary>
        /// Takes SChessData lists because SChessData derives from SChessCoord; only the coordinates
        /// are used.
        /// </summary>
        public void RemoveChess(List<SChessData> chessList)
        {
            foreach (SChessData chess in chessList)
            {
                RemoveChess(chess);
            }
        }

        public void RemoveChess(int x, int y)
        {
            _chessMap[y][x] = EChessType.eChessType_None;
        }
        
        /// <summary>
        /// Returns the live grid, not a copy, so edits made through it change this board.
        /// </summary>
        public ChessMap GetChessMap()
        {
            return _chessMap;
        }
        
        /// <summary>
        /// x and y must be on the board, otherwise the list indexer throws.
        /// </summary>
        public SChessData GetChessData(int x, int y)
        {
            SChessData sChessData = new SChessData();
            
            sChessData.mPoint = new Point(x, y);
            sChessData.ChessType = _chessMap[y][x];
            sChessData.ChessColor = GetChessColor(sChessData.ChessType);
            
            return sChessData;
        }
        
        /// <summary>
        /// Scans rows top to bottom and left to right; passing None lists every empty cell.
        /// </summary>
        public List<SChessData> GetChessList(EChessColor clr)
        {
            List<SChessData> sChessDataList = new List<SChessData>();
            
            for (int y = 0; y < _gridSize.Height; y ++)
            {
                for (int x = 0; x < _gridSize.Width; x ++)
                {
                    EChessColor chessColor = GetChessColor(_chessMap[y][x]);
                    if (chessColor == clr)
                    {
                        SChessData sChessData = new SChessData();
                        sChessData.mPoint = new Point(x, y);
                        sChessData.ChessType = _chessMap[y][x];
                        sChessData.ChessColor = chessColor;
                        sChessDataList.Add(sChessData);
                    }
                }
            }
            
            return sChessDataList;
        }
        
        public List<SChessData> GetChessList()
        {
            List<SChessData> sChessDataList = new List<SChessData>();
            
            for (int y = 0; y < _gridSize.Height; y ++)
            {
                for (int x = 0; x < _gridSize.Width; x ++)
                {
                    EChessColor color = GetChessColor(_chessMap[y][x]);
                    if (color == EChessColor.eChessColor_White || color == EChessColor.eChessColor_Black)
                    {
                        SChessData sChessData = new SChessData();
                        sChessData.mPoint = new Point(x, y);
                        sChessData.ChessType = _chessMap[y][x];
                        sChessData.ChessColor = color;
                        sChessDataList.Add(sChessData);
                    }
                }
            }
            
            return sChessDataList;
        }
        
        /// <summary>
        /// Returns the live list; RestoreTurn assigns a new list, so a reference taken earlier
        /// stops following the board after undo or redo.
        /// </summary>
        public List<ChessRoute> GetBestChessRoute()
        {
            return _bestChessRoute;
        }

        /// <summary>
        /// A piece may be picked only if some current route starts at its square; while a capture
        /// is available, only pieces with the longest chains have routes.
        /// </summary>
        public bool IsValidPick(SChessData chess)
        {
            foreach (ChessRoute chessRoute in _bestChessRoute)
            {
                if (chessRoute.FromChess.Equals(chess))		// 起始位置
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts a step only when To is given as empty and some route starts at From with To as
        /// its next square, so only the next jump of a chain is matched.
        /// </summary>
        public bool IsValidMove(SStepData stepData)
        {
            if (stepData.To.ChessType != EChessType.eChessType_None)
            {
                return false;
            }
            
            foreach (ChessRoute chessRoute in _bestChessRoute)
            {
                if (chessRoute.MyRoute.Count() < 2)
                {
                    return false;
                }
                
                if (!chessRoute.FromChess.Equals(stepData.From))		// 起始位置
                {
                    continue;
                }
                
                SChessData chess = chessRoute.MyRoute[1];
                if (!chess.Equals(stepData.To))		// 目的位置
                {
                    continue;
                }
                
                return true;
            }
            
            return false;
        }

        public bool IsCoordEmpty(SChessCoord coord)
        {
            return IsCoordEmpty(coord.mPoint.X, coord.mPoint.Y);
        }

        /// <summary>
        /// Off-board coordinates count as not empty, which is what stops slides and landings at the
        /// edge.
        /// </summary>
        public bool IsCoordEmpty(int x, int y)
        {
            if (IsCoordOnBoard(x, y))
            {
                return _chessMap[y][x] == EChessType.eChessType_None;
            }
            
            return false;
        }
        
        /// <summary>
        /// Copies only the grid and its size into a new board; history, routes and turn counters
        /// stay at the new board's defaults.
        /// </summary>
        public ChessBoard CloneChessBoard()
        {
            ChessBoard chessBoard = new ChessBoard();
            chessBoard._chessMap.Clear();
            
            foreach (List<EChessType> list in _chessMap)
            {
                List<EChessType> newlist = new List<EChessType>();
                foreach (EChessType data in list)
                {
                    newlist.Add(data);
                }
                
                chessBoard._chessMap.Add(newlist);
            }
            
            chessBoard._gridSize = this._gridSize;
            
            return chessBoard;
        }
        
        /// <summary>
        /// Exchanges the contents of the two lists through a temporary copy; each list object keeps
        /// its identity.
        /// </summary>
        public void Swap(List<SChessData> a, List<SChessData> b)
        {
            List<SChessData>tmpList = new List<SChessData>();
            foreach (SChessData data in a)
            {
                tmpList.Add(data);
            }
            a.Clear();
            foreach (SChessData data in b)
            {
                a.Add(data);
            }
            b.Clear();
            foreach (SChessData data in tmpList)
            {
                b.Add(data);
            }
        }
        
        public void SetResearchMode(bool IsResearchMode)
        {
            _IsResearchMode = IsResearchMode;
        }
        
        #region replay
        public int Replay_GetTotalStep()
        {
            return _replayHistory.Count();
        }
        
        /// <summary>
        /// -1 means no step is applied on the board.
        /// </summary>
        public int Replay_GetCurrentStep()
        {
            return _currentReplayStep;
        }
        
        /// <summary>
        /// Walks one step at a time toward stepIdx; past either end, the extra calls leave the
        /// board unchanged. Only the board and _currentReplayStep move here, while routes and turn
        /// counters are reloaded by UndoMove and RedoMove through RestoreTurn.
        /// </summary>
        public void Replay_GotoStep(int stepIdx)
        {
            int delta = stepIdx - _currentReplayStep;
            if (delta > 0)
            {
                while (delta > 0)
                {
                    Replay_NextStep();
                    delta --;
                }
            }
            else
            {
                while (delta < 0)
                {
                    Replay_PreviousStep();
                    delta ++;
                }
            }
        }
        
        /// <summary>
        /// Re-applies the next stored change and advances. At the end it returns the last change
        /// without touching the board, and it returns null when nothing was played.
        /// </summary>
        public SChessChangeResult Replay_NextStep()
        {
            if (_currentReplayStep + 1 < _replayHistory.Count())
            {
                _currentReplayStep ++;
                SChessChangeResult chessRet = _replayHistory[_currentReplayStep];
                AddChess(chessRet.AddChessList);
                RemoveChess(chessRet.DeadChessList);
                
                return chessRet;
            } 
            else if (_replayHistory.Count > 0)
            {
                return _replayHistory[_replayHistory.Count - 1];
            }
            
            return null;
        }
        
        /// <summary>
        /// Undoes the current step by writing back the removed pieces (origin and captured, with
        /// their types) and clearing the added square. Before the first step it returns the inverse
        /// of step 0 without touching the board.
        /// </summary>
        public SChessChangeResult Replay_PreviousStep()
        {
            if (_currentReplayStep >= 0)
            {
                // The inverse change is a new entry with the lists swapped; the stored entry stays as
                // it was played.
                SChessChangeResult chessRet = Reverse(_replayHistory[_currentReplayStep]);
                AddChess(chessRet.AddChessList);
                RemoveChess(chessRet.DeadChessList);
                _currentReplayStep --;
                
                return chessRet;
            }
            else if (_replayHistory.Count() > 0)
            {
                return Reverse(_replayHistory[0]);
            }
            
            return null;
        }
        
        public List<SChessChangeResult> GetReplayHistory()
        {
            return _replayHistory;
        }
        #endregion
        
        public int GetTurnOfGame()
        {
            return TurnOfGame;
        }
        public int GetStepOfGame()
        {
            return StepOfGame;
        }
        public List<SStepData> GetChessMoveHistory()
        {
            return _stepDataList;
        }
        /// <summary>
        /// 撤销最后一步并返回其反向变化；悔棋（isRetract）把这一步从历史中彻底删除，否则留给 RedoMove
        /// </summary>
        public SChessChangeResult UndoMove(bool isRetract)
        {
            if (!IsUndoEnable())
            {
                return null;
            }
            SChessChangeResult chessRet = Replay_PreviousStep();
            // Replay_PreviousStep has already moved _currentReplayStep back, so DropHistoryAfter
            // removes the undone step itself.
            if (isRetract)
            {
                DropHistoryAfter(_currentReplayStep);
            }
            // Routes and turn counters are reloaded for the step that is now current.
            RestoreTurn();
            return chessRet;
        }
        /// <summary>
        /// Re-applies the next step kept by a non-retract undo and reloads routes and counters for
        /// it; a new MoveChess after an undo discards these steps.
        /// </summary>
        public SChessChangeResult RedoMove()
        {
            if (!IsRedoEnable())
            {
                return null;
            }
            SChessChangeResult chessRet = Replay_NextStep();
            RestoreTurn();
            return chessRet;
        }
        public bool IsUndoEnable()
        {
            return _currentReplayStep >= 0;
        }
        public bool IsRedoEnable()
        {
            return _currentReplayStep + 1 < _replayHistory.Count();
        }

        /// <summary>
        /// Shares the SChessData objects of the stored entry; only the list objects are new.
        /// </summary>
        private SChessChangeResult Reverse(SChessChangeResult chessRet)
        {
            SChessChangeResult ret = new SChessChangeResult();
            ret.AddChessList.AddRange(chessRet.DeadChessList);
            ret.DeadChessList.AddRange(chessRet.AddChessList);
            return ret;
        }

        /// <summary>
        /// Deep-copies each route, so the snapshots in _bestChessRouteHistory are unaffected when
        /// _MoveChess edits the live routes in place.
        /// </summary>
        private List<ChessRoute> CloneRoutes(List<ChessRoute> routes)
        {
            return routes.Select(r => r.Clone()).ToList();
        }

        /// <summary>
        /// 删除 step 之后的所有步（及其路线记录）
        /// </summary>
        private void DropHistoryAfter(int step)
        {
            // Keeps steps 0 to step in _replayHistory and _stepDataList, which grow together.
            // Example: step 2 with 5 entries removes entries 3 and 4.
            if (step + 1 < _replayHistory.Count())
            {
                _replayHistory.RemoveRange(step + 1, _replayHistory.Count() - step - 1);
                _stepDataList.RemoveRange(step + 1, _stepDataList.Count() - step - 1);
            }
            // The route history has the extra initial entry, so it keeps indices 0 to step + 1.
            if (step + 2 < _bestChessRouteHistory.Count())
            {
                _bestChessRouteHistory.RemoveRange(step + 2, _bestChessRouteHistory.Count() - step - 2);
            }
        }

        /// <summary>
        /// 按当前步恢复应走路线和回合计数
        /// </summary>
        private void RestoreTurn()
        {
            // Uses index _currentReplayStep + 1 because entry 0 holds the routes before any step;
            // the snapshot is cloned so later moves do not alter it.
            _bestChessRoute = CloneRoutes(_bestChessRouteHistory[_currentReplayStep + 1]);
            StepOfGame = _currentReplayStep + 1;
            TurnOfGame = 0;
            TurnOfOnlyMoveKing = 0;
            // Recounts from the start: each stored step with StepOver adds a turn and extends or
            // resets the king-only streak. Example: steps flagged true, false, true give
            // TurnOfGame 2. The cast holds because MoveChess stores SMoveChessResult entries.
            for (int i = 0; i <= _currentReplayStep; i ++)
            {
                if (((SMoveChessResult)_replayHistory[i]).StepOver)
                {
                    TurnOfGame ++;
                    TurnOfOnlyMoveKing = IsKing(_stepDataList[i].From) ? TurnOfOnlyMoveKing + 1 : 0;
                }
            }
        }
        
        #region private field
        private Size                            _gridSize;                              // 棋盘规格
        private ChessMap        _chessMap = new ChessMap();  // 棋盘数据
        /// <summary>
        /// -1 before any step; otherwise the index in _replayHistory of the last applied step.
        /// </summary>
        private int                               _currentReplayStep;                   // 棋盘操作步数
        private List< SChessChangeResult >               _replayHistory = new List<SChessChangeResult>(); // 每一步棋盘变化（走子双方）
        /// <summary>
        /// Each route starts at FromChess; after a partial capture, only the continuing routes
        /// remain.
        /// </summary>
        private List< ChessRoute > _bestChessRoute = new List<ChessRoute>(); // 当前应走棋子路线
        /// <summary>
        /// Has one entry more than _replayHistory, entry 0 being the routes before the first step.
        /// </summary>
        private List< List< ChessRoute > > _bestChessRouteHistory = new List<List<ChessRoute>>(); // 每一步的应走棋子路线
        /// <summary>
        /// Parallel to _replayHistory, index for index.
        /// </summary>
        private List< SStepData > _stepDataList = new List<SStepData>(); // 每一步的走子操作

        private int TurnOfOnlyMoveKing; // 连续只走王的回合数，走非王棋子时重置
        private int TurnOfGame;         // 第几轮走子
        private int StepOfGame;         // 第几步
        private bool                       _IsResearchMode;                         // 是否是研究（假想）模式
        #endregion
        
    }
}
