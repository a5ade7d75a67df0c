/*
 * Maps a measured Value to a position along a graph bar, using stored value thresholds (Min, Low,
 * Standard, Top, Max) and a matching position for each one. GraphWidth finds the threshold band
 * that holds Value and interpolates linearly between that band's two positions. It then moves
 * results that land on or outside the band's edges back inside by fixed offsets. A second branch
 * repeats this with the comparisons reversed for an axis whose positions decrease.
 * GraphWidthToRate turns a start, total and current value into a truncated whole percentage.
 */
using System;

namespace Braledor.Manager.Views.AnalyzePage
{
    public partial class Sheet2
    {
        private partial class GraphBoundary
        {

            /// <summary>
            /// graph width 계산 함수
            /// </summary>
            public decimal GraphWidth()
            {
                // Any exception from the graph-type check is swallowed, so the width is still
                // computed, with Max left unscaled.
                try
                {
                    // The match ignores case. For this graph type the field Max itself is
                    // overwritten, so every later read of Max sees the scaled value; for example,
                    // 90 becomes 92.5.
                    if (sGraphType != null &&
                        sGraphType.ToLower().Equals("weight.value"))
                    {
                        // 체중 해당하는 그래프 표시 보정
                        // 비율적으로 [xxx / 180] -> [xxx / 185] 되도록 보정
                        // ---> 분모인 180을 185로 보정
                        Max = Max * 185m / 180m;
                    }
                }
                catch { }

                // Every branch below assigns this before the return.
                decimal graphLengh;
                // In this branch positions grow from StartPosition towards MaxPosition. The else
                // branch handles an axis whose positions shrink, so its clamp tests are inverted.
                if (MaxPosition > StartPosition)
                {
                    // Values at or above Max are placed at the end of the bar.
                    if (Max <= Value)
                    {
                        graphLengh = MaxPosition;
                    }
                    else if (Top < Value && Value < Max)
                    {
                        // Linear interpolation inside the Top–Max band. For example, Top 100, Max
                        // 200, Value 150, TopPosition 300 and MaxPosition 500 give 0.5 × 200 + 300
                        // = 400.
                        graphLengh = (((Value - Top) / (Max - Top)) * (MaxPosition - TopPosition)) + TopPosition;
                        // A result past the band's far edge is pulled 15.11 back inside. A result
                        // at or below TopPosition is pushed 7.55 past it. This keeps a value that
                        // lies strictly inside the band off the band's edges.
                        if (graphLengh > MaxPosition)
                        {
                            graphLengh = MaxPosition - 15.11m;
                        }
                        else if (graphLengh <= TopPosition)
                        {
                            graphLengh = TopPosition + 7.55m;
                        }
                    }
                    else if (Standard <= Value && Value <= Top)
                    {
                        // Both ends of this band are inclusive. Top must differ from Standard,
                        // because the division runs before the equality checks below.
                        graphLengh = (((Value - Standard) / (Top - Standard)) * (TopPosition - StandardPosition)) + StandardPosition;
                        // A value exactly on a threshold is placed on that threshold's position
                        // instead of taking an offset.
                        if (Value.Equals(Top))
                        {
                            graphLengh = TopPosition;
                        }
                        else if (Value.Equals(Standard))
                        {
                            graphLengh = StandardPosition;
                        }
                        else if (graphLengh > TopPosition)
                        {
                            graphLengh = TopPosition - 15.11m;
                        }
                        else if (graphLengh < StandardPosition)
                        {
                            graphLengh = StandardPosition + 7.55m;
                        }
                    }
                    else if (Low <= Value && Value < Standard)
                    {
                        // A value equal to Low maps exactly to LowPosition. Standard itself
                        // belongs to the band above.
                        graphLengh = (((Value - Low) / (Standard - Low)) * (StandardPosition - LowPosition)) + LowPosition;
                        if (Low.Equals(Value))
                        {
                            graphLengh = LowPosition;
                        }
                        else if (graphLengh > StandardPosition)
                        {
                            graphLengh = StandardPosition - 15.11m;
                        }
                        else if (graphLengh < LowPosition)
                        {
                            graphLengh = LowPosition + 7.55m;
                        }
                    }
                    else if (Min < Value && Value < Low)
                    {
                        // The lowest band interpolates from StartPosition, while its lower clamp
                        // compares against MinPosition.
                        graphLengh = (((Value - Min) / (Low - Min)) * (LowPosition - StartPosition)) + StartPosition;
                        if (graphLengh > LowPosition)
                        {
                            graphLengh = LowPosition - 15.11m;
                        }
                        else if (graphLengh <= MinPosition)
                        {
                            graphLengh = MinPosition + 7.55m;
                        }
                    }
                    else
                    {
                        // Reached when Value is at or below Min, and whenever no band above
                        // matched.
                        graphLengh = MinPosition;
                    }
                }
                else
                {
                    // Same bands as above, but positions decrease along this axis. Here a result
                    // past an edge is a smaller number, so each clamp comparison is flipped.
                    if (Max <= Value)
                    {
                        graphLengh = MaxPosition;
                    }
                    else if (Top < Value && Value < Max)
                    {
                        graphLengh = (((Value - Top) / (Max - Top)) * (MaxPosition - TopPosition)) + TopPosition;
                        if (graphLengh < MaxPosition)
                        {
                            graphLengh = MaxPosition - 15.11m;
                        }
                        else if (graphLengh >= TopPosition)
                        {
                            graphLengh = TopPosition + 7.55m;
                        }
                    }
                    else if (Standard <= Value && Value <= Top)
                    {
                        graphLengh = (((Value - Standard) / (Top - Standard)) * (TopPosition - StandardPosition)) + StandardPosition;
                        if (Value.Equals(Top))
                        {
                            graphLengh = TopPosition;
                        }
                        else if (Value.Equals(Standard))
                        {
                            graphLengh = StandardPosition;
                        }
                        else if (graphLengh < TopPosition)
                        {
                            graphLengh = TopPosition - 15.11m;
                        }
                        else if (graphLengh > StandardPosition)
                        {
                            graphLengh = StandardPosition + 7.55m;
                        }
                    }
                    else if (Low <= Value && Value < Standard)
                    {
                        graphLengh = (((Value - Low) / (Standard - Low)) * (StandardPosition - LowPosition)) + LowPosition;
                        if (Low.Equals(Value))
                        {
                            graphLengh = LowPosition;
                        }
                        else if (graphLengh < StandardPosition)
                        {
                            graphLengh = StandardPosition - 15.11m;
                        }
                        else if (graphLengh > LowPosition)
                        {
                            graphLengh = LowPosition + 7.55m;
                        }
                    }
                    else if (Min < Value && Value < Low)
                    {
                        graphLengh = (((Value - Min) / (Low - Min)) * (LowPosition - StartPosition)) + StartPosition;
                        if (graphLengh < LowPosition)
                        {
                            graphLengh = LowPosition - 15.11m;
                        }
                        else if (graphLengh >= MinPosition)
                        {
                            graphLengh = MinPosition + 7.55m;
                        }
                    }
                    else
                    {
                        graphLengh = MinPosition;
                    }
                }
                return graphLengh;
            }

            /// <summary>
            /// Available graph width.
            /// </summary>
            private int GraphWidthToRate(decimal start, decimal total, decimal current)
            {
                // Span of the scale. A zero span returns 0 instead of dividing by zero.
                var totalCount = total - start;
                if (totalCount.Equals(0))
                {
                    return 0;
                }

                var currentCount = current - start;
                // A current value equal to start returns 0 right away.
                if (currentCount.Equals(0))
                {
                    return 0;
                }

                // The ratio as a percentage. For example, start 10, total 60 and current 35 give
                // 25 / 50 × 100 = 50. Math.Truncate drops the fraction toward zero, so 49.9
                // becomes 49, and a negative rate stays negative.
                var rate = currentCount / totalCount * 100;
                return (int)(Math.Truncate(rate));
            }
        }
    }
}
