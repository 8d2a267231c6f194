// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel): licensing status consumers and key states.
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel
{
    public enum KeyStatus
    {
        Valid,
        Invalid,
        ExceptionRejected
    }

    public interface ILicensingStatusConsumer
    {
        void UpdateLicensingStatus(LicensingStatusInfo2 licensingStatus);
    }
}
