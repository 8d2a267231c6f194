// Stand-in for the MMC SDK (Microsoft.ManagementConsole): the snap-in base class that mmc.exe loads. No window.
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;

namespace Microsoft.ManagementConsole
{
    public abstract class SnapIn
    {
        private ScopeNode _rootNode;

        public ScopeNode RootNode
        {
            get { return _rootNode; }
            set
            {
                _rootNode = value;
                if (value != null)
                {
                    value.Attach(this);
                }
            }
        }

        public ScopeNode SelectedNode { get; private set; }

        public Func<MessageBoxParameters, DialogResult> MessageBoxAnswerer { get; set; }

        public Func<object, DialogResult> DialogAnswerer { get; set; }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        internal void Initialize()
        {
            OnInitialize();
        }

        internal void LoadCustomData(string[] data)
        {
            OnLoadCustomData(data);
        }

        protected virtual void OnLoadCustomData(string[] data)
        {
        }

        internal void Shutdown()
        {
            if (SelectedNode != null)
            {
                SelectedNode.OnHide();
            }
            OnShutdown();
        }

        public void SelectScopeNode(ScopeNode node)
        {
            if (SelectedNode == node)
            {
                return;
            }
            var previous = SelectedNode;
            SelectedNode = node;
            if (previous != null)
            {
                previous.OnHide();
            }
            node.OnShow();
        }

        /// <summary>
        /// No dialog is shown as MMC would show one: DialogAnswerer picks the result, and without
        /// it the answer is Cancel.
        /// </summary>
        public DialogResult ShowDialog(object dialog)
        {
            var answerer = DialogAnswerer;
            return answerer != null ? answerer(dialog) : DialogResult.Cancel;
        }

        /// <summary>
        /// Likewise no message box appears; MessageBoxAnswerer replies, or else the default
        /// button's result is returned.
        /// </summary>
        public DialogResult ShowMessageBox(MessageBoxParameters parameters)
        {
            var answerer = MessageBoxAnswerer;
            return answerer != null ? answerer(parameters) : parameters.GetDefaultResult();
        }
    }
}
