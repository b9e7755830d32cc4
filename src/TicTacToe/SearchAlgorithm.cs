/*
 * Minimax search over a 3x3 tic-tac-toe board, scored by an injected evaluation function from the
 * point of view of the max piece. Every search writes a trial piece into game.board, recurses, and
 * then clears that cell again, so the board is back as it was when a call returns. TryFindBestMove
 * uses the alpha-beta Max/Min pair and picks at random among equally scored moves. WillBeDraw uses
 * the four-argument Max/Min, which follow only the first empty cell at each level.
 * TryFindWorstMove does no search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;
using UnityEngine;

namespace TicTacToe
{
    public class SearchAlgorithm : ISearchAlgorithm
    {
        /// <summary>
        /// Supplies Evaluate plus the win and draw values that act as score bounds and stop
        /// conditions.
        /// </summary>
        private readonly IEvaluationFunction _evalFunc;

        public SearchAlgorithm(IEvaluationFunction evalFunc)
        {
            _evalFunc = evalFunc;
        }

        /// <summary>
        /// With five moves or fewer it answers false at once. Otherwise it tries every empty cell
        /// for current and asks the opponent's side of the search to score it. Any score other than
        /// drawValue gives false. A full board gives true.
        /// </summary>
        public bool WillBeDraw(Game game, Piece current, Piece max, int depth)
        {
            if (game.moveCount <= 5)
            {
                return false;
            }

            var board = game.board;
            var isMax = max == current;

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = current;
                        var move = new Move(l, c, current);

                        // The roles swap here: after max places a piece, the next ply belongs to
                        // the minimizer.
                        var score = isMax
                            ? Min(game, move, max, depth)
                            : Max(game, move, max, depth);

                        board[l, c] = Piece.None;

                        if (score != _evalFunc.drawValue)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An empty board gets a random cell, since every cell is free. Otherwise the first empty
        /// cell in row-major order for which Game.HasTwoInRow is false is chosen. Failing that, any
        /// empty cell. Only a full board gives false.
        /// </summary>
        public bool TryFindWorstMove(Game game, Piece current, out Move move)
        {
            if (game.moveCount == 0)
            {
                var rnd = new System.Random();
                var ln = rnd.Next(3);
                var col = rnd.Next(3);
                move = new Move(ln, col, current);
                return true;
            }

            var board = game.board;

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None && false == game.HasTwoInRow(l, c, out var _))
                    {
                        move = new Move(l, c, current);
                        return true;
                    }
                }
            }

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        move = new Move(l, c, current);
                        return true;
                    }
                }
            }

            move = default;
            return false;
        }

        /// <summary>
        /// The search starts at the root with the full window, alpha = minWinValue and beta =
        /// maxWinValue. Each candidate is scored from the opponent's reply onward.
        /// </summary>
        public bool TryFindBestMove(Game game, Piece current, Piece max, int depth, out Move bestMove)
        {
            var isMax = max == current;
            // Starts at the worst possible score for the mover. A move that scores exactly that is
            // kept through the equality branch.
            var bestScore = isMax ? _evalFunc.minWinValue : _evalFunc.maxWinValue;

            var board = game.board;
            var bestMoves = new List<Move>(9);

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = current;
                        var move = new Move(l, c, current);

                        var score = isMax
                            ? Min(game, move, max, _evalFunc.minWinValue, _evalFunc.maxWinValue, depth)
                            : Max(game, move, max, _evalFunc.minWinValue, _evalFunc.maxWinValue, depth);

                        board[l, c] = Piece.None;

                        // Equal scores pile up so that one can be picked at random. A strictly
                        // better score empties the list and starts it again.
                        if (score == bestScore)
                        {
                            bestMoves.Add(move);
                        }
                        else if ((isMax && score > bestScore) ||
                                 (!isMax && score < bestScore))
                        {
                            bestScore = score;
                            bestMoves.Clear();
                            bestMoves.Add(move);
                        }
                        else if (bestMoves.Count == 0)
                        {
                            if ((isMax && score < bestScore) ||
                                (!isMax && score > bestScore))
                            {
                                bestScore = score;
                                bestMoves.Add(move);
                            }
                        }
                    }
                }
            }

            var bestMovesText = new System.Text.StringBuilder()
                .Append("Empty cells count = " + game.emptyCellCount + ". Best moves count = " + bestMoves.Count)
                .AppendLine()
                .Append("Best moves: " + string.Join(", ", bestMoves.Select(m => m.ToString()).ToArray()));

            // A new Random is created on each call. An empty list occurs only when there are no
            // free cells.
            if (bestMoves.Count > 0)
            {
                var rnd = new System.Random();
                bestMove = bestMoves[rnd.Next(bestMoves.Count)];
                return true;
            }

            bestMove = default;
            return false;
        }

        /// <summary>
        /// Scores the position after prevMove. It returns straight away at depth 0 or once the
        /// score reaches either win bound or equals drawValue. Otherwise it tries every reply for
        /// the piece opposite prevMove.piece, keeping the highest result.
        /// </summary>
        private int Max(Game game, Move prevMove, Piece max, int alpha, int beta, int depth)
        {
            var score = _evalFunc.Evaluate(game, prevMove, max);

            if (depth <= 0)
            {
                return score;
            }

            if (score >= _evalFunc.maxWinValue || score <= _evalFunc.minWinValue ||
                score == _evalFunc.drawValue)
            {
                return score;
            }

            var board = game.board;
            score = _evalFunc.minWinValue;
            var piece = Game.SwitchPiece(prevMove.piece);

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = piece;
                        var move = new Move(l, c, piece);

                        // Each level takes away one from depth, so a depth of 9 can reach a full
                        // board from an empty one.
                        score = Math.Max(score, Min(game, move, max, alpha, beta, depth - 1));

                        board[l, c] = Piece.None;

                        var text = new System.Text.StringBuilder()
                            .Append("MAX for " + piece + ". Depth = " + depth + ". Score = " + score).AppendLine()
                            .Append(game);

                        if (score > alpha)
                        {
                            alpha = score;
                        }

                        // Pruning: when alpha reaches beta, the Min caller already has a reply
                        // scoring no more than beta, so the remaining cells cannot change its
                        // choice.
                        if (alpha >= beta)
                        {
                            return score;
                        }
                    }
                }
            }

            return score;
        }

        /// <summary>
        /// The mirror of the alpha-beta Max. It keeps the lowest child score and tightens beta.
        /// </summary>
        private int Min(Game game, Move prevMove, Piece max, int alpha, int beta, int depth)
        {
            var score = _evalFunc.Evaluate(game, prevMove, max);

            if (depth <= 0)
            {
                return score;
            }

            if (score >= _evalFunc.maxWinValue || score <= _evalFunc.minWinValue ||
                score == _evalFunc.drawValue)
            {
                return score;
            }

            var board = game.board;
            score = _evalFunc.maxWinValue;
            var piece = Game.SwitchPiece(prevMove.piece);

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = piece;
                        var move = new Move(l, c, piece);

                        score = Math.Min(score, Max(game, move, max, alpha, beta, depth - 1));

                        board[l, c] = Piece.None;

                        var text = new System.Text.StringBuilder()
                            .Append("MIN for " + piece + ". Depth = " + depth + ". Score = " + score).AppendLine()
                            .Append(board);

                        if (score < beta)
                        {
                            beta = score;
                        }

                        // For example, with alpha 0 from an earlier sibling, a child scoring -10
                        // lowers beta to -10. The Max above will not pick this branch, so the loop
                        // stops.
                        if (alpha >= beta)
                        {
                            return score;
                        }
                    }
                }
            }

            return score;
        }

        /// <summary>
        /// Without pruning, this recurses into only the first empty cell in row-major order and
        /// returns that result. When no cell is empty it re-evaluates the current position.
        /// </summary>
        private int Max(Game game, Move prevMove, Piece max, int depth)
        {
            var score = _evalFunc.Evaluate(game, prevMove, max);

            if (depth <= 0)
            {
                return score;
            }

            var board = game.board;
            score = _evalFunc.minWinValue;
            var piece = Game.SwitchPiece(prevMove.piece);

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = piece;
                        var move = new Move(l, c, piece);

                        score = Min(game, move, max, depth - 1);

                        board[l, c] = Piece.None;

                        var text = new System.Text.StringBuilder()
                            .Append("MAX for " + piece + ". Depth = " + depth + ". Score = " + score).AppendLine()
                            .Append(board);

                        return score;
                    }
                }
            }

            return _evalFunc.Evaluate(game, prevMove, max);
        }

        /// <summary>
        /// The mirror of the plain Max. It also follows only the first empty cell.
        /// </summary>
        private int Min(Game game, Move prevMove, Piece max, int depth)
        {
            var score = _evalFunc.Evaluate(game, prevMove, max);

            if (depth <= 0)
            {
                return score;
            }

            var board = game.board;
            score = _evalFunc.maxWinValue;
            var piece = Game.SwitchPiece(prevMove.piece);

            for (int l = 0; l < 3; l++)
            {
                for (int c = 0; c < 3; c++)
                {
                    if (board[l, c] == Piece.None)
                    {
                        board[l, c] = piece;
                        var move = new Move(l, c, piece);

                        score = Max(game, move, max, depth - 1);

                        board[l, c] = Piece.None;

                        var text = new System.Text.StringBuilder()
                            .Append("MIN for " + piece + ". Depth = " + depth + ". Score = " + score).AppendLine()
                            .Append(board);

                        return score;
                    }
                }
            }

            return _evalFunc.Evaluate(game, prevMove, max);
        }
    }
}
