// Stand-in for the two WPF types that the reports use, System.Windows.HorizontalAlignment and
// System.Windows.Thickness, since WPF runs only on Windows. It holds only what the reports use;
// on Windows the real PresentationFramework assembly can take its place.
namespace System.Windows
{
    public enum HorizontalAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Stretch = 3
    }

    public struct Thickness
    {
        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
