/*
 * A further node type whose name sorts between NodeLevel and NodeEquipment.
 */
using RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels.Nodes
{
    public sealed class NodeEquipmentOutside : NodeBase
    {
    }
}
