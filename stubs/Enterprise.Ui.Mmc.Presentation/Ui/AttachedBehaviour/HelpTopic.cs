// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.AttachedProperties): the help topic attached to a view.
using System.Windows;

namespace Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.AttachedProperties
{
    public static class HelpTopic
    {
        public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.RegisterAttached("HelpTopic", typeof(string), typeof(HelpTopic));

        public static void SetHelpTopic(DependencyObject element, string helpTopic)
        {
            element.SetValue(HelpTopicProperty, helpTopic);
        }
    }
}
