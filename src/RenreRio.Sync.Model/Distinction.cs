/*
 * Pairs the origin-side and target-side versions of one value; either side may be null.
 */
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using System.Runtime.Serialization;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public class Distinction : IDistinction
    {
        [DataMember]
        public IValue OriginValue { get; set; }

        [DataMember]
        public IValue TargetValue { get; set; }

        public Distinction(IValue originValue = null, IValue targetValue = null)
        {
            OriginValue = originValue;
            TargetValue = targetValue;
        }


        /// <summary>
        /// The name is taken from the origin value only, so it is blank when OriginValue is null.
        /// </summary>
        public override string ToString()
        {
            return $"Value name: {OriginValue?.Name}" +
                $"Origin value: {OriginValue?.ValueAsString()}, " +
                $"Target value: {TargetValue?.ValueAsString()}";
        }
    }
}
