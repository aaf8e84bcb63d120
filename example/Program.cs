using System;
using System.Windows;
using System.Windows.Controls;
using DragPanelControl;

namespace Example
{
    /// <summary>
    /// Hosts two DragPanels on a Canvas: drag them by title or banner, click "+" to toggle.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Canvas canvas = new Canvas();
            canvas.Children.Add(Place(new DragPanel { Content = "Drag me by my title or banner." }, 20, 20));
            canvas.Children.Add(Place(new DragPanel { Title = "Notes", ContentHeight = 200, Content = "A taller panel: ContentHeight 200." }, 360, 20));
            new Application().Run(new Window { Title = "DragPanel example", Width = 720, Height = 320, Content = canvas });
        }

        // The drag reads Canvas.Left and Canvas.Top, which WPF leaves NaN until set.
        private static DragPanel Place(DragPanel panel, double left, double top)
        {
            Canvas.SetLeft(panel, left);
            Canvas.SetTop(panel, top);
            return panel;
        }
    }
}
