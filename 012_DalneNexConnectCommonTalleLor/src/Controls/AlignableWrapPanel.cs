/*
 * Lays out children left to right and wraps them onto a new line when the next child would pass
 * the available width, then shifts each line left, centred or right by HorizontalContentAlignment.
 * MeasureOverride and ArrangeOverride apply the same line-breaking rule to each child's
 * DesiredSize, so the arranged lines match the measured size. ArrangeOverride hands each finished
 * line to ArrangeLine, which places it at the running height. A child wider than the whole width
 * gets a line of its own.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DalneNex.Connect.Common.TalleLor.Controls
{
    public class AlignableWrapPanel : Panel
    {
        /// <summary>
        /// Registered with AffectsArrange only, because alignment moves children within their lines
        /// without changing any size, so a change re-runs arrange but not measure.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register(
                "HorizontalContentAlignment",
                typeof(HorizontalAlignment),
                typeof(AlignableWrapPanel),
                new FrameworkPropertyMetadata(HorizontalAlignment.Left, FrameworkPropertyMetadataOptions.AffectsArrange));

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var currentLineSize = new Size();
            var panelSize = new Size();

            var children = this.InternalChildren;
            for (var i = 0; i < children.Count; i++)
            {
                var child = children[i];
                // Each child is measured against the whole constraint, not against the width left
                // on the current line.
                child.Measure(constraint);

                var childSize = child.DesiredSize;

                // Example with width 500 and three children each 200 wide and 140 high: the first
                // two make a 400-wide line, and the third would reach 600, so the panel takes
                // width 400 and height 140 and the third starts a new line.
                if (currentLineSize.Width + childSize.Width > constraint.Width)
                {
                    //Overflow on the right

                    panelSize.Width = Math.Max(currentLineSize.Width, panelSize.Width);
                    panelSize.Height += currentLineSize.Height;

                    //Start a new line and see whether it fits
                    currentLineSize = childSize;

                    // A child wider than the constraint, say 600 of 500, is counted as a full line
                    // by itself and the running line is reset to empty, so the next child starts
                    // fresh.
                    if (childSize.Width > constraint.Width)
                    {
                        //The new line immediately overflows as well
                        panelSize.Width = Math.Max(childSize.Width, panelSize.Width);
                        panelSize.Height += childSize.Height;

                        currentLineSize = new Size();
                    }
                }
                else
                {
                    currentLineSize.Width += childSize.Width;
                    currentLineSize.Height = Math.Max(childSize.Height, currentLineSize.Height);
                }
            }

            // Adds the last open line; in the example above the result is width max(200, 400) =
            // 400 and height 140 + 140 = 280.
            panelSize.Width = Math.Max(currentLineSize.Width, panelSize.Width);
            panelSize.Height += currentLineSize.Height;

            return panelSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            {
                var firstInLine = 0;
                var lineSize = new Size();
                double accumulatedHeight = 0;

                var children = this.InternalChildren;
                for (var i = 0; i < children.Count; i++)
                {
                    var sz = children[i].DesiredSize;

                    var currentLineSize = lineSize;
                    // Same break test as MeasureOverride; the line collected so far, children
                    // firstInLine to i-1, is placed before the current child begins the next one.
                    if (currentLineSize.Width + sz.Width > arrangeBounds.Width) //need to switch to another line
                    {
                        this.ArrangeLine(accumulatedHeight, lineSize, arrangeBounds.Width, firstInLine, i);

                        accumulatedHeight += lineSize.Height;
                        lineSize = sz;

                        if (sz.Width > arrangeBounds.Width) //the element is wider then the constraint - give it a separate line
                        {
                            // The oversized child is arranged here, so firstInLine starts after
                            // it.
                            this.ArrangeLine(accumulatedHeight, sz, arrangeBounds.Width, i, i + 1);
                            accumulatedHeight += sz.Height;
                            lineSize = new Size();
                            firstInLine = i + 1;
                            continue;
                        }
                        firstInLine = i;
                    }
                    else //continue to accumulate a line
                    {
                        lineSize.Width += sz.Width;
                        lineSize.Height = Math.Max(sz.Height, lineSize.Height);
                    }
                }

                // After an oversized last child, firstInLine equals the count, so no empty
                // trailing line is arranged.
                if (firstInLine < children.Count)
                {
                    this.ArrangeLine(accumulatedHeight, lineSize, arrangeBounds.Width, firstInLine, children.Count);
                }

                // Returns the full bounds it was given, whatever height the lines used.
                return arrangeBounds;
            }

        }

        /// <summary>
        /// Places children start to end-1 side by side at height y, from an x set by alignment:
        /// with bounds 500 and a 400-wide line, Center gives (500-400)/2 = 50, Right gives 100, and
        /// Left or any other value gives 0.
        /// </summary>
        private void ArrangeLine(double y, Size lineSize, double boundsWidth, int start, int end)
        {
            double x = 0;
            if (this.HorizontalContentAlignment == HorizontalAlignment.Center)
            {
                x = (boundsWidth - lineSize.Width) / 2;
            }
            else if (this.HorizontalContentAlignment == HorizontalAlignment.Right)
            {
                x = boundsWidth - lineSize.Width;
            }

            var children = this.InternalChildren;
            for (var i = start; i < end; i++)
            {
                var child = children[i];
                // Each child gets its own desired width but the full line height, so a shorter
                // child sits in the line according to its own vertical alignment.
                child.Arrange(new Rect(x, y, child.DesiredSize.Width, lineSize.Height));
                x += child.DesiredSize.Width;
            }
        }
    }
}
