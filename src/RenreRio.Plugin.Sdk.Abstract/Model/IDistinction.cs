/*
 * One difference: the origin value paired with the target value.
 */
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public interface IDistinction
    {
        IValue OriginValue { get; set; }

        IValue TargetValue { get; set; }
    }
}
