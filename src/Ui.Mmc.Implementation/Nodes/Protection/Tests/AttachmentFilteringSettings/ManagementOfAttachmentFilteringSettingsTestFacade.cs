/*
 * Drives the attachment filtering settings view model the way a user would, then checks that the
 * saved configuration matches. TestChangeAttachmentFilteringSettingsThroughUi runs the steps in a
 * fixed order: enable filtering, add one rule, set its inclusion and exclusion conditions, save,
 * reload and compare, and finally remove the rule. View model changes run as jobs on the UI
 * executer. Steps that open an editor dialog use AddConditionItemsToList, which takes the dialog's
 * editing view model from a blocking queue, fills it and confirms it. Any failed expectation is
 * reported through Guard.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.Tests
{
	using System;
	using System.Linq;
	using global::Configuration.SecurityForExchange.AttachmentFiltering;
	using global::Configuration.SecurityForExchange.ScanExcludedItem;
	using Controls.AdObjectsEditableList;
	using Enterprise.Configuration;
	using Enterprise.Common;
	using Enterprise.Common.Collections;
	using Enterprise.Common.Threading;
	using Enterprise.Ui.Mmc.Presentation;
	using Enterprise.Ui.Mmc.Presentation.Dialogs;
	using Enterprise.Ui.Mmc.Presentation.Persistence;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;
	using AttachmentFiltering.ViewModel;
	
	public sealed class ManagementOfAttachmentFilteringSettingsTestFacade : IManagementOfAttachmentFilteringSettingsTestFacade
	{
		/// <summary>
		/// Every view model change is handed to this executer as a job instead of being made on the
		/// calling thread.
		/// </summary>
		private readonly IUiJobExecuter _uiExecuter;
		/// <summary>
		/// Each queue yields the editing view model of a dialog opened by an edit command, so the
		/// test can fill it and press OK; the element type picks the kind of editor.
		/// </summary>
		private readonly IBlockingQueue<EditingViewModel<FileTypesViewModel>> _fileTypesViewModelQueue;
		private readonly IBlockingQueue<EditingViewModel<EditableItemsViewModel>> _fileMaskEditorViewModelsQueue;
		/// <summary>
		/// Shared by the recipient and sender exclusion steps, since both edit address lists of the
		/// same editor type.
		/// </summary>
		private readonly IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> _addressesEditsQueue;

		/// <summary>
		/// Reads the configuration back after saving, so validation checks what was persisted
		/// rather than the view model state.
		/// </summary>
		private readonly IConfigurationLoader _configurationLoader;
		private readonly AttachmentFilteringSettingsViewModel _attachmentFilteringSettingsViewModel;

		private readonly PersistenceManagerCommands _persistenceManagerCommands;

		/// <summary>
		/// Every expected value below is written through the UI and then compared with the loaded
		/// rule by ValidateAttachmentFilteringSubset.
		/// </summary>
		private const string TestRuleName = "UI Test Rule";
		private const AttachmentFilteringAction TestFilteringAction = AttachmentFilteringAction.RefuseTheAttachment;
		private const string TestSubjectPrefix = "[UI Test Rule Prefix]";
		private const int TestMaximumSize = 100;
		private readonly string[] _testIncludedRecipients = 
		{ 
			"included recipient 1",
			"included recipient 2" 
		};
		private readonly string[] _testIncludedSenders =
		{ 
			"included sender 1", 
			"included sender 2"
		};
		private readonly string[] _testIncludedFileMasks =
		{
			"*.include1", 
			"*.include2" 
		};
		/// <summary>
		/// These ids are added to the file types editor and compared one to one, in the same order,
		/// with the persisted FormatIds after a cast to ulong.
		/// </summary>
		private readonly ulong[] _testIncludedFileFormats =
		{ 
			4016179591, 
			1291985923 
		};
		private readonly string[] _testExcludedRecipients = 
		{ 
			"excluded recipient 1",
			"excluded recipient 2" 
		};
		private readonly string[] _testExcludedSenders =
		{ 
			"excluded sender 1", 
			"excluded sender 2"
		};
		private readonly string[] _testExcludedFileMasks =
		{
			"*.exclude1", 
			"*.exclude2" 
		};
		private readonly ulong[] _testExcludedFileFormats =
		{ 
			3838288901, 
			2122623679
		};

		/// <summary>
		/// Only stores the dependencies; nothing is checked here.
		/// </summary>
		public ManagementOfAttachmentFilteringSettingsTestFacade(IUiJobExecuter uiExecuter,
			IBlockingQueue<EditingViewModel<FileTypesViewModel>> fileTypesViewModelQueue, 
			IBlockingQueue<EditingViewModel<EditableItemsViewModel>> fileMaskEditorViewModelsQueue, 
			IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> addressesEditsQueue, 
			IConfigurationLoader configurationLoader, 
			AttachmentFilteringSettingsViewModel attachmentFilteringSettingsViewModel,
			PersistenceManagerCommands persistenceManagerCommands)
		{
			_uiExecuter = uiExecuter;
			_fileTypesViewModelQueue = fileTypesViewModelQueue;
			_fileMaskEditorViewModelsQueue = fileMaskEditorViewModelsQueue;
			_addressesEditsQueue = addressesEditsQueue;
			_configurationLoader = configurationLoader;
			_attachmentFilteringSettingsViewModel = attachmentFilteringSettingsViewModel;
			_persistenceManagerCommands = persistenceManagerCommands;
		}

		/// <summary>
		/// Order matters: the rule must exist before conditions are added, changes must be saved
		/// before the configuration is loaded for validation, and removal comes last so it does not
		/// affect the validated data.
		/// </summary>
		public void TestChangeAttachmentFilteringSettingsThroughUi()
		{
			EnableAttachmentFiltering();
			var rule = AddAttachmentFilteringRule();

			SelectFileNameCondition(rule);
			SelectFileFormatCondition(rule);
			SelectFileSizeCondition(rule);
			SelectMacrosConditions(rule);
			SelectPasswordProtectedConditions(rule);
			SelectRecipientsCondition(rule);
			SelectSendersCondition(rule);
			SelectFileNameExclusions(rule);
			SelectFileFormatExclusions(rule);
			SelectRecipientsExclusions(rule);
			SelectSendersExclusions(rule);

			SaveChanges();

			ValidateAttachmentFilteringSubset();

			CheckAttachmentFilteringRuleRemoving();
		}

		private void SaveChanges()
		{
			// ExecuteChecked is used to run the view model commands throughout this class, so the
			// save goes through the same path as the other UI actions.
			_persistenceManagerCommands.SaveCommand.ExecuteChecked();
		}

		private void SelectFileNameCondition(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			// File masks open a separate editor dialog, so this goes through the queue-based
			// helper instead of setting properties directly.
			AddConditionItemsToList<FileNameConditionViewModel, EditableItemsViewModel>(_fileMaskEditorViewModelsQueue,
				attachmentFilteringRule.InclusionConditionsViewModel,
				fileNameCondition =>
				{
					fileNameCondition.EditNamePatternsCommand.ExecuteChecked();
				},
				fileMasksEditorViewModel =>
				{
					// The list is cleared first so that the persisted masks equal exactly the two
					// test masks, which the order-sensitive SequenceEqual check requires.
					fileMasksEditorViewModel.Edited.Items.Clear();
					_testIncludedFileMasks.ForEach(fileMask =>
					{
						// Each mask is typed into the adding item and then committed with
						// AddCommand, as a user would enter them one by one.
						fileMasksEditorViewModel.Edited.AddingItem.Model.Item = fileMask;
						fileMasksEditorViewModel.Edited.AddCommand.ExecuteChecked();
					});
				});
		}

		private void SelectFileFormatCondition(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			AddConditionItemsToList<FileFormatConditionViewModel, FileTypesViewModel>(_fileTypesViewModelQueue,
				attachmentFilteringRule.InclusionConditionsViewModel,
				fileFormatCondition =>
				{
					fileFormatCondition.EditEnabledFormatsCommand.ExecuteChecked();
				},
				fileTypesEditorViewModel =>
				{
					fileTypesEditorViewModel.Edited.FileTypes.Clear();
					// File formats are added straight to the FileTypes collection, with no
					// per-item add command.
					_testIncludedFileFormats.ForEach(fileType => fileTypesEditorViewModel.Edited.FileTypes.Add(fileType));
				});
		}

		private void SelectFileSizeCondition(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			_uiExecuter.Await(() =>
			{
				// The size condition is edited in place with no dialog, so it only needs a single
				// UI job.
				var fileSizeCondition = SelectCondition<FileSizeConditionViewModel>(
					attachmentFilteringRule.InclusionConditionsViewModel);
				fileSizeCondition.MaximumSize = TestMaximumSize;
			});
		}

		private void SelectMacrosConditions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			_uiExecuter.Await(() =>
			{
				// Selecting the condition is enough here; validation expects
				// DetectDocumentsWithMacros to be true on the saved rule.
				SelectCondition<MacrosConditionViewModel>(attachmentFilteringRule.InclusionConditionsViewModel);
			});
		}

		private void SelectPasswordProtectedConditions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			_uiExecuter.Await(() =>
			{
				SelectCondition<PasswordProtectedConditionViewModel>(attachmentFilteringRule.InclusionConditionsViewModel);
			});
		}

		private void SelectRecipientsCondition(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			_uiExecuter.Await(() =>
			{
				// Inclusion recipients are edited on the rule itself, not through a dialog; the
				// scope is set to Partly first, and validation expects Partly together with these
				// exact addresses.
				attachmentFilteringRule.RecipientsScope = UserScope.Partly;
				_testIncludedRecipients.ForEach(recipient =>
				{
					// RawExclusionValue holds the typed address, and validation compares this same
					// property on the persisted users.
					attachmentFilteringRule.RecipientsAddresses.AddingItem.Model.RawExclusionValue = recipient;
					attachmentFilteringRule.RecipientsAddresses.AddCommand.ExecuteChecked();
				});
			});
		}

		private void SelectSendersCondition(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			_uiExecuter.Await(() =>
			{
				// Follows the same pattern as the recipients step, but for senders.
				attachmentFilteringRule.SendersScope = UserScope.Partly;
				_testIncludedSenders.ForEach(sender =>
				{
					attachmentFilteringRule.SendersAddresses.AddingItem.Model.RawExclusionValue = sender;
					attachmentFilteringRule.SendersAddresses.AddCommand.ExecuteChecked();
				});
			});
		}

		private void SelectFileNameExclusions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			// Uses the same editor and queue as the file name inclusion, but targets the exclusion
			// conditions list.
			AddConditionItemsToList<FileNameConditionViewModel, EditableItemsViewModel>(_fileMaskEditorViewModelsQueue,
				attachmentFilteringRule.ExclusionConditionsViewModel,
				fileNameCondition =>
				{
					fileNameCondition.EditNamePatternsCommand.ExecuteChecked();
				},
				fileMasksEditorViewModel =>
				{
					fileMasksEditorViewModel.Edited.Items.Clear();
					_testExcludedFileMasks.ForEach(fileMask =>
					{
						fileMasksEditorViewModel.Edited.AddingItem.Model.Item = fileMask;
						fileMasksEditorViewModel.Edited.AddCommand.ExecuteChecked();
					});
				});
		}

		private void SelectFileFormatExclusions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			AddConditionItemsToList<FileFormatConditionViewModel, Enterprise.Ui.Mmc.Presentation.ViewModel.FileTypesViewModel>(_fileTypesViewModelQueue,
				attachmentFilteringRule.ExclusionConditionsViewModel,
				fileFormatCondition =>
				{
					fileFormatCondition.EditEnabledFormatsCommand.ExecuteChecked();
				},
				fileTypesEditorViewModel =>
				{
					fileTypesEditorViewModel.Edited.FileTypes.Clear();
					_testExcludedFileFormats.ForEach(fileType => fileTypesEditorViewModel.Edited.FileTypes.Add(fileType));
				});
		}

		private void SelectRecipientsExclusions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			// Recipient exclusions, unlike inclusions, go through an address editor dialog opened
			// by EditAddressesCommand.
			AddConditionItemsToList<RecipientsConditionViewModel, AdObjectsEditableListViewModel>(_addressesEditsQueue,
				attachmentFilteringRule.ExclusionConditionsViewModel,
				recipientsCondition =>
				{
					recipientsCondition.EditAddressesCommand.ExecuteChecked();
				},
				recipientsEditorViewModel =>
				{
					recipientsEditorViewModel.Edited.Items.Clear();
					_testExcludedRecipients.ForEach(recipient =>
					{
						recipientsEditorViewModel.Edited.AddingItem.Model.RawExclusionValue = recipient;
						recipientsEditorViewModel.Edited.AddCommand.ExecuteChecked();
					});
				});
		}

		private void SelectSendersExclusions(AttachmentFilteringRuleViewModel attachmentFilteringRule)
		{
			AddConditionItemsToList<SendersConditionViewModel, AdObjectsEditableListViewModel>(_addressesEditsQueue,
				attachmentFilteringRule.ExclusionConditionsViewModel,
				sendersCondition =>
				{
					sendersCondition.EditAddressesCommand.ExecuteChecked();
				},
				sendersEditorViewModel =>
				{
					// Clearing first gives the same exactly-these-items rule as the other list
					// editors.
					sendersEditorViewModel.Edited.Items.Clear();
					_testExcludedSenders.ForEach(sender =>
					{
						sendersEditorViewModel.Edited.AddingItem.Model.RawExclusionValue = sender;
						sendersEditorViewModel.Edited.AddCommand.ExecuteChecked();
					});
				});
		}

		/// <summary>
		/// Moves the single unselected condition of type TCondition into the selected list and
		/// returns the selected instance. SingleOrDefault throws if more than one condition of that
		/// type is present, and Guard fails if none is found. Must run as a UI job.
		/// </summary>
		private TCondition SelectCondition<TCondition>(AttachmentFilteringConditionsViewModel attachmentFilteringConditions) 
			where TCondition : ConditionViewModel
		{
			var condition = attachmentFilteringConditions.UnselectedConditions.OfType<TCondition>().SingleOrDefault();
			Guard.CheckNotNull(condition, "Unable to select TCondition condition.");

			// The instance is looked up again in SelectedConditions instead of reusing the
			// argument, which confirms that AddCondition actually moved it.
			attachmentFilteringConditions.AddCondition.Execute(condition);
			condition = attachmentFilteringConditions.SelectedConditions.OfType<TCondition>().SingleOrDefault();
			Guard.CheckNotNull(condition, "TCondition condition is not selected.");

			return condition;
		}

		private void EnableAttachmentFiltering()
		{
			_uiExecuter.Await(() =>
			{
				_attachmentFilteringSettingsViewModel.IsAttachmentFilteringEnabled = true;
			});
		}

		private AttachmentFilteringRuleViewModel AddAttachmentFilteringRule()
		{
			AttachmentFilteringRuleViewModel attachmentFilteringRule = null;
			// The rule is captured from inside the UI job into the local variable and returned
			// after Await.
			_uiExecuter.Await(() =>
			{
				_attachmentFilteringSettingsViewModel.AddRuleCommand.ExecuteChecked();

				// The count check assumes the settings started with no rules, and SelectedRule is
				// then taken to be the newly added rule.
				Guard.CheckTrue(_attachmentFilteringSettingsViewModel.Rules.Count == 1, "Exactly one rule is expected.");

				attachmentFilteringRule = _attachmentFilteringSettingsViewModel.SelectedRule;
				attachmentFilteringRule.RuleName = TestRuleName;
				attachmentFilteringRule.FilteringAction = TestFilteringAction;
				// Both flags are set to true so the persisted rule can be checked for them;
				// SubjectPrefix is set alongside DoAddSubjectPrefix.
				attachmentFilteringRule.DoAddSubjectPrefix = true;
				attachmentFilteringRule.SubjectPrefix = TestSubjectPrefix;
				attachmentFilteringRule.DoSaveOriginalCopyToBackup = true;
			});
			return attachmentFilteringRule;
		}

		private void CheckAttachmentFilteringRuleRemoving()
		{
			_uiExecuter.Await(() =>
			{
				_attachmentFilteringSettingsViewModel.RemoveRuleCommand.ExecuteChecked();
				
				// Removal is checked only against the view model's Rules collection; no save
				// follows this step.
				Guard.CheckTrue(_attachmentFilteringSettingsViewModel.Rules.Count == 0, "No one rule is expected.");
			});
		}

		/// <summary>
		/// Selects a condition of type TCondition, runs editCondition on it, which opens an editor
		/// dialog, then fills that dialog through addConditionItems and confirms it with OK. The
		/// editing view model arrives on conditionsListEditsQueue.
		/// </summary>
		private void AddConditionItemsToList<TCondition, TConditionList>(IBlockingQueue<EditingViewModel<TConditionList>> conditionsListEditsQueue, 
			AttachmentFilteringConditionsViewModel attachmentFilteringConditions, 
			Action<TCondition> editCondition, 
			Action<EditingViewModel<TConditionList>> addConditionItems) 
			where TCondition : ConditionViewModel
		{
			TCondition condition = null;
			// condition is assigned inside the UI job and read later by the edit job, so it is set
			// before that job starts.
			_uiExecuter.Await(() =>
			{
				condition = SelectCondition<TCondition>(attachmentFilteringConditions);
			});

			// Stale editing view models left by earlier dialogs are dropped, so the Dequeue below
			// can only return the dialog opened by this call.
			conditionsListEditsQueue.DropQueueContent();

			// The edit job is started without waiting; the returned delegate is invoked at the end
			// to wait for it. Waiting here would keep the dialog's editing view model from being
			// read off the queue in between.
			var editConditionJob = _uiExecuter.GetJobAwaiter(() =>
			{
				editCondition(condition);
			});
			// Waits up to ten seconds for the dialog opened by the edit command to publish its
			// editing view model.
			var conditionEditingViewModel = conditionsListEditsQueue.Dequeue(TimeSpan.FromSeconds(10));
			// Filling the dialog and pressing OK are posted as a separate UI job, which lets the
			// pending edit job finish.
			_uiExecuter.Add(() =>
			{
				addConditionItems(conditionEditingViewModel);
				conditionEditingViewModel.Dialog.OkCommand.ExecuteChecked();
			});
			// Returns only after the edit command has completed, so the next step sees the
			// condition with its items applied.
			editConditionJob();
		}

		private void ValidateAttachmentFilteringSubset()
		{
			// IAttachmentFilteringSettings4 is loaded from the configuration loader, so every
			// check below reads saved values.
			var attachmentFilteringSubset = _configurationLoader.Load<IAttachmentFilteringSettings4>();
			Guard.CheckTrue(attachmentFilteringSubset.IsAttachmentFilteringEnabled, "Expected IsAttachmentFilteringEnabled is true.");
			Guard.CheckTrue(attachmentFilteringSubset.Rules.Count == 1, "Expected rules count is 1.");

			var rule = attachmentFilteringSubset.Rules.Single();
			// IsRuleEnabled is never set in this class, so this check relies on the value that a
			// newly added rule gets.
			Guard.CheckTrue(rule.IsRuleEnabled, "Expected IsRuleEnabled is true.");
			Guard.CheckTrue(rule.RuleName == TestRuleName, "Expected RuleName is UI Test Rule.");
			Guard.CheckTrue(rule.FilteringAction == TestFilteringAction,
				string.Format("Expected FilteringAction is {0}.", TestFilteringAction));
			Guard.CheckTrue(rule.DoAddSubjectPrefix, "Expected DoAddSubjectPrefix is true.");
			Guard.CheckTrue(rule.DoSaveOriginalCopyToBackup, "Expected DoSaveOriginalCopyToBackup is true.");
			Guard.CheckTrue(rule.DetectDocumentsWithMacros, "Expected DetectDocumentsWithMacros is true.");
			Guard.CheckTrue(rule.DetectPasswordProtected, "Expected DetectPasswordProtected is true.");
			Guard.CheckTrue(rule.SubjectPrefix == TestSubjectPrefix, "Expected SubjectPrefix is [UI Test Rule Prefix].");
			Guard.CheckTrue(rule.FileMasks.List.SequenceEqual(_testIncludedFileMasks),
				string.Format("Expected FileMasks are {0}.", _testIncludedFileMasks.JoinToString(", ")));
			// The stored ids are cast to ulong so that they can be compared with the test arrays;
			// SequenceEqual requires both the same order and the same count.
			Guard.CheckTrue(rule.FormatIds.List.Select(item => (ulong)item).SequenceEqual(_testIncludedFileFormats), 
				string.Format("Expected FormatIds are {0}.", _testIncludedFileFormats.JoinToString(", ")));
			Guard.CheckTrue(rule.ExcludedFileMasks.List.SequenceEqual(_testExcludedFileMasks),
				string.Format("Expected ExcludedFileMasks are {0}.", _testExcludedFileMasks.JoinToString(", ")));
			Guard.CheckTrue(rule.ExcludedFormatIds.List.Select(item => (ulong)item).SequenceEqual(_testExcludedFileFormats),
				string.Format("Expected ExcludedFormatIds are {0}.", _testExcludedFileFormats.JoinToString(", ")));
			Guard.CheckTrue(rule.Recipients.Scope == UserScope.Partly,
				"Expected Recipients Scope are Selected.");
			// Users are compared through RawExclusionValue, the same property the test filled in.
			Guard.CheckTrue(rule.Recipients.List.Select(user => user.RawExclusionValue).SequenceEqual(_testIncludedRecipients),
				string.Format("Expected Recipients are {0}.", _testIncludedRecipients.JoinToString(", ")));
			Guard.CheckTrue(rule.Senders.Scope == UserScope.Partly,
				"Expected Senders Scope are Selected.");
			Guard.CheckTrue(rule.Senders.List.Select(user => user.RawExclusionValue).SequenceEqual(_testIncludedSenders),
				string.Format("Expected Senders are {0}.", _testIncludedSenders.JoinToString(", ")));
			// Exclusion address lists are compared by value only; no scope is checked for them
			// here.
			Guard.CheckTrue(rule.ExcludedRecipients.List.Select(user => user.RawExclusionValue).SequenceEqual(_testExcludedRecipients),
				string.Format("Expected ExcludedRecipients are {0}.", _testExcludedRecipients.JoinToString(", ")));
			Guard.CheckTrue(rule.ExcludedSenders.List.Select(user => user.RawExclusionValue).SequenceEqual(_testExcludedSenders),
				string.Format("Expected ExcludedSenders are {0}.", _testExcludedSenders.JoinToString(", ")));
		}
	}
}
