/*
 * Holds a single settable Path for a file upload command.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args
{
    public class UploadFileCommandArgs : IOperationArgs
    {
        public string Path { get; set; }
    }
}
