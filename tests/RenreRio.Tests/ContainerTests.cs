/*
 * Checks that every typed service registered in the Autofac container built by
 * SyncViewModel.Configure can be resolved. Each failing service is collected into a single
 * assertion message.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using Autofac;
using Autofac.Core;
using Xunit;

namespace RenreRio.Tests
{
    public class ContainerTests
    {
        [Fact]
        public void ContainerResolvesEveryTypeItRegisters()
        {
            TestAddIn.Start();
            var viewModel = new RenreRio.Sync.UI.SyncViewModel();
            var container = viewModel.Configure(TestAddIn.Commands, TestAddIn.Adapters, null);
            // Registrations are read only after the view model's Loading task has completed.
            TestAddIn.Wait(viewModel.Loading);

            var failures = container.ComponentRegistry.Registrations
                .SelectMany(x => x.Services.OfType<TypedService>())
                .Select(x =>
                {
                    // Parameters whose type is not registered are filled in as follows:
                    // IOperationArgs types get an instance created without running a constructor,
                    // value types get their default, and other types get null. A failure therefore
                    // points at a missing registration.
                    try
                    {
                        // arguments that the factory hands in: their defaults
                        container.Resolve(x.ServiceType, new ResolvedParameter((p, c) => !c.IsRegistered(p.ParameterType),
                            (p, c) => typeof(IOperationArgs).IsAssignableFrom(p.ParameterType) ? FormatterServices.GetUninitializedObject(p.ParameterType)
                                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null));
                        return null;
                    }
                    catch (Exception e)
                    {
                        // The inner exception's message is preferred because it gives the
                        // underlying cause of a wrapped activation error.
                        return x.ServiceType.Name + ": " + (e.InnerException ?? e).Message;
                    }
                })
                .Where(x => x != null).ToList();

            // A single assertion lists every failure on its own line, so one run reports all
            // broken services.
            Assert.True(!failures.Any(), string.Join(Environment.NewLine, failures));
        }
    }
}
