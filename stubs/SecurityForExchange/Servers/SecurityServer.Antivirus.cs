// Stand-in for the product's service on one mail server, antivirus part: the Exchange stores, mailboxes and public folders it protects, and the background and on-demand scans it runs as tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Configuration.SecurityForExchange.Antivirus;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Configuration.ClientHolder.Helpers;
using Enterprise.Scheduling;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer
    {
        private const string BackgroundScanTaskId = "MailboxBackgroundScan";
        private const string OnDemandScanTaskId = "MailboxOnDemandScan";

        private readonly Dictionary<IExchangeStore, string[]> _storeContents = new Dictionary<IExchangeStore, string[]>();
        private readonly Dictionary<string, CancellationTokenSource> _runningScans = new Dictionary<string, CancellationTokenSource>();

        public TimeSpan ScanStepDuration { get; set; } = TimeSpan.FromMilliseconds(100);

        public HashSet<string> InfectedObjects { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void AddExchangeStore(ExchangeStoreType storeType, string storeName, params string[] contents)
        {
            var storages = GetSubset<IStoragesSubset>();
            var store = _creator.CreateObject<IExchangeStore>();
            store.StoreType = storeType;
            store.OwningServer = Name;
            store.StoreName = storeName;
            storages.Stores.Add(store);
            SetSubset(storages);
            _storeContents[store] = contents;
            if (storeType == ExchangeStoreType.Public)
            {
                var folders = GetSubset<IOnDemandMailboxScanningPublicFolderPaths>();
                folders.PublicFolderPaths = folders.PublicFolderPaths.Concat(contents).ToList();
                SetSubset(folders);
            }
        }

        private bool StartScan(string taskId)
        {
            if (taskId != BackgroundScanTaskId && taskId != OnDemandScanTaskId)
            {
                return false;
            }
            var cancellation = new CancellationTokenSource();
            lock (_runningScans)
            {
                if (_runningScans.ContainsKey(taskId))
                {
                    return true;
                }
                _runningScans[taskId] = cancellation;
            }
            string[] mailboxes;
            string[] folders;
            if (taskId == BackgroundScanTaskId)
            {
                var states = GetSubset<IGlobalExchangeStoreStates2>();
                var chosen = _storeContents.Where(store => GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(states, store.Key)).ToList();
                mailboxes = chosen.Where(store => store.Key.StoreType == ExchangeStoreType.Local).SelectMany(store => store.Value).ToArray();
                folders = chosen.Where(store => store.Key.StoreType == ExchangeStoreType.Public).SelectMany(store => store.Value).ToArray();
                new Thread(() => Scan<IBackgroundScanningInformationSubset2>(taskId, mailboxes, folders, cancellation.Token)) { IsBackground = true }.Start();
            }
            else
            {
                var objects = GetSubset<IOnDemandMailboxScanningSubset>().ObjectsToScan;
                mailboxes = objects.Where(item => item.IsMailbox).Select(item => item.UserName).ToArray();
                folders = objects.Where(item => !item.IsMailbox).Select(item => item.PublicFolderPath).ToArray();
                new Thread(() => Scan<IOnDemandScanningInformationSubset>(taskId, mailboxes, folders, cancellation.Token)) { IsBackground = true }.Start();
            }
            return true;
        }

        public void AbortTask(string taskId)
        {
            lock (_runningScans)
            {
                CancellationTokenSource cancellation;
                if (_runningScans.TryGetValue(taskId, out cancellation))
                {
                    cancellation.Cancel();
                }
            }
        }

        public TaskState GetTaskState(string taskId)
        {
            lock (_runningScans)
            {
                return new TaskState(_runningScans.ContainsKey(taskId) ? ExecutionState.Processing : ExecutionState.None);
            }
        }

        private void Scan<TInformation>(string taskId, string[] mailboxes, string[] folders, CancellationToken cancellation) where TInformation : IMailboxScanningInformationBase
        {
            var information = _creator.CreateObject<TInformation>();
            information.Status = EwsBackgroundScanTaskState.Preparing;
            information.TotalMailboxesCount = mailboxes.Length;
            information.TotalPublicFoldersCount = folders.Length;
            SetSubset(information);
            var completed = ScanObjects(information, mailboxes, EwsBackgroundScanTaskState.ScanningOfUserMailboxes, cancellation, () => information.ScannedMailboxesCount++, () => information.ThreatInMailboxesCount++)
                && ScanObjects(information, folders, EwsBackgroundScanTaskState.ScanningOfPublicFolders, cancellation, () => information.ScannedPublicFoldersCount++, () => information.ThreatInPublicFoldersCount++);
            information.Status = completed ? EwsBackgroundScanTaskState.Completed : EwsBackgroundScanTaskState.Interrupted;
            information.DateOfLastScanFinish = DateTime.Now;
            SetSubset(information);
            lock (_runningScans)
            {
                _runningScans.Remove(taskId);
            }
        }

        private bool ScanObjects<TInformation>(TInformation information, string[] objects, EwsBackgroundScanTaskState state, CancellationToken cancellation, Action countScanned, Action countThreat) where TInformation : IMailboxScanningInformationBase
        {
            information.Status = state;
            foreach (var scanned in objects)
            {
                SetSubset(information);
                if (cancellation.WaitHandle.WaitOne(ScanStepDuration))
                {
                    return false;
                }
                countScanned();
                if (InfectedObjects.Contains(scanned))
                {
                    countThreat();
                }
            }
            SetSubset(information);
            return true;
        }
    }
}
