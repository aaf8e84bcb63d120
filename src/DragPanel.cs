/*
 * Implements a content control whose templated panel can be dragged around a parent Canvas by its
 * title text or banner rectangle, and whose body can be toggled by clicking an expand element.
 * Three dependency properties (Title, ContentHeight, IsShowContent) drive named template parts
 * through their change callbacks, and OnApplyTemplate applies the current values once the parts
 * exist. Dragging shares the static offsets and flag between the mouse-down, move and up handlers,
 * so a press must come before moves take effect and a release ends them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Documents;

namespace DragPanelControl
{
    public class DragPanel : ContentControl
    {
        /// <summary>
        /// These are static, so the grab offsets and the drag flag are shared by every DragPanel
        /// instance rather than held per panel.
        /// </summary>
        private static double xOffset = 0;
        private static double yOffset = 0;
        private static bool isDragging;
        /// <summary>
        /// The default title is "Instructions"; the callback pushes later changes into the
        /// template's "title" Run.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DragPanel), new PropertyMetadata("Instructions", new PropertyChangedCallback(TitleChangedCallBack)));

        /// <summary>
        /// With the default of 130, SetContentHeight places the bottom rectangles at Canvas.Top
        /// 110.
        /// </summary>
        public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register("ContentHeight", typeof(double), typeof(DragPanel), new PropertyMetadata(130.0, new PropertyChangedCallback(ContentHeightChangedCallBack)));
        public static readonly DependencyProperty IsShowContentProperty = DependencyProperty.Register("IsShowContent", typeof(bool), typeof(DragPanel), new PropertyMetadata(false, new PropertyChangedCallback(IsShowContentChangedCallBack)));

        public DragPanel()
        {
            // Makes the framework look up the default style keyed by this type, which supplies the
            // template whose named parts the methods below fetch.
            this.DefaultStyleKey = typeof(DragPanel);
            // Resets the flag that all instances share, so creating a new panel also clears any
            // drag in progress.
            isDragging = false;

        }

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        public double ContentHeight
        {
            get
            {
                return (double)GetValue(ContentHeightProperty);
            }
            set
            {
                SetValue(ContentHeightProperty, value);
            }

        }
        public bool IsShowContent
        {
            get
            {
                return (bool)GetValue(IsShowContentProperty);
            }
            set
            {
                SetValue(IsShowContentProperty, value);
            }
        }

        /// <summary>
        /// Wires both drag handles and the expand toggle, then applies the current Title,
        /// ContentHeight and IsShowContent, because the property callbacks can't reach template
        /// parts before this point.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Any missing or mistyped part throws here and is swallowed, which skips every step
            // after it, including the height and visibility setup.
            try
            {
                Rectangle bannar = GetTemplateChild("Bannar") as Rectangle;
                TextBlock titleContainer = GetTemplateChild("TitleContainer") as TextBlock;
                titleContainer.MouseLeftButtonDown += new MouseButtonEventHandler(titleContainer_MouseLeftButtonDown);
                titleContainer.MouseLeftButtonUp += new MouseButtonEventHandler(titleContainer_MouseLeftButtonUp);
                titleContainer.MouseMove += new MouseEventHandler(titleContainer_MouseMove);
                bannar.MouseLeftButtonDown += new MouseButtonEventHandler(bannar_MouseLeftButtonDown);
                bannar.MouseLeftButtonUp += new MouseButtonEventHandler(bannar_MouseLeftButtonUp);
                bannar.MouseMove += new MouseEventHandler(bannar_MouseMove);

                (GetTemplateChild("title") as Run).Text = Title;

                TextBlock autoExpand = GetTemplateChild("AutoExpand") as TextBlock;
                autoExpand.MouseLeftButtonDown += new MouseButtonEventHandler(autoExpand_MouseLeftButtonDown);
                

                SetContentHeight();
                ShowOrHideControl();
                
            }
            catch
            {
            }
        }

        /// <summary>
        /// Flipping IsShowContent raises its change callback, which updates the flag text and the
        /// container's visibility.
        /// </summary>
        private void autoExpand_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsShowContent)
            {
                IsShowContent = false;
            }
            else
            {
                IsShowContent = true;
            }         
        }

        /// <summary>
        /// Capturing the mouse keeps move and up events coming to this element even when the
        /// pointer leaves it during a fast drag.
        /// </summary>
        private void titleContainer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock texBlock = sender as TextBlock;
            texBlock.CaptureMouse();

            isDragging = true;
            try
            {
                // The offset is the distance from the panel's Canvas position to the pointer, so
                // the grab point stays under the cursor; for example, a press at (250,120) on a
                // panel at Left 200, Top 100 stores offsets 50 and 20.
                Point p = e.GetPosition(null);
                xOffset = p.X - (double)this.GetValue(Canvas.LeftProperty);
                yOffset = p.Y - (double)this.GetValue(Canvas.TopProperty);
            }
            catch
            {
            }
        }

        private void titleContainer_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                try
                {
                    // Continuing the example, a move to (300,150) sets Left 250 and Top 130, so
                    // the panel follows the pointer by the same 50 and 30.
                    Point p = e.GetPosition(null);
                    this.SetValue(Canvas.LeftProperty, p.X - xOffset);
                    this.SetValue(Canvas.TopProperty, p.Y - yOffset);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Releases the capture taken on mouse-down and ends the drag for every instance, since the
        /// flag is static.
        /// </summary>
        private void titleContainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock texBlock = sender as TextBlock;
            texBlock.ReleaseMouseCapture();
            isDragging = false;
        }

        /// <summary>
        /// Does the same as the title handlers for the banner rectangle, so the panel can be
        /// grabbed by either part.
        /// </summary>
        private void bannar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = sender as Rectangle;
            rect.CaptureMouse();

            isDragging = true;
            try
            {
                Point p = e.GetPosition(null);
                xOffset = p.X - (double)this.GetValue(Canvas.LeftProperty);
                yOffset = p.Y - (double)this.GetValue(Canvas.TopProperty);
            }
            catch
            {
            }
        }
        private void bannar_MouseMove(object sender, MouseEventArgs e)
        {

            if (isDragging)
            {
                try
                {
                    Point p = e.GetPosition(null);
                    this.SetValue(Canvas.LeftProperty, p.X - xOffset);
                    this.SetValue(Canvas.TopProperty, p.Y - yOffset);
                }
                catch
                {
                }
            }
        }

        private void bannar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = sender as Rectangle;
            rect.ReleaseMouseCapture();
            isDragging = false;
        }

        private static void TitleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as DragPanel).OnTitleChangedCallBack(e);
        }

        /// <summary>
        /// Before the template is applied, the lookup yields null and the exception is swallowed;
        /// OnApplyTemplate later copies Title in.
        /// </summary>
        private void OnTitleChangedCallBack(DependencyPropertyChangedEventArgs e)
        {
            try
            {
                (GetTemplateChild("title") as Run).Text = e.NewValue.ToString();
            }
            catch
            {
            }
        }

        private static void ContentHeightChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as DragPanel).OnContentHeightChangedCallBack(e);
        }

        private void OnContentHeightChangedCallBack(DependencyPropertyChangedEventArgs e)
        {
            SetContentHeight();
        }

        private static void IsShowContentChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as DragPanel).OnIsShowContentChangedCallBack(e);
        }
        private void OnIsShowContentChangedCallBack(DependencyPropertyChangedEventArgs e)
        {
            ShowOrHideControl();
        }

        /// <summary>
        /// Sizes the content canvas, group rectangle and tooltip container to ContentHeight, and
        /// places the bottom rectangles 20 units above that height.
        /// </summary>
        private void SetContentHeight()
        {
            
         // If any of the five parts is missing, the exception is swallowed and the remaining
         // assignments are skipped.
         try
                {
                    Canvas content = GetTemplateChild("Content") as Canvas;
                    Rectangle groupCanvas = GetTemplateChild("GroupCanvas") as Rectangle;
                    Canvas tooltipContainer = GetTemplateChild("TooltipContainer") as Canvas;

                    Rectangle Bottom = GetTemplateChild("Bottom") as Rectangle;
                    Rectangle BottomLine = GetTemplateChild("BottomLine") as Rectangle;

                    Bottom.SetValue(Canvas.TopProperty, ContentHeight-20);
                    BottomLine.SetValue(Canvas.TopProperty, ContentHeight - 20);
                    
                    content.Height = ContentHeight  ;
                    groupCanvas.Height = ContentHeight;
                    tooltipContainer.Height = ContentHeight;
                }
                catch
                {
                }
         }

        
        /// <summary>
        /// IsShowContent false shows the tooltip container and sets the flag to "+"; true collapses
        /// the container and sets the other flag text.
        /// </summary>
        private void ShowOrHideControl()
        {
            try
            {
                Run flag = GetTemplateChild("Flag") as Run;

                Canvas tooltipContainer = GetTemplateChild("TooltipContainer") as Canvas;
                if (!IsShowContent)
                {
                    flag.Text = "+";
                    tooltipContainer.Visibility = Visibility.Visible;
                }
                else
                {           
                    flag.Text = "?";
                    tooltipContainer.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
            }
        }
    }
}
