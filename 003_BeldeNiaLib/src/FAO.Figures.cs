using System;
using System.Collections.Generic;

namespace BeldeNiaLib
{
    public static partial class FAO
    {
        public partial class SubParams
        {
            /// <summary>
            /// Totals over the moves: all of them, those of the sub named key (bySub) or those of the
            /// tool named key (byTool). Times come from GetProgressEstimation.
            /// </summary>
            public void GetSubParams(List<Move> moves, bool bySub, bool byTool, string key)
            {
                TotalLength = RapidLength = FeedLength = 0;
                TotalTime = RapidTime = FeedTime = 0;
                MinPoint = new Coord(double.MaxValue, double.MaxValue, double.MaxValue);
                MaxPoint = new Coord(double.MinValue, double.MinValue, double.MinValue);
                MinPointFeed = MinPoint.Clone();
                MaxPointFeed = MaxPoint.Clone();
                bool any = false, anyFeed = false;
                foreach (Move m in moves)
                {
                    if (m == null || (bySub && m.Sub != key) || (byTool && m.Tool != key))
                        continue;
                    any = true;
                    Extend(MinPoint, MaxPoint, m);
                    if (m.Type == MoveType.Rapid)
                    {
                        RapidLength += m.Length;
                        RapidTime += m.Time;
                    }
                    else
                    {
                        anyFeed = true;
                        FeedLength += m.Length;
                        FeedTime += m.Time;
                        Extend(MinPointFeed, MaxPointFeed, m);
                    }
                }
                TotalLength = RapidLength + FeedLength;
                TotalTime = RapidTime + FeedTime;
                if (!any)
                {
                    MinPoint = new Coord();
                    MaxPoint = new Coord();
                }
                if (!anyFeed)
                {
                    MinPointFeed = new Coord();
                    MaxPointFeed = new Coord();
                }
            }

            private static void Extend(Coord min, Coord max, Move m)
            {
                foreach (Coord p in new[] { m.P0, m.P })
                {
                    min.X = Math.Min(min.X, p.X); min.Y = Math.Min(min.Y, p.Y); min.Z = Math.Min(min.Z, p.Z);
                    max.X = Math.Max(max.X, p.X); max.Y = Math.Max(max.Y, p.Y); max.Z = Math.Max(max.Z, p.Z);
                }
            }
        }
    }
}
