// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation): finding a child element in a WPF visual tree.
using System.Windows;
using System.Windows.Media;

namespace Enterprise.Ui.Mmc.Presentation
{
    public static class VisualTreeExtensions
    {
        public static T FindChild<T>(this DependencyObject parent, string name = null) where T : FrameworkElement
        {
            for (var index = 0; index < VisualTreeHelper.GetChildrenCount(parent); index++)
            {
                var child = VisualTreeHelper.GetChild(parent, index);
                var found = child as T;
                if (found != null && (name == null || found.Name == name))
                {
                    return found;
                }
                found = child.FindChild<T>(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
