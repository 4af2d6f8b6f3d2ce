/*
 * Scales a WPF element tree down by the divisor App.MyPer so a layout made for one display scale
 * fits another. AdjustForDPI walks the logical tree through OperateLogicalChildren, which visits
 * each element before its children, and for every element divides width, height, margin and font
 * size according to its exact runtime type. GetDepthInLogicalTree stands apart and only counts
 * ancestors. Every call divides the current values again, so a tree must be adjusted once only,
 * and nothing changes when App.MyPer equals 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace TPPenUT
{
    internal class DPIUtil
    {
        /// <summary>
        /// Pre-order recursion: action runs on target first, then on each logical child and all its
        /// descendants in turn. Logical children that are not DependencyObjects, such as plain
        /// string content, are skipped, and recursion depth equals tree depth.
        /// </summary>
        public static void OperateLogicalChildren(DependencyObject target, Action<DependencyObject> action)
        {
            action(target);
            foreach (var child in LogicalTreeHelper.GetChildren(target))
            {
                DependencyObject dobj = child as DependencyObject;
                if (dobj != null)
                {
                    OperateLogicalChildren(dobj, action);
                }
            }
        }

        /// <summary>
        /// Counts the ancestors above target by following LogicalTreeHelper.GetParent until it
        /// returns null; a root element gives 0 and a direct child of the root gives 1.
        /// </summary>
        public static int GetDepthInLogicalTree(DependencyObject target)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(target);

            int depth = 0;
            while (parent != null)
            {
                parent = LogicalTreeHelper.GetParent(parent);
                depth++;
            }

            return depth;
        }

        public static void AdjustForDPI(object Parent)
        {
            // A divisor of 1 would leave every value as it is, so the whole walk is skipped.
            if (App.MyPer != 1)
            {
                // The lambda runs once per element, and its try/catch means a failure on one
                // element abandons only that element's remaining adjustments while the walk still
                // goes on to its children.
                OperateLogicalChildren(Parent as DependencyObject, t =>
                {
                    // Elements deriving from Control take the first branch; everything else, such
                    // as panels, shapes, images, text blocks and borders, takes the else branch,
                    // where each case matches one exact type.
                    Control control = t as Control;
                    try
                    {
                        if (control != null)
                        {
                            // A NaN Width means the size is automatic, so such controls keep their
                            // layout-driven size, and Height is scaled only together with Width.
                            if (!double.IsNaN(control.Width))
                            {
                                // SettingMain is sized from the fixed 900 by 758 rather than from
                                // its current values, so repeated calls do not keep shrinking it;
                                // with a divisor of 2 it becomes 450 by 379.
                                if (control.Name.Equals("SettingMain"))
                                {
                                    control.Width = 900 / App.MyPer;
                                    control.Height = 758 / App.MyPer;
                                }
                                else
                                {
                                    control.Width = control.Width / App.MyPer;
                                    control.Height = control.Height / App.MyPer;
                                }

                                // After scaling, a TabItem loses one more unit of width, so 100 at
                                // divisor 2 becomes 49.
                                if (t.GetType().Equals(typeof(TabItem)))
                                {
                                    control.Width = control.Width - 1;
                                }
                            }
                            // Each side of the margin is divided, so (10,20,10,20) at divisor 2
                            // becomes (5,10,5,10); a NaN left margin instead leaves the margin
                            // alone and centres the control horizontally.
                            if (!Double.IsNaN(control.Margin.Left))
                            {
                                Thickness th = new Thickness(control.Margin.Left / App.MyPer, control.Margin.Top / App.MyPer, control.Margin.Right / App.MyPer, control.Margin.Bottom / App.MyPer);

                                if (t.GetType().Equals(typeof(TabItem)))
                                {
                                    // TabItem margins are set to zero on all four sides instead of
                                    // being scaled.
                                    th.Right = th.Bottom = th.Top = th.Left = 0;
                                }

                                control.Margin = th;
                            }
                            else
                            {
                                control.HorizontalAlignment = HorizontalAlignment.Center;
                            }
                            // Font scaling applies only when the runtime type is exactly one of
                            // these, so a class derived from one of them keeps its font size; a
                            // size of 12 at divisor 2 becomes 6.
                            if (t.GetType().Equals(typeof(RadioButton)) || t.GetType().Equals(typeof(TabItem)) || t.GetType().Equals(typeof(System.Windows.Controls.Button))
                                || t.GetType().Equals(typeof(Label)) || t.GetType().Equals(typeof(TextBlock)) || t.GetType().Equals(typeof(CheckBox))
                                || t.GetType().Equals(typeof(ComboBox)) || t.GetType().Equals(typeof(TextBox)))
                            {
                                control.FontSize = control.FontSize / App.MyPer;
                            }
                        }
                        else
                        {
                            // Among Grids, only the one named SwSelectGrid is resized; other Grids
                            // keep their size, though their children are still visited and scaled.
                            if (t.GetType().Equals(typeof(Grid)))
                            {
                                Grid SwSelectGrid = t as Grid;
                                if (SwSelectGrid != null && SwSelectGrid.Name.Equals("SwSelectGrid"))
                                {
                                    SwSelectGrid.Width /= App.MyPer;
                                    SwSelectGrid.Height /= App.MyPer;
                                    Thickness tr = new Thickness(SwSelectGrid.Margin.Left / App.MyPer, SwSelectGrid.Margin.Top / App.MyPer, SwSelectGrid.Margin.Right / App.MyPer, SwSelectGrid.Margin.Bottom / App.MyPer);
                                    SwSelectGrid.Margin = tr;
                                }
                            }

                            // Width, height and margin are divided together; an automatic (NaN)
                            // width or height stays NaN after division, so auto-sized elements
                            // remain auto-sized.
                            if (t.GetType().Equals(typeof(Ellipse)))
                            {
                                Ellipse ellipse = t as Ellipse;
                                if (ellipse != null)
                                {
                                    ellipse.Width /= App.MyPer;
                                    ellipse.Height /= App.MyPer;
                                    Thickness tr = new Thickness(ellipse.Margin.Left / App.MyPer, ellipse.Margin.Top / App.MyPer, ellipse.Margin.Right / App.MyPer, ellipse.Margin.Bottom / App.MyPer);
                                    ellipse.Margin = tr;
                                }
                            }

                            if (t.GetType().Equals(typeof(TabItem)))
                            {
                                TabItem tabi = t as TabItem;
                                if (tabi != null)
                                {
                                    tabi.FontSize /= App.MyPer;
                                    Thickness tr = new Thickness(tabi.Margin.Left / App.MyPer, tabi.Margin.Top / App.MyPer, tabi.Margin.Right / App.MyPer, tabi.Margin.Bottom / App.MyPer);
                                    tabi.Margin = tr;
                                }
                            }

                            // TextBlock does not derive from Control, so its font size, width,
                            // height and margin are all scaled here rather than in the first
                            // branch.
                            if (t.GetType().Equals(typeof(TextBlock)))
                            {
                                TextBlock labelFont = t as TextBlock;
                                if (labelFont != null)
                                {
                                    labelFont.FontSize /= App.MyPer;
                                    labelFont.Width /= App.MyPer;
                                    labelFont.Height /= App.MyPer;
                                    Thickness tr = new Thickness(labelFont.Margin.Left / App.MyPer, labelFont.Margin.Top / App.MyPer, labelFont.Margin.Right / App.MyPer, labelFont.Margin.Bottom / App.MyPer);
                                    labelFont.Margin = tr;
                                }
                            }

                            if (t.GetType().Equals(typeof(TextBox)))
                            {
                                TextBox textBoxFont = t as TextBox;
                                if (textBoxFont != null)
                                {
                                    textBoxFont.FontSize /= App.MyPer;
                                    Thickness tr = new Thickness(textBoxFont.Margin.Left / App.MyPer, textBoxFont.Margin.Top / App.MyPer, textBoxFont.Margin.Right / App.MyPer, textBoxFont.Margin.Bottom / App.MyPer);
                                    textBoxFont.Margin = tr;
                                }
                            }

                            if (t.GetType().Equals(typeof(Label)))
                            {
                                Label labelFont = t as Label;
                                if (labelFont != null)
                                {
                                    labelFont.FontSize /= App.MyPer;
                                    labelFont.Width /= App.MyPer;
                                    labelFont.Height /= App.MyPer;
                                    Thickness tr = new Thickness(labelFont.Margin.Left / App.MyPer, labelFont.Margin.Top / App.MyPer, labelFont.Margin.Right / App.MyPer, labelFont.Margin.Bottom / App.MyPer);
                                    labelFont.Margin = tr;
                                }
                            }

                            if (t.GetType().Equals(typeof(Button)))
                            {
                                Button buttonBlock = t as Button;
                                if (buttonBlock != null)
                                {
                                    buttonBlock.Width /= App.MyPer;
                                    buttonBlock.Height /= App.MyPer;
                                    Thickness tr = new Thickness(buttonBlock.Margin.Left / App.MyPer, buttonBlock.Margin.Top / App.MyPer, buttonBlock.Margin.Right / App.MyPer, buttonBlock.Margin.Bottom / App.MyPer);
                                    buttonBlock.Margin = tr;
                                }
                            }
                            if (t.GetType().Equals(typeof(Image)))
                            {
                                Image IMAGE = t as Image;
                                if (IMAGE != null)
                                {
                                    IMAGE.Width /= App.MyPer;
                                    IMAGE.Height /= App.MyPer;
                                    Thickness tr = new Thickness(IMAGE.Margin.Left / App.MyPer, IMAGE.Margin.Top / App.MyPer, IMAGE.Margin.Right / App.MyPer, IMAGE.Margin.Bottom / App.MyPer);
                                    IMAGE.Margin = tr;
                                }
                            }
                            // Border width is scaled, but its height is forced to 1 whatever the
                            // divisor, so any Border in the tree becomes a strip one unit high.
                            if (t.GetType().Equals(typeof(Border)))
                            {
                                Border border1 = t as Border;
                                if (border1 != null)
                                {
                                    border1.Width /= App.MyPer;
                                    border1.Height = 1;
                                }
                            }
                            // Line endpoints are divided in place, so an X2 of 200 at divisor 2
                            // becomes 100, while StrokeThickness is set to 1 rather than scaled.
                            if (t.GetType().Equals(typeof(Line)))
                            {
                                Line line1 = t as Line;
                                if (line1 != null)
                                {
                                    line1.X1 /= App.MyPer;
                                    line1.X2 /= App.MyPer;
                                    line1.Y1 /= App.MyPer;
                                    line1.Y2 /= App.MyPer;

                                    line1.StrokeThickness = 1;
                                }
                            }
                            // The margin is divided only when its left side is a number; a NaN
                            // left margin leaves all four sides unchanged.
                            if (t.GetType().Equals(typeof(Rectangle)))
                            {
                                Rectangle Bar = t as Rectangle;
                                if (Bar != null)
                                {
                                    Bar.Width /= App.MyPer;
                                    Bar.Height /= App.MyPer;

                                    if (!Double.IsNaN(Bar.Margin.Left))
                                    {
                                        Thickness tr = new Thickness(Bar.Margin.Left / App.MyPer, Bar.Margin.Top / App.MyPer, Bar.Margin.Right / App.MyPer, Bar.Margin.Bottom / App.MyPer);
                                        Bar.Margin = tr;
                                    }
                                }
                            }
                            if (t.GetType().Equals(typeof(ProgressBar)))
                            {
                                ProgressBar Bar = t as ProgressBar;
                                if (Bar != null)
                                {
                                    Bar.Width /= App.MyPer;
                                    Bar.Height /= App.MyPer;
                                    if (!Double.IsNaN(Bar.Margin.Left))
                                    {
                                        Thickness th = new Thickness(Bar.Margin.Left / App.MyPer, Bar.Margin.Top / App.MyPer, Bar.Margin.Right / App.MyPer, Bar.Margin.Bottom / App.MyPer);
                                        Bar.Margin = th;
                                    }
                                }
                            }
                            // The StackPanel's own size and margin shrink here, and its children
                            // are scaled by their own visits, so each element is divided once
                            // rather than the factor compounding down the tree.
                            if (t.GetType().Equals(typeof(StackPanel)))
                            {
                                StackPanel panel = t as StackPanel;
                                if (panel != null)
                                {
                                    panel.Width /= App.MyPer;
                                    panel.Height /= App.MyPer;
                                    Thickness tr = new Thickness(panel.Margin.Left / App.MyPer, panel.Margin.Top / App.MyPer, panel.Margin.Right / App.MyPer, panel.Margin.Bottom / App.MyPer);
                                    panel.Margin = tr;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }
    }
}
