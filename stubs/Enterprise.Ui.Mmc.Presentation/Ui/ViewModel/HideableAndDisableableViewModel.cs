// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a viewmodel its view shows, hides, enables and disables.
namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class HideableAndDisableableViewModel : ViewModelBase
    {
        private bool _visible = true;
        private bool _enabled = true;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                InvokePropertyChanged(() => Visible);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                InvokePropertyChanged(() => Enabled);
            }
        }
    }
}
