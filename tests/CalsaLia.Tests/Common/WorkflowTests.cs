/*
 * Checks Workflow, a static locator and event hub. Get creates a concrete type on first use and
 * keeps it, and it returns a registered instance under its registered type. Get gives null for an
 * unregistered interface, while GetOrThrow throws and creates nothing. Because Workflow's state is
 * static and lasts across tests, each test works with its own private nested type, so no other
 * test can have created or registered it first.
 */
using System;
using Common;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace CalsaLia.Tests.Common
{
    public class WorkflowTests
    {
        private class CreatedOnDemand
        {
        }

        private interface IUnregisteredService
        {
        }

        private class NeverRegistered
        {
        }

        private class RegisteredService : IRegisteredService
        {
        }

        private interface IRegisteredService
        {
        }

        /// <summary>
        /// A private event type means that publishing here reaches only the subscribers of this
        /// test.
        /// </summary>
        private class Payload : CompositePresentationEvent<string>
        {
        }

        [Fact]
        public void GetCreatesAConcreteTypeOnceAndKeepsIt()
        {
            var first = Workflow.Get<CreatedOnDemand>();

            Assert.NotNull(first);
            // The second Get returns the same object, so it is cached and not built again.
            Assert.Same(first, Workflow.Get<CreatedOnDemand>());
            Assert.True(Workflow.IsInitialized<CreatedOnDemand>());
        }

        [Fact]
        public void GetGivesTheRegisteredInstanceUnderTheRegisteredType()
        {
            var service = new RegisteredService();
            Workflow.RegisterInstance<IRegisteredService>(service);

            Assert.Same(service, Workflow.Get<IRegisteredService>());
            Assert.Same(service, Workflow.GetOrThrow<IRegisteredService>());
        }

        [Fact]
        public void AnUnregisteredInterfaceIsNullForGetAndThrowsForGetOrThrow()
        {
            Assert.Null(Workflow.Get<IUnregisteredService>());
            Assert.False(Workflow.IsInitialized<IUnregisteredService>());
            Assert.Throws<InvalidOperationException>(() => Workflow.GetOrThrow<IUnregisteredService>());
        }

        [Fact]
        public void GetOrThrowDoesNotCreateAnInstance()
        {
            Assert.Throws<InvalidOperationException>(() => Workflow.GetOrThrow<NeverRegistered>());
            // IsInitialized stays false, which shows the failed GetOrThrow did not create the type
            // the way Get would.
            Assert.False(Workflow.IsInitialized<NeverRegistered>());
        }

        [Fact]
        public void EventsPublishedThroughTheWorkflowReachItsSubscribers()
        {
            string received = null;
            Action<string> handler = x => received = x;
            Workflow.EventAggregator.GetEvent<Payload>().Subscribe(handler);

            Workflow.EventAggregator.GetEvent<Payload>().Publish("saved");

            Assert.Equal("saved", received);
            // The handler is kept alive because the aggregator's subscription holds it weakly by
            // default.
            GC.KeepAlive(handler);
        }
    }
}
