/*
 * Holds an immutable view state that pairs a ready flag with an optional exception, plus three
 * shared instances: ready, waiting and failed. Equality looks only at the flag and at whether an
 * exception is present, never at which exception. So any two failed states with the same flag
 * compare equal, and the hash code is built from the same two facts.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    using System;

    public sealed class BackupAspectViewState : IEquatable<BackupAspectViewState>
    {
        public static readonly BackupAspectViewState Ready = new BackupAspectViewState(true, null);
        public static readonly BackupAspectViewState WaitingForData = new BackupAspectViewState(false, null);
        /// <summary>
        /// The exception here only marks failure; Equals ignores its type and message, so a state
        /// built with any other exception and a false flag equals Error.
        /// </summary>
        public static readonly BackupAspectViewState Error = new BackupAspectViewState(false, new Exception());

        private readonly bool _isReady;
        private readonly Exception _exception;

        public BackupAspectViewState(bool isReady, Exception exception)
        {
            _isReady = isReady;
            _exception = exception;
        }

        public Exception GetException()
        {
            return _exception;
        }

        public bool Equals(BackupAspectViewState other)
        {
            return !ReferenceEquals(other, null) && other._isReady == _isReady && (other._exception == null) == (_exception == null);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BackupAspectViewState);
        }

        public override int GetHashCode()
        {
            // Encodes exactly the two facts Equals compares: Ready gives 1, WaitingForData 0,
            // Error 2, and a ready state carrying an exception gives 3.
            return (_isReady ? 1 : 0) + (_exception == null ? 0 : 2);
        }
    }
}
