/*
 * Provides ready-made predicates over collections of quarantine metadata that decide whether an
 * action applies to the current selection. Each property builds a new delegate on every read. The
 * claim-not-spam test combines the single-object check with a verdict test on that one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	internal static class StockApplicabilityTesters
	{
		public static Predicate<IEnumerable<TypedQuarantineMetadata>> IsNotEmpty
		{
			get
			{
				return
					metadataCollection => metadataCollection != null && metadataCollection.Any();
			}
		}

		public static Predicate<IEnumerable<TypedQuarantineMetadata>> IsExactlyOneObject
		{
			get
			{
				return
					metadataCollection => metadataCollection != null && metadataCollection.Count() == 1;
			}
		}

        public static Predicate<IEnumerable<TypedQuarantineMetadata>> ObjectsForAnalysis
        {
            get
            {
                // An empty collection passes, because All is true when there are no elements.
                return metadataCollection =>
                    metadataCollection != null &&
                    metadataCollection.All(metadata => metadata.Payload.Verdict == VerdictCodes.ForAnalysis);
            }
        }

		public static Predicate<IEnumerable<TypedQuarantineMetadata>> IsExactlyOneAntispamObjectSuitableForClaimNotSpamAnalysis
		{
			get
			{
				return
					metadataCollection =>
						{
							// Materialized once so the count check and Single work on the same
							// items instead of enumerating the source twice.
							var metadataCollectionAsArray = metadataCollection.ToArray();
							return
								IsExactlyOneObject(metadataCollectionAsArray) &&
									IsSuitableForClaimNotSpamAnalysis(metadataCollectionAsArray.Single().Payload);
						};
			}
		}

		private static bool IsSuitableForClaimNotSpamAnalysis(QuarantineMetadataPayload backupObject)
		{
			// Only these four verdicts qualify; ForAnalysis or any other verdict makes the object
			// unsuitable.
			return backupObject.Verdict == VerdictCodes.Malicious ||
				backupObject.Verdict == VerdictCodes.Infected ||
				backupObject.Verdict == VerdictCodes.Phishing ||
				backupObject.Verdict == VerdictCodes.Spam;
		}
	}
}
