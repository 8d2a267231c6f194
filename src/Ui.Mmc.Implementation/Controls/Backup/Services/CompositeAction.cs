/*
 * Describes one node in a tree of actions: a name, a description, an icon index, a command and its
 * child actions. The four-argument constructor builds a leaf with an empty child array. Empty is a
 * shared placeholder whose command does nothing. Properties are set only by the constructors.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    // Can be used to create whole hierarchy of composite actions certain command commands
    public sealed class CompositeAction
    {
        public CompositeAction(string name, string description, int iconIndex, ICommand command, IEnumerable<CompositeAction> children)
        {
            Name = name;
            Description = description;
            IconIndex = iconIndex;
            Command = command;
            // The sequence is stored by reference, so a lazy sequence is enumerated again each
            // time Children is read.
            Children = children;
        }
        
        public CompositeAction(string name, string description, int iconIndex, ICommand command)
            : this(name, description, iconIndex, command, new CompositeAction[0])
        {}

        /// <summary>
        /// Shared instance with icon index -1 and no children; its command runs an empty lambda.
        /// </summary>
        public static readonly CompositeAction Empty = new CompositeAction("empty", "empty", -1, new CommandSkeleton(() =>{}));
        
        public override string ToString()
        {
            // Null Name or Description prints as #NULL#, for example CompositeAction(Name=#NULL#,
            // Description=x).
            return "CompositeAction(Name=" + (Name ?? "#NULL#") + ", Description=" + (Description ?? "#NULL#") + ")";
        }

        public string Name { get; }
        public string Description { get; }
        public int IconIndex { get; private set; } 
        public ICommand Command { get; private set; }
        public IEnumerable<CompositeAction> Children { get; private set; }
    }
}
