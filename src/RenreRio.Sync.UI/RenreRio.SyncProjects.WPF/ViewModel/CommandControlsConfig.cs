/*
 * Groups sync command types into fixed category lists (project, BIM, room, table) and keeps a
 * caller-supplied list of the command types to show. Both IsVisible overloads answer by looking
 * the type up in that list. The category lists are built fresh for each instance, while the
 * visible list is stored by reference as passed in, so later changes the caller makes to it change
 * what IsVisible reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Engine.Commands;
using RenreRio.Sync.Engine.Commands.Tables;

namespace RenreRio.SyncProjects.WPF.ViewModel
{
    public class CommandControlsConfig : ICommandControlsConfig
    {
        public List<Type> ProjectCommands { get; }
        public List<Type> BimCommands { get; }
        public List<Type> RoomCommands { get; }
        public List<Type> TableCommands { get; }
        public List<Type> VisibleCommands { get; }


        /// <summary>
        /// visibleCommands may be null, in which case both IsVisible overloads return false for
        /// every command instead of throwing.
        /// </summary>
        public CommandControlsConfig(List<Type> visibleCommands)
        {
            ProjectCommands = new List<Type> {typeof(AttachLpProjectCommand), typeof(DetachFromLpProjectCommand)};
            BimCommands = new List<Type>
            {
                typeof(AttachLpBimObjectCommand),
                typeof(CreateBimCommand),
                typeof(CreateBimVersionObjectCommand),
                typeof(CreateBimObjectWithLinkedFilesCommand),
                typeof(UpdateBimElementsLinksToCyraliaTasksCommand),
                typeof(DetachFromLpBimObjectCommand)
            };
            RoomCommands = new List<Type> {typeof(ExportRoomsCommand)};
            TableCommands = new List<Type> {typeof(ExportToRenreRioFromTableCommand), typeof(UpdateBindingsFromTableCommand)};

            VisibleCommands = visibleCommands;
        }

        public bool IsVisible(Type command)
        {
            // Matching is by exact type equality, so a subclass of a listed type is not treated as
            // visible.
            return VisibleCommands != null && VisibleCommands.Any(x => x == command);
        }

        public bool IsVisible(BaseSyncOperation command)
        {
            // Compares the instance's runtime type, not its declared type; a null command throws
            // only when the list has at least one entry.
            return VisibleCommands != null && VisibleCommands.Any(x => x == command.GetType());
        }
    }

    public interface ICommandControlsConfig
    {
        List<Type> ProjectCommands { get; }
        List<Type> BimCommands { get; }
        List<Type> RoomCommands { get; }
        List<Type> TableCommands { get; }
        List<Type> VisibleCommands { get; }

        bool IsVisible(Type command);

        bool IsVisible(BaseSyncOperation command);
    }
}
