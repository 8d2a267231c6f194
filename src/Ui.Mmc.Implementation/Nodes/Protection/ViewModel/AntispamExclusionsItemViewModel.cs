/*
 * Wraps an antispam exclusion entry for display, exposing its value, modification time, author and
 * comment read-only and read from the model on every access. The formatted date turns the stored
 * UTC time into local time and prints it as a short date through the supplied format provider.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    using System;
    using global::Configuration.SecurityForExchange.Antispam.Engine;
    using Enterprise.Common;
    using Enterprise.Common.Localizing;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public class AntispamExclusionsItemViewModel<TAntispamExclusionsItem>
        : IdentifiableViewModelItem<TAntispamExclusionsItem>
        where TAntispamExclusionsItem : class, IAntispamExclusionsItem
    {
        #region Constructors and Destructors

        /// <summary>
        /// Nothing is checked here; every getter dereferences Model, so a null model fails on first
        /// property read.
        /// </summary>
        public AntispamExclusionsItemViewModel(TAntispamExclusionsItem model, IResourceProvider resourceProvider, IFormatProvider formatProvider)
        {
            this.ResourceProvider = resourceProvider;
            this._formatProvider = formatProvider;
            this.Model = model;
        }

        #endregion

        #region Public Properties

        public virtual string ItemValue
        {
            get
            {
                return this.Model.ItemValue;
            }
        }

        public DateTime LastModifiedOnUtc
        {
            get
            {
                return this.Model.ModificationDateTimeUtc;
            }
        }

        public string LastModifiedOnUtcFormatted
        {
            get
            {
                // ToLocalTime uses the machine's time zone, and "d" drops the time of day, so
                // 23:30 UTC may show as the next day east of UTC.
                return this.Model.ModificationDateTimeUtc.ToLocalTime().ToString("d", this._formatProvider);
            }
        }

        public string LastModifiedBy
        {
            get
            {
                return this.Model.ModifiedByUser;
            }
        }

        public string Comment
        {
            get
            {
                return this.Model.Comment.NormalizeWhiteSpaces();
            }
        }

        #endregion

        #region Properties

        protected IResourceProvider ResourceProvider { get; }

        #endregion

        #region Fields

        /// <summary>
        /// Used only for the date string; a null provider makes DateTime.ToString fall back to the
        /// current culture.
        /// </summary>
        private readonly IFormatProvider _formatProvider;

        #endregion
    }
}
