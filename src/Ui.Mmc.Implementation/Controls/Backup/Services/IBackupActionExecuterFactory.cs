/*
 * Creates a command that runs the given backup action over the quarantine metadata objects that
 * objectsGetter supplies.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Ui.Mmc.Implementation.Commands;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public interface IBackupActionExecuterFactory {
        ICommand CreateCommand(IUserActivatableBackupAction backupAction, Func<IEnumerable<TypedQuarantineMetadata>> objectsGetter);
    }
}
