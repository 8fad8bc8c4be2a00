/*
 * Fluent builder of IBim; each Load step returns the builder, so steps can be chained.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim;

namespace RenreRio.Plugin.Sdk.Abstract.Builders
{
    public interface IBimBuilder
    {
        IBim Bim { get; }

        IBimBuilder LoadLinkedModels();

        IBimBuilder LoadRootBimNode();

        IBimBuilder LoadBimElements();
    }
}
