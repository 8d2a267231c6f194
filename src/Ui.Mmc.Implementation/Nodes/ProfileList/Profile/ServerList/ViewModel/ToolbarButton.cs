/*
 * Pairs a toolbar command with its caption and image. The convenience constructors wrap either a
 * plain action, enabled by a flag captured once, or an item action, enabled only when the item is
 * non-null and the flag is true.
 */
using System;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public sealed class ToolbarButton
    {
        public ToolbarButton(IRaisableCommand command, string displayName, ToolbarButtonImage image)
        {
            Command = command;
            DisplayName = displayName;
            Image = image;
        }

        /// <summary>
        /// The flag is copied into the predicate, so the button's enablement cannot change after
        /// construction.
        /// </summary>
        public ToolbarButton(
            Action commandAction, string displayName, ToolbarButtonImage image, bool isButtonEnabled)
            : this(new CommandSkeleton(commandAction, () => isButtonEnabled), displayName, image)
        {
        }

        public ToolbarButton(
            Action<ServerListItem> commandAction, string displayName, ToolbarButtonImage image, bool isButtonEnabled)
            : this(new CommandSkeleton<ServerListItem>(commandAction,
                serverItem => (serverItem != null && isButtonEnabled)), displayName, image)
        {
        }

        public IRaisableCommand Command { get; private set; }

        public string DisplayName { get; private set; }

        public ToolbarButtonImage Image { get; private set; }
    }
}
