/*
 * Fluent BIM builder whose Build and each Load step return the same instance, so calls can chain
 * in any order with no effect. The adapter given to the constructor is not kept, and Bim is never
 * assigned.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Sync.Model.Adapters;

namespace SyreRix.Plugin.Excel.Adapters
{
    public class ClientBimBuilder : IClientBimBuilder
    {
        public IBim Bim { get; private set; }
        
        public ClientBimBuilder(IClientBimAdapter clientBimAdapter)
        {
   
        }
        
        public IBimBuilder Build()
        {
            return this;
        }

        public IBimBuilder LoadLinkedModels()
        {
            return this;
        }

        public IBimBuilder LoadRootBimNode()
        {
            return this;
        }
        
        public IBimBuilder LoadBimElements()
        {
            return this;
        }
    }
}
