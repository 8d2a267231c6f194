/*
 * Supplies a properties view model filled with ten hard-coded label and value rows, so the
 * properties view can be shown without live data.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.DesignMode
{
    using System.Collections.Generic;

    public static class ObjectPropertiesDataProvider
    {
        /// <summary>
        /// Each get builds a new list and view model, so callers never share an instance. Every row
        /// passes false as the third constructor argument.
        /// </summary>
        public static BackupObjectPropertiesViewModel SingleObjectPropertiesViewModel 
        {
            get
            {
                return new BackupObjectPropertiesViewModel(new List<BackupObjectSinglePropertyViewModel>
                {
                    new BackupObjectSinglePropertyViewModel("Virus", "Eicar-Test-File1;Win32-Very bad Virus", false),
                    new BackupObjectSinglePropertyViewModel("Type", "All message", false),
                    new BackupObjectSinglePropertyViewModel("From", "tuser@company.example", false),
                    new BackupObjectSinglePropertyViewModel("To", "bonds@exchange.example", false),
                    new BackupObjectSinglePropertyViewModel("Copy", "stocks@market.example", false),
                    new BackupObjectSinglePropertyViewModel("Size on disk (bytes)", "12 MB", false),
                    new BackupObjectSinglePropertyViewModel("Subject", "Cheapest Viagra ever!", false),
                    new BackupObjectSinglePropertyViewModel("Folder", "Exchange2010\\Storage\\MainBox", false),
                    new BackupObjectSinglePropertyViewModel("Verdict", "Disinfected", false),
                    new BackupObjectSinglePropertyViewModel("Size (bytes)", "12.13 MB", false)
                });
            }
        }
    }
}
